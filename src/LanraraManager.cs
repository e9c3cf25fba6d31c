/*
 * Drives AR content in a WebGL build by pairing Unity objects with functions imported from the
 * page. Start reads the CustomData and LoadingData JSON from Resources and calls InitSDK and
 * SetTrackingAnimation, and SDKSetup hides and zeroes the camera, stage or marker objects before
 * tracking begins. After that, text carrying JSON is parsed into the nested payload classes and
 * applied to the camera, the stage or the marker being tracked. Static fields hold the tracking
 * status, marker IDs, one-shot event latches and the scene objects, so the static API and static
 * events need no instance. Update runs each WebGL frame to restart tracking after ResetAR's delay,
 * start queued screenshots and drive the tap-and-place cursor. ReadString, ReadMarkers and
 * UndoMarker rewrite whole lines of the index.html WebGL template from parameters and
 * loading-screen JSON, and Request downloads marker images into a project folder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using LanraraAR;
using UnityEngine;
using UnityEngine.Networking;


/// <summary>
/// One component holds both the runtime tracking logic and the build-time template editing. Much of
/// the state is static, so every instance shares one tracking status, one stage object and one set
/// of latches.
/// </summary>
public class LanraraManager : MonoBehaviour
{
    /// <summary>
    /// Surface-tracking root, found by the name "webarStage" in SDKSetup and deactivated there
    /// until a found status arrives. It is static so the static GetObjectTransform can return it.
    /// </summary>
    private static GameObject stageObject;
    /// <summary>
    /// Found by the name "webarCamera" in SDKSetup and handed to GestureController in Start. On a
    /// desktop browser in surface mode SDKSetup is skipped, so this stays null.
    /// </summary>
    private GameObject cameraObject;
    /// <summary>
    /// Compared against the exact strings "Marker Tracking" and "Surface Tracking" throughout; any
    /// other value takes neither tracking path. Start copies it into the static _SelectedTracking.
    /// </summary>
    [HideInInspector]public string selectedTracking;
    /// <summary>
    /// Read only by ReadMarkers, which writes it as the auto-marker-detection line of the template.
    /// </summary>
    [HideInInspector]public bool automarkerdetect;
    /// <summary>
    /// File name, without extension, of the loading-screen JSON that ReadLoadingData looks for
    /// under _loadingTemplateDataPath.
    /// </summary>
    [HideInInspector]public string selectedTemplpate;
    /// <summary>
    /// Written into the show-guide-animation-url line by ReadLoadingData when a template file
    /// exists.
    /// </summary>
    [HideInInspector]public string animURL;
    [HideInInspector]public bool autoInit;
    [HideInInspector]public bool autoStart;

    /// <summary>
    /// Plain text exposed through VersionNumber; no logic here reads it.
    /// </summary>
    private string versionNumber = "vX.X.X.X";
    
    /// <summary>
    /// Start overwrites this from customData._setAutoScale. When it is false, SDKSetup halves the
    /// placement plane and ApplyObjectStatus stores the stage's values in GestureController on each
    /// found status.
    /// </summary>
    [HideInInspector]public bool isSetAutoScale = false;
    /// <summary>
    /// Start overwrites this from customData._isStaticCamera. It chooses the cursor depth in
    /// Update, the sign of the placement yaw and the depth used by SetARObjectScale.
    /// </summary>
    [HideInInspector]public bool isStaticCamera = false;
    /// <summary>
    /// Built by ReadMarkers as the marker IDs joined with ", ", for example IDs 3 and 7 give "3,
    /// 7", and then written as the template's stageObjectName.
    /// </summary>
    private string markerIDs ="";
    /// <summary>
    /// Static copy of selectedTracking made in Start, so static methods such as GetObjectTransform
    /// can branch on the mode.
    /// </summary>
    private static string _SelectedTracking;
    /// <summary>
    /// Marker object chosen by the last EnableMarkerObject call. Marker scale and position updates,
    /// peel-away and GetObjectTransform all act on it. It is null until the first detection.
    /// </summary>
    private static GameObject markerTrackedObject;
    /// <summary>
    /// Set only in Start when auto init is on, after which InitialiseSDK returns without calling
    /// InitSDK.
    /// </summary>
    private static bool isAutoInit;
    /// <summary>
    /// Yaw in degrees captured once per enable cycle (while objEnabled is false) and then used to
    /// turn content back by that angle. ApplyMarkerRotation zeroes it after one use;
    /// ApplyQuaternion keeps it and reapplies it on every update.
    /// </summary>
    private float rotYValue;
    /// <summary>
    /// Multiplier for "Scale" operations in ApplyTransform, set through SetARScale. Zero, its
    /// default, means the parsed values are used unscaled.
    /// </summary>
    private static float scaleValue;
    /// <summary>
    /// World point at the screen centre where the tap-and-place cursor is drawn, recomputed each
    /// frame in Update.
    /// </summary>
    private Vector3 cursorPosition;
    /// <summary>
    /// Its colour doubles as the hit flag: Update sets white when the centre ray meets the plane
    /// and grey otherwise, and only a white cursor accepts a touch.
    /// </summary>
    private SpriteRenderer cursorRenderer;
    private RaycastHit hit;
    private Ray ray;
    /// <summary>
    /// Instance of the Prefabs/webarPlane prefab, parented under the stage in SDKSetup; its
    /// Collider2D bounds are the tap-and-place target.
    /// </summary>
    private GameObject planeObject;
    private GameObject cursorObject;
    /// <summary>
    /// First child of the stage. In tap-and-place mode it is the model that is hidden until
    /// placement and then moved to the cursor.
    /// </summary>
    private GameObject stageChild;
    /// <summary>
    /// Collider2D of the placement plane. CheckColor tests rays against its bounds.
    /// </summary>
    private Collider2D meshCollider;
    private bool check = true;
    /// <summary>
    /// Copied from customData in Start. When set, a lost marker is moved toward the screen centre
    /// instead of being hidden and reset.
    /// </summary>
    private bool isPeelAway = false;
    private bool peelAwayStarted = false;
    /// <summary>
    /// MarkerList component on this same GameObject, fetched again before each use; marker mode
    /// needs it to be present.
    /// </summary>
    private MarkerList markerList;
    /// <summary>
    /// Filled by ReadCustomFile; nearly every path reads its flags, so ReadCustomFile must run
    /// before Start, SDKSetup or Update use them.
    /// </summary>
    private CustomData customData;
    private LoadingData loadingData;
    private LoadingScreenData loadingScreenData;
    private LoadingScreenData defaultLoadingData;
    /// <summary>
    /// Static latch for the one-time yaw capture in ApplyQuaternion and ApplyMarkerRotation.
    /// StartARTracking and ResetRotateZoom clear it so the next rotation update captures again.
    /// </summary>
    private static bool objEnabled = false;


    /// <summary>
    /// Wraps the list in a class because JsonUtility cannot serialize a bare List at the top level.
    /// </summary>
    [Serializable]
    public class MarkerMetadata
    {
        [SerializeField]
        public List<string> markMeta;
    }

    /// <summary>
    /// Payload for ApplyTransform and ApplyMarkerTransform. The three values arrive as text and are
    /// parsed with float.Parse when applied, so text that is not a number throws a FormatException
    /// there.
    /// </summary>
    [Serializable]
    public class TransformItem
    {
        /// <summary>
        /// Selects the branch: "Transform", "Rotation", "EulerAngles" or "Scale"; any other value
        /// is only logged.
        /// </summary>
        public string operationName;
        /// <summary>
        /// Scene name looked up with GameObject.Find, which only finds active objects.
        /// </summary>
        public string objectName;
        public string valueX;
        public string valueY;
        public string valueZ;
        /// <summary>
        /// When equal to "webarCamera" the update targets the camera instead of the named or
        /// tracked object.
        /// </summary>
        public string transformObject;
    }
    /// <summary>
    /// Payload for ApplyQuaternion; the four text values become the x, y, z and w of the stage
    /// rotation.
    /// </summary>
    [Serializable]
    public class TransformRotationQuaternion
    {
        public string operationName;
        public string objectName;
        public string valueX;
        public string valueY;
        public string valueZ;
        public string valueW;
    }
    /// <summary>
    /// Payload for ApplyObjectStatus; check must be exactly "true" or "false", and any other text
    /// changes nothing.
    /// </summary>
    [Serializable]
    public class ObjectStatusItem
    {
        public string objectName;
        public string check;
    }
    /// <summary>
    /// Payload for ApplyAxisTransform: one operation on one axis, with axisName "X", "Y" or "Z" and
    /// axisValue as text parsed with float.Parse.
    /// </summary>
    [Serializable]
    public class AxisItem
    {
        public string operationName;
        public string objectName;
        public string axisName;
        public string axisValue;
    }
    /// <summary>
    /// Sixteen entries of a 4x4 matrix named as in Matrix4x4, mRC meaning row R, column C. It is
    /// copied into a Matrix4x4 to read its rotation or column lengths.
    /// </summary>
    [Serializable]
    public class MatrixCal
    {
        public float m00;
        public float m01;
        public float m02;
        public float m03;
        public float m10;
        public float m11;
        public float m12;
        public float m13;
        public float m20;
        public float m21;
        public float m22;
        public float m23;
        public float m30;
        public float m31;
        public float m32;
        public float m33;
        /// <summary>
        /// Compared with "webarCamera" in ApplyMarkerRotation; any other value targets the stage or
        /// the tracked marker.
        /// </summary>
        public string transformObject;
    }
    /// <summary>
    /// Handler shapes for the static events below; the found and lost handlers receive the marker
    /// ID string.
    /// </summary>
    public delegate void OnTrackingFound(string markerID);
 
    public delegate void OnTrackingLost(string markerID);


    public delegate void OnSurfaceFound();
    public delegate void OnSurfaceLost();


    public delegate void OnTrackingStarted();
  

    public delegate void OnTrackingStopped();

    public delegate void OnArModelPlaced();

    public delegate void OnresetClicked();

    /// <summary>
    /// Static events, so listeners subscribe without a reference to this component. Each is raised
    /// with ?.Invoke, so having no subscriber is fine. TrackingFound comes from EnableMarkerObject,
    /// TrackingLost from DisableMarkerObject, and SurfaceFound and SurfaceLost from
    /// ApplyObjectStatus.
    /// </summary>
    public static event OnTrackingFound TrackingFound;
    public static event OnTrackingLost TrackingLost;
    public static event OnSurfaceFound SurfaceFound;
    public static event OnSurfaceLost SurfaceLost;


    public static event OnTrackingStarted TrackingStarted;

    public static event OnTrackingStopped TrackingStopped;

    /// <summary>
    /// Raised from Update when the model is placed by touch, from ApplyObjectStatus on each found
    /// status in surface mode without tap-and-place, and from EnableMarkerObject in marker mode.
    /// </summary>
    public static event OnArModelPlaced ArModelPlaced;

    /// <summary>
    /// Raised only by ResetTracking, before the stage is hidden.
    /// </summary>
    public static event OnresetClicked ResetButtonClicked;
    public string VersionNumber
    {
        get { return this.versionNumber; }
        set { this.versionNumber = value; }
    }
    /// <summary>
    /// Functions bound through "__Internal", which a WebGL build resolves against JavaScript plugin
    /// code. Start, Update, SDKSetup and the start, stop and auto-scale wrappers check
    /// Application.platform before calling them.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "InitSDK")]
    private static extern void InitSDK();
    [DllImport("__Internal", EntryPoint = "StartTracking")]
    private static extern void StartTracking();

    /// <summary>
    /// keepARAfterLost is passed through unchanged; StartARTracking(bool) is its only caller here.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "StartTrackingParam")]
    private static extern void StartTrackingParam(bool keepARAfterLost);

    [DllImport("__Internal", EntryPoint = "StopTracking")]
    private static extern void StopTracking();

    [DllImport("__Internal", EntryPoint = "StopTrackingParam")]
    private static extern void StopTrackingParam(bool keepARVisible);


    [DllImport("__Internal", EntryPoint = "SetTrackingAnimation")]
    private static extern void SetTrackingAnimation(string animURL);

    /// <summary>
    /// Called directly by SDKSetup with customData._setAutoScale, and through SetAutoScale at any
    /// later time.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "SetObjectAutoScale")]
    private static extern void SetObjectAutoScale(bool setScale);

    /// <summary>
    /// Public and extern. Start and Update use it so surface tracking and the tap-and-place cursor
    /// run only in a mobile browser.
    /// </summary>
    [DllImport("__Internal",EntryPoint = "IsMobileBrowser")]
    public static extern bool IsMobileBrowser();

    /// <summary>
    /// Shares its name with the static TakeScreenshot(bool); the argument list decides which runs.
    /// TakePic passes the PNG data URL and the return flag to this one.
    /// </summary>
    [DllImport("__Internal",EntryPoint = "TakeScreenshot")]
    private static extern void TakeScreenshot(string byteArray, bool returnBuffer);

    [DllImport("__Internal",EntryPoint = "SetButtonVisibility")]
    private static extern void SetButtonVisibility(string state);

    /// <summary>
    /// Called with 2 and "true" when content is found or placed, and with 0 and "false" when it is
    /// lost.
    /// </summary>
    [DllImport("__Internal",EntryPoint = "SetEnablePhotoUIVisibility")]
    private static extern void SetEnablePhotoUIVisibility(int trackingState, string state);


    /// <summary>
    /// Status reported by SendTrackingStatus. TRACKING is set when tracking starts or content is
    /// lost, TRACKED when a marker or surface is found, and STOPPED by the stop methods. NONE
    /// remains only until the first of these.
    /// </summary>
    enum _trackingStatus
    {
        NONE,
        TRACKING,
        TRACKED,
        STOPPED,
    }
    /// <summary>
    /// Set only by SendTrackingQuality(string); any text other than the four exact upper-case names
    /// maps to NONE.
    /// </summary>
    enum _trackingQuality
    {
        NONE,
        HIGH,
        MEDIUM,
        LOW,
        LOST
    }
    private static _trackingStatus _TrackingStatus;
    private static _trackingQuality _TrackingQuality;
    /// <summary>
    /// ID from the last EnableMarkerObject call. DisableMarkerObject moves it into _lostMarkerID
    /// and sets it to an empty string.
    /// </summary>
    private static string _detectedMarkerID = null;
    private static string _lostMarkerID = null;
    /// <summary>
    /// Base64 part of the last snapshot data URL, stored by CallToSendSnapshot; null until the
    /// first one arrives.
    /// </summary>
    private static string _snapTextureString = null;
    [HideInInspector]public string trackingAnimURL;
    /// <summary>
    /// Read from LoadingData._selectedAnimURL in Start and handed to SetTrackingAnimation.
    /// </summary>
    private static string _trackingAnimURL;
    /// <summary>
    /// Field of view last reported by GetCameraFOV. EnableMarkerObject restores it because
    /// ResetRotateZoom forces 60.
    /// </summary>
    private float cameraFOV;
    private float cameraZ;
    /// <summary>
    /// One-shot latches that let TrackingLost, SurfaceLost and SurfaceFound fire once per
    /// transition. StopARTracking re-arms both, and EnableMarkerObject re-arms only lostCheck.
    /// </summary>
    private static bool lostCheck = true;
    private static bool foundCheck = true;
    /// <summary>
    /// Start of the peel-away lerp step, read from the tracked marker just before each step.
    /// </summary>
    private Vector3 currentPosition;
    /// <summary>
    /// Last value from UpdateTrackingState. SendObjectStatusCommand needs it set, and the value "3"
    /// hides the stage instead of applying the status.
    /// </summary>
    private string trackingState;
    /// <summary>
    /// Screenshot request queued by the static TakeScreenshot and consumed by the next WebGL
    /// Update, along with its return flag.
    /// </summary>
    private static bool takeSnap = false;
    private static bool takeSnapReturnBuffer = false;
    /// <summary>
    /// Restart timer shared by ResetAR and Update. ResetAR zeroes startTime and sets timerStart,
    /// and Update adds Time.deltaTime each frame until the total reaches waitFor.
    /// </summary>
    private static float startTime;
    private static bool timerStart;
    /// <summary>
    /// Once true, a "false" object status and the surface branch of ResetRotateZoom return at once,
    /// so placed content stays put. Only ResetTracking clears it.
    /// </summary>
    private bool modelPlaced = false;
    /// <summary>
    /// Guards the one-time -90 degree X tilt of the stage child so repeated found messages don't
    /// tilt it again. Lost and reset paths clear it.
    /// </summary>
    private bool rotationApplied = false;
    /// <summary>
    /// Seconds between ResetAR and the restart. At 60 frames per second that is about 30 Update
    /// calls.
    /// </summary>
    private float waitFor = 0.5f;

    /// <summary>
    /// Relative path, so File calls resolve it against the process working directory;
    /// ReadLoadingData and UndoMarker read template JSON from it.
    /// </summary>
    private string _loadingTemplateDataPath = "Assets/webarSDK/Editor/LoadingScreenTemplates/";
    /// <summary>
    /// Marker file names gathered by onResponse. MarkerMetadata.markMeta refers to this same list,
    /// so clearing one clears the other.
    /// </summary>
    private List<string> _metadata = new List<string>();

    /// <summary>
    /// Appends with no duplicate check; onResponse clears the list before each batch.
    /// </summary>
    public void AddMarkMetaData(string itemToAdd)
        {
            _metadata.Add(itemToAdd);
        }
    //////////This will Read the data from the CustomData
    public void ReadCustomFile()
    {
        // Resources.Load takes a path under a Resources folder without extension. If no such
        // TextAsset exists it returns null and the next line throws a NullReferenceException.
        TextAsset data = Resources.Load("Data/CustomData",typeof(TextAsset)) as TextAsset;
        string jsonString = data.text;
            
        //Read the json data from the file 
        customData = JsonUtility.FromJson<CustomData>(jsonString);
    }
    //////////////////////////////////////////////////////////
    //////External functions callable from Unity
    //////////////////////////////////////////////////////////
    public static string SendSelectedTracking()
    {
        // Holds null until Start has copied selectedTracking.
        return _SelectedTracking;
    }

    /// <summary>
    /// Returns the enum name, for example "TRACKED", or "NONE" before any status has been set.
    /// </summary>
    internal static string SendTrackingStatus()
    {
        return _TrackingStatus.ToString();
    }

    /// <returns>A String containing the same Reference Id Associated with the detected marker.</returns>
    internal static string SendDetectedMarker()
    {
        // An ID is reported only while the status is TRACKED; otherwise an empty string, never
        // null.
        if (_TrackingStatus == _trackingStatus.TRACKED)
        {
            return _detectedMarkerID;
        }
        else
        {
            return "";
        }
    }

    /// <returns>A String containing the same Reference Id Associated with the detected marker.</returns>
    internal static string SendLostMarker()
    {
        // The lost ID is gated on TRACKING, the state DisableMarkerObject leaves when it sets the
        // lost ID, so a detection hides it again.
        if (_TrackingStatus == _trackingStatus.TRACKING)
        {
            return _lostMarkerID;
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Returns null before any snapshot has been received, and the bare base64 text, without the
    /// data URL prefix, afterwards.
    /// </summary>
    internal static string SendScreenshotTexture()
    {
        //returns the snapshot  in 64 base encoded string
        return _snapTextureString;
    }

    internal static string SendTrackingQuality()
    {
        // Quality is reported only in surface mode; in any other mode the caller gets the fixed
        // sentence below, not an enum name.
        if (SendSelectedTracking() == "Surface Tracking")
            return _TrackingQuality.ToString();

        return "It's not a surface tracking to check quality";
    }
    //////////////////////////////////////////////////////////
    //////Starts & Stops the marker tracking.
    //////////////////////////////////////////////////////////
    //////Starts the marker tracking.
    //////If this function is called then any marker detected in the camera feed will be tracked.
    internal  static void StartARTracking()
    {
        // Outside a WebGL player nothing happens, not even the status change.
        if (Application.platform.ToString() == "WebGLPlayer")
        {
            // Clearing this makes the next rotation update capture a fresh yaw for the new
            // tracking session.
            objEnabled = false;        
            StartTracking();
            // The status is set here without waiting for the page to confirm that tracking began.
            _TrackingStatus = _trackingStatus.TRACKING;
        }
    }
    /// <summary>
    /// <para>Call this function to initialize the sdk when auto initialisation is set false in custom data</para>
    /// </summary>
    public static void InitialiseSDK()
    {
        // This manual entry point does nothing once Start has set isAutoInit. On WebGL, Start
        // sets it when auto init is on.
        if (isAutoInit) return;
        InitSDK();
    }
    /// <summary>
    /// Same as StartARTracking() but passes keepARAfterLost to the page's StartTrackingParam.
    /// </summary>
    internal static void StartARTracking(bool keepARAfterLost)
    {
        if (Application.platform.ToString() == "WebGLPlayer")
        {
            objEnabled = false;        
            StartTrackingParam(keepARAfterLost);
            _TrackingStatus = _trackingStatus.TRACKING;
        }
    }


    //////Stops the marker tracking.
    //////If this function is called then no markers will be tracked & AR content will not be visible in the camera feed.
    internal static void StopARTracking()
    {
        // Besides stopping, this re-arms both event latches, so a later start raises found and
        // lost events again.
        if (Application.platform.ToString() == "WebGLPlayer")
        {
            StopTracking();
            _TrackingStatus = _trackingStatus.STOPPED;
            foundCheck = true;
            lostCheck = true;
        }
    }

    /// <summary>
    /// <para>Stops the marker tracking and also keeps the content visble or hides the content from camera feed if set to false</para>
    /// <para>If this function is called then no markers will be tracked & AR content will be visible or hide according to the parameter</para>
    /// </summary>
    internal static void StopARTracking(bool keepARVisible)
    {
        // Same as StopARTracking() but passes keepARVisible to the page's StopTrackingParam.
        if (Application.platform.ToString() == "WebGLPlayer")
        {
            StopTrackingParam(keepARVisible);
            _TrackingStatus = _trackingStatus.STOPPED;
            foundCheck = true;
            lostCheck = true;
        }
    }

    //////Resets the AR Object when it is detected
    internal static void ResetAR()
    {
        // Tracking stops at once and restarts about half a second later, when Update sees
        // timerStart. Outside WebGL the stop does nothing and Update never reaches the timer.
        StopARTracking();
        timerStart = true;
        startTime = 0;
    }

    /// <summary>
    /// Enable auto scaling for surface tracking object upon model
    ///placement to easily match the scale of the stage/model being
    ///placed in with the real world environment. When the AR mode
    ///starts, be it standard or immersive mode,  the small Stage is
    ///magically scaled to the correct size to match the Stage 3D
    ///model with the real world dimensions the model was authored
    ///in such as metres.
    /// </summary>
    internal static void SetAutoScale(bool enable)
    {
        // Only forwards to the page on WebGL; isSetAutoScale is not changed here.
        if (Application.platform.ToString() == "WebGLPlayer")
        {
           SetObjectAutoScale(enable);
        }
    }
    internal static void SetARScale(float scale)
    {
        // Takes effect on the next "Scale" operation in ApplyTransform; zero turns the multiplier
        // off.
        scaleValue = scale;
    }
    internal static void TakeScreenshot(bool returnBuffer)
    {
        // This only sets a flag. Update starts the capture coroutine on its next frame, so a
        // static caller needs no MonoBehaviour instance. Update returns early outside a WebGL
        // player, so in the editor the request waits.
        takeSnap = true;
        takeSnapReturnBuffer = returnBuffer;
    }

    /// <summary>
    /// Coroutine started by Update. Waiting for WaitForEndOfFrame lets the capture include the
    /// fully rendered frame.
    /// </summary>
    private IEnumerator TakePic(bool returnBuffer)
    {
        yield return new WaitForEndOfFrame();

        // Take screenshot in the current scene 
        Texture2D texture = ScreenCapture.CaptureScreenshotAsTexture();
        texture.Apply();
        // The captured texture is encoded as PNG and prefixed as a data URL, so a capture yields
        // text like "data:image/png;base64," followed by the encoded bytes.
        byte[] imageBytes= texture.EncodeToPNG();
        string base64String = Convert.ToBase64String(imageBytes);
        string appendString = "data:image/png;base64,";
        string finalString = appendString + base64String;
        TakeScreenshot(finalString, returnBuffer);
        // The texture is destroyed after sending because each capture allocates a new one.
        Destroy(texture);
    }

    /// <summary>
    /// In marker mode this returns the tracked marker, which is null until a detection has
    /// happened; otherwise it returns the stage, which SDKSetup sets only in surface mode.
    /// </summary>
    internal static Transform GetObjectTransform()
    {
        if(_SelectedTracking == "Marker Tracking")
        {
            return markerTrackedObject.transform;
        }
        else
        {
            return stageObject.transform;
        }
    }
    /// <summary>
    /// GetComponentsInChildren with true includes inactive children and this object itself. Every
    /// renderer, collider and canvas is switched on, including any that were off before setup.
    /// </summary>
    void OnEnableRenderer()
    {
        Renderer[] rs = GetComponentsInChildren<Renderer>(true); for (int i = 0; i < rs.Length; i++) { rs[i].enabled = true; }
        Collider[] cs = GetComponentsInChildren<Collider>(true); for (int i = 0; i < cs.Length; i++) { cs[i].enabled = true; }
        Canvas[] gs = GetComponentsInChildren<Canvas>(true); for (int i = 0; i < gs.Length; i++) { gs[i].enabled = true; }

    }
    /// <summary>
    /// Counterpart of OnEnableRenderer; SDKSetup calls it first so nothing shows while objects are
    /// being moved and zeroed.
    /// </summary>
    void OnDisableRenderer()
    {
        Renderer[] rs = GetComponentsInChildren<Renderer>(true); for (int i = 0; i < rs.Length; i++) { rs[i].enabled = false; }
        Collider[] cs = GetComponentsInChildren<Collider>(true); for (int i = 0; i < cs.Length; i++) { cs[i].enabled = false; }
        Canvas[] gs = GetComponentsInChildren<Canvas>(true); for (int i = 0; i < gs.Length; i++) { gs[i].enabled = false; }
    }
    //////////////////////////////////////////////////////////
    //////Initializes the LanraraManger & its content
    //////////////////////////////////////////////////////////
    private void Start()
    {
        // Must come first, since the next lines read customData. GestureController.instance must
        // already exist when the auto-scale flag is passed to it.
        ReadCustomFile();
        isStaticCamera = customData._isStaticCamera;
        isSetAutoScale = customData._setAutoScale;
        isPeelAway = customData._isPeelAway;
        GestureController.instance.isAutoScale = isSetAutoScale;

        /////fetch the URL for tracking animation
        TextAsset trackingData = Resources.Load("Data/LoadingData",typeof(TextAsset)) as TextAsset;
        // Same Resources lookup as ReadCustomFile, for Data/LoadingData; a missing asset throws
        // here.
        string jsonString = trackingData.text;

        //// Read the json data from the file 
        loadingData = JsonUtility.FromJson<LoadingData>(jsonString);

        _trackingAnimURL = loadingData._selectedAnimURL;
        _SelectedTracking = selectedTracking;
        // Everything that touches the page or the scene objects is WebGL only. In the editor,
        // Start only loads the data and copies selectedTracking.
        if (Application.platform.ToString() == "WebGLPlayer")
        {
            /*Set to auto initialize*/
            if (customData._isAutoInit)
            {
                isAutoInit = true;
                InitSDK();
            }
            SetTrackingAnimation(_trackingAnimURL);
            // Marker tracking is set up in any browser, surface tracking only in a mobile one.
            // Without SDKSetup, cameraObject and the stage references stay unset.
            if (selectedTracking == "Marker Tracking")
            {
                SDKSetup();
            }
            else
            {
                if (IsMobileBrowser())
                {
                    SDKSetup();
                }
            }



            // Runs even when SDKSetup was skipped, in which case GestureController receives a null
            // camera.
            GestureController.instance.cameraObject = cameraObject;
            GestureController.instance.isCamera = isStaticCamera;
            
        }
    }
    private void LateUpdate()
    {
    }

    /// <summary>
    /// Puts the scene in its pre-tracking state. It can only succeed if "webarCamera" is active,
    /// because GameObject.Find skips inactive objects.
    /// </summary>
    void SDKSetup()
    {
        cameraObject = GameObject.Find("webarCamera");

        if (Application.platform.ToString() == "WebGLPlayer")
        {
          
            OnDisableRenderer();
            // Camera and content start at the origin so the first pose update lands from a known
            // state.
            cameraObject.transform.position = new Vector3(0, 0, 0);
            cameraObject.transform.rotation = new Quaternion(0, 0, 0, 0);
            if (selectedTracking == "Marker Tracking")
            {
                // Every marker object is deactivated and zeroed, and the "MarkerPreview" object
                // under each marker's first child is hidden. Each marker object needs a first
                // child with that descendant or Find returns null and SetActive throws.
                markerList = this.gameObject.GetComponent<MarkerList>();
                foreach (Markers markerElement in markerList.markerElements)
                {
                    markerElement.markerObject.SetActive(false);
                    markerElement.markerObject.transform.GetChild(0).transform.Find("MarkerPreview").gameObject.SetActive(false);
                    markerElement.markerObject.transform.position = new Vector3(0, 0, 0);
                    markerElement.markerObject.transform.rotation = new Quaternion(0, 0, 0, 0);
                    
                }
            }
            else if (selectedTracking == "Surface Tracking")
            {
                // The stage is found before it is deactivated, since Find would not see it
                // afterwards.
                stageObject = GameObject.Find("webarStage");
                stageObject.SetActive(false);
                stageObject.transform.position = new Vector3(0, 0, 0);
                stageObject.transform.rotation = new Quaternion(0, 0, 0, 0);
                // The stage's first child becomes stageChild, so the stage must have at least one
                // child.
                stageChild = stageObject.transform.GetChild(0).gameObject;
                if (customData._isTapAndPlace)
                {
                    // In tap-and-place mode the stage is tilted 90 degrees about X.
                    // ResetRotateZoom repeats the same tilt after it clears the rotation.
                    stageObject.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
                    // The plane is instantiated under the stage and tagged "plane"; Unity throws
                    // when a tag is assigned that the project does not define.
                    planeObject = Resources.Load("Prefabs/webarPlane") as GameObject;
                    planeObject= Instantiate(planeObject, new Vector3(0, 0, 0), Quaternion.identity);
                    planeObject.name = "planeObject";
                    planeObject.transform.SetParent(stageObject.transform);
                    planeObject.tag = "plane";
                    planeObject.SetActive(false);
                    // The cursor prefab name comes from customData._webarCursor, so any prefab
                    // under Resources/Prefabs can serve as the cursor.
                    cursorObject = Resources.Load("Prefabs/" + customData._webarCursor) as GameObject;
                    cursorObject = Instantiate(cursorObject, new Vector3(0, 0, 0), Quaternion.identity);
                    cursorObject.name = "cursorObject";

                    cursorObject.SetActive(false);
                    if (!isSetAutoScale)
                    {
                        // Without auto scale the plane is halved, for example a scale of (1,1,1)
                        // becomes (0.5,0.5,0.5).
                        planeObject.transform.localScale = planeObject.transform.localScale * 0.5f;
                    }
                    // Both the plane's Collider2D and the cursor's SpriteRenderer are fetched once
                    // here; Update uses them every frame.
                    meshCollider = planeObject.GetComponent<Collider2D>();
                    cursorRenderer = cursorObject.GetComponent<SpriteRenderer>();
                  // The model stays hidden until a touch places it in Update.
                  stageChild.SetActive(false);

                }

            }
            // Set in both modes before the optional auto start, so the status reads TRACKING even
            // if tracking is not started here.
            _TrackingStatus = _trackingStatus.TRACKING;

            SetObjectAutoScale(customData._setAutoScale);
            if (customData._isAutoStart)
            {
                StartARTracking();
            }
            // Re-enables every renderer, collider and canvas that OnDisableRenderer turned off at
            // the top.
            OnEnableRenderer();
        }
    }
    
    //tap and place functions
    private bool CheckColor(Ray ray)
    {
        // Bounds.IntersectRay tests against the collider's axis-aligned bounding box, not its
        // exact shape, so a hit anywhere in that box counts.
        return meshCollider.bounds.IntersectRay(ray);
    }
   
    private void Update()
    {
        // Everything below runs only in a WebGL player, where the page's functions exist. The
        // tap-and-place cursor also needs a mobile browser, where surface tracking is set up.
        if(Application.platform.ToString() != "WebGLPlayer") return;
        // The timer keeps counting every frame, but only ResetAR's zeroing and flag make it
        // trigger a restart.
        startTime += Time.deltaTime;
        if(timerStart && startTime >= waitFor)
        {
            StartARTracking();
            timerStart = false;
        }

        if (takeSnap)
        {
            // Starts TakePic with the flag queued by TakeScreenshot(bool) and then clears the
            // request, so one call gives one capture.
            StartCoroutine(TakePic(takeSnapReturnBuffer));
            takeSnap = false;
            
        }
        // The cursor logic needs tap-and-place, surface mode and a mobile browser, the same
        // conditions under which SDKSetup created the plane and cursor.
        if (customData._isTapAndPlace && selectedTracking == "Surface Tracking" && IsMobileBrowser())
        {
            // The ray goes through the viewport centre (0.5, 0.5), the point where the cursor is
            // drawn.
            ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0.0f));
            if (cursorObject.activeSelf && cursorObject != null)
            {

                if (isStaticCamera)
                {
                    // With a static camera the cursor is set 1 unit in front when the plane is
                    // nearer than z 0.5, and otherwise at the plane's z depth.
                    if (planeObject.transform.position.z < 0.5)
                        cursorPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 1));
                    else
                        cursorPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, planeObject.transform.position.z));

                }
                else
                {
                    // With a moving camera the depth is the negated camera z, for example a camera
                    // at z -3 puts the cursor 3 units in front.
                    cursorPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, -cameraObject.transform.position.z)); //get camera's position ,sometine Z position is 0 so use camera propo to set
                }
                // The cursor copies the stage rotation, which SDKSetup tilted 90 degrees about X
                // in this mode.
                cursorObject.transform.rotation = stageObject.transform.rotation;

                cursorObject.transform.position = cursorPosition;
                var yrot = cameraObject.transform.eulerAngles.y;
                Vector3 inverseRay = ray.direction;
                // Euler angles run from 0 to 360, so a yaw of 90 to 270 means the camera faces
                // back along Z, and a pitch of 90 or more includes looking up. In those cases the
                // ray direction is reversed before the hit test.
                if (yrot >= 90 && yrot <= 270 || cameraObject.transform.eulerAngles.x >= 90)
                {
                    inverseRay = -inverseRay;///inverse the ray.direction
                }
                Ray newRay = new Ray(ray.origin, inverseRay);
                // A hit turns the cursor white and asks the page for the tap button; a miss turns
                // it grey and shows the no-tap state.
                if (CheckColor(newRay))
                {
                    cursorRenderer.color = Color.white;
                    SetButtonVisibility("tap");
                }
                else
                {
                    cursorRenderer.color = Color.grey;
                    SetButtonVisibility("noTap");
                }
               
                // Any touch counts, including one held from an earlier frame, as long as the
                // cursor turned white this frame.
                if (Input.touchCount > 0 && cursorRenderer.color == Color.white)
                {
                    // Placement hides the cursor and plane, shows the model, raises ArModelPlaced
                    // and sets modelPlaced, which from then on stops "false" statuses from hiding
                    // it.
                    cursorObject.SetActive(false);
                    planeObject.SetActive(false);
                    stageChild.SetActive(true);
                    ArModelPlaced?.Invoke();
                    
                    modelPlaced = true;

                    // The yaw comes from the camera with a moving camera and from the stage's
                    // first child with a static one.
                    rotYValue = cameraObject.transform.eulerAngles.y;
                    if (isStaticCamera)
                    {
                        rotYValue = stageObject.transform.GetChild(0).transform.eulerAngles.y;
                    }
                    else
                    { 
                    rotYValue = cameraObject.transform.eulerAngles.y;

                    }
                    // The placed model is moved to the cursor, and turned by the negated child yaw
                    // when the camera is static, and by the camera yaw otherwise, when the yaw is
                    // not zero.
                    stageChild.transform.position = cursorObject.transform.position;
                    if (rotYValue != 0)
                    {
                        if (isStaticCamera)
                        {
                            stageChild.transform.Rotate(stageChild.transform.rotation.x, -rotYValue, stageChild.transform.rotation.z);

                        }
                        else
                        {
                            stageChild.transform.Rotate(stageChild.transform.rotation.x, rotYValue, stageChild.transform.rotation.z);
                        }
                    }
                    // After placement the page shows the photo UI and hides every placement
                    // button.
                    SetEnablePhotoUIVisibility(2, "true");//2 is trackingState from index.html
                    SetButtonVisibility("hideAll");
                }
            }
        }

    }


    /// <summary>
    /// Apply transformation for AR content
    /// </summary>
    /// <param name="data"> UI controlled AR content </param>
    private void ApplyTransform(TransformItem data)
    {
      
        // Each case finds its target by name with GameObject.Find; if no active object has that
        // name the call returns null and the transform access throws.
        switch (data.operationName)
        {
            case "Transform":
                // Both camera branches set the same world position; any other transformObject
                // moves the object named in objectName.
                if(data.transformObject != "webarCamera")
                {
                    GameObject obj = GameObject.Find(data.objectName);
                    obj.transform.position = new Vector3(float.Parse(data.valueX), float.Parse(data.valueY), float.Parse(data.valueZ));
                }
                else
                {
                    GameObject obj = GameObject.Find("webarCamera");
                    if (customData._isTapAndPlace)
                        obj.transform.position = new Vector3(float.Parse(data.valueX), float.Parse(data.valueY), float.Parse(data.valueZ));
                    else
                        obj.transform.position = new Vector3(float.Parse(data.valueX), float.Parse(data.valueY), float.Parse(data.valueZ));
                }
                break;
                
            case "Rotation":
                
                GameObject rot = GameObject.Find(data.objectName);
            
                // Rotate adds to the current rotation in local space, while "EulerAngles" below
                // replaces it in world angles.
                rot.transform.Rotate(float.Parse(data.valueX), float.Parse(data.valueY), float.Parse(data.valueZ));
                break;
            case "EulerAngles":
                GameObject euler = GameObject.Find(data.objectName);
                Vector3 eulerAngle = new Vector3(float.Parse(data.valueX), float.Parse(data.valueY), float.Parse(data.valueZ));
                euler.transform.eulerAngles = eulerAngle;
                break;
            case "Scale":
                GameObject scale = GameObject.Find(data.objectName);
                // With SetARScale(0.5), values 2, 2, 2 give a scale of (1,1,1); with scaleValue 0
                // the values apply as they are. Either way StoreValues receives the unscaled X,
                // here 2.
                if (scaleValue != 0)
                {
                    scale.transform.localScale = new Vector3(float.Parse(data.valueX), float.Parse(data.valueY), float.Parse(data.valueZ)) * scaleValue;
                    GestureController.instance.StoreValues(scale, float.Parse(data.valueX));
                }
                else
                {
                    scale.transform.localScale = new Vector3(float.Parse(data.valueX), float.Parse(data.valueY), float.Parse(data.valueZ));
                    GestureController.instance.StoreValues(scale, float.Parse(data.valueX));
                }
                break;
            default:
                // The log has no space before the text, so an unknown "Move" logs as "MoveOut of
                // range !!".
                Debug.Log(data.operationName + "Out of range !!");
                break;
        }
    }

    /// <summary>
    /// Apply transformation for AR content
    /// </summary>
    /// <param name="data"> UI controlled AR content </param>
    private void ApplyMarkerTransform(TransformItem data)
    {
        // Unlike ApplyTransform this ignores objectName and acts on markerTrackedObject, which is
        // null until a detection; only "Scale" and "Transform" are handled.
        markerList = this.gameObject.GetComponent<MarkerList>();
        switch (data.operationName)
        {
            case "Scale":
                markerTrackedObject.transform.localScale  = new Vector3(float.Parse(data.valueX), float.Parse(data.valueY), float.Parse(data.valueZ));
                GestureController.instance.StoreValues(markerTrackedObject, float.Parse(data.valueX));
                break;
            case "Transform":
                if (data.transformObject != "webarCamera")
                {
                    
                      markerTrackedObject.transform.position = new Vector3(float.Parse(data.valueX), float.Parse(data.valueY), float.Parse(data.valueZ));
                }
                else
                {
                    // A camera move here uses cameraObject from SDKSetup instead of a Find by
                    // name.
                    cameraObject.transform.position = new Vector3(float.Parse(data.valueX), float.Parse(data.valueY), float.Parse(data.valueZ));
                }
                break;
                
            default:
                Debug.Log(data.operationName + "Out of range !!");
                break;
        }
    }

    /// <summary>
    /// Apply rotation for Surface Tracking
    /// </summary>
    /// <param name="data"> UI controlled AR content </param>
    private void ApplyQuaternion (TransformRotationQuaternion data)
    {
        // Only "RotationQuaternion" is handled; the four values replace the stage's rotation
        // before the fixed turns below.
        switch (data.operationName)
        {
            
             case "RotationQuaternion":
                
                var stageRotation = stageObject.transform.rotation;
                stageRotation.x = float.Parse(data.valueX);
                stageRotation.y = float.Parse(data.valueY);
                stageRotation.z = float.Parse(data.valueZ);
                stageRotation.w = float.Parse(data.valueW);
                stageObject.transform.rotation = stageRotation;
                // After the rotation is set, the stage is turned -90 degrees about its local X
                // axis.
                stageObject.transform.Rotate(-90, 0, 0);
                // The first update after objEnabled is cleared records the stage's yaw. Every
                // later update also turns by -rotYValue, since this method never clears it; a
                // first yaw of 45 gives a -45 degree turn each time.
                if (!objEnabled)
                {
                    rotYValue = stageObject.transform.eulerAngles.y;
                    objEnabled = true;

                }
                if (rotYValue != 0)
                {

                    stageObject.transform.Rotate(stageObject.transform.rotation.x, -rotYValue, stageObject.transform.rotation.z);

                }
                break; 
            default:
                Debug.Log(data.operationName + "Out of range !!");
                break;
        }
    }
   
    /// <summary>
    /// Applies the same one-time -90 degree X tilt to the stage child as ApplyObjectStatus, guarded
    /// by the same rotationApplied flag.
    /// </summary>
    private void ApplyRotationForARObject()
    {
        if(!rotationApplied)
        {
            stageChild.gameObject.transform.Rotate(-90, 0, 0);
            rotationApplied = true;
        }
    }

    
        /// <summary>
        /// Returns radians, not degrees, computed as asin(2(wy - zx)); at plus or minus 1 and
        /// beyond it returns plus or minus pi/2. A 90 degree turn about Y, q = (0, 0.7071, 0,
        /// 0.7071), gives about 1 and so about 1.571.
        /// </summary>
        static double ComputeYAngle(Quaternion q)
    {
        var sinPitch = 2 * (q.w * q.y - q.z * q.x);
        if (Math.Abs(sinPitch) >= 1) return Math.PI / 2 * Math.Sign(sinPitch);
        return Math.Asin(sinPitch);
    }

    /// <summary>
    /// Apply rotation for Surface Tracking (Takes matrix converts into quternion and apply to rotation)
    /// </summary>
    /// <param name="data"> UI controlled AR content </param>
    private void ApplyMarkerRotation(MatrixCal data)
    {
        // The current rotation of the target is read first, but in both modes all four components
        // are overwritten below. In any other mode nothing is assigned at all.
        Quaternion newRotation = new Quaternion();
        if (selectedTracking == "Marker Tracking")
        {
            if (data.transformObject != "webarCamera")
                newRotation = markerTrackedObject.transform.rotation;
            else
                newRotation = cameraObject.transform.rotation;
        }
        else if (selectedTracking == "Surface Tracking")
        {
            if (data.transformObject != "webarCamera")
                newRotation = stageObject.transform.rotation;
            else
                newRotation = cameraObject.transform.rotation;
        }

        // new Matrix4x4() starts all zero, so every entry is copied across before the rotation is
        // read.
        Matrix4x4 matrix = new Matrix4x4();
        matrix.m00 = data.m00;
        matrix.m01 = data.m01;
        matrix.m02 = data.m02;
        matrix.m03 = data.m03;
        matrix.m10 = data.m10;
        matrix.m11 = data.m11;
        matrix.m12 = data.m12;
        matrix.m13 = data.m13;
        matrix.m20 = data.m20;
        matrix.m21 = data.m21;
        matrix.m22 = data.m22;
        matrix.m23 = data.m23;
        matrix.m30 = data.m30;
        matrix.m31 = data.m31;
        matrix.m32 = data.m32;
        matrix.m33 = data.m33;
        // Negating x and y and keeping z and w mirrors the rotation across the Z axis, the usual
        // change between right- and left-handed frames. A 90 degree turn about Y, (0, 0.7071, 0,
        // 0.7071), becomes -90 degrees, while a turn about Z is unchanged.
        newRotation.x = -matrix.rotation.x;
        newRotation.y = -matrix.rotation.y;
        newRotation.z = matrix.rotation.z;
        newRotation.w = matrix.rotation.w;
        if (selectedTracking == "Marker Tracking")
        {
            if (data.transformObject != "webarCamera")
            markerTrackedObject.transform.rotation = newRotation;
            else
            cameraObject.transform.rotation = newRotation; 
        }
        else if (selectedTracking == "Surface Tracking")
        {
            if (data.transformObject != "webarCamera")
            {
                stageObject.transform.rotation = newRotation;

                // Outside tap-and-place, the first update of an enable cycle records the child's
                // yaw and the next block turns the child back by it. rotYValue is then zeroed, so
                // the turn happens once until objEnabled is cleared again.
                if (!objEnabled && !customData._isTapAndPlace)
                {
                    
                    rotYValue = stageChild.transform.eulerAngles.y;
                    objEnabled = true;

                }
                if (rotYValue != 0 && !customData._isTapAndPlace)
                {
                    
                    stageChild.transform.Rotate(stageChild.transform.rotation.x, -rotYValue, stageChild.transform.rotation.z);
                    rotYValue = 0;
                   
                }
            }
            else
            {
                // For camera updates the camera's Z angle is recorded as rotYValue and zeroed on
                // the next pass, and the child gets no Y turn here.
                cameraObject.transform.rotation = newRotation;
                Debug.Log("............ApplyMarkerRotation " + newRotation);
                if (!objEnabled && !customData._isTapAndPlace)
                {
                    rotYValue = cameraObject.transform.eulerAngles.z;
                    objEnabled = true;

                }
                if (rotYValue != 0 && !customData._isTapAndPlace)
                {
                    stageChild.transform.Rotate(stageChild.transform.rotation.x,0, stageChild.transform.rotation.z);
                    rotYValue = 0;
                }

            }
        }
    }

    /// <summary>
    /// Takes a MatrixCal JSON string. Columns (2,0,0), (0,3,0) and (0,0,4) give a scale of (2,3,4),
    /// and a rotated column such as (0.6, 0.8, 0) still has length 1.
    /// </summary>
    private void ApplyCursorScale(string scale)
    {
        // The scale is the length of each of the matrix's first three columns.
        MatrixCal mc = JsonUtility.FromJson<MatrixCal>(scale);
        cursorObject.transform.localScale = new Vector3(new Vector3(mc.m00, mc.m10, mc.m20).magnitude, new Vector3(mc.m01, mc.m11, mc.m21).magnitude, new Vector3(mc.m02, mc.m12, mc.m22).magnitude);
    }
    
    private float DegToRadian (float deg)
    {
        // Converts degrees to radians, for example 180 gives about 3.14159.
        return (float)(deg * Math.PI / 180.0);
    }
    private double RadianToDeg(float radians)
    {
        // Converts radians to degrees, returned as double, for example pi/2 gives 90.
        return radians * (180.0 / Math.PI);
    }


    /// <summary>
    /// Handles the found and lost statuses for the stage. Without tap-and-place a found status sets
    /// modelPlaced, so every later "false" is ignored until ResetTracking.
    /// </summary>
    private void ApplyObjectStatus (ObjectStatusItem objectStatusItem)
    {
        if (objectStatusItem.check == "true")
        {
            // In tap-and-place mode the child gets its -90 degree X tilt once per found cycle,
            // while in other modes placement counts as done at once.
            if (!rotationApplied && customData._isTapAndPlace)
            {
                stageChild.gameObject.transform.Rotate(-90, 0, 0);
                rotationApplied = true;
            }
            if (!customData._isTapAndPlace) modelPlaced = true;
            stageObject.SetActive(true);
            _TrackingStatus = _trackingStatus.TRACKED;
            if (!customData._isTapAndPlace)
            {
                SetEnablePhotoUIVisibility(2, "true");
                // In surface mode without tap-and-place, ArModelPlaced is raised on every found
                // status, not only the first.
                if(selectedTracking == "Surface Tracking")ArModelPlaced?.Invoke();
            }
            else
            {
                if(check)
                {
                    check = false;
                }
            }

            // SurfaceFound fires only once because foundCheck is re-armed only by StopARTracking.
            if (foundCheck)
            {
               
                if (selectedTracking == "Surface Tracking")SurfaceFound?.Invoke();
                foundCheck = false;
            }
            // Without auto scale, GestureController receives the stage's values on each found
            // status.
            if(!isSetAutoScale) GestureController.instance.StoreValues(stageObject, 0);
        }
        else if (objectStatusItem.check == "false")
        {
            // A placed model ignores lost statuses, so content stays visible after placement.
            if (modelPlaced) return;
            // The reset runs before hiding so the next found status starts from a zeroed stage,
            // and rotationApplied is cleared so the tilt applies again.
            ResetRotateZoom();
            stageObject.SetActive(false);
            rotationApplied = false;
            _TrackingStatus = _trackingStatus.TRACKING;
            SetEnablePhotoUIVisibility(0, "false");

            // lostCheck is set back to true only by StopARTracking and EnableMarkerObject, so in
            // surface mode SurfaceLost fires once until one of those runs.
            if (lostCheck)
            {
                if (selectedTracking == "Surface Tracking")SurfaceLost?.Invoke();
                lostCheck = false;
            }

        }
    }

    /// <summary>
    /// Only deactivates the stage and leaves status, latches and transforms as they are.
    /// </summary>
    private void HideARObject()
    {
        stageObject.SetActive(false);
    }

    /// <summary>
    /// Edits one axis of the named object. Position edits are matched by the operationName
    /// "Transfrom" as written, and any other operationName does nothing and logs nothing.
    /// </summary>
    private void ApplyAxisTransform(AxisItem axisItem)
    {
        
        if(axisItem.operationName=="Transfrom")
        {
            switch (axisItem.axisName)
            {
                case "X":
                    // Sets one world coordinate and keeps the other two: axis "Y" with value "2"
                    // on (1,0,3) gives (1,2,3).
                    GameObject xAxis = GameObject.Find(axisItem.objectName);
                    xAxis.transform.position = new Vector3(float.Parse(axisItem.axisValue), xAxis.transform.position.y, xAxis.transform.position.z);
                    break;
                case "Y":
                    GameObject yAxis = GameObject.Find(axisItem.objectName);
                    yAxis.transform.position = new Vector3(yAxis.transform.position.x, float.Parse(axisItem.axisValue), yAxis.transform.position.z);
                    break;
                case "Z":
                    GameObject zAxis = GameObject.Find(axisItem.objectName);
                    zAxis.transform.position = new Vector3(zAxis.transform.position.x, zAxis.transform.position.y, float.Parse(axisItem.axisValue));
                    break;
                default:
                    Debug.Log(axisItem.operationName + "Out of range !!");
                    break;
            }
        }
        else if(axisItem.operationName == "Rotation")
        {
            switch (axisItem.axisName)
            {
                case "X":
                    // Rotation adds the given degrees about one local axis instead of setting an
                    // absolute angle.
                    GameObject xAxis = GameObject.Find(axisItem.objectName);
                    xAxis.transform.Rotate(float.Parse(axisItem.axisValue), 0, 0);
                    break;
                case "Y":
                    GameObject yAxis = GameObject.Find(axisItem.objectName);
                    yAxis.transform.Rotate(0, float.Parse(axisItem.axisValue), 0);
                    break;
                case "Z":
                    GameObject zAxis = GameObject.Find(axisItem.objectName);
                    zAxis.transform.Rotate(0, 0, float.Parse(axisItem.axisValue));
                    break;
                default:
                    Debug.Log(axisItem.operationName + "Out of range !!");
                    break;
            }
        }
        else if(axisItem.operationName == "Scale")
        {
            switch (axisItem.axisName)
            {
                case "X":
                    // Scale replaces one component of localScale and keeps the other two.
                    GameObject xAxis = GameObject.Find(axisItem.objectName);
                    xAxis.transform.localScale = new Vector3(float.Parse(axisItem.axisValue), xAxis.transform.localScale.y, xAxis.transform.localScale.z);
                    break;
                case "Y":
                    GameObject yAxis = GameObject.Find(axisItem.objectName);
                    yAxis.transform.localScale = new Vector3(yAxis.transform.localScale.x, float.Parse(axisItem.axisValue), yAxis.transform.localScale.z);
                    break;
                case "Z":
                    GameObject zAxis = GameObject.Find(axisItem.objectName);
                    zAxis.transform.localScale = new Vector3(zAxis.transform.localScale.x, zAxis.transform.localScale.y, float.Parse(axisItem.axisValue));
                    break;
                default:
                    Debug.Log(axisItem.operationName + "Out of range !!");
                    break;
            }
        }
    }

    /// <summary>
    /// Handles a marker detection. It restores the stored field of view, zeroes the camera, marks
    /// the status TRACKED, records the ID, raises the marker events and then activates the matching
    /// marker object.
    /// </summary>
    private void EnableMarkerObject(string markID)
    {
        cameraObject.GetComponent<Camera>().fieldOfView = cameraFOV;
        cameraObject.transform.position = new Vector3(0, 0, 0);
        cameraObject.transform.rotation = new Quaternion(0, 0, 0, 0);
        _TrackingStatus = _trackingStatus.TRACKED;

        _detectedMarkerID = markID;
        // TrackingFound and ArModelPlaced fire on every detection in marker mode, unlike the
        // latched lost event.
        if (selectedTracking == "Marker Tracking")
        {
            TrackingFound?.Invoke(markID);
           
                ArModelPlaced?.Invoke();
            
            
        }
        SetEnablePhotoUIVisibility(2, "true");
        // Re-arms the lost latch so the next loss of this marker raises TrackingLost again.
        lostCheck = true;

        markerList = this.gameObject.GetComponent<MarkerList>();
        for (int iteration = 0; iteration < markerList.markerElements.Count; iteration++)
        {
            Markers markerElement = markerList.markerElements[iteration];
            // This compares the tracked object, not the element, so either every element is hidden
            // or none is; a repeat detection of the marker already shown hides nothing.
            if (markerTrackedObject != markerList.GetItem(markID))
            {
                markerElement.markerObject.SetActive(false);
            }
        }

        for (int iteration = 0; iteration < markerList.markerElements.Count; iteration++)
        {
            Markers markerElement = markerList.markerElements[iteration];
            // Elements up to the match are moved to the origin and set to scale 1. The loop stops
            // at the match, so with markers A, B and C and ID B, C is not reset in this pass.
            markerElement.markerObject.transform.position = new Vector3(0, 0, 0);
            markerElement.markerObject.transform.localScale = new Vector3(1, 1, 1);
            if (markerTrackedObject != markerList.GetItem(markID))
            {
                markerElement.markerObject.SetActive(false);
                GestureController.instance.ValueStored=false;
                peelAwayStarted = false;
            }
            // The element whose object equals GetItem(markID) is shown, becomes
            // markerTrackedObject and has its values stored in GestureController.
            if (markerElement.markerObject == markerList.GetItem(markID))
            {
                markerElement.markerObject.SetActive(true);
                markerTrackedObject = markerElement.markerObject;

                GestureController.instance.StoreValues(markerTrackedObject,0);
                break;
            }
            else
            {
                // When the last element is reached without a match, element 0 is shown and tracked
                // instead. With an empty list neither loop runs and the tracked object stays as it
                // was.
                if (iteration == markerList.markerElements.Count - 1)
                {
                    markerList.markerElements[0].markerObject.gameObject.SetActive(true);
                    markerTrackedObject = markerList.markerElements[0].markerObject;
                }
            }
        }
    }
    /// <summary>
    /// Handles a marker loss. With peel-away on, the marker is moved toward the screen centre and
    /// the status and IDs are left as they were.
    /// </summary>
    private void DisableMarkerObject(string sample)
    {
        if (isPeelAway)
        {
            peelAwayStarted = true;
            // Each call takes one lerp step, so the movement only continues while calls keep
            // arriving.
            ApplyPeelAway();
        }
       else
        {
            _TrackingStatus = _trackingStatus.TRACKING;
            // The detected ID becomes the lost ID before it is cleared, which is what
            // SendLostMarker reports while the status is TRACKING.
            _lostMarkerID = _detectedMarkerID;
            _detectedMarkerID = "";
            ResetRotateZoom();
            // TrackingLost and the photo UI hide happen once per loss, then wait for
            // EnableMarkerObject to re-arm the latch.
            if (lostCheck)
            {
                if (selectedTracking == "Marker Tracking") TrackingLost?.Invoke(_lostMarkerID);
                SetEnablePhotoUIVisibility(0, "false");
                lostCheck = false;
            }
            markerList = this.gameObject.GetComponent<MarkerList>();
            // Every marker is hidden and moved to the origin, and each marker's first child has
            // its rotation reset, so the next detection starts clean.
            foreach (Markers markerElement in markerList.markerElements)
            {
                markerElement.markerObject.SetActive(false);
                markerElement.markerObject.transform.position = new Vector3(0, 0, 0);
                markerElement.markerObject.transform.GetChild(0).transform.rotation = new Quaternion(0, 0, 0, 0);
            }
            GestureController.instance.ValueStored=false;
        }
    }
    /// <summary>
    /// In surface mode a placed model is left untouched. Otherwise the stage and its child return
    /// to the origin, unit scale and zeroed rotation, and the camera's field of view returns to 60.
    /// </summary>
    private void ResetRotateZoom()
    {
        if (selectedTracking == "Surface Tracking" )
        { 
            if (modelPlaced) return;
            // Clearing objEnabled makes the next rotation update record a new yaw.
            objEnabled = false;
            cameraObject.GetComponent<Camera>().fieldOfView = 60;
            cameraObject.transform.Rotate(0, 0, 0);

            stageObject.transform.position = new Vector3(0, 0, 0);
            stageObject.transform.localScale = new Vector3(1, 1, 1);

            stageObject.transform.rotation = new Quaternion(0, 0, 0, 0);
            stageChild.transform.localScale = new Vector3(1, 1, 1);
            stageChild.transform.rotation = new Quaternion(0, 0, 0, 0);
            stageChild.transform.position = new Vector3(0, 0, 0);
            cameraZ = 0;
            if (customData._isTapAndPlace)
            {
                // In tap-and-place mode the stage gets back the 90 degree X tilt that SDKSetup
                // gave it.
                stageObject.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            }
        }
        else
        {
            // Any mode other than surface only resets the camera's field of view, position and
            // rotation.
            cameraObject.GetComponent<Camera>().fieldOfView = 60;
           cameraObject.transform.position = new Vector3(0, 0, 0);
            cameraObject.transform.rotation = new Quaternion(0, 0, 0, 0);
        }
    }

    /// <summary>
    /// Moves the tracked marker part of the way to a point at the screen centre at the camera's
    /// negated z depth, then zeroes the camera rotation.
    /// </summary>
    private void ApplyPeelAway()
    {
        currentPosition = markerTrackedObject.transform.position;
        // The step fraction is 9 times the frame time, so at 60 frames per second each call covers
        // 15 percent of the remaining distance.
        float speed = 9 * Time.deltaTime;
        var lerpPosition = Vector3.Lerp(currentPosition, Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, -cameraObject.transform.position.z)), speed);
        markerTrackedObject.transform.position = lerpPosition;
        cameraObject.transform.rotation = new Quaternion(0, 0, 0, 0);
    }


   
    /// <summary>
    /// Calls to apply transformation for UI controlled ARcontent
    /// </summary>
    /// <param name="stringToParse"> UI controlled AR content </param>
    private void SendTransfromCommand(string stringToParse)
    {
        // Parses a TransformItem JSON string and hands it to ApplyTransform.
        TransformItem ti = JsonUtility.FromJson<TransformItem>(stringToParse);
        ApplyTransform(ti);
    }
    private void SendMarkerTransfromCommand(string stringToParse)
    {
        // Same parsing as SendTransfromCommand, but routed to the marker version that acts on the
        // tracked marker.
        TransformItem ti = JsonUtility.FromJson<TransformItem>(stringToParse);
        ApplyMarkerTransform(ti);
    }

    private void SendObjectStatusCommand(string stringToParse)
    {
       ObjectStatusItem statusItem = JsonUtility.FromJson<ObjectStatusItem>(stringToParse);
       // trackingState must have been set by UpdateTrackingState first; while it is null the
       // Equals call throws. The value "3" only hides the stage and skips status handling.
       if(trackingState.Equals("3")) //Object found is false
            {
                HideARObject();
            }
            else
            {
                ApplyObjectStatus(statusItem);
            }
        
        
    }

    private void SendAxisTransfromCommand(string stringToParse)
    {
        // Parses an AxisItem JSON string for ApplyAxisTransform.
        AxisItem axisItem = JsonUtility.FromJson<AxisItem>(stringToParse);
        ApplyAxisTransform(axisItem);
    }

    private void SendRotationQuaternionCommand(string stringToParse)
    {
        // Parses a TransformRotationQuaternion JSON string for ApplyQuaternion.
        TransformRotationQuaternion quaternionItem = JsonUtility.FromJson<TransformRotationQuaternion>(stringToParse);
        ApplyQuaternion(quaternionItem);
    }

    private void SendObjectEnableCommand(string stringToParse)
    {
        // The whole text is used as the marker ID, without JSON parsing.
        EnableMarkerObject(stringToParse);
    }

    private void DisableMarkerObjectCommand(string sample) {
        
            // The argument is passed through; DisableMarkerObject does not read it.
            DisableMarkerObject(sample);
    }
    private void GetMatrixCommend(string matrixToParse)
    {
        // Parses a MatrixCal JSON string for ApplyMarkerRotation.
        MatrixCal mc = JsonUtility.FromJson<MatrixCal>(matrixToParse);
        ApplyMarkerRotation(mc);
    }
    private void GetTrackingStarted()
    {
        // Turns the notice into the static TrackingStarted event; TrackingStatus is not changed
        // here.
        TrackingStarted?.Invoke();
    }

    private void GetTrackingStopped()
    {
        TrackingStopped?.Invoke();
    }
    private void GetCameraFOV(string fov)
    {
        // The value is applied and also stored, so EnableMarkerObject can restore it after
        // ResetRotateZoom has set 60. Text that is not a number throws a FormatException.
        cameraObject.GetComponent<Camera>().fieldOfView = float.Parse(fov);
        cameraFOV = float.Parse(fov);
    }

    private void CallToTakeSnapshot()
    {
        // Queues a capture through the static path with the return flag off; Update starts it on
        // its next frame.
        TakeScreenshot(false);
     }

    private void CallToSendSnapshot(string snapshotBytes)
    {
        // Keeps the text after the first comma, so "data:image/png;base64,QUJD" stores "QUJD";
        // text without a comma throws an IndexOutOfRangeException.
        var base64Split = snapshotBytes.Split(',');
        _snapTextureString = base64Split[1]; 
    }

        


    /// <summary>
    /// Permits tracking quality of Surface Tracking
    /// </summary>
    /// <param name="quality"> display the quality of tracking during tracking surface</param>
    internal void SendTrackingQuality(string quality)
    {
        // Matching is exact and case sensitive, so "high" or an empty string maps to NONE.
        if(quality == "HIGH")
        {
            _TrackingQuality = _trackingQuality.HIGH;
        }
        else if (quality == "MEDIUM")
        {
            _TrackingQuality = _trackingQuality.MEDIUM;
        }
        else if (quality == "LOW")
        {
            _TrackingQuality = _trackingQuality.LOW;
        }
        else if (quality == "LOST")
        {
            _TrackingQuality = _trackingQuality.LOST;
        }
        else
        {
            _TrackingQuality = _trackingQuality.NONE;
        }
    }

    internal void SetMeshvisibility(string visible)
    {
        // Only acts in tap-and-place mode. "true" shows both the plane and the cursor, while any
        // other text hides the plane and leaves the cursor as it is.
        if (customData._isTapAndPlace)
        {
            if(visible == "true")
            {
                planeObject.SetActive(true);
                cursorObject.SetActive(true);
            }
            else
            {
                planeObject.SetActive(false);
            }
        }
    }
    internal void UpdateCursorTransform(string matrixToParse)
    {
        // In tap-and-place mode the JSON matrix sets the cursor's scale through ApplyCursorScale.
        if (customData._isTapAndPlace) {
            ApplyCursorScale(matrixToParse);
        }
    }

    internal void Reposition()
    {
        // Shows the plane and cursor again and hides the model so it can be placed anew;
        // modelPlaced is left set.
        if (customData._isTapAndPlace)
        {
            planeObject.SetActive(true);
            cursorObject.SetActive(true);
            stageChild.gameObject.SetActive(false);
        }
       
    }

    internal void ResetTracking()
    {
        // modelPlaced is cleared before ResetRotateZoom, whose surface branch would otherwise
        // return without resetting.
        modelPlaced = false;
        ResetButtonClicked?.Invoke();
        stageObject.SetActive(false);
        rotationApplied = false;
        // In tap-and-place mode the cursor and model are hidden too; the plane's state is left for
        // the next SetMeshvisibility or Reposition call.
        if (customData._isTapAndPlace)
        {
            cursorObject.SetActive(false);
            stageChild.gameObject.SetActive(false);
            
        }
        
        ResetRotateZoom();
    }

    internal void TouchScreenDefault()
    {
        
    }

    internal void UpdateRotationforARObject(string s)
    {
        // Takes a MatrixCal JSON string. The tilt applied is a fixed -90 degrees about X, once
        // until rotationApplied is cleared.
        MatrixCal mc = JsonUtility.FromJson<MatrixCal>(s);
        ApplyRotationForARObject();
    }

    internal void UpdateTrackingState(string _trackingState)
    {
        // Stores the text as it is; SendObjectStatusCommand compares it with "3".
        trackingState = _trackingState;
    }
    internal void SetGravityAlignedRotationForCursor(string matrixToParse)
    {if (customData._isTapAndPlace)
        {
            // Uses the same matrix copy and x/y negation as ApplyMarkerRotation, applied to the
            // cursor in tap-and-place mode.
            MatrixCal mc = JsonUtility.FromJson<MatrixCal>(matrixToParse);
            Matrix4x4 matrix = new Matrix4x4();
            matrix.m00 = mc.m00;
            matrix.m01 = mc.m01;
            matrix.m02 = mc.m02;
            matrix.m03 = mc.m03;
            matrix.m10 = mc.m10;
            matrix.m11 = mc.m11;
            matrix.m12 = mc.m12;
            matrix.m13 = mc.m13;
            matrix.m20 = mc.m20;
            matrix.m21 = mc.m21;
            matrix.m22 = mc.m22;
            matrix.m23 = mc.m23;
            matrix.m30 = mc.m30;
            matrix.m31 = mc.m31;
            matrix.m32 = mc.m32;
            matrix.m33 = mc.m33;
            // All four fields are assigned before the value is used, which C# requires of a struct
            // local declared without an initializer.
            Quaternion newResult;
            newResult.x = -matrix.rotation.x;
            newResult.y = -matrix.rotation.y;
            newResult.z = matrix.rotation.z;
            newResult.w = matrix.rotation.w;
            cursorObject.transform.rotation = newResult;
        }
        
    }

    /// <summary>
    /// Set scale for EnablePhotoUI & Video
    ///<para> Width to Height ratio should be 25:36 </para>
    /// </summary>
    private void SetARObjectScale()
    {
        // Averages the stage scale by weighting each axis by 0.3333, so (1,1,1) gives 0.9999. A
        // zero average makes the double division give infinity.
        Vector3 objVector = stageObject.transform.localScale;
        double childScale;
        var scaleavg = objVector.x * 0.3333 + objVector.y * 0.3333 + objVector.z * 0.3333;
        // The child scale is half the absolute depth divided by that average, using the stage's z
        // with a static camera and the camera's z otherwise. Scale (2,2,2) with a camera at z -4
        // gives about 1.
        if (isStaticCamera)
             childScale = (1 / scaleavg) * (Math.Abs(stageObject.transform.position.z)*0.5);
        else
             childScale = (1 / scaleavg) * (Math.Abs(cameraObject.transform.position.z)*0.5);
        stageChild.transform.localScale = new Vector3((float)childScale, (float)childScale, (float)childScale);
    }

