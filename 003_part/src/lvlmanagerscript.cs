/*
 * Keeps level progress in PlayerPrefs: the current location and level, the last opened level per
 * location, star records and best times. Keys are built as lvl_<loc>_<loc>_<lvl>. Location 1 has
 * 25 levels and every other location has 50. completeLvl marks the level complete in the
 * gameStateStore found by Main, saves time and stars, and unlocks further levels.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class lvlmanagerscript : MonoBehaviour
{
	public bool loading;
	public gameStateStore stateStore;

	public virtual int getMaxLvlId()
	{
		return getCurrentLocId() == 1 ? 25 : 50;
	}

	public virtual int getMaxLvlId(int locId)
	{
		return locId == 1 ? 25 : 50;
	}

	public virtual int getCurrentLvlId()
	{
		return PlayerPrefs.GetInt("CurrentLvlId", 1);
	}

	public virtual void setCurrentLvlId(object value)
	{
		PlayerPrefs.SetInt("CurrentLvlId", RuntimeServices.UnboxInt32(value));
	}

	public virtual int getCurrentLocId()
	{
		return PlayerPrefs.GetInt("CurrentLocId", 1);
	}

	public virtual void setCurrentLocId(object value)
	{
		PlayerPrefs.SetInt("CurrentLocId", RuntimeServices.UnboxInt32(value));
	}

	public virtual string getLvlName(object id)
	{
		// Location 0 maps to the endless scene whatever the id.
		return getCurrentLocId() != 0 ? "lvl_" + getCurrentLocId() + "_" + getCurrentLocId() + "_" + id : "endless";
	}

	public virtual int nextLvl()
	{
		int nextId = getCurrentLvlId() + 1;
		// Going past the last level wraps to 1, while prevLvl stays at 1.
		if (nextId > getMaxLvlId())
		{
			nextId = 1;
		}
		setCurrentLvlId(nextId);
		return getCurrentLvlId();
	}

	public virtual int prevLvl()
	{
		int currentId = getCurrentLvlId();
		int nextId = currentId - 1;
		if (nextId < 1)
		{
			nextId = 1;
		}
		setCurrentLvlId(nextId);
		return getCurrentLvlId();
	}

	public virtual void completeLvl()
	{
		int currentLvlId = getCurrentLvlId();
		int currentLocId = getCurrentLocId();
		stateStore.setComplete(true);
		if (!gameStateStore.ghostMode)
		{
			setLvlTimeRecord(stateStore.getLvlTime(), currentLocId, currentLvlId);
		}
		else
		{
			// A ghost-mode run stores -5, which setLvlTimeRecord writes only when no positive
			// record exists.
			setLvlTimeRecord(-5, currentLocId, currentLvlId);
		}
		saveStarsNum();
		int openUntilLvlId = currentLvlId;
		int maxLvlId = getMaxLvlId(currentLocId);
		if (maxLvlId > currentLvlId)
		{
			openUntilLvlId++;
		}
		else
		{
			openUntilLvlId = maxLvlId;
		}
		setLvlOpened(currentLocId, openUntilLvlId);
		// Finishing level 20 of location 1 opens level 21, which also opens locations 2 and 3.
		if (currentLocId == 1 && openUntilLvlId > 20)
		{
			openLocation(2);
			openLocation(3);
		}
		// Locations 1 to 3 fall through to a second unlock, so finishing level 5 opens up to 7;
		// other locations stop after one. At the last level both steps stay at the maximum.
		switch (currentLocId)
		{
		case 1:
		{
			break;
		}
		case 2:
		{
			break;
		}
		default:
		{
			if (currentLocId != 3)
			{
				return;
			}
			break;
		}
		}
		if (maxLvlId > openUntilLvlId)
		{
			openUntilLvlId++;
		}
		else
		{
			openUntilLvlId = maxLvlId;
		}
		setLvlOpened(currentLocId, openUntilLvlId);
	}

	public virtual void openLocation(int locId)
	{
		string key = "loc_" + locId + "_isOpened";
		PlayerPrefs.SetInt(key, 1);
	}

	public virtual bool isLvlOpened(int locId, int lvlId)
	{
		string key = "loc_" + locId + "_lastOpenedLvl";
		int lastOpenedLvlId = PlayerPrefs.GetInt(key, 1);
		return (lvlId > lastOpenedLvlId ? 0 : 1) != 0;
	}

	public virtual void setLvlOpened(int locId, int lvlId)
	{
		string key = "loc_" + locId + "_lastOpenedLvl";
		// The stored value only rises, so opening an already reachable level changes nothing.
		if (isLvlOpened(locId, lvlId))
		{
			return;
		}
		PlayerPrefs.SetInt(key, lvlId);
	}

	public virtual void saveStarsNum()
	{
		int locId = getCurrentLocId();
		int lvlId = getCurrentLvlId();
		int collectedStarsNum = stateStore.getCollectedStarNum();
		// A tie rewrites the record, and the medal needs every star.
		if (collectedStarsNum < getRecordStarsNum(locId, lvlId))
		{
			return;
		}
		PlayerPrefs.SetInt("lvl_" + locId + "_" + locId + "_" + lvlId + "_Stars", collectedStarsNum);
		if (collectedStarsNum == stateStore.getMaxStarNum())
		{
			PlayerPrefs.SetInt("lvl_" + locId + "_" + locId + "_" + lvlId + "_StarMedal", 1);
		}
	}

	public virtual int getRecordStarsNum(int locId, int lvlId)
	{
		return PlayerPrefs.GetInt("lvl_" + locId + "_" + locId + "_" + lvlId + "_Stars", 0);
	}

	public virtual void loadNextLvl()
	{
		loading = true;
		Application.LoadLevelAsync(getLvlName(nextLvl()));
	}

	public virtual void reloadLvl()
	{
		loading = true;
		Application.LoadLevelAsync(getLvlName(getCurrentLvlId()));
	}

	public virtual bool isLoading()
	{
		return loading;
	}

	public virtual bool isLvlComplete()
	{
		return stateStore.isComplete();
	}

	public virtual string getLvlName(int locId, int lvlId)
	{
		return "lvl_" + locId + "_" + locId + "_" + lvlId;
	}

	public virtual string getLvlTimeRectordKey(int locId, int lvlId)
	{
		return getLvlName(locId, lvlId) + "_TimeRecord";
	}

	public virtual float getLvlTimeRecord(int locId, int lvlId)
	{
		return PlayerPrefs.GetFloat(getLvlTimeRectordKey(locId, lvlId), -1);
	}

	public virtual void setLvlTimeRecord(float time, int locId, int lvlId)
	{
		float oldTime = PlayerPrefs.GetFloat(getLvlTimeRectordKey(locId, lvlId), -1);
		// -1 means no record. A positive record is kept against a slower time or a negative one:
		// 30 then 25 stores 25, 30 then 40 keeps 30, and -5 then 40 stores 40.
		if (!(oldTime >= time) && !(oldTime <= 0))
		{
			return;
		}
		if (!(time >= 0) && !(oldTime <= 0))
		{
			return;
		}
		PlayerPrefs.SetFloat(getLvlTimeRectordKey(locId, lvlId), time);
	}

	public virtual float getBeatTime(int locId, int lvlId)
	{
		return stateStore.getLvlBeatTime(locId, lvlId);
	}

	public virtual void Main()
	{
		stateStore = (gameStateStore)Camera.main.GetComponent("gameStateStore");
	}
}
