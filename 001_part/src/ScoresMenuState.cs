/*
 * Holds static menu state shared across scripts and scene loads, starting at MainMenu.
 */
using UnityEngine;

public class ScoresMenuState : MonoBehaviour {

    public enum StateEnum {
        MainMenu = 0,
        LvlMenu = 1
    }

    public static GameObject lvlCamera;
    public static GameObject  mainCamera;

    public static StateEnum currentState = StateEnum.MainMenu;
}
