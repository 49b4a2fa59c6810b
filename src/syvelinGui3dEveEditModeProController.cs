/*
 * Controller for an edit-mode picker: a base button that draws a single row of icon buttons over a
 * background strip and, when effects are on, over a blurred render texture. onAwake must run
 * first. It builds the background button and the button matrix as children of the base item and
 * hooks the item's screen, size, layer and transparency events, so the layout and child state
 * follow the item. setOptions fills the matrix from a list of IconModel. update_presentation sizes
 * the strip and centres the row on Update or on a size or screen change. Clicks report an edit
 * mode through onCloseCallback.
 */
using System.Collections.Generic;
using UnityEngine;

//===============================================
// Controller
//===============================================

public class syvelinGui3dEveEditModeProController : syvelinIGui3dEveEditModeProController, syvelinIGui3dBaseController
{
    /// <summary>
    /// Base button whose item, text and zHeight this controller exposes; the background strip and
    /// the matrix are parented under its item.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

    private syvelinIGui3dEveButtonMatrixProController _buttonMatrix = null;
    private syvelinIGui3dButtonProController _buttonBackground = null;
    private syvelinGui3dEveEditModeProEvent _onCloseCallback = null;
    private float _zHeight = 0;

    /// <summary>
    /// Receives this controller and an edit mode. Base clicks pass msUtility.editMode and icon
    /// clicks pass the chosen icon's editMode. While it is null, clicks are ignored.
    /// </summary>
    public syvelinGui3dEveEditModeProEvent onCloseCallback { get { return _onCloseCallback; } set { _onCloseCallback = value; } }
    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    /// <summary>
    /// Adds this controller's own depth to the base button's depth. After onAwake that depth is
    /// -0.002.
    /// </summary>
    public float zHeight { get { return _base.zHeight + _zHeight; } }

