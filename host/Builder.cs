using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scene objects in code, doing what the engine's editor files would: every public field that
/// a script reads and that holds nothing yet gets a child object of that field's type, named after
/// the field; window controls get their "Window" child.
/// </summary>
public static class Builder
{
    public static GameObject Node(string name, Transform parent = null, bool rect = false)
    {
        var go = new GameObject(name, rect);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    // Makes (or finds) each node of a path such as "Window/Content/Image" under a parent.
    public static GameObject Path(Transform parent, string path)
    {
        foreach (string part in path.Split('/'))
            parent = parent.Find(part) ?? Node(part, parent).transform;
        return parent.gameObject;
    }

    public static T Add<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();

    // Reward labels that only the reward and lives windows show; Label adds them there.
    static readonly string[] optional = { "rewardDailyTime", "rewardDailyText", "rewardWeekText", "rewardWeekDonutsText" };

    public static void Label(Component window, string name) =>
        window.GetType().GetField(name).SetValue(window, Add<Text>(Node(name, window.transform)));

    /// <summary>
    /// Fills the empty public fields of a script. shared holds the objects every script of the
    /// scene points at (its main control); sizes gives array lengths by field name.
    /// </summary>
    public static void Fill(Component script, Dictionary<Type, Component> shared, Dictionary<string, int> sizes)
    {
        if (script.GetType().GetMethod("windowClose") != null) Path(script.transform, "Window");
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.GetValue(script) != null || optional.Contains(f.Name)) continue;
            Type type = f.FieldType;
            if (shared.TryGetValue(type, out Component common)) f.SetValue(script, common);
            else if (type == typeof(GameObject)) f.SetValue(script, Node(f.Name, script.transform));
            else if (typeof(Component).IsAssignableFrom(type)) f.SetValue(script, Make(f.Name, type, script.transform, shared, sizes));
            else if (type.IsArray && typeof(Component).IsAssignableFrom(type.GetElementType()) && sizes.TryGetValue(f.Name, out int size))
            {
                Array array = Array.CreateInstance(type.GetElementType(), size);
                for (int i = 0; i < size; i++) array.SetValue(Make(f.Name + " (" + i + ")", type.GetElementType(), script.transform, shared, sizes), i);
                f.SetValue(script, array);
            }
        }
    }

    static Component Make(string name, Type type, Transform parent, Dictionary<Type, Component> shared, Dictionary<string, int> sizes)
    {
        GameObject go = Node(name, parent, type == typeof(RectTransform));
        if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
        Component c = go.AddComponent(type);
        if (type.Assembly == typeof(MainVars).Assembly) Fill(c, shared, sizes);
        return c;
    }

    public static IEnumerable<Transform> Tree(Transform root) => new[] { root }.Concat(root.Cast().SelectMany(Tree));

    static IEnumerable<Transform> Cast(this Transform t)
    {
        for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
    }

    public static IEnumerable<T> InTree<T>(GameObject root) where T : Component =>
        Tree(root.transform).Select(t => t.GetComponent<T>()).Where(c => c != null);

    public static IEnumerable<T> InScene<T>() where T : Component => Scene.roots.SelectMany(InTree<T>);
}
