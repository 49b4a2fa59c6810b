/*
 * Turns the GameObject holding a perspective camera into a view whose far end is covered by a
 * background image panel, and sends touches on that panel to camera manipulation. onAwake must run
 * first: it finds the Camera, builds and parents the panel, creates the manipulator callbacks and
 * wires the panel's selection events into them. onScreenChanged runs on panel screen changes and
 * on every Update; it recomputes the world-space view corners and resizes and moves the panel to
 * fill the view. When animateGesture is set, a gesture end or double tap starts a named coroutine
 * on the host behaviour, and a new gesture stops it.
 */
using UnityEngine;

public class syvelinGui3dPerspectiveCameraProController : syvelinIGui3dPerspectiveCameraProController
{
    public syvelinIGui3dImageProController background
    {
        get
        {
            return _background;
        }
    }

    public syvelinPerspectiveCameraManipulatorCallbacks manipulatorCallbacks
    {
        get
        {
            return _manipulatorCallbacks;
        }
    }

    public Camera camera
    {
        get
        {
            return _camera;
        }
    }

    /// <summary>
    /// Reads the camera's width-to-height ratio each time it is called, so it follows viewport
    /// changes even before onScreenChanged runs again.
    /// </summary>
    public float aspectRatio
    {
        get
        {
            return _camera.aspect;
        }
    }

    public Vector3 worldViewMin
    {
        get
        {
            return _worldViewMin;
        }
    }

    public Vector3 worldViewMax
    {
        get
        {
            return _worldViewMax;
        }
    }

    /// <summary>
    /// Max minus min at the far clip plane; all three corner vectors stay zero until
    /// onScreenChanged has run once.
    /// </summary>
    public Vector3 worldViewDelta
    {
        get
        {
            return _worldViewDelta;
        }
    }

    /// <summary>
    /// Only decides whether the manipulator handlers start and stop coroutines; selection events
    /// are parsed either way.
    /// </summary>
    public bool animateGesture
    {
        get
        {
            return _animateGesture;
        }
        set
        {
            _animateGesture = value;
        }
    }

    /// <summary>
    /// Recomputes the corners and the panel placement on every call, so camera moves and changes to
    /// field of view or clip planes are followed without a screen event.
    /// </summary>
    public void Update()
    {
        onScreenChanged(-1, -1);
    }
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        _camera = _behaviour.GetComponent<Camera>();

        _background = syvelin.Unity.Gui.System.CreateImage();
        _background.item.layer = _behaviour.gameObject.layer;
        _background.item.name = "_background";
        _background.item.transform.parent = _behaviour.transform;
        Vector3 pos = _background.item.transform.localPosition;
        // Uses the same distance that onScreenChanged uses, one unit inside the far clip plane, so
        // the panel is not clipped away.
        pos.z = _camera.farClipPlane - 1;
        _background.item.transform.localPosition = pos;
        _background.text.text = "";
        _background.item.onScreenChangedCallback += onScreenChanged;
        _background.Update();

        // The manipulator is bound to the panel's GameObject, so gestures register only where the
        // panel is hit; every selection event on the panel is passed to Parse, and its callbacks
        // are subscribed just below.
        _manipulatorCallbacks = new syvelinPerspectiveCameraManipulatorCallbacks(_background.item.gameObject, _camera);
        _background.item.selectable.onSelectionCallBack += delegate (syvelinSelectionManager.SelectionData oData)
        {
            _manipulatorCallbacks.Parse(oData);
        };

        _manipulatorCallbacks.onStartCallback += onManipulatorStart;
        _manipulatorCallbacks.onEndCallback += onManipulatorEnd;
        _manipulatorCallbacks.onTapCallback += onManipulatorTap;
        _manipulatorCallbacks.onManipulateCallback += onManipulatorManipulate;
        _manipulatorCallbacks.onGestureCallback += onMainupulatorGesture;

