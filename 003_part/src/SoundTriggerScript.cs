/*
 * Plays one-shot touch, out and shoot clips and a looping active clip on the object's AudioSource.
 * activePlay sets isPlaying. While isPlaying is set, FixedUpdate asks the player's physics for its
 * active object, and once that is another object, it stops the loop and plays the out sound. Main
 * looks up the playerPhysics that FixedUpdate depends on.
 */
using UnityEngine;

using UnityScript.Lang;

[System.Serializable]
public class SoundTriggerScript : MonoBehaviour
{
	public AudioClip touchSound;
	public AudioClip activeSound;
	public AudioClip outSound;
	public AudioClip shootSound;
	public playerphysics playerPhysics;
	public GameObject player;
	public bool isPlaying;
	public virtual void FixedUpdate ()
	{
		if (isPlaying && playerPhysics.getActiveObject () != transform.gameObject) {
			isPlaying = false;
			// Only the active loop is stopped here; any other clip keeps playing unless outPlay
			// replaces it.
			if (audio.clip == activeSound) {
				audio.Stop ();
			}
			outPlay ();
		}
	}

	public virtual void touchPlay ()
	{
		if (touchSound == null) {
			return;
		}
		audio.clip = touchSound;
		audio.loop = false;
		audio.Play ();
	}

	public virtual void activePlay ()
	{
		// The check keeps a running loop from restarting on repeated calls.
		if (isPlaying) {
			return;
		}
		if (activeSound == null) {
			return;
		}
		audio.clip = activeSound;
		audio.loop = true;
		audio.Play ();
		isPlaying = true;
	}

	public virtual void outPlay ()
	{
		if (outSound == null) {
			return;
		}
		audio.clip = outSound;
		audio.loop = false;
		audio.Play ();
	}

	public virtual void shootPlay ()
	{
		if (shootSound == null) {
			return;
		}
		audio.clip = shootSound;
		audio.loop = false;
		audio.Play ();
	}

	public virtual void Main ()
	{
		player = GameObject.FindWithTag ("Player");
		playerPhysics = (player.GetComponent ("playerphysics")) as playerphysics;
	}
}
