using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test runs in a fresh copy of the project's Assets/, so the shipped files stay as
/// they are, with the page's record cleared.</summary>
public abstract class SceneTest : IDisposable
{
    readonly string home = Directory.GetCurrentDirectory();
    protected readonly string Root = Path.Combine(Path.GetTempPath(), "lanrara-" + Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        var source = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(source, "Assets"))) source = Path.GetDirectoryName(source);
        Copy(Path.Combine(source, "Assets"), Path.Combine(Root, "Assets"));
        Directory.SetCurrentDirectory(Root);
        Page.Clear();
    }

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (var file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (var dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
    }

    /// <summary>Sets fields of the copy's CustomData.json, e.g. ("_isTapAndPlace", "true").</summary>
    protected void Custom(string field, string value)
    {
        var path = Path.Combine(Root, "Assets/webarSDK/Resources/Data/CustomData.json");
        var lines = File.ReadAllLines(path).Select(l => l.Contains("\"" + field + "\"") ? "  \"" + field + "\": " + value + (l.TrimEnd().EndsWith(",") ? "," : "") : l);
        File.WriteAllLines(path, lines);
    }

    /// <summary>The names of WEBARSDK's events as they fire from now on.</summary>
    protected static List<string> Events(Scene scene)
    {
        var fired = new List<string>();
        foreach (var field in typeof(LanraraAR.WEBARSDK).GetFields().Where(f => f.FieldType == typeof(UnityEvent)))
            ((UnityEvent)field.GetValue(scene.Sdk)).AddListener(() => fired.Add(field.Name));
        return fired;
    }

    /// <summary>What the action logs.</summary>
    protected static string Logged(Action action)
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>How many times the page was told this call, e.g. "InitSDK()".</summary>
    protected static int Told(string call) => Page.Calls.Split('\n').Count(l => l == call);

    public void Dispose()
    {
        Directory.SetCurrentDirectory(home);
        Directory.Delete(Root, true);
    }
}
