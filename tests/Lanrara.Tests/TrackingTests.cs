/*
 * Calls WEBARSDK's static methods as a user's script would and checks the calls recorded on the
 * page, the status strings the SDK reports and the events fired by page replies. Page.Clear comes
 * before the calls under test, so Told counts and the exact Page.Calls text leave out what start
 * already sent. Some tests run frames so that delayed work, such as the restart after a reset or
 * the screenshot, can happen.
 */
using System;
using System.Linq;
using LanraraAR;
using UnityEngine;
using Xunit;

/// <summary>The calls a user's script makes on WEBARSDK, and the page's replies.</summary>
public class TrackingTests : SceneTest
{
    [Fact]
    public void InitSDKInitialisesThePageOnlyWhenStartDidNot()
    {
        Custom("_isAutoInit", "false");
        Scene.Build("surface");
        Assert.Equal(0, Told("InitSDK()"));
        WEBARSDK.InitSDK();
        Assert.Equal(1, Told("InitSDK()"));

        Custom("_isAutoInit", "true");
        // The record is cleared before the second build, so the single InitSDK() counted below is
        // the one sent by start, and the explicit call adds nothing.
        Page.Clear();
        Scene.Build("surface");
        WEBARSDK.InitSDK();
        Assert.Equal(1, Told("InitSDK()"));
    }

    [Fact]
    public void StartAndStopReachThePageAndSetTheStatus()
    {
        var scene = Scene.Build("surface");
        var fired = Events(scene);
        Page.Clear();
        WEBARSDK.StopTracking(false);
        Assert.Equal("STOPPED", WEBARSDK.GetTrackingStatus());
        WEBARSDK.StartTracking(true);
        Assert.Equal("TRACKING", WEBARSDK.GetTrackingStatus());
        WEBARSDK.StopTracking();
        WEBARSDK.StartTracking();
        // A bool argument selects the Param form with 0 or 1, while a call with no argument uses
        // the plain form.
        Assert.Equal("StopTrackingParam(0)\nStartTrackingParam(1)\nStopTracking()\nStartTracking()\n", Page.Calls);
        scene.Run("GetTrackingStarted");
        scene.Run("GetTrackingStopped");
        // Events were gathered from before the SDK calls, yet only the page replies fire
        // OnTrackingStarted and OnTrackingStopped.
        Assert.Equal(new[] { "OnTrackingStarted", "OnTrackingStopped" }, fired);
    }

    [Fact]
    public void InTheEditorTrackingCallsDoNothing()
    {
        Scene.Build("editor");
        WEBARSDK.StartTracking();
        WEBARSDK.StopTracking(true);
        WEBARSDK.SetAutoScale(true);
        Assert.Equal("", Page.Calls);
        // The editor scene sends nothing to the page, and the status stays NONE.
        Assert.Equal("NONE", WEBARSDK.GetTrackingStatus());
    }

    [Fact]
    public void ResetStopsAndStartsAgainAfterHalfASecond()
    {
        var scene = Scene.Build("surface");
        Page.Clear();
        WEBARSDK.ResetTracking();
        Assert.Equal("STOPPED", WEBARSDK.GetTrackingStatus());
        // Twenty-five frames are too few for the restart; thirty-five frames in all are enough.
        scene.Run("frames 25");
        Assert.Equal(0, Told("StartTracking()"));
        scene.Run("frames 10");
        Assert.Equal(1, Told("StartTracking()"));
        Assert.Equal("TRACKING", WEBARSDK.GetTrackingStatus());
    }

    [Fact]
    public void ScreenshotSendsAPngOfTheScreenAndTheSnapshotComesBack()
    {
        var scene = Scene.Build("surface");
        WEBARSDK.TakeScreenshot(true);
        MonoBehaviour.RunFrame();
        var call = Page.Calls.Split('\n').Single(l => l.StartsWith("TakeScreenshot("));
        Assert.EndsWith(", 1)", call);
        // The data URL is whatever lies between "TakeScreenshot(" and the trailing ", 1)".
        var url = call.Substring("TakeScreenshot(".Length, call.Length - "TakeScreenshot(".Length - ", 1)".Length);
        Assert.StartsWith("data:image/png;base64,", url);
        var image = new Texture2D(2, 2);
        // The base64 part after the comma must decode as an image the size of the screen.
        Assert.True(image.LoadImage(Convert.FromBase64String(url.Split(',')[1])));
        Assert.Equal((Screen.width, Screen.height), (image.width, image.height));

        scene.Run("CallToSendSnapshot " + url);
        // Only the base64 part of the snapshot URL is kept, without the data prefix.
        Assert.Equal(url.Split(',')[1], WEBARSDK.GetScreenshotTexture());
        // A snapshot asked for by the page sends a new screenshot with 0 as its last argument.
        scene.Run("CallToTakeSnapshot");
        Assert.Contains(Page.Calls.Split('\n'), l => l.StartsWith("TakeScreenshot(") && l.EndsWith(", 0)"));
    }

    [Fact]
    public void OnADesktopBrowserFramesTakeTheScreenshotAndRestartTrackingAndInTheEditorNone()
    {
        var scene = Scene.Build("marker", "id-1", "desktop");
        Page.Clear();
        WEBARSDK.TakeScreenshot(true);
        WEBARSDK.ResetTracking();
        // On a desktop browser, frames both send the queued screenshot and restart tracking after
        // the reset.
        scene.Run("frames 40");
        Assert.Contains(Page.Calls.Split('\n'), l => l.StartsWith("TakeScreenshot("));
        Assert.Equal("TRACKING", WEBARSDK.GetTrackingStatus());

        Scene.Build("editor");
        Page.Clear();
        WEBARSDK.TakeScreenshot(true);
        MonoBehaviour.RunFrame();
        Assert.Equal("", Page.Calls);
    }

    [Fact]
    public void ObjectScaleMultipliesLaterScaleCommandsAndAutoScaleReachesThePage()
    {
        var scene = Scene.Build("surface");
        scene.Run("UpdateTrackingState 2");
        scene.Run("SendObjectStatusCommand {\"check\":\"true\"}");
        WEBARSDK.SetObjectScale(0.5f);
        scene.Run("SendTransfromCommand {\"operationName\":\"Scale\",\"objectName\":\"webarStage\",\"valueX\":\"2\",\"valueY\":\"4\",\"valueZ\":\"2\"}");
        // The object scale of 0.5 halves each later scale value: (2, 4, 2) becomes (1, 2, 1).
        Assert.Equal(new Vector3(1, 2, 1), scene.Stage.transform.localScale);
        WEBARSDK.SetAutoScale(true);
        Assert.Equal(1, Told("SetObjectAutoScale(1)"));
    }

    [Fact]
    public void TrackingQualityIsReportedInSurfaceModeOnly()
    {
        var scene = Scene.Build("surface");
        foreach (var quality in new[] { "HIGH", "MEDIUM", "LOW", "LOST" })
        {
            scene.Run("SendTrackingQuality " + quality);
            Assert.Equal(quality, WEBARSDK.GetTrackingQuality());
        }
        // Only upper-case quality names are kept; lower-case high leaves the quality at NONE.
        scene.Run("SendTrackingQuality high");
        Assert.Equal("NONE", WEBARSDK.GetTrackingQuality());

        Scene.Build("marker", "id-1").Run("SendTrackingQuality HIGH");
        // In marker mode the quality query returns an explanatory message instead of a quality.
        Assert.Equal("It's not a surface tracking to check quality", WEBARSDK.GetTrackingQuality());
        Assert.Equal("Marker Tracking", WEBARSDK.GetSelectedTracking());
    }
}
