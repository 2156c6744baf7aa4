/*
 * Keeps this object at the main camera's x and y while holding its own z, and decides each GUI
 * pass whether to hide the ad banner. Start caches the sound box, game state store, player and
 * camera; the first FixedUpdate then builds two hidden world buttons from their gizmos; OnGUI
 * waits for that setup before hiding the buttons and background and checking the game state.
 */
using UnityEngine;

public class finishPack1BannerScript : MonoBehaviour
{
	public GUISkin skin;
	private GameObject player;
	private GameObject	camera;
	private WorldButton laterButton;
	public GameObject laterButtonGizmo;
	private WorldButton getButton;
	public GameObject getButtonGizmo;
	public GameObject bg;


	private gameStateStore stateStore;

	private SoundBoxSharpScript soundBox;

	/// <summary>
	/// Stays true until the first FixedUpdate builds the buttons, so OnGUI never reaches the null
	/// buttons before then.
	/// </summary>
	private bool first = true;

	void Play()
	{
		Play(0);
	}

	/// <summary>
	/// Does nothing when no sound box component was found in Start.
	/// </summary>
	void Play(int track)
	{
		if (soundBox != null)
		{
			soundBox.Play(track);
		}
	}

	void Stop()
	{
		if (soundBox != null)
		{
			soundBox.Stop();
		}
	}

	void Start() 
	{
		soundBox = (SoundBoxSharpScript)gameObject.GetComponent("SoundBoxSharpScript");
		stateStore = (gameStateStore) Camera.main.GetComponent("gameStateStore");
		player = GameObject.FindGameObjectWithTag("Player");
		camera = Camera.mainCamera.gameObject;
	}

	void initGui()
	{
		transform.position = new Vector3(
			camera.transform.position.x,
			camera.transform.position.y,
			transform.position.z
		);


		laterButton = new WorldButton
		(
			laterButtonGizmo,
			new Rect(0,0,laterButtonGizmo.transform.lossyScale.x,laterButtonGizmo.transform.lossyScale.y),
			new GUIStyle(skin.button),false
		);
		laterButton.hide(true);
		
		
		
		// Overrides the gizmo-scale size given to the constructor with the same screen-based size
		// on both sides.
		laterButton.rect.width = InGameMenuScript.screenSize10;
		laterButton.rect.height = InGameMenuScript.screenSize10;

		getButton = new WorldButton
		(
			getButtonGizmo,
			new Rect(0,0,getButtonGizmo.transform.lossyScale.x,getButtonGizmo.transform.lossyScale.y),
			new GUIStyle(skin.button),false
		);
		getButton.hide(true);
		
		
		
		getButton.rect.width = InGameMenuScript.screenSize10;
		getButton.rect.height = InGameMenuScript.screenSize10;


		bg.active = false;
	}

	void FixedUpdate()
	{
		if (first)
		{
			initGui();
			first = false;
		}

		transform.position = new Vector3(
			camera.transform.position.x,
			camera.transform.position.y,
			transform.position.z
		);
	}

	void OnGUI()
	{
		if (first)
		{
			return;
		}

		transform.position = new Vector3(
			camera.transform.position.x,
			camera.transform.position.y,
			transform.position.z
		);

		// Every GUI pass starts with both buttons and the background hidden, whichever early
		// return follows.
		getButton.hide(true);
		laterButton.hide(true);
		bg.active = false;

		

		if (LvlManagerSharpScript.noPack1FinishBanner)
		{
			return;
		}


		

		if(!stateStore.complete)
		{
			return;
		}

		if (stateStore.finishPack1BannerClicked)
		{

			return;
		}

		// Reached only when the level manager flag is off, the state store reports complete and
		// the banner has not been clicked.
		AdViewer.hideBanner();
	}


}
