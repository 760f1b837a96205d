/*
 * Runs two timed reward cycles kept in static fields: a daily lives reward whose wait grows along
 * a fixed ladder of hours, and a seven-step weekly streak paying lives and donuts. The check
 * methods compare stored times with UnbiasedTime.Instance.Now(), move the schedule forward and
 * save through MainVars.dataSave. The give methods add amounts to MainVars counters.
 */
using System;
using UnityEngine;

[Serializable]
public class Rewards : MonoBehaviour
{
	[NonSerialized]
	public static int dailyRewardTime;
	[NonSerialized]
	public static int weekRewardCount;
	[NonSerialized]
	public static int weekRewardCheck;
	[NonSerialized]
	public static DateTime dailyReward;
	[NonSerialized]
	public static DateTime weekReward;
	[NonSerialized]
	private static int rewardWeekLivesQty = 5;
	[NonSerialized]
	private static int rewardWeekDonutsQty = 30;

	/// <summary>
	/// Returns true once the scheduled time has passed. setDailyReward then schedules the next,
	/// longer interval before saving, so later calls return false until that new time.
	/// </summary>
	public static bool checkDailyReward()
	{
		bool tBool = false;
		if (dailyReward <= UnbiasedTime.Instance.Now())
		{
			tBool = true;
			setDailyReward();
			MainVars.dataSave(false);
		}
		return tBool;
	}

	public static bool checkWeekReward()
	{
		bool tBool = false;
		TimeSpan t = UnbiasedTime.Instance.Now() - weekReward;
		// Elapsed time in fractional days; for example, 1 day 12 hours gives 1.5.
		float tDay = t.Days + t.Hours / 24f + t.Minutes / 1440f + t.Seconds / 86400f;
		// More than two days resets count and check to 7. Between one and two days counts one
		// step, but only when MainVars.processWeekReward is set: reaching 0 returns true and
		// restarts the streak, otherwise only the clock restarts.
		if (tDay > 2f)
		{
			setWeekReward(true);
			MainVars.dataSave(false);
		}
		else if (tDay > 1f && MainVars.processWeekReward)
		{
			weekRewardCount--;
			if (weekRewardCount <= 0)
			{
				tBool = true;
				setWeekReward(true);
			}
			else
			{
				setWeekReward(false);
			}
			MainVars.dataSave(false);
		}
		return tBool;
	}

	public static bool checkWeekDay()
	{
		bool tBool = false;
		// weekRewardCheck trails weekRewardCount, so this returns true once for each step that
		// checkWeekReward counts. A step that finishes the streak resets both fields to 7 and
		// yields no true here.
		if (weekRewardCheck - weekRewardCount > 0 && weekRewardCount > 0)
		{
			weekRewardCheck = weekRewardCount;
			MainVars.dataSave(false);
			tBool = true;
		}
		return tBool;
	}

	public static void setDailyReward()
	{
		dailyRewardTime = getNextReward();
		dailyReward = UnbiasedTime.Instance.Now().AddHours(dailyRewardTime);
	}

	public static void setWeekReward(bool tReset)
	{
		if (tReset)
		{
			weekRewardCount = 7;
			weekRewardCheck = 7;
		}
		weekReward = UnbiasedTime.Instance.Now();
	}

	public static string getTime()
	{
		string tStr = "00:00:00";
		TimeSpan tDiff = dailyReward - UnbiasedTime.Instance.Now();
		// Days are folded into hours, so a 50-hour wait shows as 50:00:00.
		int tHour = tDiff.Days * 24 + tDiff.Hours;
		int tMinute = tDiff.Minutes;
		int tSecond = tDiff.Seconds;
		tStr = string.Concat(tHour.ToString("00"), ":", tMinute.ToString("00"), ":", tSecond.ToString("00"));
		return tStr;
	}

	public static string getPrice()
	{
		string tStr = "USD 4.99";
		TimeSpan tDiff = dailyReward - UnbiasedTime.Instance.Now();
		// Price falls by the remaining wait: 12 hours or less gives USD 0.99, each further 12-hour
		// band up to 48 adds a dollar, and beyond 48 it stays USD 4.99. For example, 30 hours
		// gives USD 2.99. getMarketID uses the same bands.
		float tHour = tDiff.Days * 24f + tDiff.Hours + tDiff.Minutes / 60f + tDiff.Seconds / 3600f;
		if (tHour <= 12f)
		{
			tStr = "USD 0.99";
		}
		else if (tHour <= 24f)
		{
			tStr = "USD 1.99";
		}
		else if (tHour <= 36f)
		{
			tStr = "USD 2.99";
		}
		else if (tHour <= 48f)
		{
			tStr = "USD 3.99";
		}
		return tStr;
	}

	public static string getMarketID()
	{
		string tID = "lives_72h";
		TimeSpan tDiff = dailyReward - UnbiasedTime.Instance.Now();
		float tHour = tDiff.Days * 24f + tDiff.Hours + tDiff.Minutes / 60f + tDiff.Seconds / 3600f;
		if (tHour <= 12f)
		{
			tID = "lives_12h";
		}
		else if (tHour <= 24f)
		{
			tID = "lives_24h";
		}
		else if (tHour <= 36f)
		{
			tID = "lives_36h";
		}
		else if (tHour <= 48f)
		{
			tID = "lives_48h";
		}
		return tID;
	}

	public static string getDailyQty()
	{
		return getCurrentDailyReward().ToString("0");
	}

	public static string getWeekQty()
	{
		return rewardWeekLivesQty.ToString("0");
	}

	public static string getWeekDonutsQty()
	{
		return rewardWeekDonutsQty.ToString("0");
	}

	private static int getNextReward()
	{
		// Ladder 0→2→4→8→12→24→36→48→72 hours; 72 and any value not on the ladder give 72.
		int tVal = 72;
		if (dailyRewardTime == 0)
		{
			tVal = 2;
		}
		else if (dailyRewardTime == 2)
		{
			tVal = 4;
		}
		else if (dailyRewardTime == 4)
		{
			tVal = 8;
		}
		else if (dailyRewardTime == 8)
		{
			tVal = 12;
		}
		else if (dailyRewardTime == 12)
		{
			tVal = 24;
		}
		else if (dailyRewardTime == 24)
		{
			tVal = 36;
		}
		else if (dailyRewardTime == 36)
		{
			tVal = 48;
		}
		else if (dailyRewardTime == 48)
		{
			tVal = 72;
		}
		return tVal;
	}

	public static int getCurrentDailyReward()
	{
		// Lives for the interval now in dailyRewardTime: 3 up to 12 hours, 5 from 24 on, including
		// 72.
		int tReward = 5;
		if (dailyRewardTime == 0)
		{
			tReward = 3;
		}
		else if (dailyRewardTime == 2)
		{
			tReward = 3;
		}
		else if (dailyRewardTime == 4)
		{
			tReward = 3;
		}
		else if (dailyRewardTime == 8)
		{
			tReward = 3;
		}
		else if (dailyRewardTime == 12)
		{
			tReward = 3;
		}
		else if (dailyRewardTime == 24)
		{
			tReward = 5;
		}
		else if (dailyRewardTime == 36)
		{
			tReward = 5;
		}
		else if (dailyRewardTime == 48)
		{
			tReward = 5;
		}
		return tReward;
	}

	public static void giveDailyReward()
	{
		MainVars.playerLives += getCurrentDailyReward();
	}

	public static void giveWeekReward()
	{
		MainVars.playerLives += rewardWeekLivesQty;
		MainVars.playerDonuts += rewardWeekDonutsQty;
	}

	public virtual void Main()
	{
	}
}
