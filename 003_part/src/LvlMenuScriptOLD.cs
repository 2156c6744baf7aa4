using System;
using UnityEngine;

[Serializable]
public class LvlMenuScriptOLD : MonoBehaviour
{
	public lvlmanagerscript lvlManagerScript;

	public bool loading;

	public Texture backButton;

	public Texture lvl125;

	public Texture lvl2650;

	public Texture loadingButton;

	public Texture bg1;

	public Texture bg2;

	public Texture bg3;

	public Texture[] lvlButtonArray;

	public GUIStyle style;

	public int listId;

	public virtual void Start()
	{
		GameObject gameObject = GameObject.Find("BG");
		// World ids 1 to 3 pick the background; any other id keeps the one in the scene.
		if (lvlManagerScript.getCurrentLocId() == 1)
		{
			gameObject.renderer.material.mainTexture = bg1;
		}
		if (lvlManagerScript.getCurrentLocId() == 2)
		{
			gameObject.renderer.material.mainTexture = bg2;
		}
		if (lvlManagerScript.getCurrentLocId() == 3)
		{
			gameObject.renderer.material.mainTexture = bg3;
		}
	}

	public virtual void OnGUI()
	{
		drawLvlMenu();
	}

	public virtual void drawLoading()
	{
		float num = Screen.width / 4;
		float num2 = Screen.height / 4;
		float num3 = Screen.width / 2;
		float num4 = Screen.height / 2 - num2 / 2f;
		GUI.Button(new Rect(num3, num4, num, num2), loadingButton, style);
	}

	public virtual void drawLvlMenu()
	{
		drawLvlList(listId);
	}

	public virtual void drawLvlList(int listNum)
	{
		int num = 5;
		int num2 = Screen.height / 7;
		int num3 = Screen.height / 7;
		int num4 = 50;
		int num5 = 10;
		int num6 = 25;
		// Centres a grid of 5 columns of square buttons, each a seventh of the screen height, 50
		// pixels apart.
		int num7 = Screen.width / 2 - num2 * num / 2 - num4 * (num - 1) / 2;
		// Vertical start centres 25 / 5 = 5 rows with 10-pixel gaps, then shifts up 40 pixels.
		int num8 = Screen.height / 2 - num3 * num6 / num / 2 - num5 * (num6 - 1) / num / 2 + -40;
		// Page listNum shows levels 1 + 25 * listNum through 25 * (listNum + 1); lvlButtonArray
		// needs that many entries.
		int num9 = 1 + listNum * num6;
		for (int i = num9; i <= num9 + num6 - 1; i++)
		{
			// Position within the page, 0..24: column is num10 % 5, row is num10 / 5.
			int num10 = (i - 1) % num6;
			if (GUI.Button(new Rect(num7 + (num2 + num4) * (num10 % num), num8 + (num3 + num5) * (num10 / num), num2, num3), lvlButtonArray[i - 1], style))
			{
				lvlManagerScript.setCurrentLvlId(i);
				Application.LoadLevel(lvlManagerScript.getLvlName(i));
				loading = true;
			}
		}
		if (GUI.Button(new Rect(5f, Screen.height - num3 * 1.5f - 10f, num2 * 2, num3 * 2), backButton, style))
		{
			Application.LoadLevel("LocMenu");
			loading = true;
		}
		// The page switch buttons appear for every world except world 1, which only ever shows the
		// first page.
		if (lvlManagerScript.getCurrentLocId() != 1 && GUI.Button(new Rect(Screen.width - 5 - num2 * 2 * 2 - num4, Screen.height - num3 * 1.5f - 10f, num2 * 2, num3 * 2), lvl125, style))
		{
			listId = 0;
		}
		if (lvlManagerScript.getCurrentLocId() != 1 && GUI.Button(new Rect(Screen.width - 5 - num2 * 2, Screen.height - num3 * 1.5f - 10f, num2 * 2, num3 * 2), lvl2650, style))
		{
			listId = 1;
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
