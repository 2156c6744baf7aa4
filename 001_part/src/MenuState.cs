/*
 * Holds the menu state and the camera references as statics that every menu script shares without
 * needing an instance.
 */
using UnityEngine;


public class MenuState : MonoBehaviour {
	
	public enum StateEnum {
		
		MainMenu,
		LocMenu,
		LvlMenu
	}
	
	
	
	public static GameObject lvlCamera;
	public static GameObject locCamera;
	public static GameObject mainCamera;
	
	public static StateEnum currentState = StateEnum.MainMenu;

}
