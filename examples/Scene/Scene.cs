// The scene a user builds in Unity, and the host that plays it: it runs frames, sends what the page
// sends and calls the public API as a user's script or the editor would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LanraraAR;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Scene
{
    public GameObject Camera, Stage, Manager;
    public LanraraManager Lanrara;
    public WEBARSDK Sdk;
    public MarkerList Markers;
    public GestureController Gestures;
    public readonly List<GameObject> MarkerObjects = new List<GameObject>();
    public bool Frames;
    readonly Dictionary<int, Vector2> lastTouch = new Dictionary<int, Vector2>();

    /// <summary>`marker id...`, `surface` or `editor id...`; `desktop` anywhere sets the page to a
    /// desktop browser. In marker and surface mode the first frame runs (Start).</summary>
    public static Scene Build(params string[] args)
    {
        MonoBehaviour.ResetScene();
        Page.Desktop = args.Contains("desktop");
        var ids = args.Skip(1).Where(a => a != "desktop").ToList();
        var scene = new Scene { Frames = args[0] != "editor" };
        Application.platform = scene.Frames ? RuntimePlatform.WebGLPlayer : RuntimePlatform.LinuxEditor;

        scene.Camera = new GameObject("webarCamera") { tag = "MainCamera" };
        scene.Camera.AddComponent<Camera>();
        scene.Stage = new GameObject("webarStage");
        new GameObject("Model").transform.SetParent(scene.Stage.transform);
        new GameObject("EventSystem").AddComponent<EventSystem>();

        scene.Manager = new GameObject("LanraraManager");
        scene.Gestures = scene.Manager.AddComponent<GestureController>();
        scene.Markers = scene.Manager.AddComponent<MarkerList>();
        scene.Lanrara = scene.Manager.AddComponent<LanraraManager>();
        scene.Sdk = scene.Manager.AddComponent<WEBARSDK>();
        // Unity's serializer creates each event; the listeners print its name.
        foreach (var field in typeof(WEBARSDK).GetFields().Where(f => f.FieldType == typeof(UnityEvent)))
        {
            var e = new UnityEvent();
            e.AddListener(() => Console.WriteLine(field.Name));
            field.SetValue(scene.Sdk, e);
        }

        for (int i = 0; i < ids.Count; i++)
        {
            var marker = new GameObject("marker" + (i + 1));
            var content = new GameObject("Content");
            content.transform.SetParent(marker.transform);
            var preview = new GameObject("MarkerPreview");
            preview.transform.SetParent(content.transform);
            preview.AddComponent<SpriteRenderer>();
            marker.AddComponent<MarkerData>();
            scene.Markers.AddNew(new Markers { markerID = ids[i], markerObject = marker });
            scene.MarkerObjects.Add(marker);
        }

        // What the editor sets on the manager: the tracking mode and the loading-screen template.
        scene.Lanrara.selectedTracking = args[0] == "surface" || ids.Count == 0 ? "Surface Tracking" : "Marker Tracking";
        var loading = Resources.Load("Data/LoadingData", typeof(TextAsset)) as TextAsset;
        scene.Lanrara.selectedTemplpate = JsonUtility.FromJson<LoadingData>(loading.text)._selectedTemplate;

        if (scene.Frames) MonoBehaviour.RunFrame();
        return scene;
    }

    /// <summary>One line of input, then one frame (not in editor mode):
    /// `touch phase x y [phase x y]` sets the next frame's touches; `frames n` runs n frames;
    /// `Name args...` calls the public method of that name and argument count on WEBARSDK,
    /// LanraraManager or MarkerList and prints what it returns; `page Name [arg]` and any other
    /// line are sent as the page sends them, SendMessage(Name, rest of the line).</summary>
    public void Run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            if (words[0] == "touch") SetTouches(words);
            else if (words[0] == "frames") for (int i = 1; i < int.Parse(words[1]); i++) MonoBehaviour.RunFrame();
            else if (words[0] == "page") Send(words.Skip(1).ToArray());
            else if (!Call(words)) Send(words);
        }
        catch (Exception e)
        {
            Console.WriteLine("Exception: " + (e is TargetInvocationException ? e.InnerException : e).Message);
        }
        if (Frames) MonoBehaviour.RunFrame();
    }

    void SetTouches(string[] words)
    {
        var touches = new List<Touch>();
        for (int i = 1; i + 2 < words.Length; i += 3)
        {
            int finger = touches.Count;
            var position = new Vector2(float.Parse(words[i + 1], CultureInfo.InvariantCulture), float.Parse(words[i + 2], CultureInfo.InvariantCulture));
            var phase = Enum.Parse<TouchPhase>(words[i], true);
            var delta = phase == TouchPhase.Began || !lastTouch.ContainsKey(finger) ? new Vector2(0, 0) : position - lastTouch[finger];
            lastTouch[finger] = position;
            touches.Add(new Touch { fingerId = finger, position = position, deltaPosition = delta, phase = phase });
        }
        Input.touches = touches.ToArray();
    }

    void Send(string[] words) =>
        Manager.SendMessage(words[0], words.Length > 1 ? string.Join(" ", words.Skip(1)) : null);

    bool Call(string[] words)
    {
        var targets = new object[] { Sdk, Lanrara, Markers };
        foreach (var target in targets)
        {
            var method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == words[0] && m.GetParameters().Length == words.Length - 1);
            if (method == null) continue;
            var args = method.GetParameters().Select((p, i) => p.ParameterType == typeof(MarkerList) ? Markers
                : Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            var result = method.Invoke(method.IsStatic ? null : target, args);
            if (method.ReturnType != typeof(void)) Console.WriteLine(Describe(result));
            return true;
        }
        return false;
    }

    /// <summary>A transform or object as its name, position, eulerAngles, localScale and whether it
    /// is active; anything else as text.</summary>
    public static string Describe(object value)
    {
        var t = (value as GameObject)?.transform ?? value as Transform;
        if (t == null) return value?.ToString() ?? "null";
        return t.gameObject.name + " position " + t.position + " eulerAngles " + t.eulerAngles + " localScale " + t.localScale + " active " + t.gameObject.activeSelf;
    }
}
