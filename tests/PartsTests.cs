/*
 * Runs the game inside the test process through Host, so the tests can reach scene components and
 * static state directly. StartLevel seeds a folder with tips off and the given level reached, then
 * opens the level window, picks that level and waits. Each test then checks one piece on its own:
 * board cells and health, screen sleep, the paid purchase path, header labels, character
 * animations, the store window and input. Other tests in this process can leave static values set,
 * so the tests assign what they depend on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The board's cells, the store's granted path, and the parts that no scene of the code places,
/// run in this process.
/// </summary>
public class PartsTests
{
    /// <summary>
    /// First throws if the scene holds no component of that type.
    /// </summary>
    static T Find<T>() where T : Component => Builder.InScene<T>().First();

    static void StartLevel(int level)
    {
        Host.Start(Play.Seed(() => { MainVars.showTips = false; MainVars.gameLevel = level; }));
        Host.Command("menu.setWindowLevel");
        Host.Command("level " + level);
        Host.Wait(7);
    }

    [Fact]
    public void Board_cells_are_blockControllers_whose_jelly_goes_when_emptied_and_comes_back_on_board_fill()
    {
        StartLevel(1);
        // sceneBuffer runs row by row, sceneX cells to a row, so this is column 1 of row 2, the
        // cell that openCell(1, 2) empties below.
        sceneItem cell = MainVars.sceneBuffer[2 * MainVars.sceneX + 1];
        GameObject jelly = cell.objectControl.transform.Find("Jelly").gameObject;
        Assert.Equal("Background", cell.objectItem.transform.parent.name);
        Assert.True(jelly.activeSelf);
        Assert.False(MainVars.sceneBuffer[0].objectControl.transform.Find("Jelly").gameObject.activeSelf);

        MainVars.openCell(1, 2);
        Assert.False(jelly.activeSelf);
        // activateBlock returns true only when it brings the jelly back, so a second call on a
        // filled cell returns false.
        Assert.True(cell.activateBlock());
        Assert.True(jelly.activeSelf);
        Assert.False(cell.activateBlock());
    }

    [Fact]
    public void Health_rises_on_jelly_up_to_100_and_drains_on_empty_cells_down_to_0()
    {
        StartLevel(1);
        // Health is capped at 100, so 99.5 plus a jelly rise gives exactly 100.
        MainVars.levelHealth = 99.5f;
        MainVars.openCell(2, 2, false, true);
        Assert.Equal(100f, MainVars.levelHealth);
        // The cell is now empty, so this call drains 0.35, which takes 100 to 99.65.
        MainVars.openCell(2, 2, false, true);
        Assert.Equal(99.65f, MainVars.levelHealth, 3);
        MainVars.levelHealth = 0.2f;
        // From 0.2 the same drain stops at 0 rather than going negative.
        MainVars.openCell(2, 2, false, true);
        Assert.Equal(0f, MainVars.levelHealth);
    }

    [Fact]
    public void Each_scene_keeps_the_screen_awake_from_its_start()
    {
        // The value is reset before each start so each assertion proves that scene set NeverSleep
        // itself.
        Screen.sleepTimeout = 0;
        Host.Start(Play.Seed(() => { MainVars.showTips = false; MainVars.gameLevel = 1; }));
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Screen.sleepTimeout = 0;
        Host.Command("menu.setWindowLevel");
        Host.Command("level 1");
        Host.Wait(7);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void A_paid_star_purchase_opens_the_door()
    {
        StartLevel(1);
        // The flag is static, so finally clears it even if a command throws; otherwise later tests
        // would meet a paying store.
        IAPButton.storeAnswersPaid = true;
        try
        {
            Host.Command("scene.starRequestPurchase");
            Host.Command("buy wndStars");
        }
        finally { IAPButton.storeAnswersPaid = false; }
        Host.Wait(1);
        Assert.True(MainVars.doorStatus);
        Assert.False(MainVars.gameStopped);
    }

    [Fact]
    public void A_header_label_shows_one_text_on_every_copy()
    {
        StartLevel(1);
        Assert.All(Find<HeaderData>().starsText.textList, text => Assert.Equal("0/3", text.text));
    }

    [Fact]
    public void The_character_window_plays_idle_animations()
    {
        Host.Start(Play.Folder());
        Host.Command("menu.setWindowPlayer");
        Host.Wait(4);
        // The animator's triggers record every trigger fired while the window was open, and each
        // one must be Idle1 to Idle6.
        Animator character = Find<PlayerSelectControl>().transform.Find("Character").GetComponent<Animator>();
        Assert.NotEmpty(character.triggers);
        Assert.All(character.triggers, trigger => Assert.Matches("^Idle[1-6]$", trigger));
    }

    [Fact]
    public void The_store_window_shows_the_reward_counts()
    {
        var go = new GameObject("store");
        var store = go.AddComponent<WindowStore>();
        new GameObject("Window").transform.SetParent(go.transform);
        store.windowAnim = go.AddComponent<Animator>();
        store.keyList = new Button[0];
        store.rewardDailyTime = go.AddComponent<Text>();
        store.rewardWeekDonutsText = new GameObject("donuts").AddComponent<Text>();
        // With dailyRewardTime at 24 the window shows the five lives label.
        Rewards.dailyRewardTime = 24;

        store.windowOpen();

        Assert.Equal("5 LIVES IN:", store.rewardDailyTime.text);
        Assert.Equal("30x", store.rewardWeekDonutsText.text);
        Assert.Equal("Open", store.windowAnim.triggers.Last());
    }

    [Fact]
    public void Input_reports_mouse_presses_and_one_press_per_touch()
    {
        var input = new InputData();
        // gameStopped is static and shared with the in-process tests above, so it is set before
        // the input is read.
        MainVars.gameStopped = false;
        Input.mouseButtonDown = true;
        Input.mousePosition = new Vector3(3, 4, 0);
        Assert.True(input.getButtonDown());
        Assert.Equal(3f, input.getPosition().x);
        Input.mouseButtonDown = false;

        Input.touches.Add(new Touch { position = new Vector2(7, 8) });
        Assert.True(input.getButtonDown());
        // A held touch counts as a press only once.
        Assert.False(input.getButtonDown());
        Assert.Equal(8f, input.getPosition().y);
        Input.touches.Clear();
        Assert.True(input.getButtonUp());
        Assert.False(input.getButtonUp());
        // After the touch ends, getPosition still gives the last touch's position.
        Assert.Equal(8f, input.getPosition().y);
    }
}
