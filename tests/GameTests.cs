/*
 * Plays levels end to end through Play.Run, which takes a script of commands and returns the text
 * output. The commands include menu and scene calls, level, wait in seconds, moves by direction
 * and count, show, and buy. LastShow and Board cut the last screen, and its grid, out of that
 * output. Each test asserts on screen text: header counts, board rows and the open window. Level
 * seeds a folder with the tips off and the chosen level, then opens the level window, loads the
 * level and waits out the camera pan before the test's own commands.
 */
using System;
using UnityEngine;
using Xunit;

public class GameTests
{
    // A level started from the menu with the tips off: the camera pan ends within 7 s.
    static string Level(int level, Action seed, params string[] commands)
    {
        // The test's seed runs after showTips and gameLevel are set, so it can add state or
        // override them.
        string folder = Play.Seed(() => { MainVars.showTips = false; MainVars.gameLevel = level; seed?.Invoke(); });
        var all = new System.Collections.Generic.List<string> { "menu.setWindowLevel", "level " + level, "wait 7" };
        all.AddRange(commands);
        return Play.Run(folder, all.ToArray());
    }

    [Fact]
    public void Level_load_charges_a_life_tours_the_tips_and_starts_the_clock()
    {
        // This run keeps the tips on, unlike Level, so the tip window must show up in the output
        // before the board is checked.
        string output = Play.Run(Play.Folder(), "menu.setWindowLevel", "level 1", "wait 6", "show", "wait 22", "show");
        Assert.Contains("window wndTip: TAKE THE NUMBER OF STARS NECESSARY", output);
        string screen = Play.LastShow(output);
        Assert.Matches(@"level 1  health 100%  donuts 0  stars 0/3  lives 4  time 01:5\d", screen);
        Assert.Contains("#@...*...#", screen);
        Assert.Contains("scene.gamePause", screen);
    }

    [Fact]
    public void An_unowned_gadget_on_the_board_is_offered_for_donuts()
    {
        // With 30 donuts and gadget_power at 0, the offer shows 25x, and the purchase leaves 30 -
        // 25 = 5 donuts.
        string output = Level(2, () => { MainVars.playerDonuts = 30; ZPlayerPrefs.SetInt("gadget_power", 0); }, "show", "scene.gamePurchaseGadget false", "wait 6", "show");
        Assert.Contains("window wndGadget: GETS INVENCIBLE FOR 20 SECONDS", output);
        Assert.Contains("25x", output);
        Assert.Contains("donuts 5", Play.LastShow(output));
    }

    [Fact]
    public void Moves_eat_jelly_and_stop_at_walls()
    {
        string output = Level(1, null, "right 1", "up 1", "show");
        // The player took one cell to the right, leaving it empty, and the step up into the wall
        // left him there.
        Assert.Contains("# @..*...#", Play.LastShow(output));
    }

    [Fact]
    public void A_falling_ball_crushes_an_enemy_into_a_donut_and_kills_the_player_under_it()
    {
        string output = Level(3, null, "show", "right 8", "down 1", "right 1", "down 1", "wait 3", "show");
        Assert.Contains("#.#o#.*.#S.#", output);
        Assert.Contains("window wndGameOver", Play.LastShow(output));
    }

    [Fact]
    public void Donuts_and_stars_add_to_the_level_counts()
    {
        string output = Level(1, null, "down 1", "right 2", "up 1", "right 2", "show");
        Assert.Contains("donuts 1  stars 1/3", Play.LastShow(output));
    }

    [Fact]
    public void Three_balls_become_stars_the_door_opens_and_the_next_level_loads()
    {
        // The script keeps showing the board while the balls turn to stars and the door opens,
        // then waits for the next level to load.
        string output = Level(1, null, "right 5", "down 2", "left 1", "wait 1", "show", "left 3", "show", "right 6", "wait 3", "show", "wait 6", "show");
        Assert.Contains("#.***@ .D#", output);
        Assert.Contains("stars 4/3", output);
        Assert.Contains("O#", output);
        // The level window lists the 4 stars counted in the header first, then 1 and the time
        // left.
        Assert.Matches(@"window wndLevel: 4 \| 1 \| 01:5\d", output);
        Assert.Contains("level 2  health 100%", Play.LastShow(output));
    }

    [Fact]
    public void An_enemy_chases_and_kills_the_player_but_not_while_he_is_powered()
    {
        // Without power the step down into the enemy's cell is refused, and the enemy catches him.
        string output = Level(4, null, "down 2", "wait 1.6", "show", "down 1", "show");
        // The "\n" ties two board rows together: the enemy sits in the cell just below the player.
        Assert.Contains("#@ P X   #\n#E      D#", output);
        Assert.Contains("window wndGameOver", Play.LastShow(output));

        // With power the same step takes the enemy for a donut.
        string screen = Play.LastShow(Level(4, null, "down 2", "right 2", "down 1", "wait 10", "show"));
        Assert.DoesNotContain("window wndGameOver", screen);
        Assert.Contains("donuts 1", screen);
        Assert.Contains("#  @    D#", screen);
        // Only the grid is searched, so the enemy letter is checked on the board alone.
        Assert.DoesNotContain("E", Play.Board(screen));
    }

