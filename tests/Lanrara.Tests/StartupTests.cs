/*
 * Builds scenes in surface, marker and desktop form and checks what start tells the page, counted
 * with Told, and what it leaves shown or hidden. Settings are changed in the temporary copy's
 * CustomData.json and LoadingData.json before the build, so start reads the changed values.
 */
using LanraraAR;
using UnityEngine;
using Xunit;

/// <summary>LanraraManager.Start as the scene joins it.</summary>
public class StartupTests : SceneTest
{
    [Fact]
    public void SurfaceStartInitialisesOnceHandsOnTheSettingsAndStartsTrackingWithTheStageHidden()
    {
        var scene = Scene.Build("surface");
        Assert.Equal(1, Told("InitSDK()"));
        Assert.Equal(1, Told("SetTrackingAnimation()"));
        // With the shipped settings auto scale is off, so the page is told 0; turning
        // _setAutoScale on makes it 1.
        Assert.Equal(1, Told("SetObjectAutoScale(0)"));
        Assert.Equal(1, Told("StartTracking()"));
        // The stage stays hidden after start; in surface mode it is shown only once a found report
        // arrives.
        Assert.False(scene.Stage.activeSelf);
        Assert.Equal("TRACKING", WEBARSDK.GetTrackingStatus());
        Assert.Equal("Surface Tracking", WEBARSDK.GetSelectedTracking());
    }

    [Fact]
    public void MarkerStartHidesEachMarkerAndItsPreview()
    {
        var scene = Scene.Build("marker", "id-1", "id-2");
        Assert.Equal(1, Told("StartTracking()"));
        Assert.All(scene.MarkerObjects, m => Assert.False(m.activeSelf));
        // Only the first marker's preview is checked, and it is looked up under that marker's
        // first child.
        Assert.False(scene.MarkerObjects[0].transform.GetChild(0).Find("MarkerPreview").gameObject.activeSelf);
        Assert.Equal("Marker Tracking", WEBARSDK.GetSelectedTracking());
    }

    [Fact]
    public void StartFollowsTheSettings()
    {
        Custom("_isAutoInit", "false");
        Custom("_isAutoStart", "false");
        Custom("_setAutoScale", "true");
        // A relative path works here because the base class made the copy's root the current
        // directory; the animation URL in this file must reach SetTrackingAnimation unchanged.
        System.IO.File.WriteAllText("Assets/webarSDK/Resources/Data/LoadingData.json", "{\"_selectedTemplate\":\"DefaultLoadingScreen\",\"_selectedAnimURL\":\"https://anim.example/guide.json\"}");
        var scene = Scene.Build("surface");
        // With auto init and auto start off, start sends neither call but still passes on the auto
        // scale setting and the animation.
        Assert.Equal(0, Told("InitSDK()"));
        Assert.Equal(0, Told("StartTracking()"));
        Assert.Equal(1, Told("SetObjectAutoScale(1)"));
        Assert.Equal(1, Told("SetTrackingAnimation(https://anim.example/guide.json)"));
        Assert.True(scene.Gestures.isAutoScale);
    }

    [Fact]
    public void SurfaceTrackingIsNotSetUpOnADesktopBrowser()
    {
        Custom("_isTapAndPlace", "true");
        var scene = Scene.Build("surface", "desktop");
        // One frame on a desktop browser with tap and place on must log nothing.
        Assert.Equal("", Logged(MonoBehaviour.RunFrame));
        Assert.Equal(1, Told("InitSDK()"));
        Assert.Equal(0, Told("StartTracking()"));
        Assert.True(scene.Stage.activeSelf);
        // Tap and place gets no camera, and the stage is left shown rather than waiting for a
        // surface.
        Assert.Null(scene.Gestures.cameraObject);
    }
}
