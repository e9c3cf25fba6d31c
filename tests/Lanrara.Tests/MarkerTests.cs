/*
 * Builds marker scenes with ids A and B, drives them with the page's command strings through
 * scene.Run, and checks which marker object is shown, the events Events records in order, the ids
 * and transform WEBARSDK reports, and how often the page was told a call. Loss and pose commands
 * are expected to act on the marker last found, or on the camera where transformObject names
 * webarCamera.
 */
using LanraraAR;
using UnityEngine;
using Xunit;

/// <summary>Marker tracking as the page drives it.</summary>
public class MarkerTests : SceneTest
{
    const string A = "aaaaaaaa-0000-0000-0000-000000000001", B = "bbbbbbbb-0000-0000-0000-000000000002";

    [Fact]
    public void AFoundMarkerShowsItsObjectAloneAndAnUnknownOneTheFirst()
    {
        var scene = Scene.Build("marker", A, B);
        var fired = Events(scene);
        scene.Run("SendObjectEnableCommand " + B);
        // Only B's object shows, and found then placed fire in that order, with the photo button
        // told once.
        Assert.Equal(new[] { false, true }, new[] { scene.MarkerObjects[0].activeSelf, scene.MarkerObjects[1].activeSelf });
        Assert.Equal(new[] { "OnTargetFound", "OnARModelPlaced" }, fired);
        Assert.Equal(B, WEBARSDK.GetDetectedMarkerID());
        Assert.Same(scene.MarkerObjects[1].transform, WEBARSDK.GetTransform());
        Assert.Equal(1, Told("SetEnablePhotoUIVisibility(2, true)"));

        // An id no marker carries falls back to the first marker, A, which replaces B.
        scene.Run("SendObjectEnableCommand unknown");
        Assert.Equal(new[] { true, false }, new[] { scene.MarkerObjects[0].activeSelf, scene.MarkerObjects[1].activeSelf });
        Assert.Same(scene.MarkerObjects[0].transform, WEBARSDK.GetTransform());
    }

    [Fact]
    public void ALossHidesTheMarkerFiresLostOnceAndGivesItsId()
    {
        var scene = Scene.Build("marker", A, B);
        var fired = Events(scene);
        scene.Run("SendObjectEnableCommand " + B);
        // The argument x is no id; the loss applies to B, last found, and empties the detected id.
        scene.Run("DisableMarkerObjectCommand x");
        Assert.False(scene.MarkerObjects[1].activeSelf);
        Assert.Equal(B, WEBARSDK.GetLostMarkerID());
        Assert.Equal("", WEBARSDK.GetDetectedMarkerID());
        // A loss with nothing found fires no second OnTargetLost; finding A clears the lost id
        // until A is lost too.
        scene.Run("DisableMarkerObjectCommand x");
        Assert.Single(fired, "OnTargetLost");

        scene.Run("SendObjectEnableCommand " + A);
        Assert.Equal("", WEBARSDK.GetLostMarkerID());
        scene.Run("DisableMarkerObjectCommand x");
        Assert.Equal(2, fired.FindAll(e => e == "OnTargetLost").Count);
        Assert.Equal(A, WEBARSDK.GetLostMarkerID());
    }

    [Fact]
    public void WithPeelAwayALossMovesTheObjectTowardTheScreenCentre()
    {
        Custom("_isPeelAway", "true");
        var scene = Scene.Build("marker", A);
        var fired = Events(scene);
        scene.Run("SendObjectEnableCommand " + A);
        scene.Run("SendMarkerTransfromCommand {\"operationName\":\"Transform\",\"valueX\":\"1\",\"valueY\":\"0\",\"valueZ\":\"0\"}");
        // With peel-away set before Build, a loss keeps the object shown and moves it from x = 1
        // to 0.85, toward the centre at x = 0, with no OnTargetLost.
        scene.Run("DisableMarkerObjectCommand x");
        Assert.True(scene.MarkerObjects[0].activeSelf);
        Assert.Equal(0.85f, scene.MarkerObjects[0].transform.position.x, 3);
        Assert.DoesNotContain("OnTargetLost", fired);
    }

    [Fact]
    public void PoseCommandsMoveScaleAndTurnTheMarkerOrTheCamera()
    {
        var scene = Scene.Build("marker", A);
        scene.Run("SendObjectEnableCommand " + A);
        var marker = scene.MarkerObjects[0].transform;
        // Scale and Transform set the marker's scale and position; a transformObject of
        // webarCamera moves the camera instead, leaving the marker at (1, 2, 3).
        scene.Run("SendMarkerTransfromCommand {\"operationName\":\"Scale\",\"valueX\":\"2\",\"valueY\":\"2\",\"valueZ\":\"2\"}");
        scene.Run("SendMarkerTransfromCommand {\"operationName\":\"Transform\",\"valueX\":\"1\",\"valueY\":\"2\",\"valueZ\":\"3\"}");
        scene.Run("SendMarkerTransfromCommand {\"operationName\":\"Transform\",\"transformObject\":\"webarCamera\",\"valueX\":\"0\",\"valueY\":\"0\",\"valueZ\":\"-5\"}");
        Assert.Equal(new Vector3(2, 2, 2), marker.localScale);
        Assert.Equal(new Vector3(1, 2, 3), marker.position);
        Assert.Equal(new Vector3(0, 0, -5), scene.Camera.transform.position);

        // A quarter turn about y; the handedness change makes it -90 degrees.
        const string turn = "\"m00\":0,\"m02\":1,\"m11\":1,\"m20\":-1,\"m22\":0,\"m33\":1";
        scene.Run("GetMatrixCommend {" + turn + "}");
        Assert.Equal(270, marker.eulerAngles.y, 2);
        // The same matrix naming webarCamera turns the camera to 270 as well.
        scene.Run("GetMatrixCommend {" + turn + ",\"transformObject\":\"webarCamera\"}");
        Assert.Equal(270, scene.Camera.transform.eulerAngles.y, 2);

        // Values of 9 are refused with a log message, leaving the earlier turn and position as
        // they were.
        Assert.Contains("RotationOut of range !!", Logged(() => scene.Run("SendMarkerTransfromCommand {\"operationName\":\"Rotation\",\"valueX\":\"9\",\"valueY\":\"9\",\"valueZ\":\"9\"}")));
        Assert.Equal(270, marker.eulerAngles.y, 2);
        Assert.Equal(new Vector3(1, 2, 3), marker.position);
    }
}
