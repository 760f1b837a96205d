/*
 * Builds every prefab the scripts load: players and selection figures per index, the background
 * cells, the board objects and the level button, each an inactive root GameObject with the
 * components and named children the scripts reach for. The roots are gathered in a path-keyed
 * dictionary while they are built and handed to Resources only at the end, and the levels follow.
 * The textures are 1×1 placeholders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Builder;

/// <summary>
/// What the scripts load through Resources: the prefabs with the fields and children they use, blank
/// placeholder textures for the missing art, and the levels.
/// </summary>
public static class Prefabs
{
    public static void Register()
    {
        // The bound is inclusive, so indexes 0 through MainVars.lastPlayer each get a texture, a
        // game prefab and a selection prefab.
        for (int i = 0; i <= MainVars.lastPlayer; i++)
        {
            Texture("player" + i);
            GameObject player = Prefab("Scenery/Player/Player" + i, Node("Player" + i));
            player.AddComponent<playerControl>();
            Add<Animator>(Path(player.transform, "Character"));
            foreach (string effect in new[] { "Power", "TakeItem" }) Add<Animator>(Path(player.transform, "Effects/" + effect));
            // Instantiate copies the active flag, so HiPower starts hidden on every clone until a
            // script turns it on.
            Path(player.transform, "Effects/HiPower").SetActive(false);

            GameObject selection = Prefab("Scenery/Player/Selection/Player" + i, Node("Player" + i));
            selection.AddComponent<PlayerSelectControl>();
            Add<Animator>(Path(selection.transform, "Character"));
        }
        foreach (string icon in new[] { "powerUp", "transformer", "poison", "timeup", "boardfill" }) Texture(icon);

        // One list of 23 names, Door, Block0..Block3 and Wall0..Wall17, all built alike.
        var backgrounds = new List<string> { "Door" };
        for (int i = 0; i < 4; i++) backgrounds.Add("Block" + i);
        for (int i = 0; i < 18; i++) backgrounds.Add("Wall" + i);
        foreach (string name in backgrounds)
        {
            GameObject block = Prefab("Scenery/Background/" + name, Node(name));
            block.AddComponent<blockController>();
            Add<SpriteRenderer>(Path(block.transform, "Floor"));
            Add<SpriteRenderer>(Path(block.transform, "Jelly"));
            Add<Animator>(Path(block.transform, "Glitter"));
        }

        // Each function number is a position in Levels.Objects, which is how Host.Cell prints an
        // item back: function 0 with its parameter gives 'a'..'d', and function 1 gives '^'.
        for (int i = 0; i < 4; i++)
            Item("Ball" + i, 0, o => { o.playerCanMove = true; o.rotateWhenMove = true; o.isShakeable = true; o.objectTransform = 0; });
        Item("Spike0", 1, Fixed);
        Item("Spike1", 2, Fixed);
        for (int i = 0; i < 3; i++) Item("Donut" + i, 3, o => { o.upperRetention = true; o.isShakeable = true; });
        Item("Star", 4, o => { o.upperRetention = true; o.isShakeable = true; });
        string[] gadgets = { "PowerUp", "Transformer", "Poison", "TimeUp", "BoardFill" };
        for (int i = 0; i < gadgets.Length; i++)
        {
            // PowerUp gets storeIndex 0 and function 5, and so on through BoardFill with 4 and 9.
            int store = i;
            Item(gadgets[i], 5 + i, o => { o.storeIndex = store; Fixed(o); });
        }
        Item("Fire", 10, o => { Fixed(o); o.isKiller = true; });
        // Every enemy index shares function 11, so the board shows each of them as 'E'.
        for (int i = 0; i <= MainVars.lastEnemy; i++) Item("Enemy" + i, 11, o => { o.isEnemy = true; Fixed(o); Closed(o); });
        Item("Bonus0", 12, o => { o.applyGravity = false; o.canBeKilled = true; Closed(o); });
        Item("Bonus1", 13, Fixed);

        // true gives the root a RectTransform; Host.PressLevel finds a button by the text of its
        // Text child.
        GameObject button = Prefab("UI/LevelButton", Node("LevelButton", null, true));
        button.AddComponent<LevelButton>();
        Add<Button>(button);
        Add<Image>(button);
        Add<Text>(Path(button.transform, "Text"));
        for (int i = 1; i <= 3; i++) Path(button.transform, "Stars/Star (" + i + ")");

        // This runs after all building because each new GameObject joins the scene list, and
        // Register takes out only the tree that exists when it is called.
        foreach (var prefab in prefabs) Resources.Register(prefab.Key, prefab.Value);
        Levels.Register();
    }

    static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    static void Fixed(objectControl o)
    {
        o.applyGravity = false;
        o.upperRetention = true;
    }

    // Enemies and the Bonus0 box let no one walk in: canMove opens an enemy's cell only to a powered player.
    static void Closed(objectControl o)
    {
        o.horizontalPass = false;
        o.verticalPass = false;
    }

    // An object prefab: objectControl with its function, and the children it animates.
    static void Item(string name, int function, Action<objectControl> fields)
    {
        GameObject item = Prefab("Scenery/Objects/" + name, Node(name));
        var control = item.AddComponent<objectControl>();
        control.objectFunction = function;
        fields(control);
        Add<Animator>(Path(item.transform, control.isEnemy ? "Character" : "MainSprite"));
        // Only items with a storeIndex of 0 or more, which the gadget loop sets, get the glow,
        // magic and object/Sprite children.
        if (control.storeIndex < 0) return;
        Path(item.transform, "glow");
        Path(item.transform, "magic");
        Add<SpriteRenderer>(Path(item.transform, "object/Sprite"));
    }

    /// <summary>
    /// Registering the same name again replaces the texture; Levels.Register asks for each shipped
    /// floor this way.
    /// </summary>
    public static void Texture(string name) => Resources.Register("Textures/" + name, new Texture2D(1, 1) { name = name });

    // A prefab waits inactive until a script instantiates and shows it; it leaves the scene once
    // all its children are made.
    static GameObject Prefab(string path, GameObject go)
    {
        // While inactive, the prefab gets no Start or Update from Scene.Frame as long as it is
        // still in the scene list.
        go.SetActive(false);
        prefabs[path] = go;
        return go;
    }
}
