/*
 * Turns music on and off using a textured object as the switch. Start reads the saved music flag
 * (default 1, on) and sets the game state, texture and music volume to match. It then subscribes
 * to the scene's click gesture. A click inside this object's collider flips the flag, updates the
 * texture and volume, saves 1 or 0 to PlayerPrefs and plays the click sound.
 */
using System;
using UnityEngine;

public class musicButton : MonoBehaviour
{
	private SoundBoxSharpScript soundBox;

	public Texture onTex;
	public Texture offTex;

	void Play() { Play(0); }

	void Play(int track) {
		if(soundBox != null) {
			soundBox.Play(track);
		}
	}
	
	void Stop() {
		if(soundBox != null) {
			soundBox.Stop();
		}
	}

	void Start()
	{
		soundBox = (SoundBoxSharpScript)this.gameObject.GetComponent("SoundBoxSharpScript");

		// Needs an object named GestureHandler_Click carrying that script; otherwise the next line
		// fails.
		GameObject GestureHandler = GameObject.Find("GestureHandler_Click");

		GestureHandler_Click_Script c = (GestureHandler_Click_Script) GestureHandler.GetComponent("GestureHandler_Click_Script");
		c.Clicked += new GestureHandler_Click_Script.ClickDelegate(this.Clicked);

		checkMusic();
	}

	void checkMusic()
	{
		int music = PlayerPrefs.GetInt("music", 1);
		if(music == 1) {
			gameStateStore.setMusic(true);
			renderer.material.mainTexture = onTex;
			MusicBoxSharpScript.getSingleton().volumeOn();
		}
		else {
			gameStateStore.setMusic(false);
			renderer.material.mainTexture = offTex;
			MusicBoxSharpScript.getSingleton().volumeOff();
		}
	}

	void Clicked(Vector2 point)
	{
		// Clicks are ignored while this button's renderer is hidden.
		if( renderer.enabled == false )
			return;
		
		Vector3 worldPoint;
		// The gesture point is flipped on y into screen space. The bounds test then uses the
		// object's own z, so only x and y decide a hit.
		worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(point.x, Screen.height - point.y, 0));
		
		if (collider.bounds.Contains(new Vector3(worldPoint.x, worldPoint.y, transform.position.z))) {
				gameStateStore.setMusic( !gameStateStore.isMusic() );			

				if(gameStateStore.isMusic()) {
					renderer.material.mainTexture = onTex;
				}
				else {
					renderer.material.mainTexture = offTex;
				}

				if(gameStateStore.isMusic()) {
					PlayerPrefs.SetInt("music", 1);
					MusicBoxSharpScript.getSingleton().volumeOn();
				}
				else {
					PlayerPrefs.SetInt("music", 0);
					MusicBoxSharpScript.getSingleton().volumeOff();
				}

				Play();
		}
	}
}