    /// <summary>
    /// The base button updates first. The strip and row are then laid out again and the blur
    /// settings are fetched again, on every call.
    /// </summary>
    public void Update()
    {
        _base.Update();
        //-------------------------------
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        // The base must be awoken first, because item and text below are read from it.
        _base.onAwake(behaviour);
        //------------------------------
        _base.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(onGfxState);
        //------------------------------
        item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);
        //------------------------
        text.anchor = TextAnchor.MiddleLeft;
        text.text = "";
        text.Update();
        //-------------------------
        _base.onClickedCallback += new syvelinGui3dButtonProEvent(sender => 
        {
            if (_onCloseCallback != null) 
            {
                // A click on the base button itself reports msUtility.editMode, not an icon's
                // editMode.
                _onCloseCallback(this, msUtility.editMode);
            }
        });
        //----------------------
        _buttonBackground = syvelin.Unity.Gui.System.CreateButton();
        _buttonBackground.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(onGfxState);
        _buttonBackground.item.name = "_buttonBackground";
        _buttonBackground.item.transform.parent = _base.item.transform;
        _buttonBackground.item.isInteractive = false;
        _buttonBackground.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _buttonBackground.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        // The GalteNex skin overrides the backdrop colour set just above.
        if(syvelin.Unity.Gui.System.skin.eSkin == syvelinEGui3dSkinPro.GalteNex) { _buttonBackground.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC; }
        _buttonBackground.text.text = "";
        _buttonBackground.text.Update();
        //----------------------
        _buttonMatrix = msFactory.CreateButtonMatrix();
        _buttonMatrix.item.transform.parent = _base.item.transform;
        _buttonMatrix.item.name = "_buttonMatrix";
        // The matrix draws no mesh of its own, so only its buttons are visible.
        _buttonMatrix.item.mesh.isEmpty = true;
        //---------------------
        Vector3 position = Vector3.zero;
        //--------------
        position.z = -0.001f;
        // Two steps of -0.001 give -0.002. That value is stored in _zHeight after setBlur has
        // styled the base.
        position.z += -0.001f;
        setBlur();
        _zHeight = position.z;
    }

    public void onDestroy()
    {
        _base.onDestroy();
    }

    private void onScreenChanged(float w, float h) { update_presentation(); }
    /// <summary>
    /// Children take the base item's layer so they render together with it.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer) { _buttonBackground.item.layer = _buttonMatrix.item.layer = oObj.layer; }
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) { update_presentation(); }
    /// <summary>
    /// One transparency value is copied to both children.
    /// </summary>
    private void onTransparencyChanged(float transparency) { _buttonBackground.item.transparency = _buttonMatrix.item.transparency = transparency; }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {}

    //=================================================
    // Private methods
    //=================================================

    private void update_presentation() 
    {
        // heightOption counts rows of four buttons. Up to 7 buttons give 1 and 8 to 11 give 2,
        // because integer division truncates.
        byte heightOption = 1;
        if (_buttonMatrix.buttons.Count > 4) 
        {
            heightOption = (byte)(_buttonMatrix.buttons.Count / 4);
        }
        float normalButtonHeight = msUtility.CalculateHeightRow(0) * heightOption;
        // If the stacked height is taller than the app height, the strip falls back to the base
        // item's own height.
        if (normalButtonHeight > msScreen.AppHeight) 
        {
            normalButtonHeight = _base.item.size.y;
        }
        // The width counts at most four buttons, which matches the rows-of-four height above.
        int buttonsCount = _buttonMatrix.count;
        if (_buttonMatrix.buttons.Count > 4) 
        {
            buttonsCount = 4;
        }
        //---------------
        setBlur();
        //--------------------
        _buttonBackground.item.size = new Vector3(_base.item.size.x, normalButtonHeight);
        // The strip is as wide as the base, so the x term is 0. For y, a base of 0.3 and a strip
        // of 0.1 give -(0.3 - 0.1) / 2 = -0.1.
        _buttonBackground.item.transform.localPosition = new Vector3((_base.item.size.x - _buttonBackground.item.size.x) / 2, -(_base.item.size.y - _buttonBackground.item.size.y) / 2, -0.005f);
        // Vertical texture scale is measured in row heights, so a strip two rows tall gets 2.
        _buttonBackground.item.mesh.textureSize = new Vector2(1.0f, _buttonBackground.item.size.y / msUtility.CalculateHeightRow(0));
        _buttonBackground.item.mesh.Update();
        //---------------------
        _buttonMatrix.item.size = new Vector3(normalButtonHeight * buttonsCount + (normalButtonHeight * buttonsCount) / 2, normalButtonHeight);
        // Row width is 1.5 × height × buttons, so height 0.1 with 3 buttons gives 0.45. The row is
        // centred across the base and sits at z -0.01, more negative than the strip's -0.005.
        _buttonMatrix.item.transform.localPosition = new Vector3((_base.item.size.x - _buttonMatrix.item.size.x) / 2, -(_base.item.size.y - _buttonMatrix.item.size.y) / 2, -0.01f);
        _buttonMatrix.item.mesh.Update();
    }

    private void setBlur() 
    {   
        // With FX on, the base shows part of a blurred render texture with a white mesh and black
        // text. Otherwise it is a translucent black panel with alpha 0.8.
        if (msUtility.useFX) 
        {
            int layer;
            RenderTexture texture;
            Vector2 offset;
            Vector2 size;
            // Layer, texture and UVs are replaced only when the system returns blur settings; the
            // colours are set in both cases.
            if (syvelin.Unity.Gui.System.GetBluredTextureSetting(_base, out layer, out texture, out offset, out size))
            {
                _base.item.layer = layer;
                _base.item.mesh.textureRender = texture;
                _base.item.mesh.textureOffset = offset;
                _base.item.mesh.textureSize = size;
            }
            //----------
            _base.item.mesh.color = Color.white;
            _base.text.color = Color.black;
            _base.text.Update();
        }
        else 
        {
            _base.item.mesh.color = new Color(0, 0, 0, 0.8f);
            _base.text.Update();
        }
    }

    /// <summary>
    /// Rebuilds the matrix as one line with one button per icon. The count is cast to byte, so it
    /// is taken modulo 256.
    /// </summary>
    public void setOptions(List<IconModel> icons) 
    {
        byte optionsCount = (byte)icons.Count;
        byte linesCount = 1;
        _buttonMatrix.CreateMatrix(optionsCount, linesCount);
        //-------------------
        for (int i = 0; i < _buttonMatrix.buttons.Count; ++i) 
        {
            // The button's ID is set below to its index and parsed back here to find its icon.
            // Selected shows IconSelectedTextureColor and any other state shows IconTextureColor.
            // The list is read when the handler fires, so later changes the caller makes to it are
            // seen.
            _buttonMatrix.buttons[i].onGfxStateCallback = delegate (syvelinIGui3dEveButtonPresetProController sender, syvelinGui3dEveButtonPresetProController.EGfxState eState) 
            {
                int ID = -1;
                if (int.TryParse(sender.ID, out ID))
                {
                    if (eState == syvelinGui3dEveButtonPresetProController.EGfxState.Selected) {
                        sender.secondImage.color = icons[ID].IconSelectedTextureColor;
                    }
                    //------------
                    else {
                        sender.secondImage.color = icons[ID].IconTextureColor;
                    }
                }
            };
            //-----------------------
            _buttonMatrix.buttons[i].ID = i.ToString();
            _buttonMatrix.buttons[i].secondImage.texture = icons[i].Icon;
            _buttonMatrix.buttons[i].secondImage.color = icons[i].IconTextureColor;
            _buttonMatrix.buttons[i].secondImage.textureSize = icons[i].IconTextureSize;
            _buttonMatrix.buttons[i].secondImage.textureOffset = icons[i].IconTextureOffset;
            _buttonMatrix.buttons[i].secondImage.Update();
            _buttonMatrix.buttons[i].secondImage.scale = new Vector3(0.5f, 0.5f);
            //-----------------
            _buttonMatrix.buttons[i].text.text = "";
            _buttonMatrix.buttons[i].text.Update();
            // The buttons lose their own texture and colour, so only the icon in secondImage
            // shows.
            _buttonMatrix.buttons[i].item.mesh.texture = null;
            _buttonMatrix.buttons[i].item.mesh.color = Color.clear;
            //----------------
            _buttonMatrix.buttons[i].onClickedCallback = delegate (syvelinIGui3dEveButtonPresetProController sender) 
            {
                // Icon clicks report that icon's editMode, looked up by the parsed ID.
                if (_onCloseCallback != null) 
                {
                    int ID = -1;
                    if (int.TryParse(sender.ID, out ID)) 
                    {
                        _onCloseCallback(this, icons[ID].editMode);
                    }
                }
            };
        }
        // Refreshes the matrix once, after every button has been configured.
        _buttonMatrix.Update();
    }
}
