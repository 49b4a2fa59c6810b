/*
 * Builds a titled list panel: a background item from a wrapped button controller, a bar along the
 * top with a back arrow, title, icon, separator line and option button, and a vertical list below.
 * onAwake must run once before any other member: it creates and parents every child, steps their
 * depth toward the camera, and wires bar clicks to the back callback and option-button clicks to
 * the option callback. update_presentation runs on Update and on the background's screen and size
 * changes. It gives the bar one row height across the full width and fills the rest with the list.
 * It then places arrow, title, icon, separator and option button inside the bar. Layer and
 * transparency changes of the background are copied to the children.
 */
using System.Collections.Generic;
using syvelin.Unity;
using UnityEngine;

public class syvelinGui3dEveListProController : syvelinIGui3dEveListProController
{
    #region Variables
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private syvelinIGui3dListProController _list;
    private syvelinIGui3dButtonProController _bar;
    private syvelinIGui3dButtonProController _barOptionButton;
    private syvelinIGui3dTextProController _barText;
    private syvelinGui3dMesh _back;
    private syvelinGui3dMesh _icon;
    private syvelinGui3dMeshChart _lines;
    /// <summary>
    /// Two endpoints and colours for the separator line; the arrays have length 2 and are filled in
    /// update_presentation.
    /// </summary>
    private Vector3[] _linesPoints = new Vector3[2];
    private Color[] _linesColors = new Color[2];
    private IconModel _iconOption;
    /// <summary>
    /// Depth reached by the children in onAwake, added to the base depth by zHeight.
    /// </summary>
    private float _zHeight;

    private syvelinGui3dEveBarProEvent _onBackCallback;

    private syvelinGui3dEveBarProEvent _onOptionClickCallback;


    #endregion


    #region Properties

    public syvelinIGui3dListProController list
    {
        get { return _list; }
        set { _list = value; }
    }
    public syvelinGui3dMesh icon
    {
        get { return _icon; }
        set { _icon = value; }
    }
    public string title
    {
        get { return _barText.text.text; }
        // Rebuilds the title text immediately rather than waiting for the next layout.
        set
        {
            _barText.text.text = value;
            _barText.text.Update();
        }
    }
    /// <summary>
    /// Becomes one row height after the first update_presentation.
    /// </summary>
    public float barHeight
    {
        get { return _bar.item.size.y; }
    }
    public IconModel iconOption
    {
        get { return _iconOption; }
    }

    #endregion

    # region Interface

    #region Impl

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

    public string label
    {
        get { return _base.text.text; }
        set { _base.text.text = value; }
    }

    public void Update()
    {
        _base.Update();

        update_presentation();
    }
    public syvelinGui3dEveBarProEvent onBackCallback
    {
        get { return _onBackCallback; }
        set { _onBackCallback = value; }
    }
    public syvelinGui3dEveBarProEvent onOptionClickCallback
    {
        get { return _onOptionClickCallback; }
        set { _onOptionClickCallback = value; }
    }

    #endregion

    /// <summary>
    /// The option button starts inactive, so it only shows once this is set to true.
    /// </summary>
    public bool showOption
    {
        get { return _barOptionButton.item.isActive; }
        set { _barOptionButton.item.isActive = value; }
    }

    #endregion

