/*
 * Loads the MainMenu scene once accumulated frame time reaches wait (3 seconds by default).
 */
using UnityEngine;

public class splashscript : MonoBehaviour {
	public float dtime;
	public float wait = 3;	
	public virtual void init(){}
	public virtual void Update () {
		dtime+=Time.deltaTime;
			if (dtime>= wait) Application.LoadLevel("MainMenu");
	}
	public virtual void Main () {
	}
}
