/*
 * Main menu GUI with one centered Play button, 200 by 60 pixels and 190 pixels above the bottom of
 * the screen, that loads LocMenu.
 */
using System;
using UnityEngine;

[System.Serializable]
public class mainmenucamerascript : MonoBehaviour
{
	public GameObject logo;
	public GUIStyle style;
	public GUIStyle shadowStyle;

	public virtual void OnGUI()
	{
		drawLvlMenu();
	}

	public virtual void drawLoading()
	{
		if (GUI.Button(new Rect(420, 20, 200, 90), "Loading..."))
		{
		}
	}

	public virtual void drawLvlMenu()
	{
		// Drawn twice at the same rect, with shadowStyle first and style on top.
		if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height - 190, 200, 60), "Play", shadowStyle))
		{
			Application.LoadLevel("LocMenu");
		}
		if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height - 190, 200, 60), "Play", style))
		{
			Application.LoadLevel("LocMenu");
		}
	}

	public virtual void Main()
	{
	}
}
