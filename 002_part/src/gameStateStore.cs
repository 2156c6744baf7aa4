/*
 * Holds one level's play state on a component: timer, star counts, pause, completion and
 * checkpoint. App-wide audio flags and volumes live in static fields. Awake clears ghostMode and
 * unpauses, which also resets Time.timeScale to 1. Start zeroes the timer and counts objects
 * tagged Star unless endless is set. FixedUpdate adds time only while not paused, and completing a
 * level pauses it. getLvlBeatTime sends a location id to a per-location table of target times,
 * returning 0 for ids it does not know.
 */
using UnityEngine;

[System.Serializable]
public class gameStateStore : MonoBehaviour {

	//use endless = true for beat3 on all schools
	public bool endless = false;
	
	//use ghostMode = true for free school
	[System.NonSerialized]
	public static bool ghostMode = false;
	
	public bool loading = false;
	public bool complete = false;
	public bool pause = false;
	
	//variables to show banners
	public bool finishPack1BannerClicked = false;
	public bool freePointsBannerClicked = false;
	
	[System.NonSerialized]
	public static bool sound = true;
	[System.NonSerialized]
	public static bool music = true;
	
	[System.NonSerialized]
	public static float musicVolume;
	[System.NonSerialized]
	public static float soundVolume;
	
	//used after game when you come back from the store to show score with new stars collected.
	[System.NonSerialized]
	public static int afterStarGameDeathScores = -1;
	
