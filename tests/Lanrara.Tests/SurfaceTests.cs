/*
 * Drives a surface-mode scene with page messages through scene.Run and checks the stage, the model
 * under it, the tap and place plane and cursor, the tracking status and the WEBARSDK events
 * gathered by Events. Found and NotFound are the object status reports, and Pose and Axis build
 * the transform commands in the JSON text the scene takes. Most tests first send tracking state 2
 * and a found report, because loss, pose and placement are checked from that point on.
 */
using LanraraAR;
using UnityEngine;
using Xunit;

/// <summary>Surface tracking and tap and place as the page drives them.</summary>
public class SurfaceTests : SceneTest
{
    const string Found = "SendObjectStatusCommand {\"check\":\"true\"}", NotFound = "SendObjectStatusCommand {\"check\":\"false\"}";

    /// <summary>
    /// Both objectName and transformObject are set to the target, which defaults to the stage;
    /// passing webarCamera moves the camera instead.
    /// </summary>
    static string Pose(string command, string operation, string x, string y, string z, string target = "webarStage") =>
        command + " {\"operationName\":\"" + operation + "\",\"objectName\":\"" + target + "\",\"transformObject\":\"" + target + "\",\"valueX\":\"" + x + "\",\"valueY\":\"" + y + "\",\"valueZ\":\"" + z + "\"}";

    /// <summary>
    /// The axis command always targets the stage, and operation names are passed exactly as the
    /// scene matches them.
    /// </summary>
    static string Axis(string operation, string axis, string value) =>
        "SendAxisTransfromCommand {\"operationName\":\"" + operation + "\",\"objectName\":\"webarStage\",\"axisName\":\"" + axis + "\",\"axisValue\":\"" + value + "\"}";

    [Fact]
    public void AFoundSurfaceShowsTheStageAndStateThreeHidesIt()
    {
        var scene = Scene.Build("surface");
        var fired = Events(scene);
        // State 2 followed by a found report shows the stage; the same report after state 3 hides
        // it.
        scene.Run("UpdateTrackingState 2");
        scene.Run(Found);
        Assert.True(scene.Stage.activeSelf);
        Assert.Equal("TRACKED", WEBARSDK.GetTrackingStatus());
        // OnARModelPlaced is expected to fire before OnTargetFound for the same report.
        Assert.Equal(new[] { "OnARModelPlaced", "OnTargetFound" }, fired);
        Assert.Equal(1, Told("SetEnablePhotoUIVisibility(2, true)"));

        scene.Run("UpdateTrackingState 3");
        scene.Run(Found);
        Assert.False(scene.Stage.activeSelf);
    }

    [Fact]
    public void ALossBeforePlacementHidesAndResetsTheStageOncePerStop()
    {
        var scene = Scene.Build("surface");
        var fired = Events(scene);
        var model = scene.Stage.transform.GetChild(0);
        // The model is scaled to 3 first so that the loss's reset back to one can be seen.
        model.localScale = new Vector3(3, 3, 3);
        scene.Run("UpdateTrackingState 2");
        scene.Run(NotFound);
        Assert.False(scene.Stage.activeSelf);
        Assert.Equal(Vector3.one, model.localScale);
        Assert.Equal(1, Told("SetEnablePhotoUIVisibility(0, false)"));
        // A second loss in the same run fires no second OnTargetLost; only after StopTracking does
        // a loss fire it again, giving a count of 2.
        scene.Run(NotFound);
        Assert.Single(fired, "OnTargetLost");

        WEBARSDK.StopTracking();
        scene.Run(NotFound);
        Assert.Equal(2, fired.FindAll(e => e == "OnTargetLost").Count);
    }

