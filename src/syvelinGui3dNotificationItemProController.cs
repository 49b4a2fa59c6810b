/*
 * Drives one swipeable notification card: a rounded background button with a bold title row, a
 * message area, an outline and an optional icon strip, all parented under the card's transform.
 * onAwake must run first. It creates the child parts and hooks the size, screen, layer and
 * transparency callbacks, which either re-run update_presentation or copy the layer or
 * transparency to the children. Dragging is limited to the x axis and sets the card's transparency
 * from the drag distance. On release the card either leaves through a coroutine or returns to
 * initPosition, which the viewer sets during layout.
 */
using UnityEngine;
using ArabicSupport;
using syvelinUnityGui = syvelin.Unity.Gui.System;

public class syvelinGui3dNotificationItemProController : syvelinIGui3dNotificationItemProController
{
    //--- Members ------------------------------------------------------------
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dTextProController _bar;
    private syvelinIGui3dTextProController _message;
    private syvelinIGui3dLineBorderProController _border;
    private syvelinIGui3dImageProController _image;
    private bool _haveIcon;
    private Vector3 _initPosition = Vector3.zero;
    /// <summary>
    /// Extra depth of the child parts, set in onAwake. zHeight adds it to the base button's own
    /// depth.
    /// </summary>
    private float _zHeight;

    private syvelinGui3dNotificationItemProEvent _onDeleteItem;
    private syvelinGui3dNotificationItemProEvent _onStartMoveItem;
    private syvelinGui3dNotificationItemProEvent _onEndMoveItem;
    public syvelinIGui3dItem item
    {
        get { return _base.item; }
    }
    public syvelinIGui3dMeshText text
    {
        get { return _base.text; }
    }
    public float zHeight
    {
        get { return _base.zHeight + _zHeight; }
    }
    public string title
    {
        get { return _bar.text.text; }
        // Setting the title rebuilds the text mesh and then lays the card out again, because
        // update_presentation recalculates the bar's font size.
        set
        {
            _bar.text.text = value;
            _bar.text.Update();
            update_presentation();
        }
    }
    public string message
    {
        get { return _message.text.text; }
        set
        {
            _message.text.text = value;
            _message.text.Update();
            update_presentation();
        }
    }
    public Vector3 initPosition
    {
        get { return _initPosition; }
        set
        {
            _initPosition = value;
        }
    }
    public syvelinGui3dNotificationItemProEvent onDeleteItem
    {
        get
        {
            return _onDeleteItem;
        }
        set
        {
            _onDeleteItem = value;
        }
    }
    public syvelinGui3dNotificationItemProEvent onStartMoveItem
    {
        get
        {
            return _onStartMoveItem;
        }
        set
        {
            _onStartMoveItem = value;
        }
    }
    public syvelinGui3dNotificationItemProEvent onEndMoveItem
    {
        get
        {
            return _onEndMoveItem;
        }
        set
        {
            _onEndMoveItem = value;
        }
    }
    //--- Methods ------------------------------------------------------------

    #region events