    [Fact]
    public void Gadgets_act_when_taken()
    {
        string output = Level(2, null, "right 4", "show", "right 4", "show");
        // In this row, three cells are empty after the first four steps and hold jelly again after
        // the next four.
        Assert.Contains("#.*..*   ..#", output);
        string screen = Play.LastShow(output);
        Assert.Contains("#.*..*.....#", screen);
        Assert.Matches(@"time 01:5\d", screen);

        // On level 4 the gadget four cells to the right removes the enemy and leaves an o on the
        // board.
        string poisoned = Play.LastShow(Level(4, null, "down 2", "right 4", "wait 1", "show"));
        Assert.DoesNotContain("E", Play.Board(poisoned));
        Assert.Contains("o", Play.Board(poisoned));
    }

    [Fact]
    public void Spikes_and_running_out_of_time_kill()
    {
        Assert.Contains("window wndGameOver", Play.LastShow(Level(2, null, "down 2", "right 1", "wait 2", "show")));
        // The 60 s wait on level 2 must run the level clock out.
        Assert.Contains("window wndGameOver", Play.LastShow(Level(2, null, "wait 60", "show")));
    }

    [Fact]
    public void Resume_costs_donuts_and_restart_costs_a_life()
    {
        string output = Level(2, () => MainVars.playerDonuts = 10, "down 2", "right 1", "wait 2", "show", "scene.gameResume", "wait 1", "show");
        Assert.Contains("window wndGameOver: 3x", output);
        Assert.Contains("scene.gamePause", Play.LastShow(output));
        // With 10 donuts, resuming costs the 3 shown as 3x in the game-over window, which leaves
        // 7.
        Assert.Contains("donuts 7", Play.LastShow(output));

        output = Level(2, null, "down 2", "right 1", "wait 2", "scene.gameReload", "wait 3", "show");
        // Restarting after death leaves 3 lives, one fewer than the 4 a fresh level load shows.
        Assert.Contains("lives 3", Play.LastShow(output));
    }

    [Fact]
    public void Pause_exit_with_save_and_continue_resumes_the_board_without_a_life()
    {
        string output = Level(1, null, "right 1", "scene.gamePause", "show", "scene.gamePauseResume", "wait 1", "scene.gamePause",
            "scene.gameExit true", "wait 4", "show", "menu.menuGameResume", "wait 7", "show");
        Assert.Contains("window wndPause", output);
        Assert.Contains("menu.menuGameResume", output);
        string screen = Play.LastShow(output);
        Assert.Contains("lives 4", screen);
        // The continued board has the player one step right, as saved, and lives stay at 4, so
        // continuing charged no life.
        Assert.Contains("# @..*...#", screen);
    }

    [Fact]
    public void A_resumed_game_shows_its_saved_whole_seconds()
    {
        string folder = Play.Seed(() => { MainVars.showTips = false; MainVars.gameLevel = 1; });
        // The first run saves the game on exit. The folder is then loaded so that last_game can be
        // edited before the second run reads it.
        Play.Run(folder, "menu.setWindowLevel", "level 1", "wait 7", "scene.gamePause", "scene.gameExit true", "wait 4");
        Play.Load(folder);
        string saved = ZPlayerPrefs.GetString("last_game");
        // The saved levelTime's 4 digits follow "00", level, max stars, donuts, stars and health.
        ZPlayerPrefs.SetString("last_game", saved.Substring(0, 15) + "0125" + saved.Substring(19));
        // Saving writes the edited record back for the second run. The digits 0125 mean 125 whole
        // seconds, which the header shows as 02:05.
        PlayerPrefs.Save();
        Assert.Contains("time 02:05", Play.Run(folder, "menu.menuGameResume", "wait 4", "show"));
    }

    [Fact]
    public void A_ball_dropped_on_Bonus0_or_taking_Bonus1_opens_the_slot_machine_and_play_resumes()
    {
        // On level 3 the dropped ball opens the slot machine. Stopping it and waiting brings back
        // the screen with the pause button.
        string output = Level(3, null, "right 7", "down 1", "right 2", "wait 1", "show", "wndSlot.slotStop", "wait 3", "show");
        Assert.Contains("window wndSlot", output);
        Assert.Contains("scene.gamePause", Play.LastShow(output));
        Assert.Contains("window wndSlot", Play.LastShow(Level(2, null, "down 3", "right 1", "wait 1", "show")));
    }

    [Fact]
    public void Star_and_donut_purchases_answer_unpaid_and_go_back()
    {
        // The store answers unpaid, so the star purchase falls back to the pause window.
        string output = Level(1, null, "scene.starRequestPurchase", "buy wndStars", "show");
        Assert.Contains("STORE: level_stars not paid", output);
        Assert.Contains("window wndPause", Play.LastShow(output));

        // From the game-over window, resume opens the donut purchase, and the unpaid answer
        // returns to game over.
        output = Level(2, null, "down 2", "right 1", "wait 2", "scene.gameResume", "show", "buy wndPurchase", "wait 1", "show");
        Assert.Contains("window wndPurchase", output);
        Assert.Contains("STORE: donuts_40 not paid", output);
        Assert.Contains("window wndGameOver", Play.LastShow(output));
    }

    [Fact]
    public void With_no_lives_left_a_due_weekly_reward_pays_for_the_restart()
    {
        // With one life left, a weekly reward last taken 30 hours ago is offered at the restart,
        // and taking it brings lives back to 4.
        string output = Level(2, () => { MainVars.playerLives = 1; Rewards.weekReward = DateTime.Now.AddHours(-30); Rewards.weekRewardCount = 1; Rewards.weekRewardCheck = 1; },
            "down 2", "right 1", "wait 2", "scene.gameReload", "show", "scene.gameGetWeekReward", "wait 6", "show");
        Assert.Contains("window wndWeek", output);
        Assert.Contains("lives 4", Play.LastShow(output));
    }
}