    [Fact]
    public void ALossAfterPlacementIsIgnoredUntilResetTracking()
    {
        var scene = Scene.Build("surface");
        var fired = Events(scene);
        scene.Run("UpdateTrackingState 2");
        scene.Run(Found);
        // Once placed, a loss leaves the stage shown and the status at TRACKED.
        scene.Run(NotFound);
        Assert.True(scene.Stage.activeSelf);
        Assert.Equal("TRACKED", WEBARSDK.GetTrackingStatus());

        // A reset from the page fires OnResetClick and hides the stage; the loss after it counts
        // again, firing OnTargetLost and returning the status to TRACKING.
        scene.Run("page ResetTracking");
        Assert.False(scene.Stage.activeSelf);
        scene.Run(NotFound);
        Assert.Equal("TRACKING", WEBARSDK.GetTrackingStatus());
        Assert.Equal(new[] { "OnARModelPlaced", "OnTargetFound", "OnResetClick", "OnTargetLost" }, fired);
    }

    [Fact]
    public void PoseCommandsSetTheTransformTheyName()
    {
        var scene = Scene.Build("surface");
        var stage = scene.Stage.transform;
        scene.Run("UpdateTrackingState 2");
        scene.Run(Found);
        scene.Run(Pose("SendTransfromCommand", "Transform", "1", "2", "3"));
        // Transform sets world position directly, so the stage lands at exactly (1, 2, 3).
        Assert.Equal(new Vector3(1, 2, 3), stage.position);
        scene.Run(Pose("SendTransfromCommand", "Transform", "0", "0", "-4", "webarCamera"));
        Assert.Equal(new Vector3(0, 0, -4), scene.Camera.transform.position);
        scene.Run(Pose("SendTransfromCommand", "EulerAngles", "10", "20", "30"));
        // The formatted strings are compared so that tiny float drift from the rotation round trip
        // is rounded away.
        Assert.Equal(new Vector3(10, 20, 30).ToString(), stage.eulerAngles.ToString());
        scene.Run(Pose("SendTransfromCommand", "EulerAngles", "0", "0", "0"));
        scene.Run(Pose("SendTransfromCommand", "Rotation", "0", "90", "0"));
        Assert.Equal(90, stage.eulerAngles.y, 2);
        scene.Run(Pose("SendTransfromCommand", "Scale", "2", "2", "2"));
        Assert.Equal(new Vector3(2, 2, 2), stage.localScale);
        // Move is not one of the handled operations, so the stage keeps the (1, 2, 3) it was given
        // earlier.
        scene.Run(Pose("SendTransfromCommand", "Move", "9", "9", "9"));
        Assert.Equal(new Vector3(1, 2, 3), stage.position);

        scene.Run(Axis("Transfrom", "X", "5"));
        // An axis Transfrom changes only the named axis: (1, 2, 3) becomes (5, 2, 3).
        Assert.Equal(new Vector3(5, 2, 3), stage.position);
        scene.Run(Axis("Scale", "Y", "4"));
        // An axis Scale changes only y of the earlier (2, 2, 2), giving (2, 4, 2).
        Assert.Equal(new Vector3(2, 4, 2), stage.localScale);
        scene.Run(Axis("Rotation", "Y", "-90"));
        // The axis rotation turns by its value: 90 plus -90 reads 0, whereas setting y to -90
        // would read 270.
        Assert.Equal(0, stage.eulerAngles.y, 2);

        scene.Run("SendRotationQuaternionCommand {\"operationName\":\"RotationQuaternion\",\"valueX\":\"0\",\"valueY\":\"0\",\"valueZ\":\"0\",\"valueW\":\"1\"}");
        // An identity quaternion is expected to read as 270 degrees about x, so the command
        // applies a fixed tilt on top of the value sent.
        Assert.Equal(new Vector3(270, 0, 0).ToString(), stage.eulerAngles.ToString());
        scene.Run("GetMatrixCommend {\"m00\":1,\"m11\":1,\"m22\":1,\"m33\":1}");
        // An identity matrix reads as zero rotation, replacing the earlier 270 tilt, so matrix
        // commands set rotation outright.
        Assert.Equal(Vector3.zero.ToString(), stage.eulerAngles.ToString());
        // A quarter turn about y; the handedness change makes it -90 degrees.
        scene.Run("GetMatrixCommend {\"m00\":0,\"m02\":1,\"m11\":1,\"m20\":-1,\"m22\":0,\"m33\":1,\"transformObject\":\"webarCamera\"}");
        Assert.Equal(270, scene.Camera.transform.eulerAngles.y, 2);

        scene.Run("GetCameraFOV 45");
        Assert.Equal(45, scene.Camera.GetComponent<Camera>().fieldOfView);
        // The stage scale is put back to one so the model scale that SetARObjectScale produces is
        // measured against a known stage.
        scene.Run(Pose("SendTransfromCommand", "Scale", "1", "1", "1"));
        scene.Run("SetARObjectScale");
        Assert.Equal(2.0002f, stage.GetChild(0).localScale.x, 3);
    }