    public void Update()
    {
        // The base button is updated first, so the layout that follows uses the base's current
        // size.
        _base.Update();
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        // The base button must be awake first, because item, text and the callbacks below all come
        // from it.
        _base.onAwake(behaviour);

        _base.onGfxStateCallback += onGfxState;

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        // The base's own label is cleared; title and message are shown by the child texts instead.
        text.text = "";
        text.Update();


        _base.item.mesh.color = syvelinUnityGui.skin.eveNotificationBackgroundColor;
        _base.item.mesh.texture = null;
        // All four corners are rounded with radius 0.01 and 20 segments, the same values the
        // border uses, so the outline follows the card's shape.
        _base.item.mesh.cornerMask = (int)(syvelinGui3dMeshCornerMask.TopRight
                                        | syvelinGui3dMeshCornerMask.TopLeft
                                        | syvelinGui3dMeshCornerMask.BottomRight
                                        | syvelinGui3dMeshCornerMask.BottomLeft);
        _base.item.mesh.cornerRadius = 0.01f;
        _base.item.mesh.cornerResolution = 20;

        _base.item.isDraggable = true;
        // Only the first axis flag is set, so the card can be dragged sideways only.
        _base.item.SetDragAxes(true, false, false);
        _base.onUpCallback += delegate (syvelinIGui3dButtonProController a)
        {
            // On release, the end-of-move callback runs first. Then the card's x offset from
            // initPosition picks a coroutine: more than half the card width to the left exits
            // left, more than half to the right exits right, and anything else springs back. For a
            // card 0.4 wide, an offset of -0.25 exits left and an offset of 0.1 returns to
            // initPosition.
            if (_onEndMoveItem != null)
            {
                _onEndMoveItem(this);
            }
            if (_base.item.transform.localPosition.x - _initPosition.x < -_base.item.size.x / 2 || _base.item.transform.localPosition.x - _initPosition.x > _base.item.size.x / 2)
            {
                if (_base.item.transform.localPosition.x - _initPosition.x < -_base.item.size.x / 2)
                {
                    // StartCoroutine with a string looks up a coroutine method of that name on the
                    // behaviour passed to onAwake.
                    behaviour.StartCoroutine("co_ExitLeft");
                }
                else
                {
                    behaviour.StartCoroutine("co_ExitRight");
                }
            }
            else
            {
                behaviour.StartCoroutine("co_InitPose");
            }

        };
        _base.item.selectionCallbacks.onDragCallback += delegate (syvelinSelectionManager.SelectionData oData)
        {
            // Transparency is the absolute x distance dragged from the drag's origin, capped at 1;
            // a drag of 0.3 gives 0.3.
            float transparency = Mathf.Abs(_base.item.dragInfo.deltaFromOrigin.x);
            if (transparency > 1)
            {
                transparency = 1;
            }
            else if (transparency < 0)
            {
                transparency = 0;
            }
            _base.item.transparency = transparency;
        };


        _base.item.mesh.Update();

        // Title child: bold and left aligned, with an empty background mesh. It is not
        // interactive, so it takes no input itself.
        _bar = syvelinUnityGui.CreateText();
        _bar.item.transform.parent = _base.item.transform;
        _bar.item.name = "_bar";
        _bar.text.text = "";
        _bar.text.anchor = TextAnchor.MiddleLeft;
        _bar.text.fontStyle = FontStyle.Bold;
        _bar.text.Update();
        _bar.item.isInteractive = false;

        _bar.item.mesh.isEmpty = true;
        _bar.item.mesh.Update();
        _bar.Update();


        _message = syvelinUnityGui.CreateText();
        _message.item.name = "_message";
        _message.item.transform.parent = _base.item.transform;
        _message.text.text = "";
        _message.text.anchor = TextAnchor.UpperLeft;
        _message.text.Update();
        _message.item.isInteractive = false;

        _message.item.mesh.isEmpty = true;
        _message.item.mesh.Update();
        _message.Update();

        // Outline child; update_presentation sizes it to the whole card.
        _border = syvelinUnityGui.CreateLineBorder();
        _border.item.transform.parent = _base.item.transform;
        _border.item.name = "_border";
        _border.lineColor = Color.white;
        _border.item.isActive = true;
        _border.radius = 0.01f;
        _border.cornersMask = (int)(syvelinGui3dMeshCornerMask.TopRight |
                                 syvelinGui3dMeshCornerMask.TopLeft |
                                 syvelinGui3dMeshCornerMask.BottomRight |
                                 syvelinGui3dMeshCornerMask.BottomLeft);
        _border.steps = 20;
        _border.lineColor = syvelinUnityGui.skin.eveLineColor;
        _border.Update();

        // The icon child starts inactive with an empty mesh and a clear colour. setIcon fills it
        // and sets _haveIcon so that update_presentation shows it.
        _image = syvelinUnityGui.CreateImage();
        _image.item.name = "_image";
        _image.item.transform.parent = _base.item.transform;
        _image.item.mesh.isEmpty = true;
        _image.image = null;
        _image.imageColor = Color.clear;
        _image.item.isActive = false;
        _image.letterBox = false;
        _image.item.mesh.Update();
        _image.text.text = "";
        _image.text.Update();
        _image.item.isInteractive = false;
        _image.Update();

        // Two layer spacings in negative z; with a spacing of 0.01 this gives -0.02.
        Vector3 direction = Vector3.zero;
        direction.z = (-msLayer.m_distanceBetweenTwoLayers);

        direction.z += (-msLayer.m_distanceBetweenTwoLayers);
        _zHeight = direction.z;


        // First layout pass, once all children exist. update_presentation uses every child, so it
        // cannot run before this point.
        update_presentation();
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The children are separate items, so a layer change on the card is copied to each of
        // them.
        _image.item.layer = _border.item.layer = _message.item.layer = _bar.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        // The transparency set while dragging reaches the children here, so all parts share the
        // card's value.
        _image.item.transparency = _border.item.transparency = _message.item.transparency = _bar.item.transparency = transparency;
    }

