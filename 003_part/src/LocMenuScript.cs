/*
 * Lays out worldObjArr in a horizontal row with the selected object enlarged. Every OnGUI pass
 * calls setLoc with index 1, so positions and scales are rewritten each GUI call.
 */
using System;
using UnityEngine;

[Serializable]
public class LocMenuScript : MonoBehaviour
{
	public lvlmanagerscript lvlManagerScript;

	public GameObject[] worldObjArr;

	public Vector3 center = Vector3.zero;

	public Vector3 offset = new Vector3(18f, 0f, 0f);

	public float activeScale = 16f;

	public float backScale = 12f;

	public int currIndex = 1;

	public virtual void OnGUI()
	{
		drawLocMenu();
	}

	public virtual void drawLoading()
	{
	}

	public virtual void drawLocMenu()
	{
		setLoc(1);
	}

	public virtual void setLoc(int index)
	{
		int length = worldObjArr.Length;
		Vector3 startPos = center - offset;
		for (int i = -1; i < length - 1; i++)
		{
			// Adding length keeps the modulo non-negative. With 3 objects and index 1, i = -1, 0,
			// 1 gives objects 0, 1 and 2 at center - offset, center and center + offset, so the
			// chosen object always sits at center.
			int objIndex = (i + index + length) % length;
			worldObjArr[objIndex].transform.position = startPos + offset * (i + 1);
			if (objIndex == index)
			{
				worldObjArr[objIndex].transform.localScale = new Vector3(1f, 1f, 1f) * activeScale;
			}
			else
			{
				worldObjArr[objIndex].transform.localScale = new Vector3(1f, 1f, 1f) * backScale;
			}
		}
	}

	public virtual void Main()
	{
		lvlManagerScript = (lvlmanagerscript)GetComponent("lvlmanagerscript");
	}
}
