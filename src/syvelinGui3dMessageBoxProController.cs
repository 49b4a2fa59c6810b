/*
 * Builds and lays out a message box on its host GameObject. The parts are a background item, a
 * centered text, a selection-area button that covers the camera view by default, a hidden border,
 * and four buttons of which SetButtons activates a packed subset. onAwake creates the children and
 * subscribes to the base item's callbacks. Size and screen changes rerun update_presentation,
 * while layer and transparency changes are copied to every child. A button click records its slot
 * in lastButtonID before calling onButtonCallback, and a selection-area click records -1 before
 * calling onSelectionAreaCallback. onAwake must run before any other member.
 */
using UnityEngine;
using syvelin.Unity;
using System.Timers;

public class syvelinGui3dMessageBoxProController : syvelinIGui3dMessageBoxProController, syvelinIGui3dBaseController
{
    //
    // Publics
    //
    public syvelinIGui3dItem item
    {
        get { return _baseItem; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _textItem; }
    }

    public float zHeight
    {
        get { return 0.0f; }
    }

    public string message
    {
        get
        {
            return _textItem.text;
        }
        set
        {
            // Rebuilds the text mesh only when the message actually changes.
            if (_textItem.text != value)
            {
                _textItem.text = value;
                _textItem.Update();
            }
        }
    }
    public Color selectionAreaColor
    {
        get { return _selectionAreaColor; }
        set { _selectionAreaColor = value; }
    }

    public int lastButtonID
    {
        get
        {
            return _lastButtonID;
        }
    }
    public bool enableBorder
    {
        get { return _border.item.isActive;  }
        set { _border.item.isActive = value; }
    }
    public Vector3? selectionAreaSize
    {
        // Null means the selection area takes the camera's world view size. The value is applied
        // on the next update_presentation.
        get { return _selectionAreaSize; }
        set { _selectionAreaSize = value; }
    }
    public syvelinAlignUtility.EMode? selectionAreaAlignment
    {
        get { return _selectionAreaAlignment; }
        set { _selectionAreaAlignment = value; }
    }
    public syvelinIGui3dButtonProController GetButton(int id)
    {
        // Out-of-range ids are clamped rather than rejected. For example, -5 returns slot 0 and 9
        // returns slot 3.
        if (id < 0) id = 0;
        if (id >= _buttons.Length) id = _buttons.Length - 1;
        return _buttons[id];
    }
    public void SetButtons(bool enable0 = false, string name0 = "0", bool enable1 = false, string name1 = "1", bool enable2 = false, string name2 = "2", bool enable3 = false, string name3 = "3")
    {
        // Enabled buttons are packed into the lowest slots in argument order. For example,
        // enabling only 1 and 3 puts name1 in slot 0 and name3 in slot 1, and clicking name3
        // reports lastButtonID 1. _bntCount drives the layout but is only applied on the next
        // update_presentation.
        _bntCount = 0;

        if (enable0)
        {
            _buttons[_bntCount].item.isActive = true;
            _buttons[_bntCount].text.text = name0;
            _buttons[_bntCount].text.Update();

            _bntCount++;
        }
        else
        {
            _buttons[0].item.isActive = false;
        }

        if (enable1)
        {
            _buttons[_bntCount].item.isActive = true;
            _buttons[_bntCount].text.text = name1;
            _buttons[_bntCount].text.Update();

            _bntCount++;
        }
        else
        {
            _buttons[1].item.isActive = false;
        }

        if (enable2)
        {
            _buttons[_bntCount].item.isActive = true;
            _buttons[_bntCount].text.text = name2;
            _buttons[_bntCount].text.Update();

            _bntCount++;
        }
        else
        {
            _buttons[2].item.isActive = false;
        }

        if (enable3)
        {
            _buttons[_bntCount].item.isActive = true;
            _buttons[_bntCount].text.text = name3;
            _buttons[_bntCount].text.Update();

            _bntCount++;
        }
        else
        {
            _buttons[3].item.isActive = false;
        }
    }
    public void ExpandFromText()
    {
        // Only grows the box, with 0.1 margins. When the height grows and buttons exist, it adds
        // 0.2 for the button row and lifts the text by 0.1; otherwise the text offset is left as
        // it was.
        _textItem.Update();

        var vSizeText = _textItem.textBounds.size;
        var vSizeItem = _baseItem.size;

        if (vSizeText.x > vSizeItem.x)
        {
            vSizeItem.x = vSizeText.x + 0.1f;
        }
        if (vSizeText.y > vSizeItem.y)
        {
            vSizeItem.y = vSizeText.y + 0.1f;
            if (_bntCount > 0)
            {
                vSizeItem.y += 0.2f;
                _textItem.offset = new Vector3(0, 0.1f, 0);
            }
            else
            {
                _textItem.offset = Vector3.zero;
            }
        }
    
        _baseItem.size = vSizeItem;
    }
    public void FitToText()
    {
        // Sets the size to the text plus margins, so unlike ExpandFromText it can shrink the box.
        // For example, text of 1.0×0.3 with buttons gives 1.1×0.6.
        _textItem.Update();

        var vSizeText = _textItem.textBounds.size;
        vSizeText.x += 0.1f;
        vSizeText.y += 0.1f;
        
        if (_bntCount > 0)
        {
            vSizeText.y += 0.2f;
            _textItem.offset = new Vector3(0, 0.1f, 0);
        }
        else
        {
            _textItem.offset = Vector3.zero;
        }

        _baseItem.size = vSizeText;
    }
    public void Update()
    {
        // Reapplies the selected color to the selection area, then redoes the layout.
        onSelectionAreaGfx(_itemSelectionArea, syvelinGui3dButtonProController.EGfxState.Selected);
        update_presentation();
    }
    public syvelinGui3dMessageBoxProControllerEvent onSelectionAreaCallback
    {
        get { return _onSelectionAreaCallback; }
        set { _onSelectionAreaCallback = value; }
    }
    public syvelinGui3dMessageBoxProControllerEvent onButtonCallback
    {
        get { return _onButtonCallback; }
        set { _onButtonCallback = value; }
    }
    public syvelinIGui3dMesh selectionAreaMesh
    {
        get { return _itemSelectionArea.item.mesh; }
    }

