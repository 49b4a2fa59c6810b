/*
 * Extends an event row with one button that sits at the row's right edge in row style, covers the
 * item in icon style, and is left where it was in summary style. onAwake wraps the base row,
 * subscribes to the base item's screen, layer, size and transparency changes, and creates the
 * button. Those events, along with Update, IsHide and IsDisable, all call update_presentation.
 * That method places the button, applies the hide and disable styling, and pushes the disabled
 * state into the base row. A click goes to onTimerButtonClick or onClickComponentCallback
 * depending on isTimerMode at the time of the click.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// class controller
/// </summary>
public class syvelinGui3dEveRowTimerEditorProController : syvelinIGui3dEveRowTimerEditorProController, syvelinIGui3dBaseController
{
    #region private variables, constant and properties
    /// <summary>
    /// The wrapped row supplies the item, text and overflow scaling, and it also stores the hide
    /// and disable state. The item and text properties forward straight to it.
    /// </summary>
    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

    // button used to edit
    private syvelinIGui3dButtonProController _timerEditorButton = null;

    /// <summary>
    /// current content
    /// </summary>
    private IconModel _chartIcon = null;
    #endregion

    #region event handlers
    /// <summary>
    /// Raised on a button click only while isTimerMode is false, with this controller as the
    /// sender.
    /// </summary>
    private syvelinGui3dEveRowTimerEditorProEvent _onTimerButtonClick = null;
    public syvelinGui3dEveRowTimerEditorProEvent onTimerButtonClick
    {
        get { return _onTimerButtonClick; }
        set { _onTimerButtonClick = value; }
    }

    /// <summary>
    /// Raised instead of onTimerButtonClick while isTimerMode is true, with no arguments.
    /// </summary>
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get { return _onClickComponentCallback; }
        set { _onClickComponentCallback = value; }
    }
    #endregion

    #region readonly properties
    public syvelinGui3dEveRowProController baseItemRow
    {
        get { return _baseItem; }
    }

    public syvelinIGui3dItem item
    {
        get { return _baseItem.item; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _baseItem.text; }
    }

    /// <summary>
    /// Set to -0.001 in onAwake and used as the button's local z in every layout pass.
    /// </summary>
    private float _zHeight = 0;
    public float zHeight
    {
        get { return _zHeight; }
    }
    #endregion
    #region public functions
    /// <summary>
    /// Re-runs the layout and the hide and disable styling, the same work as a screen or size
    /// change.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    private bool _isHide = false;
    public bool IsHide
    {
        get { return _isHide; }
        set
        {
            // Only a real change is pushed to the base row and laid out again, so assigning the
            // current value does nothing.
            if (_isHide != value)
            {
                _isHide = value;
                _baseItem.IsHide = value;
                update_presentation();
            }
        }
    }

    private bool _isDisable = false;
    public bool IsDisable
    {
        get { return _isDisable; }
        set
        {
            // Works like IsHide, and update_presentation then switches the button's dimming and
            // interactivity.
            if (_isDisable != value)
            {
                _isDisable = value;
                _baseItem.IsDisable = value;
                update_presentation();
            }
        }
    }

    /// <summary>
    /// Nothing is refreshed here, because the click handler reads this flag when the click happens.
    /// </summary>
    private bool _isTimerMode = false;
    public bool isTimerMode
    {
        get { return _isTimerMode; }
        set
        {
            _isTimerMode = value;
        }
    }

    #endregion

    /// <summary>
    /// init event handler
    /// </summary>
    /// <param name="behaviour"></param>
    public void onAwake(MonoBehaviour behaviour)
    {
        // The base row must be awake first, because the subscriptions and the button parenting
        // below use its item.
        _baseItem.onAwake(behaviour);
        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        _baseItem.text.anchor = TextAnchor.MiddleLeft;

        _baseItem.item.mesh.textureSize = new Vector2(1, 2);

        Vector3 itemPosition = new Vector3(0, 0, -0.001f);

        // The button exists only from this point on. Update, IsHide, IsDisable, SetIcon and the
        // event handlers all dereference it, so onAwake has to run before any of them.
        _timerEditorButton = syvelin.Unity.Gui.System.CreateButton();
        _timerEditorButton.item.gameObject.transform.parent = _baseItem.item.transform;
        _timerEditorButton.text.text = "";

        // A plain assignment here replaces any graphics-state handler on the button with a handler
        // that does nothing.
        _timerEditorButton.onGfxStateCallback = (sender, eState) =>
        {
        };

        // When the chosen callback is null, the click has no effect.
        _timerEditorButton.onClickedCallback += (sender) =>
        {
            if (_isTimerMode == false)
            {
                if (_onTimerButtonClick != null)
                {
                    _onTimerButtonClick(this);
                }
            }
            else
            {
                if (_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }
        };

        _zHeight = itemPosition.z;
    }

    /// <summary>
    /// destroy event handler
    /// </summary>
    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    /// <summary>
    /// change screen event handler
    /// </summary>
    /// <param name="w"></param>
    /// <param name="h"></param>
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// change layer event handler
    /// </summary>
    /// <param name="oObj"></param>
    /// <param name="previousLayer"></param>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Puts both the button and the base item on the layer of the object whose layer changed.
        _timerEditorButton.item.layer =
            _baseItem.item.layer = oObj.layer;
    }
    /// <summary>
    /// size container is changed event handler
    /// </summary>
    /// <param name="oObj"></param>
    /// <param name="newSize"></param>
    /// <param name="previousSize"></param>
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// change transparency event handler
    /// </summary>
    /// <param name="transparency"></param>
    private void onTransparencyChanged(float transparency)
    {
        // Disabled buttons take a skin-dimmed opacity, e.g. 0.2 with disableFactor 0.5 gives
        // 1 - (1 - 0.2) * (1 - 0.5) = 0.6.
        if (_isDisable == false)
        {
            _timerEditorButton.item.transparency = transparency;
        }
        else
        {
            _timerEditorButton.item.transparency =
                1.0f - (1.0f - transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
        }
    }

    private void update_presentation()
    {
        switch (_baseItem.item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                 {
                    // The button width comes from the row width, and the button is then
                    // right-aligned and centred vertically. For example, a 10 x 1 row with a 1 x 1
                    // button gives the local position (9, 0, -0.001).
                    Vector3 size = _baseItem.item.size;

                    _timerEditorButton.item.size = msUtility.CalculateComponentSize(size.x, 1);

                    _timerEditorButton.item.gameObject.transform.localPosition = new Vector3(
                        size.x - _timerEditorButton.item.size.x,
                        -size.y / 2 + _timerEditorButton.item.size.y / 2,
                        _zHeight);

                    _timerEditorButton.item.mesh.scale = msUtility.CalculateScale(_timerEditorButton.item.size, 0.75f);
                    _timerEditorButton.item.mesh.Update();


                    // The text's left offset and the button width are measured against the row
                    // width to get the label's overflow scale. This way the scale takes the
                    // button's space into account before the text is refreshed.
                    List<float> xOffset = new List<float>();
                    xOffset.Add(_baseItem.text.offset.x);
                    xOffset.Add(_timerEditorButton.item.size.x);

                    _baseItem.overflowScale = msUtility.TextOverFlowScale(xOffset, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                     // The button takes the full item size, so both centring terms come out as 0
                     // and the button covers the icon.
                     Vector3 size = _baseItem.item.size;

                    _timerEditorButton.item.size = size;

                    _timerEditorButton.item.gameObject.transform.localPosition = new Vector3(
                        (size.x - _timerEditorButton.item.size.x) / 2,
                        -(size.y - _timerEditorButton.item.size.y) / 2,
                        _zHeight);

                    _timerEditorButton.item.mesh.scale = msUtility.CalculateScale(_timerEditorButton.item.size, 0.75f);
                    _timerEditorButton.item.mesh.Update();
                }
                break;

            // The size and position stay as they were, but the hide and disable styling below
            // still applies.
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                break;
        }

        // A hidden row makes the button mesh transparent instead of deactivating the button.
        if (_isHide == true)
        {
            _timerEditorButton.item.mesh.isTrasparent = true;
        }
        else
        {
            _timerEditorButton.item.mesh.isTrasparent = false;
        }

        // When enabled, the button copies the row's transparency and accepts input. When disabled,
        // it is dimmed with the same formula as onTransparencyChanged, based on the row's
        // transparency, and stops taking input.
        if (_isDisable == false)
        {
            _timerEditorButton.item.transparency = _baseItem.item.transparency;
            _baseItem.IsDisable = _isDisable;
            _timerEditorButton.item.isInteractive = true;
        }
        else
        {
            _timerEditorButton.item.transparency =
                1.0f - (1.0f - _baseItem.item.transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
            _baseItem.IsDisable = _isDisable;
            _timerEditorButton.item.isInteractive = false;
        }
    }

    /// <summary>
    /// A null icon is stored, but the button's current texture, size, offset and color are left
    /// unchanged.
    /// </summary>
    public void SetIcon(IconModel icon)
    {
        _chartIcon = icon;
        if (icon != null)
        {
            _timerEditorButton.item.mesh.texture = _chartIcon.Icon;
            _timerEditorButton.item.mesh.textureSize = _chartIcon.IconTextureSize;
            _timerEditorButton.item.mesh.textureOffset = _chartIcon.IconTextureOffset;
            _timerEditorButton.item.mesh.color = _chartIcon.IconTextureColor;
            _timerEditorButton.item.mesh.Update();
        }
    }
}
