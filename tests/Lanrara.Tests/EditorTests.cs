/*
 * Runs LanraraManager's editor calls on scenes from Scene.Build and checks their effect by reading
 * files back from disk: the WebGL page template, the loading-screen JSON the calls read, and
 * marker images saved under MarkerData. ReadString and ReadMarkers are expected to write the
 * page's settings, and UndoMarker to restore them. The private onResponse coroutine and _metadata
 * list are reached by reflection and fed by a local HttpListener. The last test follows how
 * checkUpdate sets, keeps or clears a marker's preview sprite as image files and the platform
 * change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using LanraraAR;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

/// <summary>The editor's calls on the page template, loading screens and marker data.</summary>
public class EditorTests : SceneTest
{
    /// <summary>
    /// The template is expected to load Sdk with ?license-key= and the key appended.
    /// </summary>
    const string Sdk = "https://sdk.example/lanrara-webar-sdk.js", Template = "Assets/WEBGLTemplates/Lanrara/index.html";
    const string Id1 = "11111111-2222-3333-4444-555555555555", Id2 = "66666666-7777-8888-9999-000000000000";

    static string[] Page() => File.ReadAllLines(Template);

    /// <summary>
    /// Only a field whose value is exactly "images/lanrara_logo.png", with one space after the
    /// colon, is changed; for any other field the file is rewritten as it was.
    /// SetDefault("logo_src", "images/custom.png") gives "logo_src": "images/custom.png".
    /// </summary>
    static void SetDefault(string field, string value)
    {
        var path = "Assets/webarSDK/Editor/LoadingScreenTemplates/DefaultLoadingScreen.json";
        File.WriteAllText(path, File.ReadAllText(path).Replace("\"" + field + "\": \"images/lanrara_logo.png\"", "\"" + field + "\": \"" + value + "\""));
    }

    [Fact]
    public void ReadStringWritesSurfaceTrackingIntoTheTemplateAndPutsItBack()
    {
        var scene = Scene.Build("editor");
        // Edited just before ReadString, and its value is expected in logo-src, so the default
        // JSON is read at the call.
        SetDefault("logo_src", "images/custom.png");
        scene.Lanrara.ReadString(true, Sdk, "KEY", "webarCamera", "webarStage", true, true, false, true);
        Assert.Subset(Page().ToHashSet(), new HashSet<string> {
            "<script src = \"" + Sdk + "?license-key=KEY\"", "webar-mode=\"surface-tracking\"", "static-camera = \"false\"",
            "enable-photo-ui=\"true\"", "render-scene-on-desktop=\"true\"", "show-qr-card-on-desktop=\"false\"", "hide-reset-button=\"true\"",
            "logo-src=\"images/custom.png\"", "ios-camera-permission=\"true\"", "show-guide-view=\"true\"></script>",
            "const cameraObjectName = \"webarCamera\";", "const stageObjectName = \"webarStage\";" });

        // A false first flag is expected to undo the page: placeholder script source, static
        // camera and empty object names.
        scene.Lanrara.ReadString(false, Sdk, "KEY", "webarCamera", "webarStage", false, false, false, false);
        Assert.Subset(Page().ToHashSet(), new HashSet<string> {
            "<script src = lanrara-webar-sdk.....", "static-camera = \"true\"", "const cameraObjectName = \"\";", "const stageObjectName = \"\";" });
    }

    [Fact]
    public void ReadMarkersWritesMarkerTrackingWithTheMarkerIds()
    {
        var scene = Scene.Build("editor", Id1, Id2);
        // The stage-name line is expected to hold both ids, Id1 then Id2, joined by a comma and a
        // space.
        scene.Lanrara.ReadMarkers(true, Sdk, "KEY", "webarCamera", false, scene.Markers, true, false, true, false);
        Assert.Subset(Page().ToHashSet(), new HashSet<string> {
            "webar-mode=\"marker-tracking\"", "auto-marker-detection =\"false\"", "const stageObjectName = \"" + Id1 + ", " + Id2 + "\";",
            "enable-tracking-on-desktop=\"true\"", "enable-mirroring-on-desktop=\"false\"", "show-qr-card-on-desktop=\"true\"" });
        scene.Lanrara.automarkerdetect = true;
        scene.Lanrara.ReadMarkers(true, Sdk, "KEY", "webarCamera", false, scene.Markers, true, false, true, false);
        Assert.Contains("auto-marker-detection =\"true\"", Page());
    }

    [Fact]
    public void UndoMarkerPutsTheLoadingScreenAndDesktopFlagsBackToTheirDefaults()
    {
        // Taken before the scene is built, as the baseline UndoMarker must restore.
        var shipped = Page();
        var scene = Scene.Build("editor");
        SetDefault("desktop_logo_src", "images/desk.png");
        scene.Lanrara.selectedTemplpate = "Custom";
        // Custom.json, selected just above, gives three fields, two of which are checked in the
        // page after ReadString.
        File.WriteAllText("Assets/webarSDK/Editor/LoadingScreenTemplates/Custom.json", "{\"logo_src\":\"a.png\",\"ui_text_color\":\"red\",\"showGuideView\":false}");
        scene.Lanrara.ReadString(true, Sdk, "KEY", "webarCamera", "webarStage", false, true, true, true);
        Assert.Contains("ui-text-color=\"red\"", Page());
        Assert.Contains("show-guide-view=\"false\"></script>", Page());
        scene.Lanrara.UndoMarker();
        // Both sides blank the shipped logo path, and the restored page also blanks the edited
        // desk path, so x="images/desk.png" and x="images/lanrara_logo.png" both become x="" and
        // match; every other line must equal the shipped one.
        Assert.Equal(shipped.Select(l => l.Replace("images/lanrara_logo.png\"", "\"")),
            Page().Select(l => l.Replace("images/desk.png\"", "\"").Replace("images/lanrara_logo.png\"", "\"")));
    }

    [Fact]
    public void ASelectedTemplateWithNoJsonLeavesTheLoadingScreenLines()
    {
        var scene = Scene.Build("editor");
        // With no Missing.json, the logo- and ui- lines are expected to stay, while the stage name
        // checked below shows the rest was still written.
        scene.Lanrara.selectedTemplpate = "Missing";
        var before = Page();
        scene.Lanrara.ReadString(true, Sdk, "KEY", "webarCamera", "webarStage", false, false, false, false);
        var after = Page();
        Assert.Equal(before.Where(l => l.StartsWith("logo-") || l.StartsWith("ui-")), after.Where(l => l.StartsWith("logo-") || l.StartsWith("ui-")));
        Assert.Contains("const stageObjectName = \"webarStage\";", after);
    }

    [Fact]
    public void OnlyTheFirst27LinesTakeTheLogoAndAnimationValues()
    {
        var scene = Scene.Build("editor");
        scene.Lanrara.animURL = "guide.json";
        var lines = Enumerable.Range(0, 30).Select(i => "x" + i).ToArray();
        lines[26] = "logo-width=\"1px\"";
        lines[27] = "logo-width=\"1px\"";
        lines[28] = "show-guide-animation-url=\"\"";
        lines[0] = "show-guide-animation-url=\"\"";
        // Indexes 0 and 26 lie within the first 27 lines and are rewritten to guide.json and
        // 200px; 27 and 28 repeat those lines but must stay as set.
        scene.Lanrara.ReadLoadingData(true, lines, "out.html");
        Assert.Equal(new[] { "show-guide-animation-url=\"guide.json\"", "logo-width=\"200px\"", "logo-width=\"1px\"", "show-guide-animation-url=\"\"" },
            new[] { lines[0], lines[26], lines[27], lines[28] });
        // The saved file equals the array, so ReadLoadingData edits the lines in place before
        // writing them.
        Assert.Equal(lines, File.ReadAllLines("out.html"));
    }

    [Fact]
    public void FetchMarkerDataLogsTheGatewayErrorWithoutThrowing()
    {
        var scene = Scene.Build("editor");
        // Passes only if the call returns normally and its logged message starts with the failure
        // text and the ConnectionError result.
        Assert.StartsWith("Error to fetch the marker data: ConnectionError", Logged(() => scene.Lanrara.FetchMarkerData("example.com", "")));
    }

    [Fact]
    public void BehindTheGatewayEachMarkerImageIsSavedAndItsNameRecorded()
    {
        var scene = Scene.Build("editor");
        var png = new Texture2D(3, 2).EncodeToPNG();
        // Port 0 lets the system choose a free port, released at once for the HttpListener.
        var port = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        port.Start();
        var server = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
        port.Stop();
        using var listener = new HttpListener();
        listener.Prefixes.Add(server);
        listener.Start();
        // abc and def under /m/ get 200 and the PNG; xyz under /gone/ gets 404 and an empty body,
        // as the loop below serves.
        var reply = "{\"status\":true,\"response\":{\"markers\":[\"" + server + "m/abc\",\"" + server + "m/def\",\"" + server + "gone/xyz\"],\"metadata\":{\"message\":\"ok\"}}}";
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                var path = context.Request.Url.AbsolutePath;
                var body = path == "/refresh" ? System.Text.Encoding.UTF8.GetBytes(reply) : path.StartsWith("/m/") ? png : new byte[0];
                context.Response.StatusCode = path.StartsWith("/gone/") ? 404 : 200;
                context.Response.OutputStream.Write(body);
                context.Response.Close();
            }
        });

        var onResponse = typeof(LanraraManager).GetMethod("onResponse", BindingFlags.Instance | BindingFlags.NonPublic);
        // The assertions follow at once, so the test expects the coroutine, with its POST to
        // /refresh and each download, to finish within StartCoroutine.
        scene.Lanrara.StartCoroutine((IEnumerator)onResponse.Invoke(scene.Lanrara, new object[] { UnityWebRequest.Post(server + "refresh", "") }));

        // Each image is saved as its link's last segment plus .png: server/m/abc becomes abc.png.
        Assert.Equal(png, File.ReadAllBytes("Assets/webarSDK/Editor/MarkerData/abc.png"));
        Assert.True(File.Exists("Assets/webarSDK/Editor/MarkerData/def.png"));
        Assert.False(File.Exists("Assets/webarSDK/Editor/MarkerData/xyz.png"));
        var metadata = (List<string>)typeof(LanraraManager).GetField("_metadata", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene.Lanrara);
        // xyz is recorded though its 404 left no file, so a name enters _metadata whether or not
        // its image was saved.
        Assert.Equal(new[] { "abc", "def", "xyz" }, metadata);
    }

    [Fact]
    public void MarkerListFindsItsLinksAndShowsTheSavedImageAsThePreview()
    {
        var scene = Scene.Build("editor", Id1, "short-id");
        var preview = scene.MarkerObjects[0].transform.GetChild(0).GetChild(0);
        Assert.Equal(HideFlags.HideInHierarchy, preview.hideFlags);
        Assert.Same(scene.MarkerObjects[1], scene.Markers.GetItem("short-id"));
        Assert.Null(scene.Markers.GetItem("none"));
        Assert.Equal(Id1, scene.Markers.GetMarkerID(scene.MarkerObjects[0]));
        Assert.Null(scene.Markers.GetMarkerID(scene.Camera));

        var renderer = preview.GetComponent<SpriteRenderer>();
        // A 200 by 100 image saved under Id1 becomes the preview sprite at that size after
        // checkUpdate.
        File.WriteAllBytes("Assets/webarSDK/Editor/MarkerData/" + Id1 + ".png", new Texture2D(200, 100).EncodeToPNG());
        scene.Markers.checkUpdate(0);
        Assert.Equal((200f, 100f), (renderer.sprite.rect.width, renderer.sprite.rect.height));

        var shortRenderer = scene.MarkerObjects[1].transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();
        shortRenderer.sprite = renderer.sprite;
        // For short-id, checkUpdate is expected to leave a hand-set sprite untouched.
        scene.Markers.checkUpdate(1);
        Assert.Same(renderer.sprite, shortRenderer.sprite);

        File.Delete("Assets/webarSDK/Editor/MarkerData/" + Id1 + ".png");
        // With the image gone, a WebGL player keeps the old sprite and the editor clears it.
        Application.platform = RuntimePlatform.WebGLPlayer;
        scene.Markers.checkUpdate(0);
        Assert.NotNull(renderer.sprite);
        Application.platform = RuntimePlatform.LinuxEditor;
        scene.Markers.checkUpdate(0);
        Assert.Null(renderer.sprite);

        // An entry as yet without its object and id is passed over.
        scene.Markers.markerElements.Insert(0, new Markers());
        Assert.Same(scene.MarkerObjects[1], scene.Markers.GetItem("short-id"));
        Assert.Equal(Id1, scene.Markers.GetMarkerID(scene.MarkerObjects[0]));
        // Index 0 is now the blank entry; the call returning without throwing is the check.
        scene.Markers.checkUpdate(0);
    }
}