    //---------------
    // PRIVATES
    //
    private MonoBehaviour _behaviour = null;
    private syvelinGui3dItem _baseItem = null;
    private syvelinGui3dMeshText _textItem = null;
    private syvelinIGui3dButtonProController _itemSelectionArea = null;
    private syvelinIGui3dButtonProController[] _buttons = null;
    private syvelinIGui3dLineBorderProController _border = null;
    private Vector3? _selectionAreaSize = null;
    private syvelinAlignUtility.EMode? _selectionAreaAlignment = null;
    /// <summary>
    /// Number of active buttons in the packed row, set by SetButtons and used by the layout and
    /// fitting code.
    /// </summary>
    private int _bntCount = 0;
    private Color _selectionAreaColor = Color.black;
    /// <summary>
    /// -1 until a button is pressed, and reset to -1 by a selection-area click.
    /// </summary>
    private int _lastButtonID = -1;
    private syvelinGui3dMessageBoxProControllerEvent _onSelectionAreaCallback = null;
    private syvelinGui3dMessageBoxProControllerEvent _onButtonCallback = null;

    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        var oObj = _behaviour.gameObject;

        //---------------------
        // BASE
        //
        _baseItem = new syvelinGui3dItem();
        // The base item uses the host's BoxCollider. The text and buttons sit at z -0.01 and the
        // selection area at +0.001, giving them different depths from the background.
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

        var vPositionZOffset = new Vector3(0, 0, -0.01f);

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "";
        _textItem.anchor = TextAnchor.MiddleCenter;
        

        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = vPositionZOffset;

