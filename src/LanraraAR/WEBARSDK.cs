/*
 * Component facade over LanraraManager and GestureController.instance. While enabled, it
 * subscribes to the manager's tracking, surface, placement and reset events and re-raises them as
 * inspector UnityEvents. On Start it pushes its gesture fields into the gesture singleton. Its
 * static methods forward calls directly to the manager or the gesture controller, so scripts can
 * use them without holding a reference to this component.
 */
using UnityEngine;
using UnityEngine.Events;

namespace LanraraAR
{
    public class WEBARSDK : MonoBehaviour
    {
        /// <summary>
        /// Marker and surface detection both raise OnTargetFound, and losing either one raises
        /// OnTargetLost.
        /// </summary>
        public UnityEvent OnTargetFound;
        public UnityEvent OnTargetLost;
        public UnityEvent OnTrackingStarted;
        public UnityEvent OnTrackingStopped;
        public UnityEvent OnARModelPlaced;
        public UnityEvent OnResetClick;

        /// <summary>
        /// These fields are read only once, in Start. Later inspector edits reach the gesture
        /// controller only through the static setters.
        /// </summary>
        [Header("Gesture control rotate and zoom")]
        public bool enableRotation = true;
        public float rotationFactor = 1f;
        public bool enableXRotation = true;
        public bool enableYRotation = false;
        public bool enableZoom = true;
        public float zoomFactor = 1.0f;
        public float zoomLimitMax = 2f;
        public float zoomLimitMin = 0.5f;

        /// <summary>
        /// Every handler added here is removed in OnDisable. A disabled or destroyed component
        /// therefore stops receiving events and stays out of the manager's static event lists.
        /// </summary>
        void OnEnable()
        {
            LanraraManager.TrackingFound += OnMarkerFound;
            LanraraManager.TrackingLost += OnMarkerLost;
            LanraraManager.SurfaceFound += OnSurfaceFound;
            LanraraManager.SurfaceLost += OnSurfaceLost;
            LanraraManager.TrackingStarted += OnTrackingStart;
            LanraraManager.TrackingStopped += OnTrackingStop;
            LanraraManager.ArModelPlaced += OnArModelPlaced;
            LanraraManager.ResetButtonClicked += OnResetClicked;
        }

        void OnDisable()
        {
            LanraraManager.TrackingFound -= OnMarkerFound;
            LanraraManager.TrackingLost -= OnMarkerLost;
            LanraraManager.SurfaceFound -= OnSurfaceFound;
            LanraraManager.SurfaceLost -= OnSurfaceLost;
            LanraraManager.TrackingStarted -= OnTrackingStart;
            LanraraManager.TrackingStopped -= OnTrackingStop;
            LanraraManager.ArModelPlaced -= OnArModelPlaced;
            LanraraManager.ResetButtonClicked -= OnResetClicked;
        }

        // Start is called before the first frame update
        void Start()
        {
            // GestureController.instance must already exist when Start runs, because each setter
            // writes straight into it.
            IsRotate(enableRotation);
            IsZoom(enableZoom);
            RotateSpeed(rotationFactor);
            X_Rotate(enableXRotation);
            Y_Rotate(enableYRotation);
            ZoomSpeed(zoomFactor);
            ZoomLimitMax(zoomLimitMax);
            ZoomLimitMin(zoomLimitMin);
        }

        /// <summary>
        /// The static setters change the shared gesture controller, so a call affects every
        /// WEBARSDK in the scene and overrides the values pushed from Start.
        /// </summary>
        public static void IsRotate(bool rotate)
        {
            GestureController.instance.IsRotate = rotate;
        }

        public static void IsZoom(bool zoom)
        {
            GestureController.instance.IsZoom = zoom;
        }

        public static void RotateSpeed(float rotateSpeed)
        {
            GestureController.instance.RotateSpeed = rotateSpeed;
        }

        public static void X_Rotate(bool x_rotate)
        {
            GestureController.instance.X_Rotate = x_rotate;
        }

