/*
 * Drives the game's host end to end as a separate process. Each test prepares a save folder with
 * Play.Folder or Play.Seed, feeds typed commands through Play.Run, and checks the printed screens.
 * After Play.Load it also checks the values saved in MainVars and Rewards. Seed and Load both work
 * on static game state, so these tests rely on the collection running one test at a time.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class MenuTests
{
    // Level 1 played with the tips off and left through the pause window.
    static readonly string[] playedLevel = { "menu.setWindowLevel", "level 1", "wait 7", "scene.gamePause", "scene.gameExit true", "wait 4" };

    [Fact]
    public void Start_up_labels_the_menu_and_enables_continue_only_for_a_valid_saved_game()
    {
        // A fresh folder has no saved game, so only the level and player keys are enabled and no
        // resume key appears.
        string output = Play.Run(Play.Folder(), "show");
        Assert.Contains("Login OK", output);
        Assert.Contains("labels: LEVEL SELECT | YOU WILL EARN", output);
        Assert.Contains("keys enabled: menu.setWindowLevel menu.setWindowPlayer", output);
        Assert.DoesNotContain("menu.menuGameResume", output);

        // Seed runs this lambda between Load and dataSave, so the concatenated fixed-width record
        // is written into the folder before the next start reads it.
        string folder = Play.Seed(() => ZPlayerPrefs.SetString("last_game", "00" + "0001" + "030000" + "1000120" + "00000101" + "0303" + new string('0', 45)));
        Assert.Contains("menu.menuGameResume", Play.Run(folder, "show"));
    }

    [Fact]
    public void Level_select_opens_reached_levels_and_a_level_starts_the_game()
    {
        // With the reached level at 12, the level window opens on the page of ten that holds 12,
        // so only 11 and 12 are enabled; the left key pages back to levels 1 to 10.
        string folder = Play.Seed(() => { MainVars.gameLevel = 12; MainVars.playerLevel = 12; MainVars.levelBuffer[0] = 2; });
        string output = Play.Run(folder, "menu.setWindowLevel", "show", "wndLevel.setLeftKey", "wait 1", "show", "level 13", "level 3", "wait 3", "show");
        // The trailing newline proves the list stops at 12 rather than merely starting with 11 12.
        Assert.Contains("levels enabled: 11 12\n", output);
        Assert.Contains("levels enabled: 1 2 3 4 5 6 7 8 9 10\n", output);
        Assert.Contains("level 13 is locked", output);
        Assert.Contains("scene: GameScene", Play.LastShow(output));
    }

    [Fact]
    public void With_no_lives_a_level_opens_the_lives_window_with_its_countdown()
    {
        string folder = Play.Seed(() => MainVars.playerLives = 0);
        // The lives window only opens once a level is picked with zero lives, and the scene must
        // stay MainMenu.
        string output = Play.Run(folder, "menu.menuReturn", "wait 1", "menu.setWindowLevel", "level 1", "wait 3", "show");
        string screen = Play.LastShow(output);
        Assert.Contains("scene: MainMenu", screen);
        // The countdown is matched as 00 or 01 hours so the test holds however much of the wait
        // has already run.
        Assert.Matches(@"window wndLives: .*\| 0[01]:\d\d:\d\d \| USD 0\.99", screen);
    }

    [Fact]
    public void Character_select_shows_locks_sends_purchases_to_the_store_and_saves_the_choice()
    {
        string folder = Play.Folder();
        // Three right keys from index 0 reach index 3, which needs level 20; two left keys then
        // land on index 1, which is open and gets selected.
        string output = Play.Run(folder, "menu.setWindowPlayer", "wait 1", "wndPlayer.setRightKey", "wndPlayer.setRightKey", "wndPlayer.setRightKey", "show",
            "buy wndPlayer", "wndPlayer.purchaseCharacter", "wndPlayer.setLeftKey", "wndPlayer.setLeftKey", "show", "wndPlayer.selectCharacter");
        // Replace puts in the separator so the match holds whether the level requirement prints as
        // one field or as separate fields.
        Assert.Contains("LEVEL | 20 | NEEDED", output.Replace("LEVEL 20", "LEVEL | 20"));
        Assert.DoesNotContain("NEEDED", Play.LastShow(output));
        Assert.Contains("STORE: character_3 not paid", output);
        Assert.Contains("wndPlayer.purchaseCharacter runs only when the store answers paid", output);
        // The unpaid store leaves character 3 unbought, and only the selection of index 1 reaches
        // the saved data.
        Play.Load(folder);
        Assert.Equal(1, MainVars.playerIndex);
        Assert.False(MainVars.charBuffer[3]);
    }

    [Fact]
    public void Settings_change_volumes_tips_and_language_and_are_saved_when_closed()
    {
        string folder = Play.Folder();
        // One addMusic and one decFX step from a fresh folder give 30% music and 90% effects; the
        // values reach the saved data only when menuReturn closes the window.
        string output = Play.Run(folder, "menu.setWindowSettings", "wndSettings.addMusic", "wndSettings.decFX", "wndSettings.setTips", "wndSettings.setLanguage 1", "show", "menu.menuReturn", "wait 1");
        Assert.Contains("labels: SELECIONE O NÍVEL", output);
        Assert.Contains("30% | 90%", output);
        Play.Load(folder);
        Assert.Equal(0.3f, MainVars.musicVolume, 3);
        Assert.Equal(0.9f, MainVars.fxVolume, 3);
        Assert.False(MainVars.showTips);
        // A new start reads the saved language, so the Portuguese labels show from the first
        // screen.
        Assert.Contains("labels: SELECIONE O NÍVEL", Play.Run(folder, "show"));
    }

    [Fact]
    public void Reset_sends_progress_to_the_cloud_then_starts_over_and_no_returns_to_settings()
    {
        string folder = Play.Seed(() => { MainVars.gameLevel = 5; MainVars.playerIndex = 2; });
        // Opening settings again after the reset question acts as the no answer, and the next
        // wndWarning.yesPressed confirms reset.
        string output = Play.Run(folder, "menu.setWindowSettings", "menu.setWindowWarning 1", "show", "menu.setWindowSettings", "show",
            "menu.setWindowWarning 1", "wndWarning.yesPressed", "wait 1", "menu.setWindowLevel", "show");
        Assert.Contains("DO YOU WANT TO RESET GAME PROGRESS?", output);
        Assert.Contains("window wndSettings", output);
        Assert.Contains("levels enabled: 1\n", Play.LastShow(output));
        Play.Load(folder);
        Assert.Equal(0, MainVars.playerIndex);
        // savedgame.txt is the record that reset writes before clearing progress; the next test
        // restores from it.
        Assert.True(File.Exists(Path.Combine(folder, "savedgame.txt")));
    }

    [Fact]
    public void The_next_start_reads_the_cloud_record_and_restore_applies_it()
    {
        string folder = Play.Folder();
        // Warning 0 is restore, and a fresh folder has no record yet, so the no data message
        // shows.
        Assert.Contains("THERE ARE NO DATA TO RESTORE", Play.Run(folder, "menu.setWindowSettings", "menu.setWindowWarning 0", "show"));
        Play.Load(folder);
        MainVars.gameLevel = 6;
        MainVars.playerLives = 9;
        // Load pointed PlayerPrefs at this folder, so dataSave writes level 6 and 9 lives where
        // the host will read them.
        MainVars.dataSave(false);
        Play.Run(folder, "menu.setWindowSettings", "menu.setWindowWarning 1", "wndWarning.yesPressed", "wait 1");

        // The reset run uploaded level 6 and 9 lives before wiping them, so restoring brings back
        // levels 1 to 6 and the lives.
        string output = Play.Run(folder, "menu.setWindowSettings", "menu.setWindowWarning 0", "show", "wndWarning.yesPressed", "wait 1", "menu.setWindowLevel", "show");
        Assert.Contains("DO YOU WANT TO RESTORE CLOUD DATA?", output);
        Assert.Contains("levels enabled: 1 2 3 4 5 6\n", Play.LastShow(output));
        Play.Load(folder);
        Assert.Equal(9, MainVars.playerLives);
    }

    [Fact]
    public void Leaderboard_shows_the_three_star_count_reported_at_each_level_load()
    {
        string folder = Play.Seed(() => { MainVars.showTips = false; MainVars.levelBuffer[0] = 3; MainVars.levelBuffer[1] = 3; MainVars.levelBuffer[2] = 2; });
        // The board gets 2 because two of the seeded entries, the first two, hold 3 stars.
        string output = Play.Run(folder, playedLevel.Append("menu.setLeaderboard").ToArray());
        Assert.Contains("LEADERBOARD YOUR_LEADERBOARD_ID: YOUR_LEADERBOARD_ID: 2", output);
    }

    [Fact]
    public void A_due_daily_reward_gives_lives_and_starts_a_longer_wait()
    {
        // dailyRewardTime is 2 and the reward fell due a minute ago, so the daily window is
        // offered at start.
        string folder = Play.Seed(() => { Rewards.dailyRewardTime = 2; Rewards.dailyReward = DateTime.Now.AddMinutes(-1); });
        string output = Play.Run(folder, "show", "menu.gameGetDailyReward", "wait 3");
        Assert.Contains("window wndDaily", output);
        Play.Load(folder);
        Assert.Equal(8, MainVars.playerLives);
        Assert.Equal(4, Rewards.dailyRewardTime);
        // The range allows for the time the run takes between setting the next reward and this
        // check.
        Assert.InRange((Rewards.dailyReward - DateTime.Now).TotalHours, 3.9, 4.0);
    }

    [Fact]
    public void Each_played_day_counts_the_streak_down_and_the_seventh_gives_the_weekly_reward()
    {
        string folder = Play.Seed(() => { MainVars.showTips = false; Rewards.weekReward = DateTime.Now.AddHours(-30); });
        // A week reward dated 30 hours back counts as a new day once a level is played, so six
        // days remain.
        string output = Play.Run(folder, playedLevel.Append("show").ToArray());
        Assert.Contains("FOR MORE 6 CONSECUTIVE DAYS", output);

        // Starting the count at 1, one more played day brings it to 7 and makes the weekly reward
        // available.
        folder = Play.Seed(() => { MainVars.showTips = false; Rewards.weekReward = DateTime.Now.AddHours(-30); Rewards.weekRewardCount = 1; Rewards.weekRewardCheck = 1; });
        output = Play.Run(folder, playedLevel.Concat(new[] { "show", "menu.gameGetWeekReward", "wait 3" }).ToArray());
        Assert.Contains("window wndWeek", output);
        Play.Load(folder);
        Assert.Equal(9, MainVars.playerLives);
        Assert.Equal(30, MainVars.playerDonuts);
        Assert.Equal(7, Rewards.weekRewardCount);
    }

    [Fact]
    public void With_no_lives_the_lives_packages_are_offered_and_the_store_answers_unpaid()
    {
        string folder = Play.Seed(() => MainVars.playerLives = 0);
        // With zero lives the lives window shows at start; index 2 is the lives_50 package, and
        // the unpaid answer leaves lives at 0.
        string output = Play.Run(folder, "show", "buy wndLivePurchase 2");
        Assert.Contains("window wndLivePurchase", output);
        Assert.Contains("STORE: lives_50 not paid", output);
        Play.Load(folder);
        Assert.Equal(0, MainVars.playerLives);
    }
}

public class ScreenTests
{
    [Fact]
    public void Keys_the_screen_hides_or_never_shows_refuse_the_click_and_leave_progress_lives_and_board_alone()
    {
        string folder = Play.Seed(() => { MainVars.showTips = false; MainVars.gameLevel = 5; });
        string output = Play.Run(folder, "menu.dataManager 1", "menu.menuGameOpen 7", "menu.setWindowSettings", "menu.setWindowWarning 0", "wndWarning.yesPressed",
            "menu.setWindowSettings", "menu.menuReturn", "wait 1", "menu.setWindowLevel", "menu.gameGetDailyReward", "level 2", "wait 7", "show",
            "scene.gamePurchaseGadget false", "left x", "show", "down 2", "right 1", "wait 2", "scene.gameExit true", "scene.gameExit false", "wait 4", "show");
        Assert.Contains("no such button: menu.dataManager", output);
        Assert.Contains("no such button: menu.menuGameOpen", output);
        Assert.Contains("key not shown: wndWarning.yesPressed", output);
        Assert.Contains("key not shown: menu.gameGetDailyReward", output);
        Assert.Contains("key not shown: scene.gamePurchaseGadget false", output);
        Assert.Contains("key not shown: scene.gameExit true", output);
        // The rejection must print right before the next show block, so nothing else ran between
        // them.
        Assert.Contains("not a number: x\nscene: GameScene", output);
        // screens[0] is the show after level 2 starts, screens[1] the show after the rejected
        // inputs, and screens[2] the show after leaving the level.
        string[] screens = output.Split("scene: ").Skip(1).ToArray();
        Assert.Equal(Play.Board(screens[0]), Play.Board(screens[1]));
        Assert.Contains("lives 4", screens[1]);
        Assert.Contains("keys enabled: scene.gamePause", screens[1]);
        Assert.DoesNotContain("menu.menuGameResume", screens[2]);
        Play.Load(folder);
        Assert.Equal(5, MainVars.gameLevel);
    }
}
