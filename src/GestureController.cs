/*
 * Turns touch input into changes to one object: a single-finger drag rotates it and a two-finger
 * pinch scales it. StoreValues must run before any gesture; it takes the first child of the given
 * object as the target and fixes the zoom step and bounds from the current settings. Later changes
 * to ZoomSpeed or the limits have no effect until ValueStored is set back to false. Update then
 * reads touches each frame, skips touches over UI, and uses the public flags to decide which
 * gestures and axes respond.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GestureController : MonoBehaviour
{
    private bool isRotate = true;
    /// <summary>
    /// Degrees of rotation per pixel of drag, because deltaPosition is in pixels and
    /// Transform.Rotate takes degrees; a 10 px drag at 1 turns the object 10 degrees.
    /// </summary>
    private float rotateSpeed = 1f;
    private bool x_Rotate = true;
    private bool y_Rotate = false;
    private bool isZoom = true;
    private bool valueStored = false;

    /// <summary>
    /// Raw pinch rate; StoreValues multiplies it by 0.01 into finalZoomSpeed, which is the value
    /// Update uses.
    /// </summary>
    private float zoomSpeed = 1f;
    /// <summary>
    /// Both limits are multipliers of the target's initial x scale, which StoreValues turns into
    /// maxZoom and minZoom.
    /// </summary>
    private float zoomLimitMax = 2f;
    private float zoomLimitMin = 0.5f;
    public static GestureController instance;
    [HideInInspector]
    public GameObject gestureObject;
    [HideInInspector]
    public GameObject cameraObject;

    private float minZoom;
    private float maxZoom;
    private Vector3 initialScale;
    /// <summary>
    /// Finger spacing in pixels from the previous pinch frame, reset whenever either finger begins.
    /// </summary>
    private float zoomStart;
    [HideInInspector]
    public bool isCamera = false;
    [HideInInspector]
    public bool isAutoScale;


    private float finalZoomSpeed;
    private float finalZoomLimit;

    public bool IsRotate
    {
        get
        {
            return isRotate;
        }

        set
        {
            isRotate = value;
        }
    }

    public float RotateSpeed
    {
        get
        {
            return rotateSpeed;
        }

        set
        {
            rotateSpeed = value;
        }
    }

    public bool X_Rotate
    {
        get
        {
            return x_Rotate;
        }

        set
        {
            x_Rotate = value;
        }
    }

    public bool Y_Rotate
    {
        get
        {
            return y_Rotate;
        }

        set
        {
            y_Rotate = value;
        }
    }

    public bool IsZoom
    {
        get
        {
            return isZoom;
        }

        set
        {
            isZoom = value;
        }
    }

    public float ZoomSpeed
    {
        get
        {
            return zoomSpeed;
        }

        set
        {
            zoomSpeed = value;
        }
    }

    public float ZoomLimitMax
    {
        get
        {
            return zoomLimitMax;
        }

        set
        {
            zoomLimitMax = value;
        }
    }

    public float ZoomLimitMin
    {
        get
        {
            return zoomLimitMin;
        }

        set
        {
            zoomLimitMin = value;
        }
    }

    public bool ValueStored
    {
        get
        {
            return valueStored;
        }

        set
        {
            valueStored = value;
        }
    }

    /// <summary>
    /// Keeps the first instance as the shared reference, so any later instance leaves instance
    /// pointing at the first.
    /// </summary>
    void Awake()
    {
        if (instance == null)
            instance = this;
    }

    /// <summary>
    /// Runs once: while ValueStored is true, further calls return at once. For example, an initial
    /// x scale of 2 with limits 0.5 and 2 gives minZoom 1 and maxZoom 4.
    /// </summary>
    public void StoreValues(GameObject obj, float x)
    {
        if (ValueStored)
            return;

        // The target is the first child, not obj itself, so obj needs at least one child.
        gestureObject = obj.transform.GetChild(0).gameObject;
        initialScale = gestureObject.transform.localScale;
        finalZoomSpeed = zoomSpeed * 0.01f;
        finalZoomLimit = ZoomLimitMax;
        minZoom = initialScale.x * ZoomLimitMin;
        maxZoom = initialScale.x * finalZoomLimit;
        ValueStored = true;
    }

    /// <summary>
    /// Exactly one touch rotates and exactly two touches scale; three or more do nothing.
    /// </summary>
    void Update()
    {
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            // Skips touches over UI so that dragging a control does not also turn the object.
            if (EventSystem.current.IsPointerOverGameObject(touch.fingerId))
            {
                return;
            }

            if (!isRotate)
                return;

            if (touch.phase == TouchPhase.Moved)
            {
                if (isCamera)
                {
                    if (!x_Rotate && !y_Rotate)
                    {
                        return;
                    }
                    else if (x_Rotate && !y_Rotate)
                    {
                        gestureObject.transform.Rotate(Vector3.up, touch.deltaPosition.x * rotateSpeed, Space.World);
                    }
                    else if (!x_Rotate && y_Rotate)
                    {
                        // Negated so that an upward drag, which has a positive y delta, gives a
                        // negative angle about world right.
                        gestureObject.transform.Rotate(Vector3.right, -touch.deltaPosition.y * rotateSpeed, Space.World);
                    }
                    else if (x_Rotate && y_Rotate)
                    {
                        // With both axes on, the horizontal turn is applied before the vertical
                        // one, and each is about a world axis.
                        gestureObject.transform.Rotate(Vector3.up, touch.deltaPosition.x * rotateSpeed, Space.World);
                        gestureObject.transform.Rotate(Vector3.right, -touch.deltaPosition.y * rotateSpeed, Space.World);
                    }
                }
                else
                {
                    if (!x_Rotate && !y_Rotate)
                    {
                        return;
                    }
                    else if (x_Rotate && !y_Rotate)
                    {
                        gestureObject.transform.Rotate(Vector3.up, touch.deltaPosition.x * rotateSpeed, Space.World);
                    }
                    else if (!x_Rotate && y_Rotate)
                    {
                        gestureObject.transform.Rotate(Vector3.right, -touch.deltaPosition.y * rotateSpeed, Space.World);
                    }
                    else if (x_Rotate && y_Rotate)
                    {
                        gestureObject.transform.Rotate(Vector3.up, touch.deltaPosition.x * rotateSpeed, Space.World);
                        gestureObject.transform.Rotate(Vector3.right, -touch.deltaPosition.y * rotateSpeed, Space.World);
                    }
                }
               
            }
        }
        else if (Input.touchCount == 2)
        {
            Touch firstTouch = Input.GetTouch(0);
            Touch secondTouch = Input.GetTouch(1);
            // Only the first finger is checked against UI.
            if (EventSystem.current.IsPointerOverGameObject(firstTouch.fingerId)) {
                return;
            }

            if (!isZoom)
                return;

            // A new finger only sets the baseline without scaling, so the first move does not jump
            // by the whole distance between the fingers.
            if (firstTouch.phase == TouchPhase.Began || secondTouch.phase == TouchPhase.Began)
            {
                zoomStart = Vector2.Distance(firstTouch.position, secondTouch.position);
            }
            else if (firstTouch.phase == TouchPhase.Moved || secondTouch.phase == TouchPhase.Moved)
            {
                float zoomMove = Vector2.Distance(firstTouch.position, secondTouch.position);
                float zoomDifference = zoomMove - zoomStart;
                // The pixel change in finger spacing since the last frame times finalZoomSpeed is
                // added equally to each axis. For example, 100 px wider at 0.01 adds 1.
                Vector3 targetScale = gestureObject.transform.localScale + Vector3.one * zoomDifference * finalZoomSpeed;
                // Every axis is clamped to the same range, which comes from the initial x scale
                // alone.
                targetScale.x = Mathf.Clamp(targetScale.x, minZoom, maxZoom);
                targetScale.y = Mathf.Clamp(targetScale.y, minZoom, maxZoom);
                targetScale.z = Mathf.Clamp(targetScale.z, minZoom, maxZoom);
                gestureObject.transform.localScale = targetScale;
                // Moving the baseline forward makes the next frame measure only its own change.
                zoomStart = zoomMove;
            }
        }
    }
}