        //-----------------
        // SELECTION AREA
        //
        _itemSelectionArea = syvelin.Unity.Gui.System.CreateButton();
        _itemSelectionArea.item.gameObject.name = "_itemSelectionArea";
        _itemSelectionArea.item.gameObject.transform.parent = oObj.transform;
        _itemSelectionArea.item.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.001f);
        _itemSelectionArea.item.mesh.color = Color.red;
        _itemSelectionArea.label = "";
        _itemSelectionArea.onClickedCallback += onSelectionAreaClicked;
        _itemSelectionArea.onGfxStateCallback += onSelectionAreaGfx;

        //-----------------
        // BORDER
        //      
        _border = syvelin.Unity.Gui.System.CreateLineBorder();
        _border.item.transform.parent = _baseItem.transform;
        _border.item.name = "_border";
        _border.lineColor = syvelin.Unity.Gui.System.skin.textColor;
        _border.item.isActive = false;
        _border.radius = 0;

        //------------------
        // PARAM COLORS
        //
        _selectionAreaColor = syvelin.Unity.Gui.System.skin.backgroundSelectedColor;

        //------------------
        // BUTTONS
        //        
        _buttons = new syvelinIGui3dButtonProController[4];
        // Creates four inactive buttons labeled "0" to "3". Each click handler stores its own
        // fixed slot index before raising onButtonCallback.
        for (int n = 0; n < _buttons.Length; ++n)
        {
            var oController = syvelin.Unity.Gui.System.CreateButton();

            oController.item.gameObject.name = n.ToString();
            oController.item.gameObject.transform.parent = oObj.transform;
            oController.item.gameObject.transform.localPosition = vPositionZOffset;
            oController.label = oController.item.gameObject.name;
            oController.item.isActive = false;

            switch (n)
            {
                case 0:
                    oController.onClickedCallback += new syvelinGui3dButtonProEvent((syvelinIGui3dButtonProController sender) => {
                        _lastButtonID = 0;

                        if (_onButtonCallback != null)
                        {
                            _onButtonCallback(this);
                        }
                    });
                    break;
                case 1:
                    oController.onClickedCallback += new syvelinGui3dButtonProEvent((syvelinIGui3dButtonProController sender) => {
                        _lastButtonID = 1;

                        if (_onButtonCallback != null)
                        {
                            _onButtonCallback(this);
                        }
                    });
                    break;
                case 2:
                    oController.onClickedCallback += new syvelinGui3dButtonProEvent((syvelinIGui3dButtonProController sender) => {
                        _lastButtonID = 2;

                        if (_onButtonCallback != null)
                        {
                            _onButtonCallback(this);
                        }
                    });
                    break;
                case 3:
                    oController.onClickedCallback += new syvelinGui3dButtonProEvent((syvelinIGui3dButtonProController sender) =>
                    {
                        _lastButtonID = 3;

                        if (_onButtonCallback != null)
                        {
                            _onButtonCallback(this);
                        }
                    });
                    break;
            }

            _buttons[n] = oController;
        }
    }
    public void onDestroy()
    {
        // Only the text's material and the base item are released here.
        _textItem.Term();
        _baseItem.Term();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Copies the host's new layer to the border, all buttons, the selection area and the text
        // so they render together.
        _border.item.layer = oObj.layer;

        for (int n = 0; n < _buttons.Length; ++n)
        {
            _buttons[n].item.layer = oObj.layer;
        }

        _itemSelectionArea.item.layer = _textItem.gameObject.layer = oObj.layer;
    }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
        _border.item.transparency = transparency;

        for (int n = 0; n < _buttons.Length; ++n)
        {
            _buttons[n].item.transparency = transparency;
        }

        // Copies the transparency to every child, including the text's material.
        _itemSelectionArea.item.transparency = _textItem.transparency = transparency;
    }
    private void onSelectionAreaClicked(syvelinIGui3dButtonProController sender)
    {
        _lastButtonID = -1;

        if (_onSelectionAreaCallback != null)
        {
            _onSelectionAreaCallback(this);
        }
    }
    private void onSelectionAreaGfx(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
        switch (eState)
        {
            case syvelinGui3dButtonProController.EGfxState.Selected:
                sender.item.mesh.color = _selectionAreaColor;
                break;
            case syvelinGui3dButtonProController.EGfxState.LongDown:
                // Color multiplied by a float scales alpha too, so long-press halves both the area
                // color and the text color including their opacity.
                sender.item.mesh.color = _selectionAreaColor * 0.5f;
                sender.text.color = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
                sender.text.Update();
                break;
            case syvelinGui3dButtonProController.EGfxState.NotSelected:
                sender.item.mesh.color = _selectionAreaColor;
                break;
            case syvelinGui3dButtonProController.EGfxState.Disable:
                sender.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundDisabledColor;
                break;
        }
    }
    private void update_presentation()
    {
        // The text is updated against the current base size first. Its local position, including
        // its z, then serves as the template for the button row.
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();

        var vScale = Vector3.one;
        var vSize = _baseItem.size;
        var vLocalPosition = _textItem.transform.localPosition;
        // Buttons form a 0.2-tall row along the bottom, each as wide as the base divided by the
        // button count and placed at x = slot × width. For example, a 2×1 base with 2 buttons
        // gives 1×0.2 buttons at x 0 and 1 and y -0.8.
        vLocalPosition.y = -(vSize.y - 0.2f);

        vSize.y = 0.2f;

        if (_buttons != null && _bntCount > 0)
        {
            vSize.x = vSize.x / _bntCount;

            // update button size
            var vScaleButton = vSize.x / vSize.y;
            if (vScaleButton >= 1)
            {
                vScale.x = vScale.x / vScaleButton;
            }
            else
            {
                vScale.y = vScale.y * vScaleButton;
            }
            // The mesh scale leaves a 0.02 gap in each direction. For example, a width of 1 gives
            // 0.98 and a height of 0.2 gives 0.9.
            vScale.x = 1 - 0.02f / vSize.x;
            vScale.y = 1 - 0.02f / vSize.y;

            // update button locations
            for (int nIter = 0; nIter < _bntCount; ++nIter)
            {
                vLocalPosition.x = nIter * vSize.x;
                _buttons[nIter].item.mesh.scale = vScale;
                _buttons[nIter].item.size = vSize;
                _buttons[nIter].item.transform.localPosition = vLocalPosition;
            }
        }

        if (_selectionAreaSize == null)
        {
            // With no size set, the selection area spans the main camera's world view delta, and
            // it is centered on screen unless an alignment was given.
            _itemSelectionArea.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewDelta.x, syvelin.Unity.Gui.System.mainCamera.worldViewDelta.y, 0);
        }
        else
        {
            _itemSelectionArea.item.size = (Vector3)_selectionAreaSize;
        }


        if (_selectionAreaAlignment == null)
        {
            _itemSelectionArea.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        }
        else
        {
            _itemSelectionArea.item.AlignToScreen((syvelinAlignUtility.EMode)_selectionAreaAlignment);
        }

        // The border matches the base size and sits slightly in front of it at z -0.001.
        _border.item.size = _baseItem.size;
        _border.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
    }
}
