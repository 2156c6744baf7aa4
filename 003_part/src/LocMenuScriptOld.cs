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
		float num = Screen.width / 4;
		float num2 = Screen.height / 4;
		float num3 = Screen.width / 2;
		float num4 = Screen.height / 2 - num2 / 2f;
		GUI.Button(new Rect(num3, num4, num, num2), loadingButton, style);
	}

	public virtual void drawLocMenu()
	{
		// Buttons are a quarter of the screen in each direction and stacked with gaps of 20-pixel
		// steps.
		int num = Screen.width / 4;
		int num2 = Screen.height / 4;
		int num3 = 20;
		if (GUI.Button(new Rect(Screen.width / 2 - num / 2, Screen.height / 4 - num2 + num3, num, num2), pack1Tex, style))
		{
			// The chosen world id is stored before the level menu scene loads.
			lvlManagerScript.setCurrentLocId(1);
			Application.LoadLevel("LvlMenu");
			loading = true;
		}
		if (GUI.Button(new Rect(Screen.width / 2 - num / 2, Screen.height / 4 - num2 + 4 * num3 + num2 / 2, num, num2), pack2Tex, style))
		{
			lvlManagerScript.setCurrentLocId(2);
			Application.LoadLevel("LvlMenu");
			loading = true;
		}
		if (GUI.Button(new Rect(Screen.width / 2 - num / 2, Screen.height / 4 - num2 + 7 * num3 + num2, num, num2), pack3Tex, style))
		{
			lvlManagerScript.setCurrentLocId(3);
			Application.LoadLevel("LvlMenu");
			loading = true;
		}
		if (GUI.Button(new Rect(Screen.width - 160, Screen.height - 110, 150f, 100f), "Exit ->"))
		{
			Application.Quit();
		}
		// The loading overlay is drawn from the frame after a button press until the scene
		// changes.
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
