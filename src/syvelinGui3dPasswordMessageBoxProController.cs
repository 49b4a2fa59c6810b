/*
 * Runs a password prompt: a background button holding a message strip, a masked editable text
 * field with a placeholder, and an outline around the strip. onConfirmPassword is raised either by
 * clicking the box or by finishing keyboard entry with Done, and the handler reads the entry back
 * with GetValue. onAwake must run before any layout, because it creates the children that
 * update_presentation positions on size and screen changes.
 */
using UnityEngine;
using syvelinUnityGui = syvelin.Unity.Gui.System;

//Gui password message box pro class skeleton
public class syvelinGui3dPasswordMessageBoxProController : syvelinIGui3dPasswordMessageBoxProController
{
    //--- Members ------------------------------------------------------------
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    private syvelinIGui3dButtonProController _message;
    private syvelinIGui3dTextProController _input;
    private syvelinIGui3dLineBorderProController _border;

    private float _zHeight;
    private syvelinGui3dPasswordMessageBoxProEvent _onConfirmPassword;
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
    public syvelinGui3dPasswordMessageBoxProEvent onConfirmPassword
    {
        get
        {
            return _onConfirmPassword;
        }
        set
        {
            _onConfirmPassword = value;
        }
    }
    //--- Methods ------------------------------------------------------------

    #region events

    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        // The base button must be awake first, because its item, text and callbacks are used
        // below.
        _base.onAwake(behaviour);

        _base.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b)
        {
        };

        // A click on the base button confirms, in addition to the keyboard Done action handled
        // below.
        _base.onClickedCallback += delegate (syvelinIGui3dButtonProController a)
        {
            if (_onConfirmPassword != null)
            {
                _onConfirmPassword(this);
            }
        };

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        text.text = "";
        text.anchor = TextAnchor.MiddleLeft;
        text.Update();

        _message = syvelinUnityGui.CreateButton();
        _message.item.name = "_message";
        _message.item.transform.parent = _base.item.transform;
        _message.onGfxStateCallback += delegate (syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b)
        {
        };
        // The message strip shows the skin's background texture and colour and has no label text.
        _message.item.mesh.texture = syvelinUnityGui.skin.eveBackgroundTexture;
        _message.item.mesh.color = syvelinUnityGui.skin.eveBackgroundColorC;
        _message.text.text = "";
        _message.text.Update();

        _input = syvelinUnityGui.CreateText();
        _input.item.name = "_input";
        _input.item.transform.parent = _base.item.transform;
        _input.item.mesh.texture = null;
        // Editable, masked input with a placeholder; its text is what GetValue returns.
        _input.editable = true;
        _input.text.password = true;
        _input.item.mesh.color = Color.clear;
        _input.text.text = "";
        _input.placeholderValue = "Password";
        _input.text.Update();

        _input.onKeyboardCallback += delegate (syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController)
        {
            // Only Done confirms: a cancelled entry, or the Cancel sent when a handler hides the
            // keyboard, confirms nothing.
            if (eAction == syvelinKeyboardManagerController.EKeybordAction.Done)
            {
                if (_onConfirmPassword != null)
                {
                    _onConfirmPassword(this);
                }
            }
        };

        _border = syvelinUnityGui.CreateLineBorder();
        _border.item.transform.parent = _base.item.transform;
        _border.item.name = "_border";
        // Only update_presentation sizes and places the border, matching the message strip.
        _border.lineColor = Color.white;
        _border.radius = 0f;

        Vector3 direction = Vector3.zero;
        direction.z = -msLayer.m_distanceBetweenTwoLayers;

        // The offset is one layer spacing in negative z.
        _zHeight = direction.z;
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
        Debug.Log(string.Format("SET LAYER {0} TO PASSWORD MESSAGE BOX", oObj.layer));
        // The children are separate items, so the box's layer is copied to each of them.
        _border.item.layer = _input.item.layer = _message.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        _border.item.transparency = _input.item.transparency = _message.item.transparency = transparency;
    }

    #endregion

    //--- presentation -------------------------------------------------------
    void update_presentation()
    {
        // The backdrop is refreshed on every layout pass, before the children are placed.
        SetBlur();


        //update message
        _message.item.mesh.textureSize = new Vector2(1f, _message.item.size.y / msUtility.CalculateHeightRow(0));
        // The strip is the box width divided by 1.1 and two rows high, centred and one layer in
        // front. For a box 1.1 wide and 1.0 high with a row height of 0.1, the strip is 1.0 by 0.2
        // at (0.05, -0.4).
        _message.item.size = new Vector3(_base.item.size.x / 1.1f, msUtility.CalculateHeightRow(0) * 2);
        _message.item.transform.localPosition = new Vector3((_base.item.size.x - _message.item.size.x) / 2f, -(_base.item.size.y - _message.item.size.y) / 2f, -msLayer.m_distanceBetweenTwoLayers);
        //update input
        _input.item.size = _message.item.size;
        // The input takes the strip's size and centre but sits five layer spacings in front of the
        // box.
        _input.item.transform.localPosition = new Vector3((_base.item.size.x - _input.item.size.x) / 2f, -(_base.item.size.y - _input.item.size.y) / 2f, -5 * msLayer.m_distanceBetweenTwoLayers);
        _input.text.fontSize = msUtility.CalculateFontSize(_input.item.size, msUtility.EFontSize.medium, 1f);
        _input.text.Update();
        // update border
        _border.item.size = _message.item.size;
        _border.item.transform.localPosition = _message.item.transform.localPosition;
    }

    /// <summary>
    /// With effects on, it uses the layer and render texture from GetBluredTextureSetting when that
    /// call returns true, with a white tint. Otherwise it uses a black backdrop with alpha 210 of
    /// 255 (about 0.82) and no texture.
    /// </summary>
    void SetBlur()
    {
        if (msUtility.useFX == true)
        {
            int layer;
            RenderTexture res;
            Vector2 resOffset, resSize;

            if (syvelinUnityGui.GetBluredTextureSetting(_base, out layer, out res, out resOffset, out resSize) == true)
            {
                _base.item.layer = layer;
                _base.item.mesh.textureRender = res;
            }
            _base.item.mesh.color = Color.white;
        }
        else
        {
            _base.item.mesh.color = new Color32(0, 0, 0, 210);
            _base.item.mesh.texture = null;
        }
    }

    //--- Interface ----------------------------------------------------------
    public string GetValue()
    {
        // The input's text is empty until the user types, because onAwake clears it.
        return _input.text.text;
    }
}
