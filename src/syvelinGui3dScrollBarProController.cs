/*
 * Sizes and places a scroll bar thumb inside a visible area, with the origin at the top-left and
 * local y going negative downward. Orientation, thickness, visible and content areas and position
 * are plain fields; they take effect only when Update, or a screen change on the item, runs
 * update_presentation. The thumb length is the visible-to-content ratio along the scroll axis. The
 * thumb travels from start to end as position goes from 0 to 1, and it shrinks when position runs
 * past either end. When the content fits in the visible area, the thumb collapses to zero size.
 */
using UnityEngine;

public class syvelinGui3dScrollBarProController : syvelinIGui3dScrollBarProController, syvelinIGui3dBaseController
{
    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem;
        }
    }
    /// <summary>
    /// A scroll bar has no text, so callers always get null.
    /// </summary>
    public syvelinIGui3dMeshText text
    {
        get
        {
            return null;
        }
    }
    public float zHeight
    {
        get
        {
            return _zHeight;
        }
    }
    public EScrollBarOrientation orientation
    {
        get
        {
            return _eOrientation;
        }
        set
        {
            _eOrientation = value;
        }
    }
    public float thickness
    {
        get
        {
            return _thickness;
        }
        set
        {
            _thickness = value;
        }
    }
    public Vector3 visibleArea
    {
        get
        {
            return _visibleArea;
        }
        set
        {
            _visibleArea = value;
        }
    }
    public Vector3 contentArea
    {
        get
        {
            return _contentArea;
        }
        set
        {
            _contentArea = value;
        }
    }
    public float position
    {
        get
        {
            return _position;
        }
        set
        {
            _position = value;
        }
    }

    public void Update()
    {
        update_presentation();
    }
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        GameObject oProxy = _behaviour.gameObject;
        _baseItem = new syvelinGui3dItem();
        // Wraps this GameObject and its BoxCollider as the scroll bar's item, so onAwake must run
        // before item is read or Update is called.
        _baseItem.Init(oProxy, oProxy.GetComponent<BoxCollider>(), this, 0);

        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;

        _zHeight = 0;
    }
    public void onDestroy()
    {
        _baseItem.Term();
    }
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
    }
    private void update_presentation()
    {
        // Starts from the current size and local position, so the z components carry through
        // unchanged.
        Vector3 vSize = _baseItem.size;
        Vector3 vPos = _baseItem.transform.localPosition;

        switch (_eOrientation)
        {
            case EScrollBarOrientation.RightVertical:
                if (_visibleArea.y >= _contentArea.y)
                {
                    vSize.x = vSize.y = 0;

                    vPos.x = visibleArea.x - _thickness;
                    vPos.y = -(visibleArea.y - vSize.y);
                }
                else
                {
                    vSize.x = _thickness;
                    // The thumb length is the visible-to-content ratio; e.g. a visible height of 1
                    // and a content height of 4 give 0.25, and position 0.5 then gives local y =
                    // -(0.5 - 0.125) = -0.375.
                    vSize.y = _contentArea.y == 0 ? 0 : _visibleArea.y / _contentArea.y;

                    vPos.x = _visibleArea.x - _thickness;
                    vPos.y = -(_position * visibleArea.y - _position * vSize.y);

                    // Overscroll past the end shrinks the thumb and pins it to the far edge; e.g.
                    // position 1.2 scales 0.25 to 0.2 at y -0.8, and position -0.2 likewise gives
                    // 0.2 pinned at y 0.
                    if (_position > 1)
                    {
                        vSize.y *= 1 - (_position - 1);
                        vPos.y = -(visibleArea.y - vSize.y);
                    }
                    else if (_position < 0)
                    {
                        vSize.y *= 1 + (_position);
                        vPos.y = 0;
                    }
                }
                break;
            // Same rules as RightVertical, but the thumb sits against the left edge at x 0.
            case EScrollBarOrientation.LeftVertical:
                if (_visibleArea.y >= _contentArea.y)
                {
                    vSize.x = vSize.y = 0;

                    vPos.x = 0;
                    vPos.y = -(visibleArea.y - vSize.y);
                }
                else
                {
                    vSize.x = _thickness;
                    vSize.y = _contentArea.y == 0 ? 0 : _visibleArea.y / _contentArea.y;

                    vPos.x = 0;
                    vPos.y = -(_position * visibleArea.y - _position * vSize.y);

                    if (_position > 1)
                    {
                        vSize.y *= 1 - (_position - 1);
                        vPos.y = -(visibleArea.y - vSize.y);
                    }
                    else if (_position < 0)
                    {
                        vSize.y *= 1 + (_position);
                        vPos.y = 0;
                    }
                }
                break;
            // Horizontal bars run along x with the same ratio and overscroll rules and sit one
            // thickness above the bottom edge.
            case EScrollBarOrientation.BottomHorizontal:
                if (_visibleArea.x >= _contentArea.x)
                {
                    vSize.x = vSize.y = 0;

                    vPos.x = 0;
                    vPos.y = -(_visibleArea.y - _thickness);
                }
                else
                {
                    vSize.x = _contentArea.x == 0 ? 0 : _visibleArea.x / _contentArea.x;
                    vSize.y = _thickness;

                    vPos.x = _position * visibleArea.x - _position * vSize.x;
                    vPos.y = -(_visibleArea.y - _thickness);

                    if (_position > 1)
                    {
                        vSize.x *= 1 - (_position - 1);
                        vPos.x = visibleArea.x - vSize.x;
                    }
                    else if (_position < 0)
                    {
                        vSize.x *= 1 + (_position);
                        vPos.x = 0;
                    }
                }
                break;
            // Sits along the top edge at y 0; when the content fits, the thumb's x still follows
            // position even though its size is zero.
            case EScrollBarOrientation.TopHorizontal:
                if (_visibleArea.x >= _contentArea.x)
                {
                    vSize.x = vSize.y = 0;

                    vPos.x = _position * visibleArea.x - _position * vSize.x;
                    vPos.y = 0;
                }
                else
                {
                    vSize.x = _contentArea.x == 0 ? 0 : _visibleArea.x / _contentArea.x;
                    vSize.y = _thickness;

                    vPos.x = _position * visibleArea.x - _position * vSize.x;
                    vPos.y = 0;

                    if (_position > 1)
                    {
                        vSize.x *= 1 - (_position - 1);
                        vPos.x = visibleArea.x - vSize.x;
                    }
                    else if (_position < 0)
                    {
                        vSize.x *= 1 + (_position);
                        vPos.x = 0;
                    }
                }
                break;
        }

        _baseItem.size = vSize;
        _baseItem.transform.localPosition = vPos;
    }

    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private float _zHeight;

    /// <summary>
    /// With thickness 0.05 and equal unit visible and content areas, the bar starts collapsed until
    /// the content exceeds the visible area.
    /// </summary>
    private float _thickness = 0.05f;
    private Vector3 _visibleArea = Vector3.one;
    private Vector3 _contentArea = Vector3.one;
    private float _position;

    /// <summary>
    /// Starts at the enum's zero value; an orientation that the switch does not match leaves size
    /// and position unchanged.
    /// </summary>
    private EScrollBarOrientation _eOrientation;
}
