/*
 * Draws three texture buttons for location packs 1 to 3 at the screen's horizontal center, plus an
 * exit button. Choosing a pack stores its id through lvlManagerScript.setCurrentLocId and loads
 * "LvlMenu". It also sets loading, so every later GUI pass draws the loading image over the menu.
 */
using System;
using UnityEngine;

[Serializable]
public class LocMenuScriptOld : MonoBehaviour
{
	public lvlmanagerscript lvlManagerScript;

	public bool loading;

	public GUIStyle style;

	public Texture pack1Tex;

	public Texture pack2Tex;

	public Texture pack3Tex;

	public Texture loadingButton;

	public virtual void OnGUI()
	{
		drawLocMenu();
	}

	public virtual void drawLoading()
	{
		// The integer division truncates before the value becomes a float, and x is the screen
		// center, so the image's left edge sits at the middle.
		float width = Screen.width / 4;
		float height = Screen.height / 4;
		float x = Screen.width / 2;
		float y = Screen.height / 2 - height / 2f;
		GUI.Button(new Rect(x, y, width, height), loadingButton, style);
	}

	public virtual void drawLocMenu()
	{
		int width = Screen.width / 4;
		int height = Screen.height / 4;
		int gap = 20;
		// Screen.height / 4 - height is 0, so with a height of 800 the three buttons start at y
		// 20, 180 and 340, each 200 pixels tall.
		if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 4 - height + gap, width, height), pack1Tex, style))
		{
			lvlManagerScript.setCurrentLocId(1);
			Application.LoadLevel("LvlMenu");
			loading = true;
		}
		if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 4 - height + 4 * gap + height / 2, width, height), pack2Tex, style))
		{
			lvlManagerScript.setCurrentLocId(2);
			Application.LoadLevel("LvlMenu");
			loading = true;
		}
		if (GUI.Button(new Rect(Screen.width / 2 - width / 2, Screen.height / 4 - height + 7 * gap + height, width, height), pack3Tex, style))
		{
			lvlManagerScript.setCurrentLocId(3);
			Application.LoadLevel("LvlMenu");
			loading = true;
		}
		// The exit button keeps a fixed 150 by 100 pixel size, inset 10 pixels from the
		// bottom-right corner.
		if (GUI.Button(new Rect(Screen.width - 160, Screen.height - 110, 150f, 100f), "Exit ->"))
		{
			Application.Quit();
		}
		if (loading)
		{
			drawLoading();
		}
	}

	public virtual void Main()
	{
		lvlManagerScript = (lvlmanagerscript)GetComponent("lvlmanagerscript");
	}
}
