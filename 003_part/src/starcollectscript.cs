/*
 * Collects the star by distance: each frame, if the player (z flattened to 0) is within 1.5 units,
 * starscript.onPlayerCollision runs.
 */
using UnityEngine;

public class starcollectscript : MonoBehaviour {
	public playerphysics playerPhysics;
	public GameObject player;
	public lvlmanagerscript lvlManagerScript;
	public starscript script;
	
	
	public virtual void Update ()
	{
		var	ppV = player.transform.position;
		var realppV =new Vector3(ppV.x,ppV.y,0);
		// The star's own z is kept, so once starscript moves it 100 units back this check fails
		// and collection stops repeating.
		if ((realppV-transform.position).magnitude>=1.5f) return;		
		script.onPlayerCollision(Vector3.zero,0);
	}


	public virtual void Main () {
		player 		= GameObject.FindWithTag("Player");
		playerPhysics 	= player.GetComponent("playerphysics") as playerphysics;
		lvlManagerScript	= player.GetComponent("lvlmanagerscript") as lvlmanagerscript;
		script	= transform.gameObject.GetComponent("starscript") as starscript;
	}
}
