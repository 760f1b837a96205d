using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The shipped levels, drawn one character a cell and turned into the level text that
/// LevelData.levelLoad reads. Every level 1..100 is served, from the shipped ones in turn.
/// </summary>
public static class Levels
{
    // '#' wall, '.' jelly, ' ' empty, '@' start (jelly), 'D' door, 'a'..'d' balls, '^' Spike0,
    // 'v' Spike1, 'o' donut, '*' star, 'P' PowerUp, 'T' Transformer, 'X' Poison, 'C' TimeUp,
    // 'F' BoardFill, 'f' fire, 'E' enemy, 'S' Bonus0 (slot), 'L' Bonus1.
    public const string Objects = "a^vo*PTXCFfESL";

    static readonly (float time, int stars, int floor, string[] rows)[] shipped =
    {
        (120f, 3, 0, new[]
        {
            "##########",
            "#@...*...#",
            "#..o.....#",
            "#.aa a..D#",
            "#........#",
            "##########",
        }),
        (55f, 2, 1, new[]
        {
            "############",
            "#@.P.T.C.F #",
            "#.a..b   ..#",
            "#.^..v..f..#",
            "#.L...**..D#",
            "############",
        }),
        (120f, 1, 2, new[]
        {
            "############",
            "#@.a.....c #",
            "#.# #......#",
            "#.#E#.*.#S.#",
            "#..#.D...#.#",
            "############",
        }),
        (90f, 1, 3, new[]
        {
            "##########",
            "#@       #",
            "#        #",
            "#  P X   #",
            "#   *   D#",
            "#       E#",
            "##########",
        }),
    };

    public static void Register()
    {
        for (int i = 0; i < shipped.Length; i++) Prefabs.Texture("floor" + shipped[i].floor);
        for (int n = 1; n <= MainVars.lastLevel; n++)
        {
            var level = shipped[(n - 1) % shipped.Length];
            var go = new GameObject("Level" + n);
            var data = go.AddComponent<LevelData>();
            data.levelTime = level.time;
            data.levelStars = level.stars;
            data.floorIndex = level.floor;
            data.levelData = Text(level.rows);
            Resources.Register("Levels/Level" + n, go);
        }
    }

    // The level text: width, height, 00, start x, start y, 0000, then 5 digits a cell.
    public static string Text(string[] rows)
    {
        int start = string.Concat(rows).IndexOf('@');
        var text = new StringBuilder();
        text.Append(rows[0].Length.ToString("00")).Append(rows.Length.ToString("00")).Append("00");
        text.Append((start % rows[0].Length).ToString("00")).Append((start / rows[0].Length).ToString("00")).Append("0000");
        foreach (char c in string.Concat(rows))
        {
            int function = Objects.IndexOf(c);
            if (c >= 'a' && c <= 'd') text.Append("0010").Append((c - 'a').ToString("0"));
            else if (function >= 0) text.Append("0").Append((function + 1).ToString("00")).Append("00");
            else text.Append(c == '#' ? "20000" : c == '.' || c == '@' ? "10000" : c == 'D' ? "09900" : "00000");
        }
        return text.ToString();
    }
}