	/// <summary>
	/// When no value has been saved yet, each volume starts at 0.9.
	/// </summary>
	public static void initVolumes(){
		musicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.9f);
		soundVolume = PlayerPrefs.GetFloat("SoundVolume", 0.9f);
	}
	
	/// <summary>
	/// Only writes PlayerPrefs; the static volume fields keep their old values until initVolumes
	/// runs again.
	/// </summary>
	public static void saveVolumes(float musicVol, float soundVol){
		PlayerPrefs.SetFloat("MusicVolume", musicVol);
		PlayerPrefs.SetFloat("SoundVolume", soundVol);
	}
	
	
	
	public virtual void Awake(){
			ghostMode = false;
			setPause(false);
	}
	
	
	public static bool isSound(){
		return sound;
	}
	
	public static bool isMusic(){
		return music;
	}
	
	
	/// <summary>
	/// The sound and music flags are static and are not saved to PlayerPrefs by this class.
	/// </summary>
	public static void setSound(bool val){
		sound = val;
	}
	
	public static void setMusic(bool val){
		music = val;
	}
	
	
	public float lvlTime = 0;
	public int starNum = 0;
	public int collectedStarsNum = 0;
	public bool checkpoint = false;
	
	public virtual bool isCheckPoint(){
		return checkpoint;
	}
	
	/// <summary>
	/// Nothing in this class sets checkpoint back to false.
	/// </summary>
	public virtual void getCheckPoint(){
		checkpoint = true;
	}
	
	/// <summary>
	/// With endless set, starNum is not recounted and keeps its current value, 0 by default.
	/// </summary>
	public virtual void Start(){
		lvlTime = 0;
		if(endless) return;
		GameObject[] g = GameObject.FindGameObjectsWithTag("Star");
		starNum = g.Length;
	}
	
	/// <summary>
	/// Inside FixedUpdate Unity's Time.deltaTime gives the fixed step, so lvlTime grows by scaled
	/// seconds. Once paused, timeScale is 0 and the early return also keeps the timer still.
	/// </summary>
	public virtual void FixedUpdate(){
		if(pause) return;
		lvlTime += Time.deltaTime;
	}
	
	public virtual void resetTime(){
		lvlTime = 0;
	}

	public virtual int getMaxStarNum(){
		return starNum;
	}

	/// <summary>
	/// Clears only the star count; the timer and the checkpoint are left as they are.
	/// </summary>
	public virtual void reset(){
		collectedStarsNum = 0;
	}

	public virtual int getCollectedStarNum(){
		return collectedStarsNum;
	}

	public virtual void collectStar(){
		collectedStarsNum++;
	}
	
	public virtual float getLvlTime(){
		return lvlTime;
	}
	
	public virtual bool isLoading(){
		return loading;
	}
	
	public virtual bool isComplete(){
		return complete;
	}
	
	public virtual bool isPaused(){
		return pause;
	}
	
	
	public virtual void setLoading(bool val){
		loading = val;
	}

	/// <summary>
	/// Completing a level also pauses it, which stops the timer and freezes game time.
	/// </summary>
	public virtual void setComplete(bool val){
		complete = val;
		if(complete)
			setPause(true);			
	}
	
	/// <summary>
	/// Time.timeScale is global, so pausing here freezes physics and scaled time for every object
	/// in the game, not just this one.
	/// </summary>
	public virtual void setPause(bool val){
		pause = val;
		if(pause) Time.timeScale = 0; else Time.timeScale = 1;
	}
	
	/// <summary>
	/// Location 1 covers levels 1 to 25, and locations 2 and 3 cover levels 1 to 50. For example,
	/// locId 2 with lvlId 34 gives 65, and locId 4 gives 0.
	/// </summary>
	public virtual float getLvlBeatTime(int locId, int lvlId){
		switch(locId){
		case 1:
			return getLvlBeatTime_Loc1(lvlId);
		case 2:
			return getLvlBeatTime_Loc2(lvlId);
		case 3:
			return getLvlBeatTime_Loc3(lvlId);
		default:
			return 0;
		}
	}
	
	
	
	/// <summary>
	/// Levels outside 1 to 25 fall through to 0.
	/// </summary>
	public virtual float getLvlBeatTime_Loc1(int lvlId){
		
		switch(lvlId){
			
		case 1: return 20;
		case 2: return 22;
		
		case 3: return 34;
		case 4: return 32;
		case 5: return 30;
		case 6: return 30;
		case 7: return 30;
		case 8: return 26;
		
		case 9: return 26;
		case 10: return 29;
		case 11: return 32;
		case 12: return 30;
		case 13: return 21;
		case 14: return 30;
		case 15: return 27;
		case 16: return 30;
		
		case 17: return 35;
		case 18: return 36;
		case 19: return 29;
		case 20: return 37;
		case 21: return 40;
		case 22: return 43;
		case 23: return 30;
		case 24: return 37;
		case 25: return 34;
			
		default: return 0;
		}
	} 
	
	/// <summary>
	/// Levels outside 1 to 50 fall through to 0.
	/// </summary>
	public virtual float getLvlBeatTime_Loc2(int lvlId){
		
		switch(lvlId){
			
		case 1: return 24;
		case 2: return 23;
		case 3: return 34;
		case 4: return 25;
		
		case 5: return 30;
		case 6: return 31;
		case 7: return 15;
		case 8: return 23;
		
		
		case 9: return 23;
		case 10: return 34;
		case 11: return 25;
		case 12: return 27;
		case 13: return 27;
		case 14: return 22;
		case 15: return 36;
		case 16: return 22;
		
		case 17: return 28;
		case 18: return 33;
		case 19: return 38;
		case 20: return 25;
		case 21: return 27;
		case 22: return 45;
		case 23: return 55;
		case 24: return 36;
		case 25: return 35;
		
		case 26: return 30;
		case 27: return 35;
		case 28: return 33;
		case 29: return 26;
		case 30: return 26;
		case 31: return 28;
		case 32: return 30;
		case 33: return 39;
		case 34: return 65;
			
		case 35: return 42;
		case 36: return 31;
		case 37: return 34;
		case 38: return 43;
		case 39: return 43;
		case 40: return 44;
		
		
		case 41: return 33;
		case 42: return 34;
		case 43: return 43;
		case 44: return 42;
		case 45: return 42;
		case 46: return 34;
		case 47: return 30;
		case 48: return 50;
			
		case 49: return 42;
		case 50: return 42;
		
		default: return 0;
		}
	} 
	
	/// <summary>
	/// Levels outside 1 to 50 fall through to 0.
	/// </summary>
	public virtual float getLvlBeatTime_Loc3(int lvlId){
		
		switch(lvlId){
			
		case 1: return 18;
		case 2: return 29;
		case 3: return 27;
		case 4: return 25;
		
		case 5: return 36;
		case 6: return 27;
		case 7: return 33;
		case 8: return 31;
		
		
		case 9: return 28;
		case 10: return 27;
		case 11: return 26;
		case 12: return 32;
		case 13: return 27;
		case 14: return 22;
		case 15: return 22;
		case 16: return 27;
		
		case 17: return 42;
		case 18: return 30;
		case 19: return 28;
		case 20: return 25;
		case 21: return 25;
		case 22: return 29;
		case 23: return 10;
		case 24: return 35;
		case 25: return 23;
		
		case 26: return 22;
		case 27: return 25;
		case 28: return 34;
		case 29: return 37;
		case 30: return 34;
		case 31: return 33;
		case 32: return 28;
		case 33: return 30;
		case 34: return 29;
			
		case 35: return 32;
		case 36: return 28;
		case 37: return 27;
		case 38: return 20;
		case 39: return 23;
		case 40: return 33;
		
		
		case 41: return 38;
		case 42: return 35;
		case 43: return 22;
		case 44: return 37;
		case 45: return 29;
		case 46: return 32;
		case 47: return 26;
		case 48: return 27;
			
		case 49: return 26;
		case 50: return 45;
		
		default: return 0;
		}
	}
	
	public virtual void Main(){}
}
