/*
 * Routes calls to an active game object's behaviour component, chosen by a numeric kind id.
 * activeObjectId picks which component is fetched by name with GetComponent, and which of its
 * methods runs: physics, shoot, player collision, lever or reload. Each dispatcher covers its own
 * subset of ids. An id outside that subset does nothing, or makes reloadItself return false.
 * collidePlayer checks a global ghostMode flag first. Main copies the loop flag onto the attached
 * audio source.
 */
using UnityEngine;

[System.Serializable]
public class activeobjectinterface : MonoBehaviour
{
	/// <summary>
	/// -1 matches no case in any switch, so until an id is set every dispatcher does nothing and
	/// reloadItself returns false.
	/// </summary>
	public int activeObjectId = -1;
	/// <summary>
	/// Read and written only through setShootType and getShootType in this class.
	/// </summary>
	public int shootType = 1;
	/// <summary>
	/// Copied onto the audio source's loop setting in Main.
	/// </summary>
	public bool loop;
	
	/// <summary>
	/// Accepts object so callers can pass a boxed number or a numeric string. Convert.ToInt32
	/// returns 0 for null, rounds 2.5 to the even value 2, and throws FormatException on a
	/// non-numeric string.
	/// </summary>
	public virtual void  setActiveObjectId( object id )
	{
		activeObjectId = System.Convert.ToInt32(id);
	}
	
	public virtual int  getActiveObjectId()
	{
		return activeObjectId;
	}

	/// <summary>
	/// Converted the same way as setActiveObjectId, with the same handling of null, fractions and
	/// non-numeric strings.
	/// </summary>
	public virtual void  setShootType( object type )
	{
		shootType = System.Convert.ToInt32(type);
	}
	
	public virtual int  getShootType()
	{
		return shootType;
	}
	
	/// <summary>
	/// The id used is this component's own, not one read from activeObject, so the two must agree.
	/// If activeObject lacks the named component, GetComponent gives null and the following call
	/// throws NullReferenceException.
	/// </summary>
	public virtual void  calculatePlayerPhysics( GameObject activeObject )
	{		
		switch (activeObjectId)
		{
			case 1:
				wallscript wScript = (wallscript)activeObject.GetComponent("wallscript");
				wScript.calculatePlayerPhysics();
				break;
			case 2:
				stickscript sScript = (stickscript)activeObject.GetComponent("stickscript");
				sScript.calculatePlayerPhysics();
				break;
			case 3:
				spinspherescript spInsphereScript = (spinspherescript)activeObject.GetComponent("spinspherescript");
				spInsphereScript.calculatePlayerPhysics();
				break;
			case 4:
				spinspearscript spinSpearScript = (spinspearscript)activeObject.GetComponent("spinspearscript");
				spinSpearScript.calculatePlayerPhysics();
				break;
			case 5:
				flyscript fScript = (flyscript)activeObject.GetComponent("flyscript");
				fScript.calculatePlayerPhysics();
				break;
			case 6:
				gravityscript gScript = (gravityscript)activeObject.GetComponent("gravityscript");
				gScript.calculatePlayerPhysics();
				break;
			case 7:
				minescript mScript = (minescript)activeObject.GetComponent("minescript");
				mScript.calculatePlayerPhysics();
				break;
			case 8:
				goalscript goScript = (goalscript)activeObject.GetComponent("goalscript");
				goScript.calculatePlayerPhysics();
				break;
			case 9:
				waterscript wtScript = (waterscript)activeObject.GetComponent("waterscript");
				wtScript.calculatePlayerPhysics();
				break;
			case 10:
				jumperscript jScript = (jumperscript)activeObject.GetComponent("jumperscript");
				jScript.calculatePlayerPhysics();
				break;
			case 11:
				sliderscript slScript = (sliderscript)activeObject.GetComponent("sliderscript");
				slScript.calculatePlayerPhysics();
				break;
			case 12:
				checkpointscript cScript = (checkpointscript)activeObject.GetComponent("checkpointscript");
				cScript.calculatePlayerPhysics();
				break;
			case 13:
				gatescript gtScript = (gatescript)activeObject.GetComponent("gatescript");
				gtScript.calculatePlayerPhysics();
				break;
			case 14:
				leverscript lScript = (leverscript)activeObject.GetComponent("leverscript");
				lScript.calculatePlayerPhysics();
				break;
			case 15:
				portalscript prScript = (portalscript)activeObject.GetComponent("portalscript");
				prScript.calculatePlayerPhysics();
				break;
			case 16:
				meltscript mltScript = (meltscript)activeObject.GetComponent("meltscript");
				mltScript.calculatePlayerPhysics();
				break;
			case 17:
				bubblescript blScript = (bubblescript)activeObject.GetComponent("bubblescript");
				blScript.calculatePlayerPhysics();
				break;
			case 18:
				firescript frScript = (firescript)activeObject.GetComponent("firescript");
				frScript.calculatePlayerPhysics();
				break;
			case 19:
				firedownscript fdScript = (firedownscript)activeObject.GetComponent("firedownscript");
				fdScript.calculatePlayerPhysics();
				break;
			case 20:
				icescript iceScript = (icescript)activeObject.GetComponent("icescript");
				iceScript.calculatePlayerPhysics();
				break;
			case 21:
				starscript stScript = (starscript)activeObject.GetComponent("starscript");
				break;
		}
	}
	
