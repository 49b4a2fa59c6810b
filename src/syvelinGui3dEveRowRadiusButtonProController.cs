/*
 * Builds a row from a base row controller plus two children of its item: a radio button on the
 * right and a text field to its left. onAwake creates both children and hooks the base item's
 * screen, size, layer and transparency events. update_presentation sizes and places the children
 * according to which of them are active. Clicking the radio flips _radiusValue, may refresh
 * whether the field is editable, and raises onSelectionChange. A keyboard Done raises onTextChange
 * when the text differs from the last text reported.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;


public class syvelinGui3dEveRowRadiusButtonProController : syvelinIGui3dEveRowRadiusButtonProController
{
    public syvelinIGui3dItem item
    {
        get
        {
            return _base.item;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _base.text;
        }
    }

    /// <summary>
    /// The row's own offset, set in onAwake to minus 0.001, is added to the base
    /// depth.
    /// </summary>
    public float zHeight
    {
        get
        {
            return _base.zHeight + _zHeight;
        }
    }

    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    public syvelinGui3dEveRowProController baseItemRow
    {
        get
        {
            return _base;
        }
    }



    /// <summary>
    /// update_presentation picks its layout branch from this flag and radiusEnabled, so a change
    /// takes effect on the next Update or on a size or screen callback.
    /// </summary>
    public bool inputEnabled
    {
        get
        {
            return _input.item.isActive;
        }
        set
        {
            _input.item.isActive = value;
        }
    }

    public bool radiusEnabled
    {
        get
        {
            return _radius.item.isActive;
        }
        set
        {
            _radius.item.isActive = value;
        }
    }

    public syvelinGui3dEveRowRadiusButtonProSelectionEvent onSelectionChange
    {
        get
        {
            return _onSelectionChange;
        }
        set
        {
            _onSelectionChange = value;
        }
    }

    public syvelinGui3dEveRowRadiusButtonProTextEvent onTextChange
    {
        get
        {
            return _onTextChange;
        }
        set
        {
            _onTextChange = value;
        }
    }

    public int id
    {
        get
        {
            return _id;
        }
        set
        {
            _id = value;
        }
    }

    /// <summary>
    /// Unlike a click, assigning this raises no onSelectionChange; it only swaps the radio texture
    /// and reapplies the input state.
    /// </summary>
    public bool radiusValue
    {
        get
        {
            return _radiusValue;
        }
        set
        {
            _radiusValue = value;
            updateRadiusValue();
        }
    }
    /// <summary>
    /// Returns an empty string while the field is inactive, even if the field holds text.
    /// </summary>
    public string textValue
    {
        get
        {
            if(_input.item.isActive == true)
            {
                return _input.text.text;
            }

            return "";
        }
        set
        {
            _input.text.text = value;
            _input.text.Update();
        }
    }

    /// <summary>
    /// When this flag is true, the field is editable only while the radio is selected; when it is
    /// false, the field is always editable. The setter reapplies this immediately.
    /// </summary>
    public bool enableTextChangeOnRadioSelected
    {
        get
        {
            return _enableTextChangeOnRadioSelected;
        }
        set
        {
            _enableTextChangeOnRadioSelected = value;
            updateInputState();
        }
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);
        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        // The label is anchored to the middle left, which leaves the right side free for the radio
        // and the field.
        text.anchor = TextAnchor.MiddleLeft;
        text.Update();

        // Only the z of padding is used; it becomes the row's own depth offset at the end of
        // onAwake.
        Vector3 padding = Vector3.zero;
        padding.z = -0.001f;




        // Parenting the radio to the base item makes it move and scale with the row; its size and
        // position are set later by update_presentation.
        _radius = syvelin.Unity.Gui.System.CreateButton();
        _radius.item.transform.parent = _base.item.transform;
        _radius.item.name = "_radius";
        _radius.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b)
        {
        };
        _radius.item.mesh.texture = syvelin.Unity.Gui.System.skin.radiusTexture;
        _radius.item.mesh.color = Color.white;
        _radius.text.text = "";
        _radius.text.Update();
        _radius.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            // The value is flipped before the input refresh and the callback, so listeners receive
            // the new selection state.
            _radiusValue = !_radiusValue;
            if (_enableTextChangeOnRadioSelected)
            {
                updateInputState();
            }
            if (_onSelectionChange != null)
            {
                _onSelectionChange(this, _radiusValue);
            }
        };


        _input = syvelin.Unity.Gui.System.CreateText();
        _input.item.transform.parent = _base.item.transform;
        _input.item.name = "_name";
        // With the default flag of true, the field starts out not editable, which matches the
        // initially unselected radio.
        _input.editable = !_enableTextChangeOnRadioSelected;

        _input.onKeyboardCallback += delegate (syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController)
        {


            if (eAction == syvelinKeyboardManagerController.EKeybordAction.Done)
            {
                // _currentText starts empty, so the first Done with non-empty text is reported. It
                // is updated only when a listener exists, so text entered while no listener is
                // attached is still counted as new later.
                if (_currentText != textController.text.text && _onTextChange != null)
                {
                    _onTextChange(this, textController.text.text);
                    _currentText = textController.text.text;
                }
            }

        };

        _zHeight = padding.z;
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }


    #region Private callback
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The chained assignment gives the field, the radio and the base item the layer of the
        // object that raised the event.
        _input.item.layer = _radius.item.layer = _base.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    private void onTransparencyChanged(float transparency)
    {
        // The chained assignment gives the radio, the field and the base item the same
        // transparency.
        _radius.item.transparency = _input.item.transparency = _base.item.transparency = transparency;
    }
    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {

    }
    #endregion


    #region Private methods

    private void update_presentation()
    {
        if (_radius.item.isActive == true && _input.item.isActive == true)
        {
            // scaleFactor is the row height relative to a standard row height, so the radio grows
            // with taller rows. The radio sits flush right and is vertically centred, with z at
            // -0.005 in front of the row. For example, in a 10 by 2 row with a 1 by 1 radio, the
            // radio sits at (9, -0.5), and the field is 4 by 1 at (5, -0.5).
            float scaleFactor = _base.item.size.y / msUtility.CalculateHeightRow();
            _radius.item.size = msUtility.CalculateComponentSize(_base.item.size.x, 1) * scaleFactor;
            _radius.item.transform.localPosition = new Vector3(_base.item.size.x - _radius.item.size.x, - (_base.item.size.y - _radius.item.size.y) / 2f, -0.005f);
            _radius.item.mesh.scale = msUtility.CalculateScale(_radius.item.size, 0.4f);
            _radius.item.mesh.Update();
            _input.item.size = new Vector3(_base.item.size.x / 2f - _radius.item.size.x, _radius.item.size.y);
            _input.item.transform.localPosition = new Vector3(_base.item.size.x - _input.item.size.x - _radius.item.size.x, - (_base.item.size.y - _input.item.size.y) / 2f, -0.005f);
            _input.text.fontSize = msUtility.CalculateFontSize((Vector2)_input.item.size, msUtility.EFontSize.large);
            _input.text.Update();

        }
        else if (_radius.item.isActive == true && _input.item.isActive == false)
        {
            float scaleFactor = _base.item.size.y / msUtility.CalculateHeightRow();
            _radius.item.size = msUtility.CalculateComponentSize(_base.item.size.x, 1) * scaleFactor;
            _radius.item.transform.localPosition = new Vector3(_base.item.size.x - _radius.item.size.x, -(_base.item.size.y - _radius.item.size.y) / 2f, -0.005f);
            _radius.item.mesh.scale = msUtility.CalculateScale(_radius.item.size, 0.4f);
            _radius.item.mesh.Update();
        }
        else if (_radius.item.isActive == false && _input.item.isActive == true)
        {
            // Without the radio, the field takes the right half of the row. Its height comes from
            // the radio's last size, because the radio's size is not recomputed in this branch.
            _input.item.size = new Vector3(_base.item.size.x / 2f, _radius.item.size.y);
            _input.item.transform.localPosition = new Vector3(_base.item.size.x - _input.item.size.x, -(_base.item.size.y - _input.item.size.y) / 2f, -0.005f);
            _input.text.fontSize = msUtility.CalculateFontSize((Vector2)_input.item.size, msUtility.EFontSize.large);
            _input.text.Update();
        }


    }

    /// <summary>
    /// Shows the selected or unselected skin texture for _radiusValue, then reapplies editability,
    /// since the field may depend on the selection.
    /// </summary>
    private void updateRadiusValue()
    {
        if (_radiusValue)
        {
            _radius.item.mesh.texture = syvelin.Unity.Gui.System.skin.radiusSelectedTexture;
        }
        else
        {
            _radius.item.mesh.texture = syvelin.Unity.Gui.System.skin.radiusTexture;
        }
        _radius.item.mesh.Update();
        updateInputState();
    }

    /// <summary>
    /// While editability follows the radio, the field gets the skin background colour when editable
    /// and black when locked; otherwise it is always editable and its colour is left alone.
    /// </summary>
    private void updateInputState()
    {
        if (_enableTextChangeOnRadioSelected == true)
        {
            _input.editable = _radiusValue;
            if (_input.editable)
            {
                _input.item.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
            }
            else
            {
                _input.item.mesh.color = Color.black;
            }
        }
        else
        {
            _input.editable = true;
        }


    }
    #endregion


    #region Private fields
    private syvelinGui3dEveRowProController _base = new syvelinGui3dEveRowProController();

    private syvelinIGui3dButtonProController _radius;
    private syvelinIGui3dTextProController _input;

    private string _currentText = "";

    private float _zHeight;

    /// <summary>
    /// -1 is the default until a caller assigns an id; this class only stores it.
    /// </summary>
    private int _id = -1;


    private syvelinGui3dEveRowRadiusButtonProSelectionEvent _onSelectionChange;
    private syvelinGui3dEveRowRadiusButtonProTextEvent _onTextChange;

    /// <summary>
    /// Starts unselected, which matches the unselected texture assigned to the radio in onAwake.
    /// </summary>
    private bool _radiusValue;

    private bool _enableTextChangeOnRadioSelected = true;
    #endregion
}
