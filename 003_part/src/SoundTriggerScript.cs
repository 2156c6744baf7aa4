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
	/// <summary>
	/// When the player's active object is no longer this one, the looping active sound is stopped
	/// and the out sound plays once.
	/// </summary>
	public virtual void FixedUpdate ()
	{
		if (isPlaying && playerPhysics.getActiveObject () != ((Component)((Component)this).transform).gameObject) {
			isPlaying = false;
			if (((Component)this).audio.clip == activeSound) {
				((Component)this).audio.Stop ();
			}
			outPlay ();
		}
	}

	public virtual void touchPlay ()
	{
		if (touchSound == null) {
			return;
		}
		((Component)this).audio.clip = touchSound;
		((Component)this).audio.loop = false;
		((Component)this).audio.Play ();
	}

	/// <summary>
	/// isPlaying keeps the loop from restarting each call until FixedUpdate clears it.
	/// </summary>
	public virtual void activePlay ()
	{
		if (isPlaying) {
			return;
		}
		if (activeSound == null) {
			return;
		}
		((Component)this).audio.clip = activeSound;
		((Component)this).audio.loop = true;
		((Component)this).audio.Play ();
		isPlaying = true;
	}

	public virtual void outPlay ()
	{
		if (outSound == null) {
			return;
		}
		((Component)this).audio.clip = outSound;
		((Component)this).audio.loop = false;
		((Component)this).audio.Play ();
	}

	public virtual void shootPlay ()
	{
		if (shootSound == null) {
			return;
		}
		((Component)this).audio.clip = shootSound;
		((Component)this).audio.loop = false;
		((Component)this).audio.Play ();
	}

	public virtual void Main ()
	{
		player = GameObject.FindWithTag ("Player");
		playerPhysics = (player.GetComponent ("playerphysics")) as playerphysics;
	}
}