	/// <summary>
	/// Passes dir unchanged to the matching component's shoot. It covers ids 1 to 21, the widest
	/// range of the dispatchers.
	/// </summary>
	public virtual void  shoot( GameObject activeObject, Vector3 dir )
	{
		switch (activeObjectId)
		{
			case 1:
				wallscript wScript = (wallscript)activeObject.GetComponent("wallscript");
				wScript.shoot(dir);
				break;
			case 2:
				stickscript sScript = (stickscript)activeObject.GetComponent("stickscript");
				sScript.shoot(dir);
				break;
			case 3:
				spinspherescript spInsphereScript = (spinspherescript)activeObject.GetComponent("spinspherescript");
				spInsphereScript.shoot(dir);
				break;
			case 4:
				spinspearscript spinSpearScript = (spinspearscript)activeObject.GetComponent("spinspearscript");
				spinSpearScript.shoot(dir);
				break;
			case 5:
				flyscript fScript = (flyscript)activeObject.GetComponent("flyscript");
				fScript.shoot(dir);
				break;
			case 6:
				gravityscript gScript = (gravityscript)activeObject.GetComponent("gravityscript");
				gScript.shoot(dir);
				break;
			case 7:
				minescript mScript = (minescript)activeObject.GetComponent("minescript");
				mScript.shoot(dir);
				break;
			case 8:
				goalscript goScript = (goalscript)activeObject.GetComponent("goalscript");
				goScript.shoot(dir);
				break;
			case 9:
				waterscript wtScript = (waterscript)activeObject.GetComponent("waterscript");
				wtScript.shoot(dir);
				break;
			case 10:
				jumperscript jScript = (jumperscript)activeObject.GetComponent("jumperscript");
				jScript.shoot(dir);
				break;
			case 11:
				sliderscript slScript = (sliderscript)activeObject.GetComponent("sliderscript");
				slScript.shoot(dir);
				break;
			case 12:
				checkpointscript cScript = (checkpointscript)activeObject.GetComponent("checkpointscript");
				cScript.shoot(dir);
				break;
			case 13:
				gatescript gtScript = (gatescript)activeObject.GetComponent("gatescript");
				gtScript.shoot(dir);
				break;
			case 14:
				leverscript lScript = (leverscript)activeObject.GetComponent("leverscript");
				lScript.shoot(dir);
				break;
			case 15:
				portalscript prScript = (portalscript)activeObject.GetComponent("portalscript");
				prScript.shoot(dir);
				break;
			case 16:
				meltscript mltScript = (meltscript)activeObject.GetComponent("meltscript");
				mltScript.shoot(dir);
				break;
			case 17:
				bubblescript blScript = (bubblescript)activeObject.GetComponent("bubblescript");
				blScript.shoot(dir);
				break;
			case 18:
				firescript frScript = (firescript)activeObject.GetComponent("firescript");
				frScript.shoot(dir);
				break;
			case 19:
				firedownscript fdScript = (firedownscript)activeObject.GetComponent("firedownscript");
				fdScript.shoot(dir);
				break;
			case 20:
				icescript iceScript = (icescript)activeObject.GetComponent("icescript");
				iceScript.shoot(dir);
				break;
			case 21:
				starscript stScript = (starscript)activeObject.GetComponent("starscript");
				stScript.shoot(dir);
				break;
		}
	}
	