    [Fact]
    public void TapAndPlacePlacesTheModelAtTheCursor()
    {
        Custom("_isTapAndPlace", "true");
        var scene = Scene.Build("surface");
        var fired = Events(scene);
        var plane = GameObject.Find("planeObject");
        var cursor = GameObject.Find("cursorObject");
        // The plane and cursor do not exist until the mesh is made visible after a found surface.
        Assert.Null(plane);
        scene.Run("UpdateTrackingState 2");
        scene.Run(Found);
        scene.Run("SetMeshvisibility true");
        plane = GameObject.Find("planeObject");
        cursor = GameObject.Find("cursorObject");
        // Before any camera pose the cursor is grey, and a tap then places nothing, so the model
        // stays hidden.
        Assert.Equal(Color.grey, cursor.GetComponent<SpriteRenderer>().color);
        scene.Run("touch began 180 320");
        Assert.False(scene.Stage.transform.GetChild(0).gameObject.activeSelf);

        // Moving the camera to x 0.1 turns the cursor white and makes SetButtonVisibility(tap) the
        // latest page call.
        scene.Run(Pose("SendTransfromCommand", "Transform", "0.1", "0", "-2", "webarCamera"));
        Assert.Equal(Color.white, cursor.GetComponent<SpriteRenderer>().color);
        Assert.Equal("SetButtonVisibility(tap)", Page.Calls.TrimEnd().Split('\n')[^1]);
        scene.Run("touch began 180 320");
        var model = scene.Stage.transform.GetChild(0);
        Assert.True(model.gameObject.activeSelf);
        Assert.False(cursor.activeSelf);
        // The model lands at the camera's x of 0.1 and at z 0, not at the camera's -2, checked to
        // three decimals.
        Assert.Equal(0.1f, model.position.x, 3);
        Assert.Equal(0, model.position.z, 3);
        Assert.Contains("OnARModelPlaced", fired);
        Assert.Equal(1, Told("SetButtonVisibility(hideAll)"));

        // Reposition shows the plane and cursor again and hides the placed model until the next
        // tap.
        scene.Run("Reposition");
        Assert.True(plane.activeSelf && cursor.activeSelf);
        Assert.False(model.gameObject.activeSelf);
        // A diagonal of 2 in the cursor matrix scales the cursor to 2 on every axis.
        scene.Run("UpdateCursorTransform {\"m00\":2,\"m11\":2,\"m22\":2,\"m33\":1}");
        Assert.Equal(new Vector3(2, 2, 2), cursor.transform.localScale);
        // Sent without a frame after it: each frame turns the shown cursor back to the stage.
        scene.Manager.SendMessage("SetGravityAlignedRotationForCursor", "{\"m00\":1,\"m11\":1,\"m22\":1,\"m33\":1}");
        Assert.Equal(Vector3.zero.ToString(), cursor.transform.eulerAngles.ToString());
        // The model is tilted -90 degrees against the stage's +90 once, whoever asks first.
        scene.Run("UpdateRotationforARObject {}");
        Assert.Equal(Vector3.zero.ToString(), model.eulerAngles.ToString());

        // Resetting from the page hides the cursor, and OnResetClick is the last event fired.
        scene.Run("page ResetTracking");
        Assert.False(cursor.activeSelf);
        Assert.Equal("OnResetClick", fired[^1]);
    }
}