/// <summary>
/// <para>Saves the data to index.html</para>
/// <param name="sdkURL">Add your own hostname for the SDK</param>
/// <param name="licenseKey">Add your license key here.</param>
/// <param name="myCamera">Add your own camera</param>
/// <param name="myStage">Add your stage object here </param>
/// <param name="enablePhotoUI">Enables or disables the photo UI</param>
/// <param name="destopRender">Enables or diables the desktop render</param>
/// <param name="showQR">Enables or disables the QR of index.mobile.html when rendering the 3D stage in destop</param>
/// <param name="readWrite">if false resets the data saved on HTML | Defaults to true</param>
/// <param name="hideResetBUtton">hides or shows the reset button in render</param>
/// <returns></returns>
    public void ReadString(bool readWrite, string sdkURL, string LicenseKey, string myCamera, string myStage, bool enablePhotoUI, bool destopRender, bool showQR, bool hideResetBUtton)
    {
        // An editor-time rewrite of the WebGL template that replaces whole lines that contain
        // known keys, so any other text on such a line is lost. The first step reads CustomData
        // for later steps.
        ReadCustomFile();
            int i = 0;
            // The template path sits under Application.dataPath; File.ReadAllLines throws if the
            // file is missing.
            string filePath = Application.dataPath + "/WEBGLTemplates/Lanrara/index.html";//fetch the path of index.html file
            var linesSpilted = File.ReadAllLines(filePath);// Read all lines in a file and store them in string array
            // With sdkURL "s" and key "k" this builds the line <script src = "s?license-key=k".
            string myValue = "<script src = \"" + sdkURL + "?license-key=" + LicenseKey + "\"" ;
            // ReadLoadingData edits the same array and writes the file first, so the loop below
            // sees and keeps those edits.
            ReadLoadingData(readWrite,linesSpilted,filePath);
            // lineElement holds the line as read, while assignments go to the current index, so a
            // line is tested only against its original text.
            foreach (var lineElement in linesSpilted)
            {
               
                if (lineElement.Contains("webar-mode="))
                {
                    if (readWrite)
                    {
                        // webar-mode is written only when readWrite is true; a reset leaves the
                        // line as it is.
                        linesSpilted[i] = "webar-mode=\"surface-tracking\"";
                    }
                }
                // From here on only the first matching key in the chain is replaced. The reset
                // text keeps the "lanrara-webar-sdk" token so a later pass can find the line
                // again.
                if (lineElement.Contains("lanrara-webar-sdk"))
                {
                    if (readWrite)
                    {
                        linesSpilted[i] = myValue;
                    }
                    else
                    {
                        linesSpilted[i] = "<script src = lanrara-webar-sdk.....";
                    }
                }
                else if (lineElement.Contains("cameraObjectName") && i < 130)
                {
                    if (readWrite)
                    {
                        linesSpilted[i] = "const cameraObjectName = \"" + myCamera + "\";";  //set these cameraObjectName
                    }
                    else
                    {
                        //resetting
                        linesSpilted[i] = "const cameraObjectName = \"\";";  //set these cameraObjectName
                    }
                }
                else if (lineElement.Contains("stageObjectName") && i < 150)
                {
                    if (readWrite)
                    {
                        linesSpilted[i] = "const stageObjectName = \"" + myStage + "\";";  //set these stageObjectName
                    }
                    else
                    {
                        linesSpilted[i] = "const stageObjectName = \"\";";  //set these stageObjectName
                    }
                }
                else if (lineElement.Contains("static-camera = "))
                {
                    if (readWrite)
                    {
                        if (isStaticCamera)
                        {
                            linesSpilted[i] = "static-camera = \"true\"";
                        }
                        else
                        {
                            linesSpilted[i] = "static-camera = \"false\"";
                        }

                    }
                    else
                    {
                        linesSpilted[i] = "static-camera = \"true\"";
                    }

                }
                else if (lineElement.Contains("enable-photo-ui"))
                {
                    if (enablePhotoUI)
                    {
                        linesSpilted[i] = "enable-photo-ui=\"true\"";
                    }
                    else
                    {
                        linesSpilted[i] = "enable-photo-ui=\"false\"";
                    }
                }
                else if (lineElement.Contains("render-scene-on-desktop"))
                {
                    if (destopRender)
                    {
                        linesSpilted[i] = "render-scene-on-desktop=\"true\"";
                    }
                    else
                    {
                        linesSpilted[i] = "render-scene-on-desktop=\"false\"";
                    }
                }
                else if (lineElement.Contains("show-qr-card-on-desktop"))
                {
                    if (showQR)
                    {
                        linesSpilted[i] = "show-qr-card-on-desktop=\"true\"";
                    }
                    else
                    {
                        linesSpilted[i] = "show-qr-card-on-desktop=\"false\"";
                    }
                }
                else if (lineElement.Contains("hide-reset-button"))
                {
                    if (hideResetBUtton)
                    {

                        linesSpilted[i] = "hide-reset-button=\"true\"";
                    }
                    else
                    {

                        linesSpilted[i] = "hide-reset-button=\"false\"";
                    }
                }
                // The whole array is written back after every line, so the final write carries all
                // edits.
                File.WriteAllLines(filePath, linesSpilted);
                i++;
            }
    }


    /// <summary>
    /// Fetches the marker data
    /// </summary>
    /// <param name="domainName"> Enter the Domain Name  example: example.com</param>
    /// <param name="licenseKey"> Enter the license Key </param>
    public void FetchMarkerData(string domainName,string licenseKey)
    {
        // Forwards to Request; the marker download runs in coroutines on this component.
        Request(domainName, licenseKey);
    }
       /// <summary>
       /// Fetches the Marker data from the domain (uses Unity Networking Library)
       /// </summary>
       /// <param name="domainName">Domain where the marker is targeted</param>
       /// <param name="licenseKey">License Key of the SDK</param>
       public void Request(string domainName,string licenseKey)
       {

           // The try only covers building the request and starting the coroutine; errors during
           // the transfer are reported by onResponse instead.
           try
           {
               /// Request using POST method 
               string url = "https://gateway.webar.example/refresh";
               UnityWebRequest req = UnityWebRequest.Post(url, string.Empty);
               // The POST has an empty body, the license key as Authorization, the domain as
               // Origin and a fixed version header.
               req.SetRequestHeader("Authorization", licenseKey);
               req.SetRequestHeader("Origin", domainName);
               req.SetRequestHeader("x-lanrara-version", "v1");
               StartCoroutine(onResponse(req));
           }
           catch (Exception e)
           {
               Debug.Log("ERROR : " + e.Message);
           }
       }

       /// <summary>
       /// Downloads the marker images in the targeted domain name 
       /// </summary>
       /// <param name="req">Request sent with domainName</param>
       /// <returns></returns>
       IEnumerator onResponse(UnityWebRequest req)
       {
        // Waits for the response without blocking the frame; protocol and connection errors only
        // log and download nothing.
        yield return req.SendWebRequest();
          if (req.result == UnityWebRequest.Result.ProtocolError || req.result == UnityWebRequest.Result.ConnectionError)
          {
               Debug.LogError("Error to fetch the marker data: "+req.result.ToString()+ "\nplease check internet connection or License key or Domain name");
           }
           else
           {
               string responseText = req.downloadHandler.text;
               DWMarker.Root root = JsonUtility.FromJson<DWMarker.Root>(responseText);
               MarkerMetadata markerMetadata = new MarkerMetadata();
            // markMeta is the same List object as _metadata, so Clear below empties _metadata
            // before the new names are added.
            markerMetadata.markMeta = _metadata;
            
            //Reset the metadata
            markerMetadata.markMeta.Clear();
            foreach (string markerImages in root.response.markers)
            {
               // The file name is the text after the last '/', for example ".../markers/m1" gives
               // "m1". Each image downloads in its own coroutine.
               string lastPart = markerImages.Split('/')[markerImages.Split('/').Length - 1];
               StartCoroutine(Downloader(markerImages,lastPart));
               AddMarkMetaData(lastPart);
            }
        }
          // The refresh request is disposed once its body has been read; each download uses its
          // own request.
          req.Dispose();
       }


    /// <summary>
    /// Downloads the Marker images and saves it on the folder MarkerData
    /// <para> This folder is local to the Unity Project</para>
    /// </summary>
    /// <param name="url">URL of the Marker images</param>
    /// <param name="lastPart">Last part of the URL of Marker Image</param>
    /// <returns></returns>
    IEnumerator Downloader(string url,string lastPart)
    {
        // ".png" is always appended, so a name "m1.jpg" is saved as "m1.jpg.png". The folder must
        // exist or WriteAllBytes throws.
        string filePath = "Assets/webarSDK/Editor/MarkerData/"+lastPart+".png";
            //Path to save the downloaded texture
        UnityWebRequest www = new UnityWebRequest(url);
        www.downloadHandler = new DownloadHandlerBuffer();
        yield return www.SendWebRequest();
        // Only a successful result writes the file; any other result logs the error and leaves the
        // folder unchanged.
        if (www.result == UnityWebRequest.Result.Success) { 
            Debug.Log(www.downloadHandler.text);
            var results = www.downloadHandler.data;
            File.WriteAllBytes(filePath, results);

        }else{
            Debug.Log(www.error);
        }
        www.Dispose();
    }

    ///<summary>This will Read the Data for LoadingScreen from Json and Set loading-progress-type & show-guide-animation-url</summary>
    /// <param name="readWrite">if false resets the data saved on HTML | Defaults to true</param>
    /// <param name="lines">Lines readed from the file</param>
    /// <param name="path">File path of the index.html</param>
    public void ReadLoadingData(bool readWrite,string[] lines,string path)
    {
        //Read the Tracking URL and video URL

        TextAsset trackingURL = Resources.Load("Data/LoadingData",typeof(TextAsset)) as TextAsset;
        // Reloads LoadingData from Resources into loadingData; a missing asset throws here.
        string trackingJsonString = trackingURL.text;
        //Read the json data from the file 
        loadingData = JsonUtility.FromJson<LoadingData>(trackingJsonString);
        /*Load the Loading data from json*/
        string jsonDataPath = _loadingTemplateDataPath + selectedTemplpate + ".json";
        // If the chosen template JSON does not exist, the lines stay as they are and nothing is
        // written.
        if (File.Exists(jsonDataPath))
            {
                string jsonString = File.ReadAllText(jsonDataPath);
                loadingScreenData = JsonUtility.FromJson<LoadingScreenData>(jsonString);
                int i = 0;
                foreach (var line in lines)
                {
                    // The guide animation URL and logo lines are only replaced below index 27, so
                    // later lines with the same keys stay as they are.
                    if (line.Contains("show-guide-animation-url=") && i < 27)
                    {
                        lines[i] = "show-guide-animation-url=\"" + animURL + "\"";
                    }
                    // These checks are separate ifs, so when a line matches several keys the last
                    // one wins: a desktop-logo-src= line below index 27 also matches logo-src=,
                    // and the desktop block later overwrites it.
                    if (line.Contains("logo-src=") && i < 27)
                    {
                        lines[i] = "logo-src=\"" + loadingScreenData.logo_src + "\"";
                    }
                    if (line.Contains("logo-width=") && i < 27)
                    {
                        lines[i] = "logo-width=\"" + loadingScreenData.logo_width + "\"";
                    }
                    if (line.Contains("logo-height=") && i < 27)
                    {
                        lines[i] = "logo-height=\"" + loadingScreenData.logo_height + "\"";
                    }
                    if (line.Contains("loading-progress-type="))
                    {
                        lines[i] = "loading-progress-type=\"" + loadingScreenData.loading_progress_type + "\"";
                    }
                    if (line.Contains("ios-camera-permission="))
                    {
                        if (loadingScreenData.ios_camera_permission)
                        {
                            lines[i] = "ios-camera-permission=\"true\"";
                        }
                        else
                        {
                            lines[i] = "ios-camera-permission=\"false\"";
                        }
                    }
                    if (line.Contains("auto-scan-instruction-idle-on-desktop="))
                    {
                        lines[i] = "auto-scan-instruction-idle-on-desktop=\"" + loadingScreenData.auto_scan_instruction_idle_on_desktop + "\"";
                    }
                    if (line.Contains("show-guide-view="))
                    {
                        if (loadingScreenData.showGuideView)
                        {
                            // The show-guide-view line also closes the script tag, so the line
                            // must stay the last attribute of that tag in the template.
                            lines[i] = "show-guide-view=\"true\"></script>";
                        }
                        else
                        {
                            lines[i] = "show-guide-view=\"false\"></script>";
                        }
                    }
                    if (line.Contains("progress-dot-ring-scale="))
                    {
                        lines[i] = "progress-dot-ring-scale=\"" + loadingScreenData.progress_dot_ring_scale + "\"";
                    }
                    if (line.Contains("progress-dot-ring-color="))
                    {
                        lines[i] = "progress-dot-ring-color=\"" + loadingScreenData.progress_dot_ring_color + "\"";
                    }
                    if (line.Contains("progress-ring-scale="))
                    {
                        lines[i] = "progress-ring-scale=\"" + loadingScreenData.progress_ring_scale + "\"";
                    }
                    if (line.Contains("progress-ring-color="))
                    {
                        lines[i] = "progress-ring-color=\"" + loadingScreenData.progress_ring_color + "\"";
                    }
                    if (line.Contains("progress-ring-line-width="))
                    {
                        lines[i] = "progress-ring-line-width=\"" + loadingScreenData.progress_ring_line_width + "\"";
                    }
                    if (line.Contains("alert-border-color="))
                    {
                        lines[i] = "alert-border-color=\"" + loadingScreenData.alert_border_color + "\"";
                    }
                    if (line.Contains("alert-border-width="))
                    {
                        lines[i] = "alert-border-width=\"" + loadingScreenData.alert_border_width + "\"";
                    }
                    if (line.Contains("alert-border-radius="))
                    {
                        lines[i] = "alert-border-radius=\"" + loadingScreenData.alert_border_radius + "\"";
                    }
                    if (line.Contains("alert-background-color="))
                    {
                        lines[i] = "alert-background-color=\"" + loadingScreenData.alert_background_color + "\"";
                    }
                    if (line.Contains("alert-message-text-color="))
                    {
                        lines[i] = "alert-message-text-color=\"" + loadingScreenData.alert_message_text_color + "\"";
                    }
                    if (line.Contains("alert-button-color="))
                    {
                        lines[i] = "alert-button-color=\"" + loadingScreenData.alert_button_color + "\"";
                    }
                    if (line.Contains("alert-button-text-color="))
                    {
                        lines[i] = "alert-button-text-color=\"" + loadingScreenData.alert_button_text_color + "\"";
                    }
                    if (line.Contains("alert-button-height="))
                    {
                        lines[i] = "alert-button-height=\"" + loadingScreenData.alert_button_height + "\"";
                    }
                    if (line.Contains("alert-button-border-radius="))
                    {
                        lines[i] = "alert-button-border-radius=\"" + loadingScreenData.alert_button_border_radius + "\"";
                    }
                    if (line.Contains("alert-camera-permission-text="))
                    {
                        lines[i] = "alert-camera-permission-text=\"" + loadingScreenData.alert_camera_permission_text + "\"";
                    }
                    if (line.Contains("alert-camera-permission-button-text="))
                    {
                        lines[i] = "alert-camera-permission-button-text=\"" + loadingScreenData.alert_camera_permission_button_text + "\"";
                    }
                    if (line.Contains("alert-motion-permission-text="))
                    {
                        lines[i] = "alert-motion-permission-text=\"" + loadingScreenData.alert_motion_permission_text + "\"";
                    }
                    if (line.Contains("alert-motion-permission-button-text="))
                    {
                        lines[i] = "alert-motion-permission-button-text=\"" + loadingScreenData.alert_motion_permission_button_text + "\"";
                    }
                    if (line.Contains("ui-background-color="))
                    {
                        lines[i] = "ui-background-color=\"" + loadingScreenData.ui_background_color + "\"";
                    }
                    if (line.Contains("ui-portrait-text="))
                    {
                        lines[i] = "ui-portrait-text=\"" + loadingScreenData.ui_portrait_text + "\"";
                    }
                    if (line.Contains("ui-text-color="))
                    {
                        lines[i] = "ui-text-color=\"" + loadingScreenData.ui_text_color + "\"";
                    }
                    if (line.Contains("desktop-logo-src="))
                    {
                        lines[i] = "desktop-logo-src=\"" + loadingScreenData.desktop_logo_src + "\"";
                    }
                    if (line.Contains("desktop-logo-width="))
                    {
                        lines[i] = "desktop-logo-width=\"" + loadingScreenData.desktop_logo_width + "\"";
                    }
                    if (line.Contains("desktop-logo-height="))
                    {
                        lines[i] = "desktop-logo-height=\"" + loadingScreenData.desktop_logo_height + "\"";
                    }
                    if (line.Contains("issue-img-src="))
                    {
                        lines[i] = "issue-img-src=\"" + loadingScreenData.issue_img_src + "\"";
                    }
                    if (line.Contains("issue-img-width="))
                    {
                        lines[i] = "issue-img-width=\"" + loadingScreenData.issue_img_width + "\"";
                    }
                    if (line.Contains("issue-img-height="))
                    {
                        lines[i] = "issue-img-height=\"" + loadingScreenData.issue_img_height + "\"";
                    }
                    if (line.Contains("auto-scan-instruction="))
                    {
                        lines[i] = "auto-scan-instruction=\"" + loadingScreenData.auto_scan_instruction + "\"";
                    }
                    if (line.Contains("auto-scan-instruction-detect="))
                    {
                        lines[i] = "auto-scan-instruction-detect=\"" + loadingScreenData.auto_scan_instruction_detect + "\"";
                    }
                    if (line.Contains("auto-scan-instruction-idle="))
                    {
                        lines[i] = "auto-scan-instruction-idle=\"" + loadingScreenData.auto_scan_instruction_idle + "\"";
                    }
                    if (line.Contains("auto-scan-instruction-text-style="))
                    {
                        lines[i] = "auto-scan-instruction-text-style=\"color: " + loadingScreenData.auto_scan_instruction_text_color + ";\"";
                    }
                    if (line.Contains("auto-scan-style="))
                    {
                        // Nine template fields are joined into one inline style; the translate
                        // value is appended directly, for example "(1px, 2px)" gives
                        // "translate(1px, 2px)".
                        lines[i] = "auto-scan-style=\"Display: " + loadingScreenData.auto_scan_style_display + "; position: " + loadingScreenData.auto_scan_style_position + "; top: " + loadingScreenData.auto_scan_style_top + "; left: " + loadingScreenData.auto_scan_style_left + "; transform: translate" + loadingScreenData.auto_scan_style_transform_translate + "; z-index: " + loadingScreenData.auto_scan_style_z_index + "; width: " + loadingScreenData.auto_scan_style_width + "; height: " + loadingScreenData.auto_scan_style_height + "; text-alogn: " + loadingScreenData.auto_scan_text_align + "; \"";
                    }
                    if (line.Contains("auto-scan-style-display="))
                    {
                        lines[i] = "auto-scan-style-display=\"" + loadingScreenData.auto_scan_style_display + "\"";
                    }
                    if (line.Contains("scan-btn-display="))
                    {
                        lines[i] = "scan-btn-display=\"" + loadingScreenData.scan_button_display + "\"";
                    }
                    if (line.Contains("scan-btn-height="))
                    {
                        lines[i] = "scan-btn-height=\"" + loadingScreenData.scan_btn_height + "\"";
                    }
                    if (line.Contains("scan-btn-width="))
                    {
                        lines[i] = "scan-btn-width=\"" + loadingScreenData.scan_btn_width + "\"";
                    }
                    if (line.Contains("scan-btn-img-height="))
                    {
                        lines[i] = "scan-btn-img-height=\"" + loadingScreenData.scan_btn_img_height + "\"";
                    }
                    if (line.Contains("scan-btn-img-width="))
                    {
                        lines[i] = "scan-btn-img-width=\"" + loadingScreenData.scan_btn_img_width + "\"";
                    }
                    if (line.Contains("scan-btn-img-src="))
                    {
                        lines[i] = "scan-btn-img-src=\"" + loadingScreenData.scan_btn_img_src + "\"";
                    }
                    if (line.Contains("scan-btn-img-transform="))
                    {
                        lines[i] = "scan-btn-img-transform=\"translate" + loadingScreenData.scan_btn_img_transform_trsnslate + "\"";
                    }
                    if (line.Contains("scan-btn-img-x-coordinate="))
                    {
                        lines[i] = "scan-btn-img-x-coordinate=\"" + loadingScreenData.scan_btn_img_x_coordinate + "\"";
                    }
                    if (line.Contains("scan-btn-img-y-coordinate="))
                    {
                        lines[i] = "scan-btn-img-y-coordinate=\"" + loadingScreenData.scan_btn_img_y_coordinate + "\"";
                    }
                    if (line.Contains("scan-btn-instruction="))
                    {
                        lines[i] = "scan-btn-instruction=\"" + loadingScreenData.scan_btn_instruction + "\"";
                    }
                    if (line.Contains("scan-btn-instruction-style="))
                    {
                        lines[i] = "scan-btn-instruction-style=\"color: " + loadingScreenData.scan_btn_instruction_color + ";\"";
                    }
                    if (line.Contains("scan-btn-progress-bar-color="))
                    {
                        lines[i] = "scan-btn-progress-bar-color=\"" + loadingScreenData.scan_btn_progress_bar_color + "\"";
                    }
                    if (line.Contains("scan-btn-progress-bar-cx-coordinate="))
                    {
                        lines[i] = "scan-btn-progress-bar-cx-coordinate=\"" + loadingScreenData.scan_btn_progress_bar_cx_coordinate + "\"";
                    }
                    if (line.Contains("scan-btn-progress-bar-cy-coordinate="))
                    {
                        lines[i] = "scan-btn-progress-bar-cy-coordinate=\"" + loadingScreenData.scan_btn_progress_bar_cy_coordinate + "\"";
                    }
                    if (line.Contains("scan-btn-progress-bar-radius="))
                    {
                        lines[i] = "scan-btn-progress-bar-radius=\"" + loadingScreenData.scan_btn_progress_bar_radius + "\"";
                    }
                    if (line.Contains("scan-btn-progress-bar-transform="))
                    {
                        // The three rotate fields are joined with spaces inside rotate(...), for
                        // example 1, 2 and 3 give rotate(1 2 3).
                        lines[i] = "scan-btn-progress-bar-transform=\"rotate(" + loadingScreenData.scan_btn_progress_bar_rotate_x + " " + loadingScreenData.scan_btn_progress_bar_rotate_y + " " + loadingScreenData.scan_btn_progress_bar_rotate_z + ")\"";
                    }
                    if (line.Contains("scan-btn-progress-circle-cx-coordinate="))
                    {
                        lines[i] = "scan-btn-progress-circle-cx-coordinate=\"" + loadingScreenData.scan_btn_progress_circle_cx_coordinate + "\"";
                    }
                    if (line.Contains("scan-btn-progress-circle-cy-coordinate="))
                    {
                        lines[i] = "scan-btn-progress-circle-cy-coordinate=\"" + loadingScreenData.scan_btn_progress_circle_cy_coordinate + "\"";
                    }
                    if (line.Contains("scan-btn-progress-circle-radius="))
                    {
                        lines[i] = "scan-btn-progress-circle-radius=\"" + loadingScreenData.scan_btn_progress_circle_radius + "\"";
                    }
                    if (line.Contains("scan-btn-progress-circle-style="))
                    {
                        lines[i] = "scan-btn-progress-circle-style=\"fill: " + loadingScreenData.scan_btn_progress_circle_style_fill + "; stroke: " + loadingScreenData.scan_btn_progress_circle_style_stroke + "; stroke-width: " + loadingScreenData.scan_btn_progress_circle_style_stroke_width + ";\"";
                    }

                    // As in ReadString, the file is rewritten after each line and the last write
                    // holds every edit.
                    File.WriteAllLines(path, lines);
                    i++;
                }
            }


    }

    /**<summary>Undo the changes done on index.html for Surface tracking.</summary>*/
    public void UndoMarker()
    {
        // Every line is reset unconditionally to the values in DefaultLoadingScreen.json or to
        // fixed placeholders. If that JSON is missing, File.ReadAllText throws before anything is
        // written.
        int i = 0;
        string filePath = Application.dataPath + "/WEBGLTemplates/Lanrara/index.html";//fetch the path of index.html file
        var linesSpilted = File.ReadAllLines(filePath);// Read all lines in a file and store them in string array
        string defaultLoadingJsonString = File.ReadAllText(_loadingTemplateDataPath + "DefaultLoadingScreen.json");
        defaultLoadingData = JsonUtility.FromJson<LoadingScreenData>(defaultLoadingJsonString);
        foreach (var lineElement in linesSpilted)
        {
            // As in ReadLoadingData, the guide animation and logo lines are only reset below index
            // 27, and a later matching block overwrites an earlier one.
            if (lineElement.Contains("show-guide-animation-url=") && i < 27)
            {
                linesSpilted[i] = "show-guide-animation-url=\"\"";
            }
            if (lineElement.Contains("logo-src=") && i < 27)
            {
                linesSpilted[i] = "logo-src=\"" + defaultLoadingData.logo_src + "\"";
            }
            if (lineElement.Contains("logo-width=") && i < 27)
            {
                linesSpilted[i] = "logo-width=\"" + defaultLoadingData.logo_width + "\"";
            }
            if (lineElement.Contains("logo-height=") && i < 27)
            {
                linesSpilted[i] = "logo-height=\"" + defaultLoadingData.logo_height + "\"";
            }
            if (lineElement.Contains("loading-progress-type="))
            {
                linesSpilted[i] = "loading-progress-type=\"" + defaultLoadingData.loading_progress_type + "\"";
            }
            if (lineElement.Contains("show-guide-view="))
            {
                linesSpilted[i] = "show-guide-view=\"true\"></script>";
            }
            if (lineElement.Contains("progress-dot-ring-scale="))
            {
                linesSpilted[i] = "progress-dot-ring-scale=\"" + defaultLoadingData.progress_dot_ring_scale + "\"";
            }
            if (lineElement.Contains("progress-dot-ring-color="))
            {
                linesSpilted[i] = "progress-dot-ring-color=\"" + defaultLoadingData.progress_dot_ring_color + "\"";
            }
            if (lineElement.Contains("progress-ring-scale="))
            {
                linesSpilted[i] = "progress-ring-scale=\"" + defaultLoadingData.progress_ring_scale + "\"";
            }
            if (lineElement.Contains("progress-ring-color="))
            {
                linesSpilted[i] = "progress-ring-color=\"" + defaultLoadingData.progress_ring_color + "\"";
            }
            if (lineElement.Contains("progress-ring-line-width="))
            {
                linesSpilted[i] = "progress-ring-line-width=\"" + defaultLoadingData.progress_ring_line_width + "\"";
            }
            if (lineElement.Contains("alert-border-color="))
            {
                linesSpilted[i] = "alert-border-color=\"" + defaultLoadingData.alert_border_color + "\"";
            }
            if (lineElement.Contains("alert-border-width="))
            {
                linesSpilted[i] = "alert-border-width=\"" + defaultLoadingData.alert_border_width + "\"";
            }
            if (lineElement.Contains("alert-border-radius="))
            {
                linesSpilted[i] = "alert-border-radius=\"" + defaultLoadingData.alert_border_radius + "\"";
            }
            if (lineElement.Contains("alert-background-color="))
            {
                linesSpilted[i] = "alert-background-color=\"" + defaultLoadingData.alert_background_color + "\"";
            }
            if (lineElement.Contains("alert-message-text-color="))
            {
                linesSpilted[i] = "alert-message-text-color=\"" + defaultLoadingData.alert_message_text_color + "\"";
            }
            if (lineElement.Contains("alert-button-color="))
            {
                linesSpilted[i] = "alert-button-color=\"" + defaultLoadingData.alert_button_color + "\"";
            }
            if (lineElement.Contains("alert-button-text-color="))
            {
                linesSpilted[i] = "alert-button-text-color=\"" + defaultLoadingData.alert_button_text_color + "\"";
            }
            if (lineElement.Contains("alert-button-height="))
            {
                linesSpilted[i] = "alert-button-height=\"" + defaultLoadingData.alert_button_height + "\"";
            }
            if (lineElement.Contains("alert-button-border-radius="))
            {
                linesSpilted[i] = "alert-button-border-radius=\"" + defaultLoadingData.alert_button_border_radius + "\"";
            }
            if (lineElement.Contains("alert-camera-permission-text="))
            {
                linesSpilted[i] = "alert-camera-permission-text=\"" + defaultLoadingData.alert_camera_permission_text + "\"";
            }
            if (lineElement.Contains("alert-camera-permission-button-text="))
            {
                linesSpilted[i] = "alert-camera-permission-button-text=\"" + defaultLoadingData.alert_camera_permission_button_text + "\"";
            }
            if (lineElement.Contains("alert-motion-permission-text="))
            {
                linesSpilted[i] = "alert-motion-permission-text=\"" + defaultLoadingData.alert_motion_permission_text + "\"";
            }
            if (lineElement.Contains("alert-motion-permission-button-text="))
            {
                linesSpilted[i] = "alert-motion-permission-button-text=\"" + defaultLoadingData.alert_motion_permission_button_text + "\"";
            }
            if (lineElement.Contains("ui-background-color="))
            {
                linesSpilted[i] = "ui-background-color=\"" + defaultLoadingData.ui_background_color + "\"";
            }
            if (lineElement.Contains("ui-portrait-text="))
            {
                linesSpilted[i] = "ui-portrait-text=\"" + defaultLoadingData.ui_portrait_text + "\"";
            }
            if (lineElement.Contains("ui-text-color="))
            {
                linesSpilted[i] = "ui-text-color=\"" + defaultLoadingData.ui_text_color + "\"";
            }
            if (lineElement.Contains("desktop-logo-src="))
            {
                linesSpilted[i] = "desktop-logo-src=\"" + defaultLoadingData.desktop_logo_src + "\"";
            }
            if (lineElement.Contains("desktop-logo-width="))
            {
                linesSpilted[i] = "desktop-logo-width=\"" + defaultLoadingData.desktop_logo_width + "\"";
            }
            if (lineElement.Contains("desktop-logo-height="))
            {
                linesSpilted[i] = "desktop-logo-height=\"" + defaultLoadingData.desktop_logo_height + "\"";
            }
            if (lineElement.Contains("issue-img-src="))
            {
                linesSpilted[i] = "issue-img-src=\"" + defaultLoadingData.issue_img_src + "\"";
            }
            if (lineElement.Contains("issue-img-width="))
            {
                linesSpilted[i] = "issue-img-width=\"" + defaultLoadingData.issue_img_width + "\"";
            }
            if (lineElement.Contains("issue-img-height="))
            {
                linesSpilted[i] = "issue-img-height=\"" + defaultLoadingData.issue_img_height + "\"";
            }
            // The SDK script line is reset when it holds either token, and the placeholder keeps
            // "lanrara-webar-sdk" so later passes find it.
            if (lineElement.Contains("lanrara-webar-sdk") || lineElement.Contains("https://192.168."))
            {
                linesSpilted[i] = "<script src = lanrara-webar-sdk.....";
            }
            // Both object-name lines are reset only below index 130.
            if (lineElement.Contains("cameraObjectName") && i < 130)
            {
                linesSpilted[i] = "const cameraObjectName = \"\";";  //set these cameraObjectName
            }
            if (lineElement.Contains("stageObjectName") && i < 130)
            {
                linesSpilted[i] = "const stageObjectName = \"\";";  //set these stageObjectName
            }
            if (lineElement.Contains("auto-marker-detection"))
            {
                linesSpilted[i] = "auto-marker-detection =\"true\"";
            }
            if (lineElement.Contains("static-camera = "))
            {
                linesSpilted[i] = "static-camera = \"true\"";
            }
            if (lineElement.Contains("auto-scan-instruction="))
            {
                linesSpilted[i] = "auto-scan-instruction=\"" + defaultLoadingData.auto_scan_instruction + "\"";
            }
            if (lineElement.Contains("auto-scan-instruction-detect="))
            {
                linesSpilted[i] = "auto-scan-instruction-detect=\"" + defaultLoadingData.auto_scan_instruction_detect + "\"";
            }
            if (lineElement.Contains("auto-scan-instruction-idle="))
            {
                linesSpilted[i] = "auto-scan-instruction-idle=\"" + defaultLoadingData.auto_scan_instruction_idle + "\"";
            }
            if (lineElement.Contains("auto-scan-instruction-text-style="))
            {
                linesSpilted[i] = "auto-scan-instruction-text-style=\"color: " + defaultLoadingData.auto_scan_instruction_text_color + ";\"";
            }
            if (lineElement.Contains("auto-scan-style="))
            {
                linesSpilted[i] = "auto-scan-style=\"Display: " + defaultLoadingData.auto_scan_style_display + "; position: " + defaultLoadingData.auto_scan_style_position + "; top: " + defaultLoadingData.auto_scan_style_top + "; left: " + defaultLoadingData.auto_scan_style_left + "; transform: translate" + defaultLoadingData.auto_scan_style_transform_translate + "; z-index: " + defaultLoadingData.auto_scan_style_z_index + "; width: " + defaultLoadingData.auto_scan_style_width + "; height: " + defaultLoadingData.auto_scan_style_height + "; text-alogn: " + defaultLoadingData.auto_scan_text_align + "; \"";
            }
            if (lineElement.Contains("auto-scan-style-display="))
            {
                linesSpilted[i] = "auto-scan-style-display=\"" + defaultLoadingData.auto_scan_style_display + "\"";
            }
            if (lineElement.Contains("scan-btn-display="))
            {
                linesSpilted[i] = "scan-btn-display=\"" + defaultLoadingData.scan_button_display + "\"";
            }
            if (lineElement.Contains("scan-btn-height="))
            {
                linesSpilted[i] = "scan-btn-height=\"" + defaultLoadingData.scan_btn_height + "\"";
            }
            if (lineElement.Contains("scan-btn-width="))
            {
                linesSpilted[i] = "scan-btn-width=\"" + defaultLoadingData.scan_btn_width + "\"";
            }
            if (lineElement.Contains("scan-btn-img-height="))
            {
                linesSpilted[i] = "scan-btn-img-height=\"" + defaultLoadingData.scan_btn_img_height + "\"";
            }
            if (lineElement.Contains("scan-btn-img-width="))
            {
                linesSpilted[i] = "scan-btn-img-width=\"" + defaultLoadingData.scan_btn_img_width + "\"";
            }
            if (lineElement.Contains("scan-btn-img-src="))
            {
                linesSpilted[i] = "scan-btn-img-src=\"" + defaultLoadingData.scan_btn_img_src + "\"";
            }
            if (lineElement.Contains("scan-btn-img-transform="))
            {
                linesSpilted[i] = "scan-btn-img-transform=\"translate" + defaultLoadingData.scan_btn_img_transform_trsnslate + "\"";
            }
            if (lineElement.Contains("scan-btn-img-x-coordinate="))
            {
                linesSpilted[i] = "scan-btn-img-x-coordinate=\"" + defaultLoadingData.scan_btn_img_x_coordinate + "\"";
            }
            if (lineElement.Contains("scan-btn-img-y-coordinate="))
            {
                linesSpilted[i] = "scan-btn-img-y-coordinate=\"" + defaultLoadingData.scan_btn_img_y_coordinate + "\"";
            }
            if (lineElement.Contains("scan-btn-instruction="))
            {
                linesSpilted[i] = "scan-btn-instruction=\"" + defaultLoadingData.scan_btn_instruction + "\"";
            }
            if (lineElement.Contains("scan-btn-instruction-style="))
            {
                linesSpilted[i] = "scan-btn-instruction-style=\"color: " + defaultLoadingData.scan_btn_instruction_color + ";\"";
            }
            if (lineElement.Contains("scan-btn-progress-bar-color="))
            {
                linesSpilted[i] = "scan-btn-progress-bar-color=\"" + defaultLoadingData.scan_btn_progress_bar_color + "\"";
            }
            if (lineElement.Contains("scan-btn-progress-bar-cx-coordinate="))
            {
                linesSpilted[i] = "scan-btn-progress-bar-cx-coordinate=\"" + defaultLoadingData.scan_btn_progress_bar_cx_coordinate + "\"";
            }
            if (lineElement.Contains("scan-btn-progress-bar-cy-coordinate="))
            {
                linesSpilted[i] = "scan-btn-progress-bar-cy-coordinate=\"" + defaultLoadingData.scan_btn_progress_bar_cy_coordinate + "\"";
            }
            if (lineElement.Contains("scan-btn-progress-bar-radius="))
            {
                linesSpilted[i] = "scan-btn-progress-bar-radius=\"" + defaultLoadingData.scan_btn_progress_bar_radius + "\"";
            }
            if (lineElement.Contains("scan-btn-progress-bar-transform="))
            {
                linesSpilted[i] = "scan-btn-progress-bar-transform=\"rotate(" + defaultLoadingData.scan_btn_progress_bar_rotate_x + " " + defaultLoadingData.scan_btn_progress_bar_rotate_y + " " + defaultLoadingData.scan_btn_progress_bar_rotate_z + ")\"";
            }
            if (lineElement.Contains("scan-btn-progress-circle-cx-coordinate="))
            {
                linesSpilted[i] = "scan-btn-progress-circle-cx-coordinate=\"" + defaultLoadingData.scan_btn_progress_circle_cx_coordinate + "\"";
            }
            if (lineElement.Contains("scan-btn-progress-circle-cy-coordinate="))
            {
                linesSpilted[i] = "scan-btn-progress-circle-cy-coordinate=\"" + defaultLoadingData.scan_btn_progress_circle_cy_coordinate + "\"";
            }
            if (lineElement.Contains("scan-btn-progress-circle-radius="))
            {
                linesSpilted[i] = "scan-btn-progress-circle-radius=\"" + defaultLoadingData.scan_btn_progress_circle_radius + "\"";
            }
            if (lineElement.Contains("scan-btn-progress-circle-style="))
            {
                linesSpilted[i] = "scan-btn-progress-circle-style=\"fill: " + defaultLoadingData.scan_btn_progress_circle_style_fill + "; stroke: " + defaultLoadingData.scan_btn_progress_circle_style_stroke + "; stroke-width: " + defaultLoadingData.scan_btn_progress_circle_style_stroke_width + ";\"";
            }
            // These desktop and permission flags return to fixed values, with a space after the
            // equals sign unlike the lines written by ReadString and ReadMarkers.
            if (lineElement.Contains("ios-camera-permission="))
            {
                linesSpilted[i] = "ios-camera-permission= \"false\"";
            }
            if (lineElement.Contains("render-scene-on-desktop="))
            {
                linesSpilted[i] = "render-scene-on-desktop= \"false\"";
            }
            if (lineElement.Contains("show-qr-card-on-desktop="))
            {
                linesSpilted[i] = "show-qr-card-on-desktop= \"false\"";
            }
            if (lineElement.Contains("enable-tracking-on-desktop="))
            {
                linesSpilted[i] = "enable-tracking-on-desktop= \"false\"";
            }
            if (lineElement.Contains("enable-mirroring-on-desktop="))
            {
                linesSpilted[i] = "enable-mirroring-on-desktop= \"false\"";
            }
            if (lineElement.Contains("hide-reset-button="))
            {
                linesSpilted[i] = "hide-reset-button= \"false\"";
            }
            if (lineElement.Contains("auto-scan-instruction-idle-on-desktop="))
            {
                linesSpilted[i] = "auto-scan-instruction-idle-on-desktop=\"" + defaultLoadingData.auto_scan_instruction_idle_on_desktop + "\"";
            }
            // The file is rewritten after each line, so the last write holds every reset.
            File.WriteAllLines(filePath, linesSpilted);
            i++;
        }
    }

    /// <summary>
    /// <para>Saves the data to index.html</para>
    /// <param name="sdkURL">Add your own hostname for the SDK</param>
    /// <param name="licenseKey">Add your license key here.</param>
    /// <param name="myCamera">Add your own camera</param>
    /// <param name="enablePhotoUI">Enables or disables the photo UI</param>
    /// <param name="myStage">Add your stage object here </param>
    /// <param name="showQR">Enables or disables the QR of index.mobile.html when rendering the 3D stage in destop</param>
    /// <param name="enableTracking">Enables tracking on Desktop</param>
    /// <param name="enableMirroring">Enables Mirroring</param>
    /// <param name="hideResetButton">hides or shows the Reset button</param>
    /// <param name="readWrite">if false resets the data saved on HTML | Defaults to true</param>
    /// <returns></returns>
    public void ReadMarkers(bool readWrite,string sdkURL, string LicenseKey, string myCamera, bool enablePhotoUI, MarkerList myStage, bool enableTracking, bool enableMirroring,bool showQR, bool hideResetButton)
    {
        // The marker version of ReadString. With readWrite set, the IDs of myStage become the
        // stageObjectName value; with it unset, the placeholders are written and markerIDs is not
        // rebuilt.
        ReadCustomFile();
        if(readWrite)
        {
            markerIDs = "";
            for (int i = 0; i < myStage.markerElements.Count; i++)
            {
                Markers markSymbol = myStage.markerElements[i];
                // The separator goes before every ID but the first, so IDs 3, 7 and 9 give "3, 7,
                // 9" and an empty list gives "".
                if (i > 0) markerIDs += ", ";
                markerIDs += markSymbol.markerID;
            }
        }

        int j = 0;
        string filePath = Application.dataPath + "/WEBGLTemplates/Lanrara/index.html";
        var linesSpilted = File.ReadAllLines(filePath);// Read all lines in a file and store them in string array
        string myValue = "<script src = \"" + sdkURL + "?license-key=" + LicenseKey + "\"" ;
        // As in ReadString, the loading-screen edits go into the same array first and are kept by
        // the loop below.
        ReadLoadingData(readWrite,linesSpilted,filePath);
        foreach (var lineElement in linesSpilted)
        {
           if (lineElement.Contains("webar-mode="))
            {
                if (readWrite)
                {
                    // Switches the template to marker mode; a reset leaves the mode line as it is.
                    linesSpilted[j] = "webar-mode=\"marker-tracking\"";
                }
            }
            if (lineElement.Contains("lanrara-webar-sdk"))
            {
                if (readWrite)
                {
                    linesSpilted[j] = myValue;
                }
                else
                {
                    linesSpilted[j] = "<script src = lanrara-webar-sdk.....";
                }
            }
            // This check starts a new else-if chain, so a line matched here is not also tested for
            // the camera, stage or flag keys below.
            if (lineElement.Contains("auto-marker-detection"))
            {
                if (readWrite)
                {
                    if (automarkerdetect)
                    {
                        linesSpilted[j] = "auto-marker-detection =\"true\"";
                    }
                    else
                    {
                        linesSpilted[j] = "auto-marker-detection =\"false\"";
                    }
                }
                else
                {
                    linesSpilted[j] = "auto-marker-detection =\"true\"";
                }

            }
            else if (lineElement.Contains("cameraObjectName") && j < 130)
            {
                if (readWrite)
                {
                    linesSpilted[j] = "const cameraObjectName = \"" + myCamera + "\";";  //set these cameraObjectName
                }
                else
                {
                    linesSpilted[j] = "const cameraObjectName = \"\";";  //set these cameraObjectName
                }
            }

            else if (lineElement.Contains("stageObjectName") && j < 130)
            {
                if (readWrite)
                {
                    linesSpilted[j] = "const stageObjectName = \"" + markerIDs + "\";";  //set these stageObjectName
                }
                else
                {
                    linesSpilted[j] = "const stageObjectName = \"\";";  //set these stageObjectName
                }
            }
            else if (lineElement.Contains("static-camera = "))
            {
                if (readWrite)
                {
                    if (isStaticCamera)
                    {
                        linesSpilted[j] = "static-camera = \"true\"";
                    }
                    else
                    {
                        linesSpilted[j] = "static-camera = \"false\"";
                    }

                }
                else
                {
                    linesSpilted[j] = "static-camera = \"true\"";
                }

            }
            else if (lineElement.Contains("enable-photo-ui"))
            {
                if (enablePhotoUI)
                {
                    linesSpilted[j] = "enable-photo-ui=\"true\"";
                }
                else
                {
                    linesSpilted[j] = "enable-photo-ui=\"false\"";
                }
            }

            else if (lineElement.Contains("enable-tracking-on-desktop"))
            {
                if (enableTracking)
                {
                    linesSpilted[j] = "enable-tracking-on-desktop=\"true\"";
                }
                else
                {
                    linesSpilted[j] = "enable-tracking-on-desktop=\"false\"";
                }
            }
            else if (lineElement.Contains("enable-mirroring-on-desktop"))
            {
                if (enableMirroring)
                {
                    linesSpilted[j] = "enable-mirroring-on-desktop=\"true\"";
                }
                else
                {
                    linesSpilted[j] = "enable-mirroring-on-desktop=\"false\"";
                }
            }
            else if (lineElement.Contains("show-qr-card-on-desktop"))
            {
                if (showQR)
                {
                    linesSpilted[j] = "show-qr-card-on-desktop=\"true\"";
                }
                else
                {
                    linesSpilted[j] = "show-qr-card-on-desktop=\"false\"";
                }
            }
            else if (lineElement.Contains("hide-reset-button"))
            {
                if (hideResetButton)
                {

                    linesSpilted[j] = "hide-reset-button=\"true\"";
                }
                else
                {

                    linesSpilted[j] = "hide-reset-button=\"false\"";
                }
            }
            // The file is rewritten after each line, so the last write holds all edits.
            File.WriteAllLines(filePath, linesSpilted);
            j++;
        }
    }
}
