/*
 * Checks that settings and progress survive a save and a reload of the prefs file in encoded form,
 * and that ZPlayerPrefs gives back bools, negative ints and accented text as stored. It also
 * checks that the cloud record restores progress but is refused when other text comes before it.
 * RewardTests traces the daily-reward wait and size through nine calls, then a lapsed weekly
 * count.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void Settings_and_progress_last_between_runs_in_encoded_prefs()
    {
        string folder = Play.Folder();
        Play.Load(folder);
        MainVars.musicVolume = 0.5f;
        MainVars.gameLevel = 7;
        MainVars.charBuffer[4] = true;
        MainVars.dataSave(false);
        // Changing the level after the save shows that the reloaded 7 comes from the file, not
        // from memory.
        MainVars.gameLevel = 1;

        Play.Load(folder);

        Assert.Equal(0.5f, MainVars.musicVolume);
        Assert.Equal(7, MainVars.gameLevel);
        Assert.True(MainVars.charBuffer[4]);
        // The key name is absent from the file's plain text, so the stored prefs are encoded.
        Assert.DoesNotContain("max_level", File.ReadAllText(Path.Combine(folder, "playerprefs.json")));
    }

    [Fact]
    public void ZPlayerPrefs_keeps_bools_ints_and_strings_with_any_character()
    {
        PlayerPrefs.path = Path.Combine(Play.Folder(), "playerprefs.json");
        ZPlayerPrefs.SetBool("on", true);
        ZPlayerPrefs.SetBool("off", false);
        ZPlayerPrefs.SetInt("count", -42);
        ZPlayerPrefs.SetString("text", "ÿú NÍVEL 9");

        Assert.True(ZPlayerPrefs.GetBool("on"));
        Assert.False(ZPlayerPrefs.GetBool("off"));
        Assert.Equal(-42, ZPlayerPrefs.GetInt("count"));
        Assert.Equal("ÿú NÍVEL 9", ZPlayerPrefs.GetString("text"));
        Assert.False(ZPlayerPrefs.HasKey("missing"));
        Assert.Equal(0, ZPlayerPrefs.GetInt("missing"));
    }

    [Fact]
    public void Cloud_record_round_trips_progress_and_rejects_text_without_markers()
    {
        Play.Load(Play.Folder());
        MainVars.gameLevel = 12;
        MainVars.playerLives = 33;
        MainVars.levelBuffer[5] = 3;
        ZPlayerPrefs.SetString("last_game", "0123");
        string record = CloudStore.getCloudString();
        MainVars.dataReset();

        CloudStore.setCloudString("garbage" + record);
        // dataReset left the level at 1, so 1 here means the record with leading text was refused.
        Assert.Equal(1, MainVars.gameLevel);

        CloudStore.setCloudString(record);
        Assert.Equal(12, MainVars.gameLevel);
        Assert.Equal(33, MainVars.playerLives);
        Assert.Equal(3, MainVars.levelBuffer[5]);
        Assert.Equal("0123", ZPlayerPrefs.GetString("last_game"));
    }
}

public class RewardTests
{
    [Fact]
    public void Daily_waits_grow_to_72_hours_with_3_then_5_lives_and_a_broken_streak_restarts()
    {
        Play.Load(Play.Folder());
        Rewards.dailyRewardTime = 0;
        var steps = new System.Collections.Generic.List<string>();
        for (int i = 0; i < 9; i++)
        {
            Rewards.setDailyReward();
            steps.Add(Rewards.dailyRewardTime + ":" + Rewards.getCurrentDailyReward());
        }
        // Each call moves the wait one step and sets the reward: 3 lives up to 12 hours, then 5.
        // The wait stops growing at 72.
        Assert.Equal("2:3 4:3 8:3 12:3 24:5 36:5 48:5 72:5 72:5", string.Join(" ", steps));

        Rewards.weekRewardCount = 3;
        Rewards.weekReward = System.DateTime.Now.AddDays(-3);
        Assert.False(Rewards.checkWeekReward());
        Assert.Equal(7, Rewards.weekRewardCount);
    }
}
