using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The start: does the engine's part. It registers the prefabs and levels, loads the main menu, runs
/// the frame loop and reads typed commands (shared/SCENES.md) from standard input.
/// </summary>
public static class Host
{
    public static void Main()
    {
        Start(Environment.CurrentDirectory);
        string line;
        while ((line = Console.ReadLine()) != null && Command(line)) { }
        Application.Quit();
    }

    // The save files go to the given folder; the menu gets two seconds to fade in.
    public static void Start(string folder)
    {
        PlayerPrefs.path = Path.Combine(folder, "playerprefs.json");
        Prefabs.Register();
        SceneManager.builder = Scenes.Build;
        SceneManager.Load("MainMenu");
        Wait(2f);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 30); i++) Scene.Frame();
    }

    /// <summary>
    /// Runs one typed command; false when the command is quit.
    /// </summary>
    public static bool Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "quit": return false;
            case "show": Show(); break;
            case "wait" when float.TryParse(arg, out float seconds): Wait(seconds); break;
            case "level" when int.TryParse(arg, out int level): PressLevel(level); Scene.Frame(); break;
            case "buy" when arg != null: if (Count(words, 2, 0, out int index)) { Buy(arg, index); Scene.Frame(); } break;
            case "left": case "right": case "up": case "down": if (Count(words, 1, 1, out int cells)) Arrow(words[0], cells); break;
            default:
                if (words[0].Contains('.')) { Click(words[0], arg); Scene.Frame(); }
                else Console.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    // The number at words[at], or none when it is not typed; a word that is no number prints one line.
    static bool Count(string[] words, int at, int none, out int count)
    {
        count = none;
        if (words.Length <= at || int.TryParse(words[at], out count)) return true;
        Console.WriteLine("not a number: " + words[at]);
        return false;
    }

    // A button's onClick: the public handler on the named scene object, if it is a key of the
    // screens and shown; a key that fixes the argument takes no other. Each press takes the frame
    // it lands in, so the screen has answered it before the next one.
    static void Click(string target, string arg)
    {
        string[] parts = target.Split('.');
        GameObject go = Scene.Find(parts[0]);
        MethodInfo handler = null;
        Component script = go?.GetComponents<Component>().FirstOrDefault(c => (handler = c.GetType().GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance)) != null);
        string[] commands = Scenes.Commands.Where(c => c == target || c.StartsWith(target + " ")).ToArray();
        string command = commands.Contains(target) ? target : (target + " " + arg).Trim();
        if (Scenes.paidOnly.Contains(target)) { Console.WriteLine(target + " runs only when the store answers paid"); return; }
        if (script == null || commands.Length == 0) { Console.WriteLine("no such button: " + target); return; }
        if (!commands.Contains(command) || !Shown(command)) { Console.WriteLine("key not shown: " + command); return; }
        object[] args = handler.GetParameters().Length == 0 ? new object[0]
            : new object[] { bool.TryParse(arg, out bool flag) ? flag : (object)int.Parse(arg) };
        try { handler.Invoke(script, args); }
        catch (TargetInvocationException e) { Console.WriteLine("error in " + target + ": " + e.InnerException); }
    }

    static void PressLevel(int level)
    {
        LevelButton button = Builder.InScene<LevelButton>()
            .FirstOrDefault(b => b.transform.Find("Text").GetComponent<Text>().text == level.ToString());
        if (button == null || !Open(button.transform)) Console.WriteLine("no level button " + level + " on the screen");
        else if (!button.GetComponent<Button>().interactable) Console.WriteLine("level " + level + " is locked");
        else button.buttonSelect();
    }

    // Presses the purchase button on a window; the window's purchaseStart runs first, as its button does.
    static void Buy(string window, int index)
    {
        GameObject go = Scene.Find(window);
        IAPButton button = go == null ? null : Builder.InTree<IAPButton>(go).ElementAtOrDefault(index);
        if (button == null) { Console.WriteLine("no purchase button on " + window); return; }
        if (!Shown("buy " + window)) { Console.WriteLine("key not shown: buy " + window); return; }
        foreach (Component c in go.GetComponents<Component>()) c.GetType().GetMethod("purchaseStart")?.Invoke(c, null);
        button.Purchase();
    }

    // Holds an arrow until the player has moved that many cells (or 1.5 s a cell), then lets go.
    static void Arrow(string direction, int cells)
    {
        string axis = direction == "left" || direction == "right" ? "Horizontal" : "Vertical";
        CrossPlatformInputManager.SetAxis(axis, direction == "left" || direction == "down" ? -1f : 1f);
        int moved = 0, x = MainVars.playerX, y = MainVars.playerY;
        for (int frame = 0; frame < cells * 45 && moved < cells; frame++)
        {
            Scene.Frame();
            if (x != MainVars.playerX || y != MainVars.playerY) { moved++; x = MainVars.playerX; y = MainVars.playerY; }
        }
        CrossPlatformInputManager.SetAxis(axis, 0f);
        Wait(0.5f);
    }

    static void Show()
    {
        Console.WriteLine("scene: " + Scene.current);
        var labels = Scene.Find(Scene.current == "MainMenu" ? "menu" : "scene")?.GetComponents<Component>()
            .Select(c => c.GetType().GetField("languageText")?.GetValue(c)).OfType<Text[]>().FirstOrDefault();
        if (labels != null) Console.WriteLine("labels: " + string.Join(" | ", labels.Select(t => t.text)));
        foreach (GameObject go in Builder.InScene<Transform>().Select(t => t.gameObject))
            foreach (Component window in go.GetComponents<Component>().Where(IsOpen))
                Console.WriteLine("window " + go.name + ": " + string.Join(" | ", Builder.InTree<Text>(go)
                    .Where(t => t.gameObject.activeInHierarchy && t.transform.parent.GetComponent<LevelButton>() == null).Select(t => t.text).Where(t => t != "")));
        var levels = Builder.InScene<LevelButton>().Where(b => b.GetComponent<Button>().interactable);
        if (levels.Any()) Console.WriteLine("levels enabled: " + string.Join(" ", levels.Select(b => b.transform.Find("Text").GetComponent<Text>().text)));
        Console.WriteLine("keys enabled: " + string.Join(" ", Scenes.Commands.Where(Shown)));
        HeaderData header = Builder.InScene<HeaderData>().FirstOrDefault();
        if (header == null || MainVars.sceneBuffer.Count == 0) return;
        string Value(BorderText text) => text.textList[0].text;
        Console.WriteLine("level " + Value(header.levelText) + "  health " + Value(header.healthText) + "  donuts " + Value(header.donutText)
            + "  stars " + Value(header.starsText) + "  lives " + Value(header.livesText) + "  time " + Value(header.timeText));
        for (int y = 0; y < MainVars.sceneY; y++)
            Console.WriteLine(new string(Enumerable.Range(0, MainVars.sceneX).Select(x => Cell(MainVars.sceneBuffer[y * MainVars.sceneX + x])).ToArray()));
        Console.WriteLine("legend: # wall, . jelly, @ player, D door (O open), a-d balls, ^ v spikes, o donut, * star, P power-up, T transformer, X poison, C time-up, F board-fill, f fire, E enemy, S and L bonus");
    }

    static char Cell(sceneItem cell)
    {
        objectControl item = cell.objectIndex >= 0 ? MainVars.objectBuffer[cell.objectIndex].objectControl : null;
        if (item != null) return item.objectFunction == 0 ? (char)('a' + item.objectParameter) : Levels.Objects[item.objectFunction];
        return cell.objectType == 4 && MainVars.doorStatus ? 'O' : " .#@DE"[cell.objectType];
    }

    // A command shows when one of its keys is enabled, active and in no closed window; one with no
    // key of its own, when it is in inWindows, its object is no closed window and one of its windows is open.
    static bool Shown(string command)
    {
        Button[] buttons = Scenes.keys.Where(k => k.Value == command).Select(k => k.Key).ToArray();
        if (buttons.Length > 0) return buttons.Any(b => b.interactable && b.gameObject.activeSelf && Open(b.transform));
        GameObject owner = Scene.Find(command.StartsWith("buy ") ? command.Substring(4) : command.Split('.')[0]);
        return owner != null && Open(owner.transform) && Scenes.inWindows.TryGetValue(command, out string[] windows) && windows.Any(w => Open(Scene.Find(w).transform));
    }

    // An object is on the screen when it and its parents are no closed window.
    static bool Open(Transform t) =>
        t == null || t.gameObject.GetComponents<Component>().All(c => c.GetType().GetField("windowAnim") == null || IsOpen(c)) && Open(t.parent);

    // A window is open when its animator's last Open or Close trigger was Open.
    static bool IsOpen(Component window)
    {
        var anim = window.GetType().GetField("windowAnim")?.GetValue(window) as Animator;
        return anim != null && anim.triggers.LastOrDefault(t => t == "Open" || t == "Close") == "Open";
    }
}