	/// <summary>
	/// In the normal branch id 4 has no case, so that kind gets no collision call from here.
	/// </summary>
	public virtual void  collidePlayer( GameObject activeObject )
	{
		// In ghost mode only the goal kind, id 8, is forwarded; every other id is skipped.
		if (gameStateStore.ghostMode)
		{
			switch (activeObjectId)
			{
				case 8:
					goalscript goScript = (goalscript)activeObject.GetComponent("goalscript");
					goScript.collidePlayer();
					break;
			}
		}
		else
		{
			switch (activeObjectId)
			{
				case 1:
					wallscript wScript = (wallscript)activeObject.GetComponent("wallscript");
					wScript.collidePlayer();
					break;
				case 2:
					stickscript sScript = (stickscript)activeObject.GetComponent("stickscript");
					sScript.collidePlayer();
					break;
				case 3:
					spinspherescript spInsphereScript = (spinspherescript)activeObject.GetComponent("spinspherescript");
					spInsphereScript.collidePlayer();
					break;
				case 5:
					flyscript fScript = (flyscript)activeObject.GetComponent("flyscript");
					fScript.collidePlayer();
					break;
				case 6:
					gravityscript gScript = (gravityscript)activeObject.GetComponent("gravityscript");
					gScript.collidePlayer();
					break;
				case 7:
					minescript mScript = (minescript)activeObject.GetComponent("minescript");
					mScript.collidePlayer();
					break;
				case 8:
					goalscript goScript = (goalscript)activeObject.GetComponent("goalscript");
					goScript.collidePlayer();
					break;
				case 9:
					waterscript wtScript = (waterscript)activeObject.GetComponent("waterscript");
					wtScript.collidePlayer();
					break;
				case 10:
					jumperscript jScript = (jumperscript)activeObject.GetComponent("jumperscript");
					jScript.collidePlayer();
					break;
				case 11:
					sliderscript slScript = (sliderscript)activeObject.GetComponent("sliderscript");
					slScript.collidePlayer();
					break;
				case 12:
					checkpointscript cScript = (checkpointscript)activeObject.GetComponent("checkpointscript");
					cScript.collidePlayer();
					break;
				case 13:
					gatescript gtScript = (gatescript)activeObject.GetComponent("gatescript");
					gtScript.collidePlayer();
					break;
				case 14:
					leverscript lScript = (leverscript)activeObject.GetComponent("leverscript");
					lScript.collidePlayer();
					break;
				case 15:
					portalscript prScript = (portalscript)activeObject.GetComponent("portalscript");
					prScript.collidePlayer();
					break;
				case 16:
					meltscript mltScript = (meltscript)activeObject.GetComponent("meltscript");
					mltScript.collidePlayer();
					break;
				case 17:
					bubblescript blScript = (bubblescript)activeObject.GetComponent("bubblescript");
					blScript.collidePlayer();
					break;
				case 18:
					firescript frScript = (firescript)activeObject.GetComponent("firescript");
					frScript.collidePlayer();
					break;
				case 19:
					firedownscript fdScript = (firedownscript)activeObject.GetComponent("firedownscript");
					fdScript.collidePlayer();
					break;
				case 20:
					icescript iceScript = (icescript)activeObject.GetComponent("icescript");
					iceScript.collidePlayer();
					break;
				case 21:
					starscript stScript = (starscript)activeObject.GetComponent("starscript");
					stScript.collidePlayer();

					break;
			}
		}
	}
	
