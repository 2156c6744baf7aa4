/*
 * Moves a background layer in proportion to the camera's movement, giving a parallax effect, and
 * can add a constant drift that wraps around a trigger object. Main finds the camera, trigger and
 * player by tag or name, then calls init to record the layer's start position and the player's
 * start x and y. Each FixedUpdate places the layer from the camera offset, adds drift through
 * moove when noMoove is false, and pins fixed axes back to the start.
 */
using UnityEngine;

[System.Serializable]
public class bgparallaxscript : MonoBehaviour
{
	public GameObject currentCam;
	public camerascript cameraScript;
	public GameObject touchTrigger;
	public Vector3 pos;
	/// <summary>
	/// Percent of the camera's displacement that the layer follows. At 50, a camera 10 units right
	/// of the player's start x puts the layer 5 units right of pos.x; at 100 it moves with the
	/// camera.
	/// </summary>
	public float distanceFactor = 100.0f;
	public float startX;
	public float startY;
	public GameObject player;
	public Vector3 speed = new Vector3(-0.5f, 0f, 0f);
	public Vector3 dPos = Vector3.zero;
	public Vector3 start = Vector3.zero;
	public bool noMoove = true;
	public bool hardBorders = false;
	public bool yFixed = false;
	public bool xFixed = false;
	
	public virtual void  init()
	{
		pos = transform.position;
		startX = player.transform.position.x;
		startY = player.transform.position.y;
		if (!noMoove)
			noMooveInit();
	}

	public virtual void  noMooveInit()
	{
		start = transform.position;
		dPos = Vector3.zero;
	}


	public virtual void  FixedUpdate()
	{
		// x and y are set afresh from pos below, so removing last step's drift here mainly keeps z
		// from accumulating across steps.
		transform.position = transform.position - dPos;
		
		transform.position = new Vector3(pos.x + (- startX + currentCam.transform.position.x) * (distanceFactor / 100.0f ), transform.position.y, transform.position.z);
		
		transform.position = new Vector3(transform.position.x, pos.y + (- startY + currentCam.transform.position.y) * (distanceFactor / 100.0f ), transform.position.z);

		if (!noMoove)	
			moove();
		
		if (yFixed)
		{
			transform.position = new Vector3(transform.position.x, pos.y, transform.position.z);
		}
		if (xFixed)
		{
			// A fixed axis discards both parallax and drift and returns to the start position.
			transform.position = new Vector3(pos.x, transform.position.y, transform.position.z);
		}
		
	}

	public virtual void  moove()
	{

		// Wrap threshold: the trigger's left edge minus half the layer's width; without
		// hardBorders it lies half a trigger width further left.
		float hardBordersDistance =  touchTrigger.transform.position.x - touchTrigger.transform.lossyScale.x / 2 - transform.lossyScale.x / 2;
		
		if (!hardBorders) 
			hardBordersDistance =  touchTrigger.transform.position.x - touchTrigger.transform.lossyScale.x - transform.lossyScale.x / 2;
				
		Vector3 dir = speed; 
		dir.Normalize ();
		Vector3 dspeed = Vector3.zero;
		dspeed = speed * Time.deltaTime;
		// dPos accumulates the drift. With speed x -0.5 and a 0.02 s step, each step adds -0.01.
		dPos = dPos + dspeed;

		if (dPos.x + transform.position.x <= hardBordersDistance)
		{
			// Once the drift passes the threshold, the layer wraps to a place beside the trigger's
			// right side, which is turned into an offset from the current x.
			dPos.x = touchTrigger.transform.position.x + touchTrigger.transform.lossyScale.x / 2 + transform.lossyScale.x / 2;
				
			if (!hardBorders) 
				dPos.x =  touchTrigger.transform.position.x + touchTrigger.transform.lossyScale.x + transform.lossyScale.x / 2;
						
			dPos.x = dPos.x - transform.position.x;
		}
			
			
			
			// The total drift is added after the parallax placement and removed again at the start
			// of the next FixedUpdate.
			transform.position = transform.position + dPos;
		}
	
	public virtual void  Main()
	{
		currentCam = GameObject.FindWithTag("MainCamera");
		cameraScript  = (camerascript) currentCam.GetComponent ("camerascript");
		touchTrigger = GameObject.Find("TouchTrigger");
		player = GameObject.FindWithTag("Player");
		init();
	}
}
