/*
 * Attaches a background object to the camera and keeps it covering the camera's visible area.
 * Awake reads the Camera component, creates the background, parents it and places it just inside
 * the far clip plane. It then caches the world-space corners of viewport (0,0) and (1,1) and their
 * difference. When the background item reports a screen change, those values are recomputed and
 * the background is realigned top-left and resized to the view's x and y extent.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dOrthogonalCamera : MonoBehaviour
{
    public syvelinGui3dBackground           syvelinGui3dBackground
    {
        get
        {
            return this._bg;
        }
    }

    public Camera                       syvelinCamera
    {
        get
        {
            return this._camera;
        }
    }

    public Vector3                      syvelinCameraWorldViewMin
    {
        get
        {
            return this._worldViewMin;
        }
    }

    public Vector3                      syvelinCameraWorldViewMax
    {
        get
        {
            return this._worldViewMax;
        }
    }

    public Vector3                      syvelinCameraWorldViewDelta
    {
        get
        {
            return this._worldViewDelta;
        }
    }

    public Vector3 syvelinScreenToViewportPoint(Vector2 pixel)
    {
        // Viewport x and y run from 0 to 1 across the camera's pixel rectangle.
        return this._camera.ScreenToViewportPoint(new Vector3(pixel.x, pixel.y, this._camera.nearClipPlane));
    }

    public Vector3 syvelinScreenToWorldPoint(Vector2 pixel)
    {
        // For an orthographic camera, x and y do not depend on the depth passed here, which is the
        // near clip plane.
        return this._camera.ScreenToWorldPoint(new Vector3(pixel.x, pixel.y, this._camera.nearClipPlane));
    }

    private void Awake()
    {
        // camera
        this._camera = this.GetComponent<Camera>();

        // background
        {

            this._bg = syvelinGui3dSystem.Create3dBackground();
            // Parenting comes first so the local z set below is measured from the camera. For
            // example, a farClipPlane of 1000 gives a local z of 999, keeping the background
            // behind other content while still inside the clip range.
            this._bg.transform.parent = this.transform;
            Vector3 v = this._bg.transform.localPosition;
            v.z = this._camera.farClipPlane - 1f;
            this._bg.transform.localPosition = v;

            syvelinIGui3dItem oItem = this._bg.syvelinController.item;

            oItem.mesh.color = Color.white;
            // After Awake, this event is the only thing that refreshes the cached view bounds and
            // the background's placement.
            oItem.onScreenChangedCallback += this.syvelinOnScreenChanged;
            oItem.selectionCallbacks.onFocusCallback    += this.syvelinOnFocus;
            oItem.selectionCallbacks.onLostFocusCallback += this.syvelinOnLostFocus;
        }

        {
            // For an orthographic size of 5 at a 16:9 aspect ratio, the delta comes out to about
            // 17.78 by 10 world units.
            this._worldViewMin          = this._camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f));
            this._worldViewMax          = this._camera.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 0.0f));
            this._worldViewDelta        = this._worldViewMax - this._worldViewMin;
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void OnDestroy()
    {
    }

    void syvelinOnScreenChanged(float w, float h)
    {
        // update world view (for ortho camera)
        this._worldViewMin          = this._camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f));
        this._worldViewMax          = this._camera.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 0.0f));
        this._worldViewDelta        = this._worldViewMax - this._worldViewMin;

        // adjust background pos
        {
            // Aligns using the background's current position and its Collider bounds, so a
            // Collider must be present. The bounds are read before the size is updated below, so
            // they reflect the previous size.
            Vector3 oPos = syvelinAlignUtility.ObjectBoundsToScreen(
                            syvelinAlignUtility.EMode.TopLeft,
                            this,
                            this._bg.transform.position,
                            this._bg.GetComponent<Collider>().bounds
                            );
            this._bg.transform.position = oPos;

        }

        // The z of the delta is zeroed so the background's size spans only x and y, even if the
        // two corners differ in depth.
        this._worldViewDelta.z = 0.0f;
        this._bg.syvelinController.item.size = this._worldViewDelta;
    }

    void syvelinOnFocus(syvelinSelectionManager.SelectionData oData)
    {
    }

    void syvelinOnLostFocus(syvelinSelectionManager.SelectionData oData)
    {
    }

    private syvelinGui3dBackground          _bg                             = null;
    private Camera                      _camera                         = null;
    /// <summary>
    /// Until Awake runs these are all zero; after that they change only on screen-change events.
    /// </summary>
    private Vector3                     _worldViewMin                   = Vector3.zero;
    private Vector3                     _worldViewMax                   = Vector3.zero;
    private Vector3                     _worldViewDelta                 = Vector3.zero;
}
