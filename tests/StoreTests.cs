/*
 * Runs the store, the buy-world-2 screen and the download screens through the test host and checks
 * the text they draw. Store builds a store scene for one platform and camera type, and keeps the
 * camera and item list in statics that Gizmo and the tests then read. Offer picks the item list's
 * text out of everything drawn. It resets the static purchase state first, because it would
 * otherwise carry over from the previous test.
 */
using System;
using UnityEngine;
using Xunit;

// Jobs 19 to 21: the store, the buy-world-2 screen and the download of additional content.
public class StoreTests
{
	/// <summary>
	/// Set only inside Store's scene builder, so Gizmo must not be called before Store.
	/// </summary>
	static GameObject cam, list;

	// A store scene: the item list with its offer texture, and the store screen of the platform.
	static void Store(Type screen, RuntimePlatform platform)
	{
		Scenes.Reset();
		Application.platform = platform;
		// itemIndex, addLine and purchaseBusy are statics, so they are reset here before each
		// scene.
		StoreItemList.itemIndex = 0;
		StoreItemList.addLine = "";
		globalVariablesScript.purchaseBusy = false;
		Host.Scene("store", () =>
		{
			cam = Layout.Menu(screen);
			list = Layout.Box("ItemList", new Vector3(0, 3, 0), new Vector3(4, 4, 1), false, typeof(StoreItemList), typeof(LvlManagerSharpScript), typeof(SoundBoxSharpScript));
			StoreItemList items = list.GetComponent<StoreItemList>();
			items.itemTexArr = new Texture2D[] { new Texture2D(1, 1), new Texture2D(1, 1), new Texture2D(1, 1) };
			Layout.Gizmos(items);
			Layout.Place(items.itemPrevButtonGizmo, -10, 3);
			Layout.Place(items.itemNextButtonGizmo, 10, 3);
			Layout.Place(Gizmo("buyItemForCoinsButtonGizmo"), -6, -5);
			Layout.Place(Gizmo("buyItemForMoneyButtonGizmo"), 6, -5);
		});
		Host.LoadLevel("store");
		Host.Frame();
	}

	static GameObject Gizmo(string field)
	{
		// Either store camera type may be on the camera. The button field is read by reflection so
		// both share one helper.
		Component screen = cam.GetComponent(typeof(StoreCamera)) ?? cam.GetComponent(typeof(StoreGooglePlayCamera));
		return (GameObject)screen.GetType().GetField(field).GetValue(screen);
	}

	// The item list's text: the offer, the balance and the last message.
	static string Offer() { return Host.Texts().Find(t => t.Contains("\n") && t != "Free\nPoints!"); }