        public static void Y_Rotate(bool y_rotate)
        {
            GestureController.instance.Y_Rotate = y_rotate;
        }

        public static void ZoomSpeed(float zoomSpeed)
        {
            GestureController.instance.ZoomSpeed = zoomSpeed;
        }

        public static void ZoomLimitMax(float zoomLimit)
        {
            GestureController.instance.ZoomLimitMax = zoomLimit;
        }
        public static void ZoomLimitMin(float zoomLimit)
        {
            GestureController.instance.ZoomLimitMin = zoomLimit;
        }

        /// <summary>
        /// The status getters return the manager's strings unchanged.
        /// </summary>
        public static string GetTrackingStatus()
        {
            return LanraraManager.SendTrackingStatus();
        }

        public static string GetDetectedMarkerID()
        {
            return LanraraManager.SendDetectedMarker();
        }

        public static string GetLostMarkerID()
        {
            return LanraraManager.SendLostMarker();
        }

        public static string GetTrackingQuality()
        {
            return LanraraManager.SendTrackingQuality();
        }

        public static string GetSelectedTracking()
        {
            return LanraraManager.SendSelectedTracking();
        }

        public static void InitSDK()
        {
            LanraraManager.InitialiseSDK();
        }

        public static void StartTracking()
        {
            LanraraManager.StartARTracking();
        }

        /// <summary>
        /// The bool overloads pass the flag through to the manager's matching overload.
        /// </summary>
        public static void StartTracking(bool check)
        {
            LanraraManager.StartARTracking(check);
        }

        public static void StopTracking()
        {
            LanraraManager.StopARTracking();
        }

        public static void StopTracking(bool check)
        {
            LanraraManager.StopARTracking(check);
        }

        public static void ResetTracking()
        {
            LanraraManager.ResetAR();
        }

        public static Transform GetTransform()
        {
            return LanraraManager.GetObjectTransform();
        }

        /// <summary>
        /// The marker ID is dropped here, so listeners get no argument; GetDetectedMarkerID or
        /// GetLostMarkerID can supply it.
        /// </summary>
        internal void OnMarkerFound(string markerID)
        {
            OnTargetFound?.Invoke();
        }

        internal void OnMarkerLost(string markerID)
        {
            OnTargetLost?.Invoke();
        }

        /// <summary>
        /// Surface events carry no ID and reuse the same inspector events as markers.
        /// </summary>
        internal void OnSurfaceFound()
        {
            OnTargetFound?.Invoke();
        }

        internal void OnSurfaceLost()
        {
            OnTargetLost?.Invoke();
        }

        internal void OnTrackingStart()
        {
            OnTrackingStarted?.Invoke();
        }

        internal void OnTrackingStop()
        {
            OnTrackingStopped?.Invoke();
        }

        internal void OnArModelPlaced()
        {
            OnARModelPlaced?.Invoke();
        }

        internal void OnResetClicked()
        {
            OnResetClick?.Invoke();
        }

        /// <summary>
        /// The scale and screenshot calls forward unchanged to the manager.
        /// </summary>
        public static void SetAutoScale(bool enable)
        {
            LanraraManager.SetAutoScale(enable);
        }

        /// <summary>
        /// Increase and decrease desired value
        /// </summary>
        /// <param name="value">Pass float value</param>
        public static void SetObjectScale(float value)
        {
            LanraraManager.SetARScale(value);
        }

        /// <summary>
        /// This method is used to take Screenshot while tracking of AR model
        /// </summary>
        /// <param name="takeSnap">Pass Boolean Value</param>
        public static void TakeScreenshot(bool takeSnap)
        {
            LanraraManager.TakeScreenshot(takeSnap);
        }

        /// <summary>
        /// This method is used to send screenshot data to Unity
        /// </summary>
        /// <returns>
        /// This method return snapshot
        /// </returns> 
        public static string GetScreenshotTexture()
        {
            // The screenshot data comes back as a string, not as a Texture2D.
            return LanraraManager.SendScreenshotTexture();
        }
    }
}
