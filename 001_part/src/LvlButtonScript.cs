/*
 * Runs one level button in the level menu. Start reads whether the level is opened and which
 * medals it has, hides unearned medal children (all of them on a locked level) and shows the
 * locked texture. A click inside its collider calls Func, which plays a sound and, for an opened
 * level, stores the level id, sets the loading flag and loads a scene.
 */
using UnityEngine;

public class LvlButtonScript : MonoBehaviour {
	public int lvlId = 1;

	public Texture locked;
	private Texture open;

	public int locId = 0;
	
	private Transform medalFinish;
	private Transform medalStars;
	private Transform medalTime;

	private LvlManagerSharpScript lvlManager;
	
	private GestureHandler_Click_Script script;

	private bool lvlOpened;
	
	private SoundBoxSharpScript soundBox;
	
	private void Play()
	{
		Play(0);
	}
	private void Play(int track)
	{
		if(soundBox != null)
		{
			soundBox.Play(track);
		}
	}
	private void Stop()
	{		
		if(soundBox != null)
		{
			soundBox.Stop();		
		}
	}
	
	/// <summary>
	/// The sound plays even when the level is locked.
	/// </summary>
	private void Func()
	{
		Play();

		if(!lvlOpened)
		{
			return;
		}
		lvlManager.setCurrentLvlId(lvlId);
		lvlManager.setMenuLoadingStatus(true);
		System.GC.Collect();
		
		// Level 1 of locations 1, 2 and 3 loads a comics scene first, using the location id stored
		// when its tile was picked.
		if(lvlManager.getCurrentLocId() == 1 && lvlManager.getCurrentLvlId() == 1)
		{
			Application.LoadLevel("comics");
		}
		else if(lvlManager.getCurrentLocId() == 2 && lvlManager.getCurrentLvlId() == 1)
		{
			Application.LoadLevel("comics2");
		}
		else if(lvlManager.getCurrentLocId() == 3 && lvlManager.getCurrentLvlId() == 1)
		{
			Application.LoadLevel("comics3");
		}
		else
		{
			Application.LoadLevel(lvlManager.getLvlName(lvlId));
		}
	}

	void Start () {

		soundBox = (SoundBoxSharpScript)gameObject.GetComponent("SoundBoxSharpScript");
		GameObject GestureHandler_Click = GameObject.Find("GestureHandler_Click");
		script = (GestureHandler_Click_Script)GestureHandler_Click.GetComponent("GestureHandler_Click_Script");
		script.Clicked += new GestureHandler_Click_Script.ClickDelegate(Clicked);
		lvlManager = (LvlManagerSharpScript)gameObject.GetComponent("LvlManagerSharpScript");
		
		medalFinish = gameObject.transform.FindChild("MedalFinish");
		medalStars = gameObject.transform.FindChild("MedalStars");
		medalTime = gameObject.transform.FindChild("MedalTime");
		lvlOpened = lvlManager.isLvlOpened(locId, lvlId);

		if(!lvlManager.isFinishMedal(locId, lvlId) || !lvlOpened)
		{
			medalFinish.gameObject.active = false;
		}
		if(!lvlManager.isStarMedal(locId, lvlId) || !lvlOpened)
		{
			medalStars.gameObject.active = false;
		}
		if(!lvlManager.isTimeMedal(locId, lvlId) || !lvlOpened)
		{
			medalTime.gameObject.active = false;
		}
		// Keeps the original texture before the locked one replaces it.
		open = renderer.material.mainTexture;
		if(!lvlOpened)
		{
			renderer.material.mainTexture = locked;
		}
	}

	private void Clicked(Vector2 point)
	{
		// Buttons outside x of -11 to 11 or y of -10 to 10 ignore clicks.
		if((transform.position.x > 11) || (transform.position.x < -11) || (transform.position.y > 10) || (transform.position.y < -10))
		{
			return;
		}
		
		if(GestureHandler_Click_Script.lastClickDS > 50)
		{
			return;
		}
		
		// The raw screen y is converted and the world y is then negated; z is set to 0 so the
		// bounds test runs in that plane.
		Vector3 clickPoint = Camera.main.ScreenToWorldPoint(new Vector3(point.x, point.y, 0));
		clickPoint.z = 0;
		clickPoint.y *= -1;
		
		Bounds bounds = collider.bounds;
		if(bounds.Contains(clickPoint))
		{
			Func();
		}
	}
}