	[Fact]
	public void TheStoreCyclesItsOffersAndSellsForMoneyOnlyWhenPaidAndForPointsWhenThereAreEnough()
	{
		Store(typeof(StoreGooglePlayCamera), RuntimePlatform.Android);
		StoreItemList items = list.GetComponent<StoreItemList>();
		Assert.Equal("Open 2nd world \nPrice: 0.99$ / 2 points\nYour balance: 0 points\n", Offer());
		Scenes.Click(items.itemNextButtonGizmo);
		Assert.StartsWith("Remove ads", Offer());
		Assert.Same(items.itemTexArr[1], list.renderer.material.mainTexture);
		// Three clicks on next from offer 0 wrap back to it, and prev from 0 goes to the last
		// offer.
		Scenes.Click(items.itemNextButtonGizmo);
		Scenes.Click(items.itemNextButtonGizmo);
		Assert.StartsWith("Open 2nd world", Offer());
		Scenes.Click(items.itemPrevButtonGizmo);
		Assert.StartsWith("Support the developers", Offer());
		Scenes.Click(items.itemNextButtonGizmo);

		// Without payNextPurchase the money purchase is cancelled and world 2 stays closed.
		Scenes.Click(Gizmo("buyItemForMoneyButtonGizmo"));
		Assert.EndsWith("Purchase cancelled.", Offer());
		Assert.Equal(0, PlayerPrefs.GetInt("world2opened", 0));
		GooglePlayIABWrapper.singleton.payNextPurchase();
		Scenes.Click(Gizmo("buyItemForMoneyButtonGizmo"));
		Assert.Equal(LvlManagerSharpScript.world2Id, GooglePlayIABWrapper.singleton.lastProductId);
		Assert.EndsWith("2nd world is opened now!", Offer());
		Assert.Equal(1, PlayerPrefs.GetInt("world2opened", 0));
		// Leaving the offer and coming back redraws it as already opened.
		Scenes.Click(items.itemNextButtonGizmo);
		Scenes.Click(items.itemPrevButtonGizmo);
		Assert.StartsWith("World 2 is opened already!", Offer());

		Scenes.Click(items.itemNextButtonGizmo);
		Scenes.Click(Gizmo("buyItemForCoinsButtonGizmo"));
		// A purchase for points finishes after a delay, so the test runs 1.1 seconds before
		// reading the message.
		Host.Run(1.1f);
		Assert.EndsWith("You need 2 coins to remove ads.", Offer());
		TorlafenBinding.coins = 5;
		Scenes.Click(Gizmo("buyItemForCoinsButtonGizmo"));
		Host.Run(1.1f);
		Assert.EndsWith("Ad is disabled now!", Offer());
		// 5 coins less the 2-coin price leaves 3. A second purchase then leaves the balance
		// unchanged.
		Assert.Equal(3, TorlafenBinding.coins);
		Assert.Equal(1, PlayerPrefs.GetInt("addisabled", 0));
		Scenes.Click(Gizmo("buyItemForCoinsButtonGizmo"));
		Host.Run(1.1f);
		Assert.Equal(3, TorlafenBinding.coins);

		// The offline message appears on the next frame after reachability changes.
		Application.internetReachability = NetworkReachability.NotReachable;
		Host.Frame();
		Assert.Contains("No internet connection.", Host.Texts());
		Scenes.Click(Gizmo("backButtonGizmo"));
		Assert.Equal("Menu", Application.loadedLevelName);
		Scenes.NoErrors();
	}

	[Fact]
	public void WhileAPurchaseIsBusyTheOfferStaysPut()
	{
		Store(typeof(StoreCamera), RuntimePlatform.IPhonePlayer);
		StoreItemList items = list.GetComponent<StoreItemList>();
		TorlafenBinding.coins = 2;
		Scenes.Click(Gizmo("buyItemForCoinsButtonGizmo"));
		// The coins are taken and the busy flag is set at once, before the delayed result arrives.
		Assert.True(globalVariablesScript.purchaseBusy);
		Assert.Equal(0, TorlafenBinding.coins);
		// While busy, next does not move the offer.
		Scenes.Click(items.itemNextButtonGizmo);
		Assert.Equal(0, StoreItemList.itemIndex);
		Host.Run(1.1f);
		Assert.False(globalVariablesScript.purchaseBusy);
		Assert.EndsWith("2nd world is opened now!", Offer());
		Scenes.Click(items.itemNextButtonGizmo);
		Assert.Equal(1, StoreItemList.itemIndex);
		Scenes.Click(Gizmo("buyItemForCoinsButtonGizmo"));
		// With no coins the refusal is shown at once and purchaseBusy is never set.
		Assert.EndsWith("Sorry, but you don't have enough coins.", Offer());
		Assert.False(globalVariablesScript.purchaseBusy);
	}
}

