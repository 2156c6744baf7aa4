/*
 * Level selection screen. Start sets the "BG" object's texture to bg1, bg2 or bg3 by location id.
 * Each OnGUI pass shows 25 level buttons for page listId in five columns. A click records the
 * level id, loads the scene named by getLvlName and marks loading. The back button loads
 * "LocMenu". Outside location 1 there are two page buttons, where listId 0 covers levels 1 to 25
 * and listId 1 covers levels 26 to 50.
 */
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
		// An active object named "BG" with a renderer must exist in the scene, and location ids
		// outside 1 to 3 leave its texture unchanged.
		GameObject gameObject = GameObject.Find("BG");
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
		float width = Screen.width / 4;
		float height = Screen.height / 4;
		float x = Screen.width / 2;
		float y = Screen.height / 2 - height / 2f;
		GUI.Button(new Rect(x, y, width, height), loadingButton, style);
	}

	public virtual void drawLvlMenu()
	{
		drawLvlList(listId);
	}

	public virtual void drawLvlList(int listNum)
	{
		int cols = 5;
		int buttonWidth = Screen.height / 7;
		int buttonHeight = Screen.height / 7;
		int gapX = 50;
		int gapY = 10;
		int lvlsPerPage = 25;
		// This centres a grid of 5 buttons and 4 gaps. For example, a 1920 by 1050 screen gives
		// buttons 150 wide and startX = 960 - 375 - 100 = 485.
		int startX = Screen.width / 2 - buttonWidth * cols / 2 - gapX * (cols - 1) / 2;
		// The final 40 lifts the grid. With a screen height of 700, startY is 350 - 250 - 24 - 40
		// = 36.
		int startY = Screen.height / 2 - buttonHeight * lvlsPerPage / cols / 2 - gapY * (lvlsPerPage - 1) / cols / 2 - 40;
		// Page 0 uses lvlButtonArray[0..24] and page 1 uses lvlButtonArray[25..49], so the array
		// needs enough textures for the page shown.
		int firstLvl = 1 + listNum * lvlsPerPage;
		for (int i = firstLvl; i <= firstLvl + lvlsPerPage - 1; i++)
		{
			// Position within the page, 0..24: column is pos % 5, row is pos / 5.
			int pos = (i - 1) % lvlsPerPage;
			if (GUI.Button(new Rect(startX + (buttonWidth + gapX) * (pos % cols), startY + (buttonHeight + gapY) * (pos / cols), buttonWidth, buttonHeight), lvlButtonArray[i - 1], style))
			{
				lvlManagerScript.setCurrentLvlId(i);
				Application.LoadLevel(lvlManagerScript.getLvlName(i));
				loading = true;
			}
		}
		if (GUI.Button(new Rect(5f, Screen.height - buttonHeight * 1.5f - 10f, buttonWidth * 2, buttonHeight * 2), backButton, style))
		{
			Application.LoadLevel("LocMenu");
			loading = true;
		}
		// In location 1 neither page button is drawn, so listId keeps its serialized value.
		if (lvlManagerScript.getCurrentLocId() != 1 && GUI.Button(new Rect(Screen.width - 5 - buttonWidth * 2 * 2 - gapX, Screen.height - buttonHeight * 1.5f - 10f, buttonWidth * 2, buttonHeight * 2), lvl125, style))
		{
			listId = 0;
		}
		if (lvlManagerScript.getCurrentLocId() != 1 && GUI.Button(new Rect(Screen.width - 5 - buttonWidth * 2, Screen.height - buttonHeight * 1.5f - 10f, buttonWidth * 2, buttonHeight * 2), lvl2650, style))
		{
			listId = 1;
		}
		// Drawn after every other button so that it lies on top of them.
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