    void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    #endregion




    //--- presentation -------------------------------------------------------
    void update_presentation()
    {

        // The icon is shown only after setIcon has received a non-null icon. In both branches the
        // icon rect is kept at a fifth of the card width and the full card height at the card's
        // left edge.
        if (_haveIcon == true)
        {
            // Update image
            _image.Update();
            _image.item.isActive = true;
            _image.item.size = new Vector3(_base.item.size.x / 5.0f, _base.item.size.y);
            _image.item.transform.localPosition = new Vector3(0f, 0f, -0.01f);
            _image.item.mesh.scale = msUtility.CalculateScale(_image.item.size, 1);
            _image.item.mesh.Update();
            _image.Update();
        }
        else
        {
            _image.item.size = new Vector3(_base.item.size.x / 5.0f, _base.item.size.y);
            _image.item.transform.localPosition = new Vector3(0f, 0f, -0.01f);
            _image.Update();
            _image.item.isActive = false;
        }

        float _left = 0;
        // _left is the width taken by a visible icon, and the title and message start after it.
        // For a card 1.0 wide, the icon takes 0.2 and the texts get x = 0.2 and width 0.8.
        if (_image.item.isActive == true)
        {
            _left = _image.item.size.x;
        }


        // Update title bar
        _bar.item.size = new Vector3(_base.item.size.x - _left, msUtility.CalculateHeightRow(0) / 2.0f);
        // The texts sit at z = -0.05, in front of the icon and the border, which sit at -0.01.
        _bar.item.transform.localPosition = new Vector3(_left, 0f, -0.05f);
        _bar.text.fontSize = msUtility.CalculateFontSize(_bar.item.size, msUtility.EFontSize.large, 1.5f);
        _bar.text.Update();
        _bar.Update();

        // Update message
        _message.item.size = new Vector3(_base.item.size.x - _left, _base.item.size.y - _bar.item.size.y);
        _message.item.transform.localPosition = new Vector3(_left, -_bar.item.size.y, -0.05f);
        _message.text.fontSize = msUtility.CalculateFontSize(_message.item.size, msUtility.EFontSize.medium, 1f);
        _message.text.Update();
        _message.Update();

        // Update border
        _border.item.size = _base.item.size;
        _border.item.transform.localPosition = new Vector3(0f, 0f, -0.01f);
        _border.Update();

        _image.Update();
    }

    /// <summary>
    /// A null icon leaves any earlier icon in place and only lays the card out again. A non-null
    /// icon replaces the texture, its size, offset and tint, and marks the card as having an icon.
    /// </summary>
    public void setIcon(IconModel icon)
    {
        if (icon != null)
        {
            _image.item.mesh.texture = icon.Icon;
            _image.item.mesh.textureSize = icon.IconTextureSize;
            _image.item.mesh.textureOffset = icon.IconTextureOffset;
            _image.item.mesh.color = icon.IconTextureColor;
            _image.item.mesh.isEmpty = false;
            _image.item.mesh.Update();
            _haveIcon = true;
        }
        update_presentation();
    }
}
