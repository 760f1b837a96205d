/*
 * Holds the game's global state as static fields that every script reads and writes: grid size,
 * player cell, one-shot event flags, level counters, settings, and buffers of scene cells and
 * objects. Init has to run first. It picks a language, builds the inventory list, loads saved
 * progress through ZPlayerPrefs and then logs in to CloudStore. Gameplay methods change the level
 * counters and set scoreChange as a change flag. dataSave and dataLoad copy these fields to and
 * from persisted keys, and getObjectName turns a cell's object code into a prefab name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using Facebook.Unity;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[Serializable]
public class MainVars : MonoBehaviour
{
	[NonSerialized]
	public static bool Initialized;

	/// <summary>
	/// sceneX is the grid width. openCell finds a cell's sceneBuffer entry at cellY * sceneX +
	/// cellX.
	/// </summary>
	[NonSerialized]
	public static int sceneX;

	[NonSerialized]
	public static int sceneY;

	[NonSerialized]
	public static int startX;

	[NonSerialized]
	public static int startY;

	/// <summary>
	/// playerX and playerY keep the cell passed to whichever of setBallTransform, setEnemyKill or
	/// setBoardFill set its flag.
	/// </summary>
	[NonSerialized]
	public static int playerX;

	[NonSerialized]
	public static int playerY;

	[NonSerialized]
	public static bool canKillMe;

	[NonSerialized]
	public static bool gameStopped;

	[NonSerialized]
	public static bool collectRows;

	/// <summary>
	/// ballTransform, enemyKill and boardFill act as latches. While one is true, further calls to
	/// its setter are ignored, so only the first cell is kept.
	/// </summary>
	[NonSerialized]
	public static bool ballTransform;

	[NonSerialized]
	public static bool enemyKill;

	[NonSerialized]
	public static bool boardFill;

	/// <summary>
	/// Every method here that changes health, donuts, stars or time sets this flag, and nothing in
	/// this class clears it.
	/// </summary>
	[NonSerialized]
	public static bool scoreChange;

	[NonSerialized]
	public static bool playerKilled;

	[NonSerialized]
	public static bool playerIsPower;

	[NonSerialized]
	public static bool playerProtected;

	[NonSerialized]
	public static bool resumeLastGame;

	[NonSerialized]
	public static int exitGameCode;

	[NonSerialized]
	public static int levelShow;

	[NonSerialized]
	public static bool dataCheck;

	[NonSerialized]
	public static int floorIndex;

	[NonSerialized]
	public static bool levelCompleted;

	[NonSerialized]
	public static int donutsNeeded;

	[NonSerialized]
	public static bool processWeekReward;

	[NonSerialized]
	public static int playerDonuts;

	[NonSerialized]
	public static int playerIndex;

	/// <summary>
	/// starsAdd sets this once levelStars reaches levelMaxStars.
	/// </summary>
	[NonSerialized]
	public static bool doorStatus;

	[NonSerialized]
	public static float levelTime;

	[NonSerialized]
	public static int levelDonuts;

	[NonSerialized]
	public static int levelMaxStars;

	[NonSerialized]
	public static int levelStars;

	/// <summary>
	/// openCell keeps health between 0 and 100.
	/// </summary>
	[NonSerialized]
	public static float levelHealth;

	[NonSerialized]
	public static bool showTips;

	[NonSerialized]
	public static int lngCode;

	/// <summary>
	/// lastLevel is the number of level slots (0 to 99). lastPlayer and lastEnemy are inclusive
	/// highest indices, so charBuffer holds 11 entries.
	/// </summary>
	[NonSerialized]
	public static int lastLevel = 100;

	[NonSerialized]
	public static int lastPlayer = 10;

	[NonSerialized]
	public static int lastEnemy = 10;

	[NonSerialized]
	public static float cellDrift = 2f;

	[NonSerialized]
	public static float sensivity = 0.05f;

	/// <summary>
	/// sceneBuffer holds one entry per grid cell in row-major order.
	/// </summary>
	[NonSerialized]
	public static List<sceneItem> sceneBuffer = new List<sceneItem>();

	[NonSerialized]
	public static List<objectItem> objectBuffer = new List<objectItem>();

	/// <summary>
	/// levelBuffer holds one value per level, and saveScore counts the entries equal to 3.
	/// </summary>
	[NonSerialized]
	public static List<int> levelBuffer = new List<int>();

	[NonSerialized]
	public static List<bool> charBuffer = new List<bool>();

	[NonSerialized]
	public static float playerSpeed = 4f;

	[NonSerialized]
	public static float playerFallSpeed = 3f;

	[NonSerialized]
	public static float enemySpeed = 2f;

	/// <summary>
	/// getObjectName uses this as an index into its 16 schemes, so it must be 0 to 15 before a ball
	/// name is requested.
	/// </summary>
	[NonSerialized]
	public static int colorScheme = -1;

	[NonSerialized]
	public static int gadgetIndex = -1;

	[NonSerialized]
	public static float musicVolume = 0.2f;

	[NonSerialized]
	public static float fxVolume = 1f;

	[NonSerialized]
	public static int gameLevel = 1;

	[NonSerialized]
	public static int playerLevel = 1;

	[NonSerialized]
	public static int playerLives = 5;

	[NonSerialized]
	public static List<InventoryItem> collectItems = new List<InventoryItem>();

	public static void Init()
	{
		// A saved language choice wins. Otherwise a Portuguese system language gives 1, Spanish
		// gives 2, and any other language gives 0, which languageString treats as English.
		if (ZPlayerPrefs.HasKey("language"))
		{
			lngCode = ZPlayerPrefs.GetInt("language");
		}
		else
		{
			lngCode = 0;
			if (Application.systemLanguage == SystemLanguage.Portuguese)
			{
				lngCode = 1;
			}
			if (Application.systemLanguage == SystemLanguage.Spanish)
			{
				lngCode = 2;
			}
		}
		// Clearing first keeps a repeated Init from duplicating items. The list must be filled
		// before dataLoad, which calls loadItem on each entry.
		collectItems.Clear();
		collectItems.Add(new InventoryItem("gadget_power", "gadget_power", 8, 1.99f, 25, "powerUp"));
		collectItems.Add(new InventoryItem("gadget_transform", "gadget_transform", 8, 1.99f, 25, "transformer"));
		collectItems.Add(new InventoryItem("gadget_poison", "gadget_poison", 10, 1.99f, 25, "poison"));
		collectItems.Add(new InventoryItem("gadget_time", "gadget_time", 10, 1.99f, 20, "timeup"));
		collectItems.Add(new InventoryItem("gadget_board", "gadget_board", 6, 1.99f, 15, "boardfill"));
		// Local data is loaded before the cloud login, and the login comes before notifications
		// are cleared.
		dataLoad();
		CloudStore.cloudLogin();
		LANDAVELNotifications.clearNotifications();
	}

	/// <summary>
	/// Objects are killed before blocks, and both lists are then emptied so later index lookups
	/// start from an empty grid.
	/// </summary>
	public static void clearScene()
	{
		for (int i = 0; i < objectBuffer.Count; i++)
		{
			objectBuffer[i].killObject();
		}
		for (int j = 0; j < sceneBuffer.Count; j++)
		{
			sceneBuffer[j].killBlock();
		}
		objectBuffer.Clear();
		sceneBuffer.Clear();
	}

	public static void openCell(int cellX, int cellY)
	{
		// With both flags false, this overload only resets the cell's data and its block control.
		openCell(cellX, cellY, clearObjects: false, lifeManage: false);
	}

	public static void openCell(int cellX, int cellY, bool clearObjects, bool lifeManage)
	{
		// On a grid 10 wide, cell (3, 2) maps to index 23.
		int index = cellY * sceneX + cellX;
		// The object type is read before the reset below sets it to 0. Type 1 adds 1 health
		// (capped at 100), type 0 removes 0.35 (floored at 0), and any other type leaves health
		// unchanged.
		if (lifeManage)
		{
			if (sceneBuffer[index].objectType == 1)
			{
				levelHealth += 1f;
				if (levelHealth > 100f)
				{
					levelHealth = 100f;
				}
				scoreChange = true;
			}
			else if (sceneBuffer[index].objectType == 0)
			{
				levelHealth -= 0.35f;
				if (levelHealth < 0f)
				{
					levelHealth = 0f;
				}
				scoreChange = true;
			}
		}
		// The object is killed before its cell fields are reset, while the cell still refers to
		// it.
		if (clearObjects)
		{
			sceneBuffer[index].killObject();
		}
		sceneBuffer[index].objectType = 0;
		sceneBuffer[index].objectSelected = 0;
		sceneBuffer[index].objectIndex = -1;
		sceneBuffer[index].objectControl.clearBlock();
	}

	public static void setBallTransform(int cellX, int cellY)
	{
		if (!ballTransform)
		{
			playerX = cellX;
			playerY = cellY;
			ballTransform = true;
		}
	}

	public static void setEnemyKill(int cellX, int cellY)
	{
		if (!enemyKill)
		{
			playerX = cellX;
			playerY = cellY;
			enemyKill = true;
		}
	}

	public static void setBoardFill(int cellX, int cellY)
	{
		if (!boardFill)
		{
			playerX = cellX;
			playerY = cellY;
			boardFill = true;
		}
	}

	public static void fullLife()
	{
		levelHealth = 100f;
		scoreChange = true;
	}

	public static void donutsAdd(int tQty)
	{
		levelDonuts += tQty;
		scoreChange = true;
	}

	/// <summary>
	/// Because the test is &gt;=, extra stars keep the door open, and a levelMaxStars of 0 opens it
	/// on the first call.
	/// </summary>
	public static void starsAdd(int tQty)
	{
		levelStars += tQty;
		if (levelStars >= levelMaxStars)
		{
			doorStatus = true;
		}
		scoreChange = true;
	}

	public static void timeAdd(float tQty)
	{
		// Time is added only while it is under 60, so it can pass 60: 55 plus 10 gives 65.
		if (levelTime < 60f)
		{
			levelTime += tQty;
			scoreChange = true;
		}
	}

	public static void dataReset()
	{
		// The current state is saved and sent to the cloud before the reset. The reset values are
		// then saved locally only. Donuts, lives and characters are not reset.
		dataSave(cloudSend: true);
		gameLevel = 1;
		playerLevel = 1;
		playerIndex = 0;
		for (int i = 0; i < lastLevel; i++)
		{
			levelBuffer[i] = 0;
		}
		ZPlayerPrefs.SetString("last_game", string.Empty);
		dataSave(cloudSend: false);
	}

	/// <summary>
	/// Dates are stored as the text of DateTime.ToBinary. levelBuffer needs lastLevel entries and
	/// charBuffer needs lastPlayer + 1, which dataLoad supplies. Save flushes before the optional
	/// cloud send.
	/// </summary>
	public static void dataSave(bool cloudSend)
	{
		ZPlayerPrefs.SetInt("language", lngCode);
		ZPlayerPrefs.SetFloat("music_volume", musicVolume);
		ZPlayerPrefs.SetFloat("fx_volume", fxVolume);
		ZPlayerPrefs.SetBool("show_tips", showTips);
		ZPlayerPrefs.SetInt("max_level", gameLevel);
		ZPlayerPrefs.SetInt("player_index", playerIndex);
		ZPlayerPrefs.SetInt("player_level", playerLevel);
		ZPlayerPrefs.SetInt("player_donuts", playerDonuts);
		ZPlayerPrefs.SetInt("player_lives", playerLives);
		ZPlayerPrefs.SetInt("donuts_needed", donutsNeeded);
		ZPlayerPrefs.SetInt("daily_reward_time", Rewards.dailyRewardTime);
		ZPlayerPrefs.SetInt("week_reward_count", Rewards.weekRewardCount);
		ZPlayerPrefs.SetInt("week_reward_check", Rewards.weekRewardCheck);
		ZPlayerPrefs.SetString("daily_reward", Rewards.dailyReward.ToBinary().ToString());
		ZPlayerPrefs.SetString("week_reward", Rewards.weekReward.ToBinary().ToString());
		for (int i = 0; i < lastLevel; i++)
		{
			ZPlayerPrefs.SetInt("level_" + i.ToString("0"), levelBuffer[i]);
		}
		for (int j = 0; j <= lastPlayer; j++)
		{
			ZPlayerPrefs.SetBool("character_" + j.ToString("0"), charBuffer[j]);
		}
		for (int k = 0; k < collectItems.Count; k++)
		{
			collectItems[k].saveItem();
		}
		ZPlayerPrefs.Save();
		if (cloudSend)
		{
			CloudStore.dataSend();
		}
	}

	public static void dataLoad()
	{
		// Every field starts at its default first, so a key that is missing leaves that default in
		// place.
		bool rewardDateReset = false;
		int levelValue = 0;
		bool charUnlocked = false;
		levelBuffer.Clear();
		charBuffer.Clear();
		playerIndex = 0;
		gameLevel = 1;
		playerLevel = 1;
		playerDonuts = 0;
		playerLives = 5;
		donutsNeeded = 3;
		Rewards.dailyRewardTime = 0;
		Rewards.weekRewardCount = 7;
		Rewards.weekRewardCheck = 7;
		showTips = true;
		if (ZPlayerPrefs.HasKey("music_volume"))
		{
			musicVolume = ZPlayerPrefs.GetFloat("music_volume");
		}
		if (ZPlayerPrefs.HasKey("fx_volume"))
		{
			fxVolume = ZPlayerPrefs.GetFloat("fx_volume");
		}
		if (ZPlayerPrefs.HasKey("show_tips"))
		{
			showTips = ZPlayerPrefs.GetBool("show_tips");
		}
		if (ZPlayerPrefs.HasKey("max_level"))
		{
			gameLevel = ZPlayerPrefs.GetInt("max_level");
		}
		if (ZPlayerPrefs.HasKey("player_index"))
		{
			playerIndex = ZPlayerPrefs.GetInt("player_index");
		}
		if (ZPlayerPrefs.HasKey("player_level"))
		{
			playerLevel = ZPlayerPrefs.GetInt("player_level");
		}
		if (ZPlayerPrefs.HasKey("player_donuts"))
		{
			playerDonuts = ZPlayerPrefs.GetInt("player_donuts");
		}
		if (ZPlayerPrefs.HasKey("player_lives"))
		{
			playerLives = ZPlayerPrefs.GetInt("player_lives");
		}
		if (ZPlayerPrefs.HasKey("donuts_needed"))
		{
			donutsNeeded = ZPlayerPrefs.GetInt("donuts_needed");
		}
		if (ZPlayerPrefs.HasKey("daily_reward_time"))
		{
			Rewards.dailyRewardTime = ZPlayerPrefs.GetInt("daily_reward_time");
		}
		if (ZPlayerPrefs.HasKey("week_reward_count"))
		{
			Rewards.weekRewardCount = ZPlayerPrefs.GetInt("week_reward_count");
		}
		if (ZPlayerPrefs.HasKey("week_reward_check"))
		{
			Rewards.weekRewardCheck = ZPlayerPrefs.GetInt("week_reward_check");
		}
		// A stored daily date is used only while dailyRewardTime is positive. Otherwise a new date
		// is set and flagged for saving.
		if (ZPlayerPrefs.HasKey("daily_reward") && Rewards.dailyRewardTime > 0)
		{
			Rewards.dailyReward = DateTime.FromBinary(Convert.ToInt64(ZPlayerPrefs.GetString("daily_reward")));
		}
		else
		{
			Rewards.setDailyReward();
			rewardDateReset = true;
		}
		if (ZPlayerPrefs.HasKey("week_reward"))
		{
			Rewards.weekReward = DateTime.FromBinary(Convert.ToInt64(ZPlayerPrefs.GetString("week_reward")));
		}
		else
		{
			Rewards.setWeekReward(tReset: true);
			rewardDateReset = true;
		}
		for (int i = 0; i < lastLevel; i++)
		{
			levelValue = 0;
			if (ZPlayerPrefs.HasKey("level_" + i.ToString("0")))
			{
				levelValue = ZPlayerPrefs.GetInt("level_" + i.ToString("0"));
			}
			levelBuffer.Add(levelValue);
		}
		for (int j = 0; j <= lastPlayer; j++)
		{
			charUnlocked = false;
			if (ZPlayerPrefs.HasKey("character_" + j.ToString("0")))
			{
				charUnlocked = ZPlayerPrefs.GetBool("character_" + j.ToString("0"));
			}
			// Character 0 is always unlocked, whatever value was stored for it.
			if (j == 0)
			{
				charUnlocked = true;
			}
			charBuffer.Add(charUnlocked);
		}
		for (int k = 0; k < collectItems.Count; k++)
		{
			collectItems[k].loadItem();
		}
		// If either reward date was just regenerated, it is saved locally at once.
		if (rewardDateReset)
		{
			dataSave(cloudSend: false);
		}
	}

	public static void levelAdd()
	{
		levelCompleted = true;
		// The level's donuts move into the player's total and the level count starts again at
		// zero.
		playerDonuts += levelDonuts;
		levelDonuts = 0;
		playerLevel++;
		// After the last level the count wraps around: 100 goes to 101 and then back to 1.
		// gameLevel keeps the highest level reached and does not drop when this wraps.
		if (playerLevel > lastLevel)
		{
			playerLevel = 1;
		}
		if (gameLevel < playerLevel)
		{
			gameLevel = playerLevel;
		}
		dataSave(cloudSend: true);
	}

	public static void saveScore()
	{
		int fullLevels = 0;
		// Only entries equal to 3 count toward the score sent to CloudStore.
		for (int i = 0; i < lastLevel; i++)
		{
			if (levelBuffer[i] == 3)
			{
				fullLevels++;
			}
		}
		CloudStore.saveScore(fullLevels);
	}

	public static string getObjectName(int sceneObj, int sceneParameter)
	{
		// Object codes outside 0 to 13 return this empty string.
		string objectName = string.Empty;
		if (sceneObj == 0)
		{
			List<SchemeData> schemeList = new List<SchemeData>();
			schemeList.Add(new SchemeData(new int[4]
			{
				0,
				1,
				2,
				3
			}));
			schemeList.Add(new SchemeData(new int[4]
			{
				1,
				2,
				3,
				0
			}));
			schemeList.Add(new SchemeData(new int[4]
			{
				2,
				3,
				0,
				1
			}));
			schemeList.Add(new SchemeData(new int[4]
			{
				3,
				0,
				1,
				2
			}));
			schemeList.Add(new SchemeData(new int[4]
			{
				0,
				2,
				3,
				1
			}));
			schemeList.Add(new SchemeData(new int[4]
			{
				1,
				3,
				0,
				2
			}));
			schemeList.Add(new SchemeData(new int[4]
			{
				2,
				0,
				1,
				3
			}));
			schemeList.Add(new SchemeData(new int[4]
			{
				3,
				1,
				2,
				0
			}));
			schemeList.Add(new SchemeData(new int[4]
			{
				0,
				1,
				3,
				2
			}));
			schemeList.Add(new SchemeData(new int[4]
			{
				1,
				2,
				0,
				3
			}));
			schemeList.Add(new SchemeData(new int[4]
			{
				2,
				3,
				1,
				0
			}));
			schemeList.Add(new SchemeData(new int[4]
			{
				3,
				0,
				2,
				1
			}));
			schemeList.Add(new SchemeData(new int[4]
			{
				1,
				2,
				3,
				0
			}));
			schemeList.Add(new SchemeData(new int[4]
			{
				2,
				3,
				0,
				1
			}));
			schemeList.Add(new SchemeData(new int[4]
			{
				3,
				0,
				1,
				2
			}));
			schemeList.Add(new SchemeData(new int[4]
			{
				0,
				1,
				2,
				3
			}));
			// The scheme reorders ball colours. With colorScheme 1 and sceneParameter 0,
			// colorIndex[0] is 1, which gives "Ball1".
			objectName = "Ball" + schemeList[colorScheme].colorIndex[sceneParameter].ToString("0");
		}
		else if (sceneObj == 1)
		{
			objectName = "Spike0";
		}
		else if (sceneObj == 2)
		{
			objectName = "Spike1";
		}
		else if (sceneObj == 3)
		{
			objectName = "Donut" + sceneParameter.ToString("0");
		}
		else if (sceneObj == 4)
		{
			objectName = "Star";
		}
		else if (sceneObj == 5)
		{
			objectName = "PowerUp";
		}
		else if (sceneObj == 6)
		{
			objectName = "Transformer";
		}
		else if (sceneObj == 7)
		{
			objectName = "Poison";
		}
		else if (sceneObj == 8)
		{
			objectName = "TimeUp";
		}
		else if (sceneObj == 9)
		{
			objectName = "BoardFill";
		}
		else if (sceneObj == 10)
		{
			objectName = "Fire";
		}
		else if (sceneObj == 11)
		{
			// The enemy is chosen from 0 to lastEnemy without the current player's index. With
			// lastEnemy 10 and playerIndex 3 that leaves 10 candidates, and Range(0, 10) picks
			// indices 0 to 9.
			List<int> enemyList = new List<int>();
			int index = 0;
			for (int i = 0; i <= lastEnemy; i++)
			{
				if (i != playerIndex)
				{
					enemyList.Add(i);
				}
			}
			index = UnityEngine.Random.Range(0, enemyList.Count);
			if (index >= enemyList.Count)
			{
				index = enemyList.Count - 1;
			}
			objectName = "Enemy" + enemyList[index].ToString("0");
		}
		else if (sceneObj == 12)
		{
			objectName = "Bonus0";
		}
		else if (sceneObj == 13)
		{
			objectName = "Bonus1";
		}
		return objectName;
	}

	public static string languageString(string engText, string porText, string espText)
	{
		// lngCode 1 selects the Portuguese text, 2 the Spanish text, and any other value the
		// English text.
		string result = engText;
		if (lngCode == 1)
		{
			result = porText;
		}
		else if (lngCode == 2)
		{
			result = espText;
		}
		return result;
	}
}