    #region Behaviour

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);

        item.name = "eveRowList";

        _base.onGfxStateCallback += onGfxState;

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        _base.text.anchor = TextAnchor.MiddleLeft;

        _base.text.Update();
        _base.item.isInteractive = false;

            // Pushes the background to local z 0.001, behind the children placed at negative z.
            _base.item.transform.localPosition = new Vector3(_base.item.transform.localPosition.x,
                _base.item.transform.localPosition.y, 0.001f);

        _base.text.text = "";

        _base.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };

        _base.item.mesh.texture = null;
        _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveListBackgroundColor;

        // pos tracks the stacking depth; each section steps it by -0.001, so after onAwake it ends
        // at -0.004 and that becomes _zHeight.
        Vector3 pos = Vector3.zero;
        pos.z += -0.001f;

        #region Bar

        {
            _bar = syvelin.Unity.Gui.System.CreateButton();
            _bar.item.transform.parent = _base.item.transform;
            _bar.item.name = "bar";
            _bar.onGfxStateCallback += onGfxState;

            _bar.text.text = "";
            _bar.text.anchor = TextAnchor.MiddleLeft;
            // The bar starts at z -0.014 rather than pos, and update_presentation later moves it
            // to -0.2.
            _bar.item.transform.localPosition = new Vector3(pos.x, pos.y, -0.014f);
            // Bar font is 30% of a row height, for example 12 for a 40-unit row.
            _bar.text.fontSize = msUtility.CalculateHeightRow(0);

            _bar.text.fontSize *= 0.3f;
            _bar.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBarBackground;
            _bar.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBarColor;
            _bar.text.Update();
        }

        pos.z += -0.001f;

        #region Text

        {
            _barText = syvelin.Unity.Gui.System.CreateText();
            _barText.item.name = "_barText";
            _barText.text.text = "";
            _barText.item.isInteractive = false;
            // A clear mesh and disabled overflow leave only a text strip inside the bar.
            _barText.item.mesh.color = Color.clear;
            _barText.text.color = syvelinGui3dSystem.skin.textColor;

            _barText.item.transform.parent = _bar.item.transform;
            _barText.text.anchor = TextAnchor.MiddleLeft;
            _barText.text.overflow = false;
            _barText.Update();
        }

        #endregion

        #endregion

        #region List

        {
            _list = syvelin.Unity.Gui.System.CreateList();
            _list.item.mesh.isEmpty = true;
            _list.horizontal = false;
            // Only its z is set here; update_presentation moves the list under the bar on every
            // layout.
            _list.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
            _list.scrollBar.item.isActive = true;
            _list.outline = false;
            _list.item.name = "list";

            _list.item.transform.parent = _base.item.transform;
            _list.item.transform.localPosition = new Vector3(pos.x, pos.y, -0.001f);
            _list.item.mesh.Update();
        }

        pos.z += -0.001f;

        #endregion

        #region Back

        {
            {
                GameObject go = new GameObject("arrowBack");
                go.transform.parent = _bar.item.transform;
                go.transform.localPosition = pos;
                _back = new syvelinGui3dMesh();
                _back.Init(go);
                _back.gameObject.name = "backArrow";
                _back.color = syvelin.Unity.Gui.System.skin.textColor;
                _back.texture = syvelin.Unity.Gui.System.skin.icons.texture;

                // The icon rect from the skin atlas supplies the texture size in x,y and the
                // offset in z,w.
                Vector4 arrowRect = syvelin.Unity.Gui.System.skin.icons.Get("arrow_right");

                _back.textureSize = new Vector2(arrowRect.x, arrowRect.y);
                _back.textureOffset = new Vector2(arrowRect.z, arrowRect.w);

                // Turns the right-pointing arrow art half a turn so it points the other way.
                _back.RotateUV(180);

                _back.Update();
            }

            // The whole bar, not just the arrow, raises the back callback; with no callback set
            // the click is ignored.
            _bar.onClickedCallback = delegate(syvelinIGui3dButtonProController sender)
            {
                if (_onBackCallback != null)
                    _onBackCallback(this);
            };
        }

        pos.z += -0.001f;

        #endregion

        #region Icon

        {
            GameObject go = new GameObject("icon");
            go.transform.parent = _bar.item.transform;
            go.transform.localPosition = pos;

            _icon = new syvelinGui3dMesh();
            _icon.Init(go);
            _icon.gameObject.name = "icon";
            _icon.Update();
        }

        #endregion

        #region Lines
        {
            _lines = new syvelinGui3dMeshChart();
            _lines.Init();
            _lines.gameObject.name = "_lines";
            _lines.gameObject.transform.parent = _bar.item.transform;
            _lines.gameObject.transform.localPosition = pos;
            _lines.gameObject.transform.Rotate(0, 0, 90);

            _lines.eType = EChartType.MixedLine;
            _lines.color = syvelin.Unity.Gui.System.skin.eveListSeparatorColor;

            // Both endpoints start at zero with white colours; the real coordinates are written on
            // each layout.
            for (var i = 0; i < _linesColors.Length; i++)
            {
                _linesColors[i] = Color.white;
                _linesPoints[i] = Vector3.zero;
            }
        }

        #endregion

        #region _barOptionButton
        {
            _barOptionButton = syvelin.Unity.Gui.System.CreateButton();
            _barOptionButton.item.name = "_barOptionButton";
            _barOptionButton.item.transform.parent = _bar.item.transform;
            _barOptionButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
            {
                if (_onOptionClickCallback != null) _onOptionClickCallback(this);
            };

            // Selected state shows IconSelected only when the icon model has one; any other state
            // shows the normal icon, and with no model nothing changes.
            _barOptionButton.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
            {
                if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                {
                    if (_iconOption != null && _iconOption.IconSelected != null)
                    {
                        _barOptionButton.item.mesh.texture = _iconOption.IconSelected;
                        _barOptionButton.item.mesh.textureSize = _iconOption.IconSelectedTextureSize;
                        _barOptionButton.item.mesh.textureOffset = _iconOption.IconSelectedTextureOffset;
                        _barOptionButton.item.mesh.color = _iconOption.IconSelectedTextureColor;
                    }
                }
                else
                {
                    if (_iconOption != null)
                    {
                        _barOptionButton.item.mesh.texture = _iconOption.Icon;
                        _barOptionButton.item.mesh.textureSize = _iconOption.IconTextureSize;
                        _barOptionButton.item.mesh.textureOffset = _iconOption.IconTextureOffset;
                        _barOptionButton.item.mesh.color = _iconOption.IconTextureColor;
                    }
                }
            };

            // The option button starts with no texture, a clear colour and inactive until
            // showOption and SetIconOption give it a look.
            _barOptionButton.item.mesh.texture = null;
            _barOptionButton.item.mesh.color = Color.clear;

            _barOptionButton.text.text = "";
            _barOptionButton.text.Update();
            _barOptionButton.item.isActive = false;
        }
        #endregion

        _zHeight = pos.z;
    }

    public void onDestroy()
    {
        _base.onDestroy();

        // The arrow, icon and separator meshes were built directly with new and Init, so they are
        // terminated here explicitly.
        _icon.Term();
        _back.Term();
        _lines.Term();

    }

    #endregion

    #region Event

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
      

        // Chained assignment copies the background's new layer to every child listed.
        _barText.item.layer =  _barOptionButton.item.layer =  _back.gameObject.layer =  _icon.gameObject.layer =  _list.item.layer =  _lines.gameObject.layer =   _bar.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        // Chained assignment copies one transparency value to bar, title, option button, list and
        // separator.
        _barText.item.transparency = _barOptionButton.item.transparency = _list.item.transparency = _lines.transparency = _bar.item.transparency = transparency;
    }

    #endregion

    #region Util

    private void update_presentation()
    {
        // Example: background 400x300 and row height 40 give a 400x40 bar and a 400x260 list
        // placed at y -40.
        _bar.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0),
                                     _bar.item.size.z);

        _list.item.size = new Vector3(_base.item.size.x,
                                      _base.item.size.y - _bar.item.size.y, _base.item.size.z);

        _list.item.transform.localPosition = new Vector3(0, -_bar.item.size.y, _list.item.transform.localPosition.z);

        // The arrow is a quarter row wide and as tall as the bar text bounds, centred vertically
        // in the bar.
        _back.size = new Vector3(msUtility.CalculateHeightRow(0) / 4, _bar.text.textBounds.size.y, 0);
        _back.gameObject.transform.localPosition = new Vector3(0, -(_bar.item.size.y - _back.size.y) / 2,
                                                               _back.gameObject.transform.localPosition.z);

        // Icon is 75% of the bar height; with a 40 bar it is 30 square at x = 400 - 30 - 5, using
        // a row/8 margin of 5.
        _icon.size = new Vector3(_bar.item.size.y * 0.75f, _bar.item.size.y * 0.75f, 0);
        _icon.gameObject.transform.localPosition =
            new Vector3(_bar.item.size.x - _icon.size.x - msUtility.CalculateHeightRow(0) / 8,
                        -(_bar.item.size.y - _icon.size.y) / 2, -0.001f);

        _back.Update();
        _icon.Update();

        // The title spans the bar minus icon and arrow and starts right after the arrow.
        _barText.item.size = new Vector3(_bar.item.size.x - _icon.size.x - _back.size.x, _bar.item.size.y);
        _barText.item.transform.localPosition = new Vector3(_back.size.x, -(_bar.item.size.y - _barText.item.size.y) / 2,
                                                            -0.003f);
        _barText.text.fontSize = msUtility.CalculateHeightRow(0);

        _barText.text.fontSize *= 0.3f;

        _barText.text.Update();

        // Both endpoints sit at y equal to minus the bar height, so the separator runs along the
        // bar's bottom edge across its full width.
        _linesPoints[0].x = 0;
        _linesPoints[0].y = -_bar.item.size.y;
        _linesPoints[1].x = _bar.item.size.x;
        _linesPoints[1].y = -_bar.item.size.y;
        _lines.SetMixedLine(_linesPoints, _linesColors);
        _lines.Update();

        _bar.text.containerSize = new Vector3(_bar.item.size.x - _icon.size.x, _bar.item.size.y);
        // Each layout resets the bar to z -0.2.
        _bar.item.transform.localPosition = new Vector3(0, 0, -0.200f);
        _bar.text.Update();


        // Same size as the icon and placed just left of it: with the numbers above, x = 400 - 30 -
        // 5 - 30 = 335.
        _barOptionButton.item.size = new Vector3(_bar.item.size.y * 0.75f, _bar.item.size.y * 0.75f, 0);
        _barOptionButton.item.transform.localPosition =
            new Vector3(_bar.item.size.x - _barOptionButton.item.size.x 
                                         - msUtility.CalculateHeightRow(0) / 8 - _icon.size.x,
                        -(_bar.item.size.y - _icon.size.y) / 2, -0.001f);
        _barOptionButton.item.mesh.scale = msUtility.CalculateScale(_barOptionButton.item.size, 0.75f);
        _barOptionButton.item.mesh.Update();
    }

    #endregion

    public void AddItem(syvelinIGui3dBaseController item)
    {
        // Rows go into the inner list, not into the panel itself.
        _list.AddItem(item, null, false);
    }

    public void RemoveAllItems(bool destroy = true)
    {
        _list.RemoveAllItems(destroy);
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    public void SetIconOption(IconModel icon)
    {
        // Stored for the gfx-state handler; a null model is stored too, but the button keeps
        // whatever texture it already shows.
        _iconOption = icon;

        if (_iconOption != null)
        {
            _barOptionButton.item.mesh.texture = icon.Icon;
            _barOptionButton.item.mesh.textureSize = icon.IconTextureSize;
            _barOptionButton.item.mesh.textureOffset = icon.IconTextureOffset;
            _barOptionButton.item.mesh.color = icon.IconTextureColor;
        }
    }

    
}
