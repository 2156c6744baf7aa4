/*
 * Draws an immediate-mode GUI that fetches extra content through the shared BundleManager
 * singleton. While no download exists, a button starts StartDownload. StartDownload waits for
 * BundleManager.InitBundles and copies any manager error into err. During a download,
 * displayProgress shows progress and a stop button. Once the manager reports ready, OnGUI returns
 * before drawing anything.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class DownloadMenuCameraScript : MonoBehaviour
{
	public WWW download;

	public AssetBundle assetBundle;

	public string err;

	public virtual void Start()
	{
		if (BundleManager.singleton.ready())
		{
			startGame();
		}
	}

	public virtual void startGame()
	{
	}

	public virtual void OnGUI()
	{
		if (BundleManager.singleton.ready())
		{
			return;
		}
		// The download button is drawn only while the manager has no download, so a second
		// download can't be started from here.
		if (BundleManager.singleton.download == null && GUI.Button(new Rect(0.25f * Screen.width, 0.3f * Screen.height, 0.5f * Screen.width, 0.2f * Screen.height), "Download additional content."))
		{
			if (BundleManager.singleton.download == null)
			{
				StartCoroutine_Auto(StartDownload());
			}
		}
		else
		{
			if (BundleManager.singleton.download != null)
			{
				if (BundleManager.singleton.ready())
				{
					if (GUI.Button(new Rect(0.25f * Screen.width, 0.3f * Screen.height, 0.5f * Screen.width, 0.2f * Screen.height), "Play!"))
					{
					}
				}
				else
				{
					displayProgress();
				}
			}
			// A non-empty err is shown as the label of a button in the lower half of the screen.
			if (err != null && err != string.Empty && GUI.Button(new Rect(0.5f * Screen.width, 0.7f * Screen.height, 0.5f * Screen.width, 0.2f * Screen.height), err))
			{
			}
		}
	}

	public virtual void displayProgress()
	{
		float progress = 0f;
		if (BundleManager.singleton.download != null)
		{
			progress = BundleManager.singleton.download.progress;
		}
		GUI.Button(new Rect(0.25f * Screen.width, 0.3f * Screen.height, 0.5f * Screen.width, 0.2f * Screen.height), "Progress: " + progress);
		if (GUI.Button(new Rect(0.25f * Screen.width, 0.6f * Screen.height, 0.5f * Screen.width, 0.2f * Screen.height), "STOP"))
		{
			BundleManager.singleton.stopDownload();
		}
	}

	public virtual IEnumerator StartDownload()
	{
		// The inner coroutine runs on the manager, and this one resumes only after it finishes, so
		// err is read after InitBundles completes.
		yield return BundleManager.singleton.StartCoroutine_Auto(BundleManager.singleton.InitBundles());
		if (BundleManager.singleton.err != null)
		{
			err = BundleManager.singleton.err;
			yield break;
		}
	}

	public virtual void Main()
	{
	}
}
