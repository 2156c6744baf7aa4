/*
 * Turns sound effects on and off using a textured object as the switch, under the saved sound key
 * (default 1, on). Start restores the flag into gameStateStore and the texture, then subscribes to
 * the scene's click gesture. A click inside the collider while the object is visible flips the
 * flag, saves 1 or 0 and plays the click effect. Unlike the music toggle, it leaves music volume
 * alone.
 */
using System;
using UnityEngine;

public class soundButtonScript : MonoBehaviour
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

		// Needs an object named GestureHandler_Click carrying that script in the scene.
		GameObject GestureHandler = GameObject.Find("GestureHandler_Click");

		GestureHandler_Click_Script c = (GestureHandler_Click_Script) GestureHandler.GetComponent("GestureHandler_Click_Script");
		c.Clicked += new GestureHandler_Click_Script.ClickDelegate(this.Clicked);

		checkSound();
	}

	void checkSound()
	{
		int music = PlayerPrefs.GetInt("sound", 1);
		if(music == 1) {
			gameStateStore.setSound(true);
			renderer.material.mainTexture = onTex;
		}
		else {
			gameStateStore.setSound(false);
			renderer.material.mainTexture = offTex;
		}
	}

	void Clicked(Vector2 point)
	{
		if( renderer.enabled == false )
			return;
		
		Vector3 worldPoint;
		// Flips the gesture y into screen space and tests bounds at the object's own z, so only x
		// and y matter.
		worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(point.x, Screen.height - point.y, 0));
		
		if (collider.bounds.Contains(new Vector3(worldPoint.x, worldPoint.y, transform.position.z))) {
				// The texture and saved value are set from the state read back after the toggle,
				// so they always match gameStateStore.
				gameStateStore.setSound( !gameStateStore.isSound() );			
								
				if(gameStateStore.isSound()) {
					renderer.material.mainTexture = onTex;
					PlayerPrefs.SetInt("sound", 1);
				}
				else {
					renderer.material.mainTexture = offTex;
					PlayerPrefs.SetInt("sound", 0);
				}
				
				Play();
		}
	}
}
