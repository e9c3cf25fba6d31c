/*
 * Builds scenes through Scene.Build, plays frames as scene.Run touch commands, and checks the turn
 * and scale of the gesture target. FoundSurface sets tracking state 2 and a true object check,
 * which the tests expect to make the stage's first child that target. The static switches on
 * WEBARSDK are flipped between frames, each gating its own kind of turn.
 */
using LanraraAR;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Touch gestures turn and scale the found content.</summary>
public class GestureTests : SceneTest
{
    static (Scene, Transform) FoundSurface()
    {
        var scene = Scene.Build("surface");
        scene.Run("UpdateTrackingState 2");
        scene.Run("SendObjectStatusCommand {\"check\":\"true\"}");
        return (scene, scene.Stage.transform.GetChild(0));
    }

    [Fact]
    public void WEBARSDKInspectorValuesReachTheControllerAtStart()
    {
        var scene = Scene.Build("editor");
        scene.Sdk.enableYRotation = true;
        scene.Sdk.rotationFactor = 3;
        scene.Sdk.zoomLimitMax = 4;
        Application.platform = RuntimePlatform.WebGLPlayer;
        // With the platform set to the WebGL player first, the inspector values are expected on
        // the controller after this one frame.
        MonoBehaviour.RunFrame();
        Assert.True(scene.Gestures.Y_Rotate);
        Assert.Equal(3, scene.Gestures.RotateSpeed);
        Assert.Equal(4, scene.Gestures.ZoomLimitMax);
    }

    [Fact]
    public void ADragTurnsTheContentAboutWorldUpAndRightPerTheSwitches()
    {
        var (scene, model) = FoundSurface();
        WEBARSDK.X_Rotate(false);
        WEBARSDK.Y_Rotate(true);
        scene.Run("touch began 100 300");
        // A 20-pixel move down the screen with only Y_Rotate on gives -20 degrees about x, shown
        // as 340.
        scene.Run("touch moved 100 320");
        Assert.Equal(new Vector3(340, 0, 0).ToString(), model.eulerAngles.ToString());

        WEBARSDK.X_Rotate(true);
        WEBARSDK.Y_Rotate(false);
        // Of the move (30, 40), only the horizontal 30 counts with only X_Rotate on, turning y by
        // 30.
        scene.Run("touch moved 130 360");
        Assert.Equal(new Vector3(340, 30, 0).ToString(), model.eulerAngles.ToString());

        WEBARSDK.X_Rotate(false);
        scene.Run("touch moved 200 400");
        WEBARSDK.X_Rotate(true);
        WEBARSDK.IsRotate(false);
        // With both switches off, and then with rotation itself off, neither move changes the
        // angles.
        scene.Run("touch moved 300 400");
        Assert.Equal(new Vector3(340, 30, 0).ToString(), model.eulerAngles.ToString());
    }

    [Fact]
    public void APinchScalesTheContentWithinTheLimitsOfItsFirstScale()
    {
        var (scene, model) = FoundSurface();
        // The 100-pixel gap widens to 120 then 130, giving 1.2 and 1.3; the 360 gap would give 3.6
        // but is capped at 2, and a zero gap is held at 0.5, twice and half the first scale of 1.
        scene.Run("touch began 100 300 began 200 300");
        scene.Run("touch moved 90 300 moved 210 300");
        Assert.Equal(1.2f, model.localScale.x, 3);
        scene.Run("touch moved 85 300 moved 215 300");
        Assert.Equal(1.3f, model.localScale.x, 3);
        scene.Run("touch moved 0 300 moved 360 300");
        Assert.Equal(new Vector3(2, 2, 2), model.localScale);
        scene.Run("touch moved 150 300 moved 150 300");
        scene.Run("touch moved 150 300 moved 150 300");
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), model.localScale);
    }

    [Fact]
    public void TouchesOverUIChangeNothing()
    {
        var (scene, model) = FoundSurface();
        EventSystem.pointersOverUI.Add(0);
        scene.Run("touch began 100 300");
        scene.Run("touch moved 130 300");
        scene.Run("touch began 100 300 began 200 300");
        scene.Run("touch moved 0 300 moved 360 300");
        Assert.Equal(Vector3.zero.ToString(), model.eulerAngles.ToString());
        Assert.Equal(Vector3.one, model.localScale);
    }

    [Fact]
    public void StoreValuesKeepsTheFirstObjectsLimitsUntilCleared()
    {
        var (scene, model) = FoundSurface();
        var other = new GameObject("other");
        new GameObject("child") { }.transform.SetParent(other.transform);
        other.transform.GetChild(0).localScale = new Vector3(3, 3, 3);
        // The first call is expected to keep the found model; clearing ValueStored lets the next
        // call take other's first child.
        scene.Gestures.StoreValues(other, 0);
        Assert.Same(model.gameObject, scene.Gestures.gestureObject);
        scene.Gestures.ValueStored = false;
        scene.Gestures.StoreValues(other, 0);
        Assert.Same(other.transform.GetChild(0).gameObject, scene.Gestures.gestureObject);
        scene.Run("touch began 150 300 began 160 300");
        // From a 10-pixel gap to 360, the ratio of 36 is capped at twice this object's first scale
        // of 3, giving 6.
        scene.Run("touch moved 0 300 moved 360 300");
        Assert.Equal(new Vector3(6, 6, 6), other.transform.GetChild(0).localScale);
    }
}
