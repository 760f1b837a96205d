using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start as a player does: `dotnet Host.dll` in its own folder, typed commands on standard
/// input, and what it prints. Seed and Load read and write that folder's saved data in-process.
/// </summary>
public static class Play
{
    public static string Folder() => Directory.CreateTempSubdirectory("jelly").FullName;

    public static string Run(string folder, params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using Process host = Process.Start(start);
        host.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
        host.StandardInput.Close();
        string output = host.StandardOutput.ReadToEnd();
        host.WaitForExit();
        Assert.DoesNotContain("error in ", output);
        return output;
    }

    // Saved data made before a run, as an earlier run would have left it.
    public static string Seed(Action change)
    {
        string folder = Folder();
        Load(folder);
        change();
        MainVars.dataSave(false);
        return folder;
    }

    // Gadget counts are left to the folder's own keys: an in-process start may have filled the items.
    public static void Load(string folder)
    {
        MainVars.collectItems.Clear();
        PlayerPrefs.path = Path.Combine(folder, "playerprefs.json");
        MainVars.dataLoad();
    }

    // The last `show` block of a run's output.
    public static string LastShow(string output) => output.Substring(output.LastIndexOf("scene: "));

    // The board of a `show` block, from its top wall to the legend.
    public static string Board(string screen) => screen.Substring(screen.IndexOf("##########"), screen.IndexOf("legend") - screen.IndexOf("##########"));
}
