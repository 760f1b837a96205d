/*
 * Build is installed as the scene manager's builder. It clears the key map and makes the menu or
 * the game scene; any other name builds nothing. Each scene puts its control on a named root, sets
 * the fields that need fixed contents, and then lets Builder.Fill create the rest. Only after that
 * does it reparent children, add the paths that scripts look up, tie buttons to typed commands,
 * and wire the purchase buttons' paid and failed callbacks. Host reads keys, inWindows and
 * paidOnly to decide what a typed command may press.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using static Builder;

/// <summary>
/// The two scenes, built in code when the engine stand-in loads them, with the objects and fields
/// that the scripts look up or read, and the purchase buttons wired as the editor would.
/// </summary>
public static class Scenes
{
    // The keys that a typed "OBJECT.METHOD" presses, with that command, so a disabled or hidden
    // one refuses the click; the warning window's single and "no" keys call menu.setWindowSettings.
    public static readonly Dictionary<Button, string> keys = new Dictionary<Button, string>();

    // The window keys with the handler they call (and its argument where the key fixes it): they
    // run only while one of their windows is open.
    public static readonly Dictionary<string, string[]> inWindows = new Dictionary<string, string[]>
    {
        ["menu.gameGetDailyReward"] = new[] { "wndDaily" },
        ["menu.gameGetWeekReward"] = new[] { "wndWeek" },
        ["menu.setWindowWarning 0"] = new[] { "wndSettings" },
        ["menu.setWindowWarning 1"] = new[] { "wndSettings" },
        ["menu.menuReturn"] = new[] { "wndLevel", "wndSettings", "wndLives", "wndLivePurchase", "wndAnnun" },
        ["wndSettings.addMusic"] = new[] { "wndSettings" },
        ["wndSettings.decMusic"] = new[] { "wndSettings" },
        ["wndSettings.addFX"] = new[] { "wndSettings" },
        ["wndSettings.decFX"] = new[] { "wndSettings" },
        ["wndSettings.setTips"] = new[] { "wndSettings" },
        ["wndSettings.setLanguage 0"] = new[] { "wndSettings" },
        ["wndSettings.setLanguage 1"] = new[] { "wndSettings" },
        ["wndSettings.setLanguage 2"] = new[] { "wndSettings" },
        ["buy wndLives"] = new[] { "wndLives" },
        ["buy wndLivePurchase"] = new[] { "wndLivePurchase" },
        ["buy wndPurchase"] = new[] { "wndPurchase" },
        ["buy wndStars"] = new[] { "wndStars" },
        ["scene.gameGetDailyReward"] = new[] { "wndDaily" },
        ["scene.gameGetWeekReward"] = new[] { "wndWeek" },
        ["scene.gameReload"] = new[] { "wndPause", "wndGameOver" },
        ["scene.gameExit true"] = new[] { "wndPause" },
        ["scene.gameExit false"] = new[] { "wndGameOver" },
        ["scene.gamePauseResume"] = new[] { "wndPause" },
        ["scene.gameResume"] = new[] { "wndGameOver" },
        ["scene.gamePurchaseGadget false"] = new[] { "wndGadget" },
        ["scene.gameContinueGadget"] = new[] { "wndGadget" },
        ["scene.gamePurchaseFail"] = new[] { "wndPurchase", "wndStars", "wndLives" },
    };

    // Every command that a key of the screens presses.
    public static IEnumerable<string> Commands => keys.Values.Concat(inWindows.Keys).Distinct();

    // Handlers that only a paid purchase runs, through the store's answer: never a click.
    public static readonly string[] paidOnly =
    {
        "menu.purchaseLives", "menu.purchaseLivesPackage", "wndPlayer.purchaseCharacter",
        "scene.gamePurchaseLivesOk", "scene.gamePurchaseOk", "scene.starPurchaseOk",
    };

    /// <summary>
    /// Fill uses these lengths by field name for any array it fills, on every script of the tree;
    /// an array field not named here stays null. The menu sets its own six-key keyList before Fill,
    /// so the 5 applies only to the windows' keyList fields.
    /// </summary>
    static readonly Dictionary<string, int> sizes = new Dictionary<string, int>
    {
        ["keyList"] = 5, ["purchaseText"] = 2, ["textList"] = 2,
        ["slotLine"] = 3, ["slotEffect"] = 3, ["slotSound"] = 5,
    };

    public static void Build(string name)
    {
        // By the time this runs, the old scene's buttons are destroyed; clearing drops them so
        // that Commands lists only this scene's keys.
        keys.Clear();
        if (name == "MainMenu") BuildMenu();
        else if (name == "GameScene") BuildGame();
    }

    static void BuildMenu()
    {
        // Host finds this root by the name "menu", both for Show and for commands such as
        // menu.menuReturn.
        GameObject root = Node("menu");
        var menu = root.AddComponent<MainMenuControl>();
        string[] menuKeys = { "setWindowLevel", "menuGameResume", "setWindowPlayer", "setWindowSettings", "setLeaderboard", "setLivesPurchase" };
        // Setting keyList first makes Fill skip it, so it holds exactly these six buttons, each
        // named after its handler.
        menu.keyList = menuKeys.Select(k => Add<Button>(Node(k, root.transform))).ToArray();
        for (int i = 0; i < menuKeys.Length; i++) keys[menu.keyList[i]] = "menu." + menuKeys[i];
        menu.languageText = Texts(root, 28);
        // Shared maps MainMenuControl to menu itself, so every window field of that type points
        // back at it instead of getting a new object.
        Fill(menu, Shared(menu), sizes);

        // 10 chapters of 2 lines each make 20 paths, all under the wndLevel that Fill created.
        for (int c = 1; c <= 10; c++)
            for (int l = 1; l <= 2; l++)
                Path(menu.wndLevel.transform, "Window/Background/Content/Board/Chapter (" + c + ")/Line (" + l + ")");
        // Only keys 1 and 2 are mapped; the other wndLevel keys press no typed command.
        keys[menu.wndLevel.keyList[1]] = "wndLevel.setLeftKey";
        keys[menu.wndLevel.keyList[2]] = "wndLevel.setRightKey";
        // The fifth key carries the "buy wndPlayer" command, which Host.Buy checks with Shown.
        string[] playerKeys = { "wndPlayer.selectClose", "wndPlayer.setLeftKey", "wndPlayer.setRightKey", "wndPlayer.selectCharacter", "buy wndPlayer" };
        for (int i = 0; i < playerKeys.Length; i++) keys[menu.wndPlayer.keyList[i]] = playerKeys[i];
        string[] warningKeys = { "wndWarning.yesPressed", "menu.setWindowSettings", "menu.setWindowSettings" };
        for (int i = 0; i < warningKeys.Length; i++) keys[menu.wndWarning.keyList[i]] = warningKeys[i];
        // The two purchase texts that Fill made under wndPlayer move under its purchase tag.
        foreach (Text text in menu.wndPlayer.purchaseText) text.transform.SetParent(menu.wndPlayer.purchaseTag.transform, false);
        Rewards(menu.wndDaily, menu.wndWeek, menu.wndLives);
        Add<Image>(Path(menu.wndLivePurchase.transform, "Window/Content/Image"));

        // Fill made these three as children of menu; they move under wndLives, so the open state
        // of wndLives now decides whether they are on screen.
        foreach (Component part in new Component[] { menu.wndLivesTimer, menu.wndLivesPrice, menu.wndLivesProduct })
            part.transform.SetParent(menu.wndLives.transform, false);
        menu.annunciatorText.transform.SetParent(menu.wndAnnun.transform, false);
        Wire(menu.wndLivesProduct, menu.purchaseLives, menu.wndLives.purchaseFail);
        for (int i = 0; i < 4; i++)
        {
            // The copy keeps 0..3 for each button, because the lambda runs only when a purchase
            // completes, after the loop has ended with i at 4.
            int package = i;
            var button = Add<IAPButton>(Node("package " + i, menu.wndLivePurchase.transform));
            // Indexes 0..3 give lives_10, lives_30, lives_50 and lives_100.
            button.productId = "lives_" + new[] { 10, 30, 50, 100 }[i];
            Wire(button, () => menu.purchaseLivesPackage(package), menu.wndLivePurchase.purchaseFail);
        }
        Wire(menu.wndPlayer.purchaseID, menu.wndPlayer.purchaseCharacter, menu.wndPlayer.purchaseFail);
    }

    static void BuildGame()
    {
        GameObject root = Node("scene");
        var scene = root.AddComponent<SceneControl>();
        // Empty holders named Player, Objects and Background go under the root.
        foreach (string child in new[] { "Player", "Objects", "Background" }) Node(child, root.transform);
        Add<Camera>(Node("Main Camera")).orthographicSize = 7f;
        // This needs Prefabs.Register to have run; a path that holds nothing gives null, and the
        // field then stays null.
        scene.starObject = (GameObject)Resources.Load("Scenery/Objects/Star");
        scene.donutObject = (GameObject)Resources.Load("Scenery/Objects/Donut0");
        // The game scene has 32 texts, against 28 in the menu.
        scene.languageText = Texts(root, 32);
        Fill(scene, Shared(scene), sizes);

        // Add returns the Button already on the object, or adds one.
        keys[Add<Button>(scene.pauseButton)] = "scene.gamePause";
        keys[Add<Button>(scene.packageButton)] = "scene.starRequestPurchase";
        scene.donutsText.transform.SetParent(scene.wndGameOver.transform, false);
        Add<Animator>(scene.electricObject.gameObject);
        Add<Image>(Path(scene.wndGameOver.transform, "Window/Content/Image"));
        Rewards(scene.wndDaily, scene.wndWeek, scene.wndLives);
        // Each of the three slot columns gets an Item (3) image.
        for (int i = 1; i <= 3; i++) Add<Image>(Path(scene.wndSlot.transform, "Window/SlotObjects/Object (" + i + ")/Item (3)"));
        keys[scene.wndSlot.slotButton] = "wndSlot.slotStop";

        foreach (Component part in new Component[] { scene.wndLivesTimer, scene.wndLivesPrice, scene.wndLivesProduct })
            part.transform.SetParent(scene.wndLives.transform, false);
        Wire(scene.wndLivesProduct, scene.gamePurchaseLivesOk, scene.gamePurchaseFail);
        // Both purchase buttons share the name "purchase"; only their product ids tell them apart.
        var donuts = Add<IAPButton>(Node("purchase", scene.wndPurchase.transform));
        donuts.productId = "donuts_40";
        Wire(donuts, scene.gamePurchaseOk, scene.gamePurchaseFail);
        var stars = Add<IAPButton>(Node("purchase", scene.wndStars.transform));
        stars.productId = "level_stars";
        Wire(stars, scene.starPurchaseOk, scene.gamePurchaseFail);
    }

    // The scene's main control; the other scene's control stays unset.
    static Dictionary<Type, Component> Shared(Component control) => new Dictionary<Type, Component>
    {
        [typeof(MainMenuControl)] = control as MainMenuControl,
        [typeof(SceneControl)] = control as SceneControl,
        [typeof(EventSystem)] = Add<EventSystem>(Node("EventSystem")),
    };

    /// <summary>
    /// The names run "languageText (0)" upward in index order, so a script's array index matches
    /// the name.
    /// </summary>
    static Text[] Texts(GameObject root, int count) =>
        Enumerable.Range(0, count).Select(i => Add<Text>(Node("languageText (" + i + ")", root.transform))).ToArray();

    // The reward windows' image and counts, and the lives window's "LIVES IN:" label.
    static void Rewards(WindowControl daily, WindowControl week, WindowControl lives)
    {
        // Only the daily and weekly windows get the RewardImage path.
        foreach (WindowControl window in new[] { daily, week })
            Add<Image>(Path(window.transform, "Window/Content/RewardImage/Line (1)/Image"));
        // Fill skipped these four fields on every window, so these calls are the only ones that
        // set them, each on a new child named after the field.
        Label(daily, "rewardDailyText");
        Label(week, "rewardWeekText");
        Label(week, "rewardWeekDonutsText");
        Label(lives, "rewardDailyTime");
    }

    static void Wire(IAPButton button, Action paid, Action failed)
    {
        // This replaces any callbacks set before.
        button.onPurchaseComplete = paid;
        button.onPurchaseFailed = failed;
    }
}
