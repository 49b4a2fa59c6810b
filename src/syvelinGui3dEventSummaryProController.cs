/*
 * Builds one 3D GUI summary row for a scheduled event. From left to right it shows a toggle value
 * button, an "HH : MM" time inside a line border, one letter per weekday with the selected days
 * coloured, and an enable toggle at the right edge. onAwake creates every child under the
 * behaviour's game object and subscribes to the base item's screen, layer, size and transparency
 * callbacks. The maskDays, hours, minutes and disable setters redraw only their own part. Screen
 * and size changes re-run the layout in update_presentation. Clicks on the background or the value
 * button are passed on through onEditTimeCallback and onEditValueCallback. onAwake must run before
 * any setter, Update or callback, because all of them use children that onAwake creates.
 */
using UnityEngine;
using syvelin.Unity;
using System.Globalization;

public class syvelinGui3dEventSummaryProController : syvelinIGui3dEventSummaryProController
{
	//	data types
    //	consts
    //	static public vars
    //	static protected vars
    //	static private vars
    //	public vars
    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _textItem;
        }
    }

    /// <summary>
    /// Always 0; the children instead sit at the fixed -0.001 local z that onAwake gives them.
    /// </summary>
    public float zHeight
    {
        get
        {
            return 0.0f;
        }
    }

    public syvelinIGui3dButtonProController valueController
    {
        get
        {
            return _itemValue;
        }
    }
    //	protected vars
    protected MonoBehaviour _behaviour;
    protected syvelinGui3dItem _baseItem;
    protected syvelinGui3dMeshText _textItem;
    protected syvelinGui3dMeshText _textDays;
    /// <summary>
    /// onAwake replaces this default with the skin's text colour in hex; update_gfx_days wraps
    /// selected day letters in it.
    /// </summary>
    protected string _editRichTextColor = "#FFFFFFFF";
    /// <summary>
    /// Filled once in onAwake with seven single letters in Monday-to-Sunday order; update_gfx_days
    /// indexes it by bit position.
    /// </summary>
    protected string _daysNames = "";
    protected syvelinIGui3dButtonProController _itemValue;
    protected syvelinIGui3dButtonProController _itemDisable;
    protected syvelinIGui3dLineBorderProController _lineBorder;
    /// <summary>
    /// Bit i highlights character i of _daysNames, so bit 0 is Monday and bit 6 is Sunday; for
    /// example 0x41 highlights Monday and Sunday, and bits above 6 are ignored.
    /// </summary>
    protected int _maskDays;
    public int maskDays
    {
        get
        {
            return _maskDays;
        }
        set
        {
            // Redraws only on a real change, so setting the same mask again rebuilds no text.
            if (_maskDays != value)
            {
                _maskDays = value;
                update_gfx_days();
            }
        }
    }
    protected byte _hours;
    public byte hours
    {
        get
        {
            return _hours;
        }
        set
        {
            if (_hours != value)
            {
                _hours = value;
                // The clamp runs after the change check, so setting 30 stores 23; setting 30 again
                // compares 23 with 30 and redraws again.
                if (_hours > 23) _hours = 23;
                update_gfx_time();
            }
        }
    }
    protected byte _minutes;
    public byte minutes
    {
        get
        {
            return _minutes;
        }
        set
        {
            if (_minutes != value)
            {
                _minutes = value;
                // Same clamp-after-compare as hours, so any value from 60 to 255 is stored as 59.
                if (_minutes > 59) _minutes = 59;
                update_gfx_time();
            }
        }
    }
    protected bool _disable;
    public bool disable
    {
        get
        {
            return _disable;
        }
        set
        {
            if (_disable != value)
            {
                _disable = value;
                update_gfx_state();
                // Fires only on a real change and after the graphics are refreshed, so handlers
                // see the new state; onDisableSelection also reaches this path.
                if (_onStateCallback != null) _onStateCallback(this);
            }
        }
    }
    //	private vars
    //	public funcs

    public void Update()
    {
        // Unlike the setters, this redraws time, days and state unconditionally and then re-runs
        // the whole layout.
        update_gfx_time();
        update_gfx_days();
        update_gfx_state();

        update_presentation();
    }
    //	protected funcs
    //	private funcs
    //NON MONOBEHAVIOUR PUBLIC FUNCTIONS
    public void onAwake(MonoBehaviour behaviour) //Only this object (_behaviour)
    {
        _behaviour = behaviour;

        GameObject gameObject = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        // Binds the base item to this object's BoxCollider and registers this controller as its
        // owner.
        _baseItem.Init(gameObject, gameObject.GetComponent<BoxCollider>(), this);

        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;

        // A click on the background raises onEditTimeCallback.
        _baseItem.selectionCallbacks.onClickedCallback += onEditTime;

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

        // Every child is placed 0.001 along negative local z so it does not share a plane with the
        // background mesh.
        Vector3 localTranslation = new Vector3(0.0f, 0.0f, -0.001f);

        //TEXT
        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = gameObject.transform;
        _textItem.gameObject.transform.localPosition = localTranslation;

        //VALUE ITEM
        _itemValue = syvelin.Unity.Gui.System.CreateButton();
        _itemValue.item.gameObject.name = "_itemValue";
        _itemValue.item.gameObject.transform.parent = gameObject.transform;
        _itemValue.item.gameObject.transform.localPosition = localTranslation;
        // The value toggle does not change any state here; it only raises onEditValueCallback.
        _itemValue.onClickedCallback += onEditValue;
        _itemValue.label = "";
        _itemValue.toggle = true;
        _itemValue.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;

        //LINE BORDER
        _lineBorder = syvelin.Unity.Gui.System.CreateLineBorder();
        _lineBorder.item.gameObject.name = "_lineBorder";
        _lineBorder.item.gameObject.transform.parent = gameObject.transform;
        _lineBorder.item.gameObject.transform.localPosition = localTranslation;
        // Enlarges the time font by half again; the Update call below rebuilds the mesh after
        // these font changes.
        _lineBorder.text.fontSize *= 1.5f;
        _lineBorder.text.lineSpacing = 0.8f;
        _lineBorder.text.text = "";
        _lineBorder.text.Update();

        //DAYS
        string[] dayNames = CultureInfo.CurrentCulture.DateTimeFormat.DayNames;
        // DayNames starts with Sunday, so the loop starts at 1 and Sunday's letter is appended
        // last; an English culture gives "MTWTFSS".
        for(int i = 1 ; i < dayNames.Length ; ++i)
        {
            _daysNames += dayNames[i].Substring(0,1);
        }
        _daysNames += dayNames[0].Substring(0,1);

        _textDays = new syvelinGui3dMeshText();
        _textDays.Init();
        _textDays.gameObject.name = "_textDays";
        // Rich text must be on so the colour tags written by update_gfx_days render rather than
        // show as text.
        _textDays.richText = true;    
        _textDays.text = _daysNames;
        _textDays.anchor = TextAnchor.MiddleLeft;
        // Unselected letters use the disabled colour; selected ones are overridden by their colour
        // tag.
        _textDays.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
        _textDays.lineSpacing = 0.8f;
        _textDays.gameObject.transform.parent = gameObject.transform;
        _textDays.gameObject.transform.localPosition = localTranslation;

        //DISABLED ITEM
        _itemDisable = syvelin.Unity.Gui.System.CreateButton();
        _itemDisable.item.gameObject.name = "_itemDisable";
        _itemDisable.item.gameObject.transform.parent = gameObject.transform;
        _itemDisable.item.gameObject.transform.localPosition = localTranslation;
        _itemDisable.label = "";
        _itemDisable.toggle = true;
        _itemDisable.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        // Selection here means "enabled"; onDisableSelection inverts it into _disable.
        _itemDisable.onSelectCallback += onDisableSelection;

        _editRichTextColor = "#" + syvelinMathUtility.ColorToHex(syvelin.Unity.Gui.System.skin.textColor);

        // The initial draw uses zeroed fields: "00 : 00", no highlighted days, and the enabled
        // state.
        update_gfx_time();
        update_gfx_days();
        update_gfx_state();
    }

    public void onDestroy()
    {
        _textDays.Term();
        _textItem.Term();
        _baseItem.Term();
    }
        
    //CALLBACKS
    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        syvelinIGui3dItem valueItem = _itemValue.item;
        syvelinIGui3dItem disableItem = _itemDisable.item;
        syvelinIGui3dItem lineBorderItem = _lineBorder.item;

        // The base object's new layer is copied to every child by chained assignment so they all
        // render on the same layer.
        _textDays.gameObject.layer = _textItem.gameObject.layer = oObj.layer;
        lineBorderItem.layer = _textDays.gameObject.layer;
        disableItem.layer = lineBorderItem.layer;
        valueItem.layer = disableItem.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        syvelinIGui3dItem valueItem = _itemValue.item;
        syvelinIGui3dItem disableItem = _itemDisable.item;
        syvelinIGui3dItem lineBorderItem = _lineBorder.item;

        // Chained assignment gives all five children the same transparency as the base item.
        _textDays.transparency = _textItem.transparency = transparency;
        lineBorderItem.transparency = _textDays.transparency;
        disableItem.transparency = lineBorderItem.transparency;
        valueItem.transparency = disableItem.transparency;
    }

    /// <summary>
    /// Setting the property replaces every handler; the += operator through the property works
    /// because it reads, combines and writes back.
    /// </summary>
    event syvelinGui3dEventSummaryProControllerEvent _onEditTimeCallback;
    public syvelinGui3dEventSummaryProControllerEvent onEditTimeCallback
    {
        get
        {
            return _onEditTimeCallback;
        }
        set
        {
            _onEditTimeCallback = value;
        }
    }

    event syvelinGui3dEventSummaryProControllerEvent _onEditValueCallback;
    public syvelinGui3dEventSummaryProControllerEvent onEditValueCallback
    {
        get
        {
            return _onEditValueCallback;
        }
        set
        {
            _onEditValueCallback = value;
        }
    }

    event syvelinGui3dEventSummaryProControllerEvent _onStateCallback;
    public syvelinGui3dEventSummaryProControllerEvent onStateCallback
    {
        get
        {
            return _onStateCallback;
        }
        set
        {
            _onStateCallback = value;
        }
    }

    void onEditTime(syvelinSelectionManager.SelectionData oData)
    {
        // The null check is needed because the event field is null when no handler is attached.
        if (_onEditTimeCallback != null) _onEditTimeCallback(this);
    }

    void onEditValue(syvelinIGui3dButtonProController sender)
    {
        if (_onEditValueCallback != null) _onEditValueCallback(this);
    }

    void onDisableSelection(syvelinIGui3dButtonProController sender)
    {
        // update_gfx_state then writes !_disable back to this button, which is the same selection
        // value it already has.
        disable = !sender.selected;
    }

    //Update local gfx attributes
    void update_gfx_state()
    {
        if (_disable)
            _lineBorder.text.color = syvelin.Unity.Gui.System.skin.textDisabledColor;
        else
            _lineBorder.text.color = syvelin.Unity.Gui.System.skin.textColor;

        _lineBorder.text.Update();

        // When disabled, the value button is disabled too and the enable toggle shows as
        // unselected.
        _itemValue.disable = _disable;
        _itemDisable.selected = !_disable;
    }
    void update_gfx_time()
    {
        // "D2" pads to two digits, so hours 7 and minutes 5 show as "07 : 05".
        _lineBorder.text.text = _hours.ToString("D2") + " : " + _minutes.ToString("D2");
        _lineBorder.text.Update();
    }
    void update_gfx_days()
    {
        // Rebuilt from empty each time; each letter is followed by a space, so a mask of 1 yields
        // "<color=#…>M</color> T W T F S S ".
        _textDays.text = "";
        // A fixed count of seven matches the seven entries of DayNames used to build _daysNames.
        for (int i = 0 ; i < 7 ; ++i)
        {
            int mask = (1 << i);
            if ((_maskDays & mask) == mask)
                _textDays.text += "<color="+_editRichTextColor+">" + _daysNames[i].ToString() + "</color> ";
            else
                _textDays.text += _daysNames[i].ToString() + " ";
        }
        _textDays.Update();
    }

    void update_presentation()
    {
        // The centred label spans the whole base item.
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
        
        Vector3 localScale = Vector3.one;

        Vector3 baseItemSize = _baseItem.size;
        Vector3 pos = _textItem.transform.localPosition;

        //Sets the _itemValue (on the left) size limiting it to a fifth of the width
        float valueMaxWidthRatio = 0.2f;

        // The value button gets a fifth of the width and the full height. For a 5 x 0.5 base,
        // valueWidth is 1 and the ratio is 2, so the mesh scale becomes (0.35, 0.7, 0.7). For a 2
        // x 1 base, the ratio is 0.4, which gives (0.7, 0.28, 0.7).
        float valueWidth = baseItemSize.x * valueMaxWidthRatio;
        float scaleRatio = valueWidth / baseItemSize.y;

        if (scaleRatio >= 1.0f)
            localScale.x /= scaleRatio;
        else localScale.y *= scaleRatio;

        _itemValue.item.mesh.scale = localScale * 0.7f;
        _itemValue.item.size = new Vector3(valueWidth, baseItemSize.y);

        pos = _itemValue.item.transform.localPosition;
        // The item origin is the top-left corner, with y decreasing downward, as the negative y
        // offsets below show.
        pos.x = 0.0f;
        pos.y = 0.0f;

        _itemValue.item.transform.localPosition = pos;

        //Sets the _lineBorder
        float borderWidthRatio = 0.3f;
        // The border spans 30% of the width and 70% of the height. Starting after the value button
        // at 0.2w and 0.15h down, it covers 0.2w to 0.5w and is centred vertically.
        _lineBorder.item.size = new Vector3(baseItemSize.x * borderWidthRatio, baseItemSize.y * 0.7f);

        pos = _lineBorder.item.transform.localPosition;
        pos.x = _itemValue.item.size.x;
        pos.y = baseItemSize.y * -0.15f;

        _lineBorder.item.transform.localPosition = pos;

        //Sets the _textDays (in the middle)
        float daysLeft = 0.525f;
        _textDays.containerSize = baseItemSize;
        // The left-anchored day letters start at 0.525w, just past the border's right edge at
        // 0.5w.
        _textDays.offset = new Vector3(baseItemSize.x * daysLeft, 0.0f, 0.0f);
        _textDays.Update();

        //Sets the _itemDisable (on the right) with the same size as the _itemValue
        float disableMaxWidthRatio = 0.2f;

        // The disable mesh is scaled by 0.2 where the value mesh uses 0.7, although both items get
        // the same size.
        _itemDisable.item.mesh.scale = localScale * disableMaxWidthRatio;
        _itemDisable.item.size = _itemValue.item.size;

        pos = _itemDisable.item.transform.localPosition;
        // Flush with the right edge; a 5-wide base puts it at x = 4.
        pos.x = baseItemSize.x - _itemDisable.item.size.x;
        pos.y = 0.0f;

        _itemDisable.item.transform.localPosition = pos;
    }
};