        onScreenChanged(-1, -1);//just to update the projection matrix once after the layout is done.
    }
    public void onDestroy()
    {
        _background.item.onScreenChangedCallback -= new syvelinOnScreenChangedCallback(onScreenChanged);
    }
    /// <summary>
    /// The width and height arguments are ignored because every value is taken from the camera,
    /// which is why callers pass -1.
    /// </summary>
    private void onScreenChanged(float w, float h)
    {
        // Corners are sampled at the far clip distance, one unit behind the background panel, so
        // worldViewDelta closely matches the panel size.
        _worldViewMin = _camera.ViewportToWorldPoint(new Vector3(0, 0, _camera.farClipPlane));
        _worldViewMax = _camera.ViewportToWorldPoint(new Vector3(1, 1, _camera.farClipPlane));
        _worldViewDelta = _worldViewMax - _worldViewMin;

        float cameraDistance = _camera.farClipPlane - 1;
		// Visible frustum height at distance d is 2*tan(fov/2)*d; e.g. fov 60 and d 1000 give
		// about 1154.7 units, and with aspect 1.5 the width is about 1732.1.
		float height = 2.0f * Mathf.Tan(_camera.fieldOfView * Mathf.Deg2Rad * 0.5f) * cameraDistance;
		Vector3 vSize = new Vector3(height * _camera.aspect, height, 0);
		Vector3 vPos = _camera.transform.position + _camera.transform.forward * cameraDistance;
		// The panel is placed by its top-left corner, so the position moves half a width left and
		// half a height up from the panel center.
		vPos -= _camera.transform.right * (vSize.x * 0.5f);
		vPos += _camera.transform.up * (vSize.y * 0.5f);
		// The size is the full frustum cross-section at cameraDistance, so the panel exactly
		// covers the view at that depth.
		_background.item.size = vSize;
		_background.item.transform.position = vPos;
    }
    private void onGfxCallback(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }
    private void onMainupulatorGesture(syvelinPerspectiveCameraManipulatorCallbacks sender, syvelinPerspectiveCameraManipulatorCallbacks.EDirection eDirection, Vector2 direction)
    {
    }
    /// <summary>
    /// Stops every coroutine on the host behaviour, including a running orbit release or pose
    /// reset, so a new touch takes over at once.
    /// </summary>
    private void onManipulatorStart(syvelinPerspectiveCameraManipulatorCallbacks sender)
    {
        if (_animateGesture)
        {
            _behaviour.StopAllCoroutines();
        }
    }
    private void onManipulatorEnd(syvelinPerspectiveCameraManipulatorCallbacks sender)
    {
        if (_animateGesture)
        {
            // The coroutine is started by name, so the host MonoBehaviour must define a coroutine
            // method called co_release_orbit that takes the last orbit delta.
            _behaviour.StartCoroutine("co_release_orbit", sender.deltaOrbit);
        }
    }

    private void onManipulatorTap(syvelinPerspectiveCameraManipulatorCallbacks sender, int count)
    {
        if (_animateGesture)
        {
            // Only a double tap resets the pose; every other tap count is ignored.
            if (count == 2)
            {
                _behaviour.StartCoroutine("co_reset_pose");
            }
        }
    }
    private void onManipulatorManipulate(syvelinPerspectiveCameraManipulatorCallbacks sender, syvelinPerspectiveCameraManipulatorCallbacks.EAction eAction)
    {
    }

    private MonoBehaviour                               _behaviour;
    private Camera                                      _camera;
    private syvelinIGui3dImageProController                 _background;
    private syvelinPerspectiveCameraManipulatorCallbacks    _manipulatorCallbacks;
    private bool                                        _animateGesture;
    private Vector3                                     _worldViewMin = Vector3.zero;
    private Vector3                                     _worldViewMax = Vector3.zero;
    private Vector3                                     _worldViewDelta = Vector3.zero;
}
