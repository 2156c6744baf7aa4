// Stand-in for the Facebook and Twitter plugins. Nobody is signed in, and a login attempt raises
// the failed event; a test's own call (signedIn = true) signs in, and then posting raises the
// success event.
using System;
using UnityEngine;

public class Facebook {
	public static Facebook instance = new Facebook();
	public static bool signedIn;
	public static string lastPost;

	public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler) {
		if (!signedIn) {
			completionHandler("not signed in", null);
			return;
		}
		lastPost = message;
		completionHandler(null, message);
	}

	internal static void login() { FacebookManager.raiseLoginFailed("not signed in"); }
	internal static void showDialog(string link) { if (signedIn) lastPost = link; }
}

public static class FacebookManager {
	public static event Action loginSucceededEvent;
	public static event Action<string> loginFailedEvent;

	internal static void raiseLoginFailed(string error) {
		if (loginFailedEvent != null) loginFailedEvent(error);
	}
}

public static class FacebookBinding {
	/// <summary>
	/// init keeps no app id and sets up nothing, unlike the plugin, which starts the Facebook SDK
	/// with it; FacebookAndroid.init below does the same here.
	/// </summary>
	public static void init(string appId) { }
	public static bool isSessionValid() { return Facebook.signedIn; }
	public static void loginWithRequestedPermissions(string[] permissions) { Facebook.login(); }
	public static void showPostMessageDialogWithOptions(string link, string linkName, string linkToImage, string caption) { Facebook.showDialog(link); }
}

public static class FacebookAndroid {
	public static void init(string appId) { }
	public static bool isSessionValid() { return Facebook.signedIn; }
	public static void loginWithRequestedPermissions(string[] permissions) { Facebook.login(); }
	public static void showPostMessageDialogWithOptions(string link, string linkName, string linkToImage, string caption) { Facebook.showDialog(link); }
}

public static class ResultLogger {
	public static void logObject(object result) { Debug.Log(result); }
}

public static class TwitterManager {
	public static bool signedIn;
	public static string lastTweet;

	public static event Action loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action postSucceededEvent;
	public static event Action<string> postFailedEvent;

	internal static void raiseLoginFailed(string error) {
		if (loginFailedEvent != null) loginFailedEvent(error);
	}

	internal static void raisePost(string status) {
		if (signedIn) {
			lastTweet = status;
			if (postSucceededEvent != null) postSucceededEvent();
		} else if (postFailedEvent != null) {
			postFailedEvent("not signed in");
		}
	}
}

public static class TwitterBinding {
	public static bool isLoggedIn() { return TwitterManager.signedIn; }
	public static void showOauthLoginDialog() { TwitterManager.raiseLoginFailed("not signed in"); }
	public static void postStatusUpdate(string status) { TwitterManager.raisePost(status); }
	public static void showTweetComposer(string status) { if (TwitterManager.signedIn) TwitterManager.lastTweet = status; }
}

public static class TwitterAndroidManager {
	public static event Action<string> loginDidSucceedEvent;
	public static event Action<string> loginDidFailEvent;
	public static event Action<object> requestSucceededEvent;
	public static event Action<string> requestFailedEvent;

	internal static void raiseLoginFailed(string error) {
		if (loginDidFailEvent != null) loginDidFailEvent(error);
	}

	internal static void raiseRequest(string update) {
		if (TwitterManager.signedIn) {
			TwitterManager.lastTweet = update;
			if (requestSucceededEvent != null) requestSucceededEvent(update);
		} else if (requestFailedEvent != null) {
			requestFailedEvent("not signed in");
		}
	}
}

public static class TwitterAndroid {
	public static void init(string consumerKey, string consumerSecret) { }
	public static bool isLoggedIn() { return TwitterManager.signedIn; }
	public static void showLoginDialog() { TwitterAndroidManager.raiseLoginFailed("not signed in"); }
	public static void postUpdate(string update) { TwitterAndroidManager.raiseRequest(update); }
}