	/// <summary>
	/// Only ids 1, 6, 7, 13, 15, 18 and 19 respond. value is passed on unchanged.
	/// </summary>
	public virtual void  leverScenario( GameObject activeObject, bool value )
	{
		switch (activeObjectId)
		{
			case 1:
				wallscript wScript = (wallscript)activeObject.GetComponent("wallscript");
				wScript.leverScenario(value);
				break;
			case 6:
				gravityscript gScript = (gravityscript)activeObject.GetComponent("gravityscript");
				gScript.leverScenario(value);
				break;
			case 7:
				minescript mScript = (minescript)activeObject.GetComponent("minescript");
				mScript.leverScenario(value);
				break;
			case 13:
				gatescript gtScript = (gatescript)activeObject.GetComponent("gatescript");
				gtScript.leverScenario(value);
				break;
			case 15:
				portalscript prScript = (portalscript)activeObject.GetComponent("portalscript");
				prScript.leverScenario(value);
				break;
			case 18:
				firescript fScript = (firescript)activeObject.GetComponent("firescript");
				fScript.leverScenario(value);
				break;
			case 19:
				firedownscript fdScript = (firedownscript)activeObject.GetComponent("firedownscript");
				fdScript.leverScenario(value);
				break;
		}	
	}
	
	/// <summary>
	/// etalon is handed to the component's reload. The result tells the caller whether this kind
	/// handled the reload: true for ids 1, 6, 7, 13, 15, 16, 18, 19, 20 and 21, and false
	/// otherwise.
	/// </summary>
	public virtual bool  reloadItself( GameObject activeObject, GameObject etalon )
	{
		switch (activeObjectId)
		{
			case 1:
				wallscript wScript = (wallscript)activeObject.GetComponent("wallscript");
				wScript.reload(etalon);
				return true;
			case 6:
				gravityscript gScript = (gravityscript)activeObject.GetComponent("gravityscript");
				gScript.reload(etalon);
				return true;
			case 7:
				minescript mScript = (minescript)activeObject.GetComponent("minescript");
				mScript.reload(etalon);
				return true;
			case 13:
				gatescript gtScript = (gatescript)activeObject.GetComponent("gatescript");
				gtScript.reload(etalon);
				return true;
			case 15:
				portalscript prScript = (portalscript)activeObject.GetComponent("portalscript");
				prScript.reload(etalon);
				return true;
			case 16:
				meltscript mltScript = (meltscript)activeObject.GetComponent("meltscript");
				mltScript.reload(etalon);
				return true;
			case 18:
				firescript fScript = (firescript)activeObject.GetComponent("firescript");
				fScript.reload(etalon);
				return true;
			case 19:
				firedownscript fdScript = (firedownscript)activeObject.GetComponent("firedownscript");
				fdScript.reload(etalon);
				return true;
			case 20:
				icescript iceScript = (icescript)activeObject.GetComponent("icescript");
				iceScript.reload(etalon);
				return true;
			case 21:
				starscript stScript = (starscript)activeObject.GetComponent("starscript");
				stScript.reload(etalon);
				return true;
		}
		// Reached for any id without a reload case, including the default -1.
		return false;
	}
	
	public virtual void  Main()
	{
		// Without an attached audio source, Main leaves loop unapplied.
		if(audio != null)
			audio.loop = loop;
	}
}