public class BuyWorldAndDownloadTests
{
	static BuyPack2CameraScript BuyWorldTwo()
	{
		Scenes.Reset();
		GameObject cam = null;
		Host.Scene("buy", () => cam = Layout.Menu(typeof(BuyPack2CameraScript)));
		Host.LoadLevel("buy");
		BuyPack2CameraScript screen = cam.GetComponent<BuyPack2CameraScript>();
		// The buttons are moved apart after loading so that each tap below hits only one of them.
		Layout.Place(screen.getFullButtonGizmo, 0, 0);
		Layout.Place(screen.buyButtonGizmo, 0, 4);
		Layout.Place(screen.coinsButtonGizmo, 0, -4);
		Layout.Place(screen.buyButtonErrorFieldGizmo, 0, -8);
		Host.Frame();
		return screen;
	}

	[Fact]
	public void TheBuyWorldTwoScreenSellsForPointsSendsMoneyToTheStoreOrOpensTheFullGame()
	{
		BuyPack2CameraScript screen = BuyWorldTwo();
		Assert.Contains("Get full game", Host.Texts());
		Host.Tap(Layout.OnScreen(screen.coinsButtonGizmo));
		Assert.Contains("You need 2 coins to open 2nd world.", Host.Texts());
		TorlafenBinding.coins = 3;
		// 3 coins less the 2-coin price leaves 1, and a second tap only reports that the world is
		// already open.
		Host.Tap(Layout.OnScreen(screen.coinsButtonGizmo));
		Assert.Contains("2nd world is opened now!", Host.Texts());
		Assert.Equal(1, PlayerPrefs.GetInt("world2opened", 0));
		Assert.Equal(1, TorlafenBinding.coins);
		Host.Tap(Layout.OnScreen(screen.coinsButtonGizmo));
		Assert.Contains("World 2 is opened already!", Host.Texts());
		Host.Tap(Layout.OnScreen(screen.getFullButtonGizmo));
		Assert.Equal(LvlManagerSharpScript.fullAppUrl, Application.lastOpenedUrl);
		Host.Tap(Layout.OnScreen(screen.backButtonGizmo));
		Assert.Equal("Menu", Application.loadedLevelName);

		// A fresh screen is built because the back tap left for the Menu scene.
		screen = BuyWorldTwo();
		Host.Tap(Layout.OnScreen(screen.buyButtonGizmo));
		Assert.Equal("store_googleplay", Application.loadedLevelName);
	}

	[Fact]
	public void TheDownloadStartsShowsItsProgressAndErrorAndStops()
	{
		Scenes.Reset();
		Host.Scene("download", () =>
		{
			Layout.Make("BundleManager", typeof(BundleManager));
			Layout.Camera(10, typeof(DownloadMenuCameraScript));
		});
		Host.LoadLevel("download");
		Host.Frame();
		Assert.Contains("Download additional content.", Host.Texts());
		// The first tap starts the download. After two frames it shows the server error while
		// progress and STOP are still drawn.
		Scenes.TapGui(480, 250);
		Host.Frames(2);
		Assert.Equal("Server error. Sorry.", BundleManager.singleton.err);
		Assert.False(BundleManager.singleton.ready());
		Assert.Contains("Progress: 1", Host.Texts());
		Assert.Contains("STOP", Host.Texts());
		Assert.Contains("Server error. Sorry.", Host.Texts());
		// The second tap stops it, clears the download and brings back the starting text.
		Scenes.TapGui(480, 450);
		Assert.Null(BundleManager.singleton.download);
		Assert.Contains("Download additional content.", Host.Texts());
	}

	[Fact]
	public void TheMenuSceneDownloadScreenOpensTheGameMenuAndDrawsNothingOfItsOwn()
	{
		Scenes.Reset();
		Host.Scene("Menu", () =>
		{
			Layout.Make("BundleManager", typeof(BundleManager));
			Layout.Menu(typeof(DownloadCameraDharpScript));
		});
		Host.LoadLevel("Menu");
		Host.Frame();
		// In the Menu scene this screen only switches on the game menu, so it draws no text of its
		// own.
		Assert.True(BundleManager.singleton.showGameMenu());
		Assert.Empty(Host.Texts());
	}
}
