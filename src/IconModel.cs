/*
 * Holds the look of one icon in two states, normal and selected, each with a texture, size, offset
 * and tint. It also holds an edit mode, label text, repeat time and on/off switch state, and it
 * supplies many ready-made presets. Every preset property builds a new IconModel on each read and
 * fills it through one of the Init overloads, taking textures, sprite-sheet rectangles and colours
 * from msGUI.skin. Sprite-sheet presets split the Vector4 from icons.Get into a size taken from x
 * and y and an offset taken from z and w. Whole-texture presets use a unit size and a zero offset.
 * OptionIcons builds a list of mode icons that depends on flags in msUtility, and defaultIcon and
 * barGraphColors expose a scene-graph icon and a shared colour table.
 */
using System.Collections.Generic;
using UnityEngine;
using syvelin.Unity;
using msGUI = syvelin.Unity.Gui.System;

/// <summary>
/// A plain state holder: every property reads and writes its backing field directly, with no
/// validation or change notification, so any value is stored exactly as given, including null
/// textures, negative sizes or empty strings.
/// </summary>
public class IconModel
{
    // sourceComponentID (should be unique)
    private string _srcID = "";
    /// <summary>
    /// Starts as an empty string and no Init overload touches it, so only this setter changes it;
    /// nothing in this class checks the uniqueness the comment above asks for.
    /// </summary>
    public string srcID
    {
        get
        {
            return _srcID;
        }
        set
        {
            _srcID = value;
        }
    }
    // position and size
    private Vector3 _size;
    /// <summary>
    /// size, position and mapSize are never written by any Init overload or preset, so they stay at
    /// the Vector3 default of (0,0,0) until a caller assigns them.
    /// </summary>
    public Vector3 size
    {
        get
        {
            return _size;
        }
        set
        {
            _size = value;
        }
    }
    private Vector3 _position;
    public Vector3 position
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
    private Vector3 _mapSize;
    /// <summary>
    /// Stored beside position and size, but nothing in this class reads or combines the three
    /// values.
    /// </summary>
    public Vector3 mapSize
    {
        get
        {
            return _mapSize;
        }
        set
        {
            _mapSize = value;
        }
    }
    // icons
    private Texture2D _icon;
    /// <summary>
    /// Normal-state texture; sprite-sheet presets all store the same icons.texture here, so only
    /// IconTextureSize and IconTextureOffset tell one such preset's image apart from another.
    /// </summary>
    public Texture2D Icon
    {
        get
        {
            return _icon;
        }
        set
        {
            _icon = value;
        }
    }
    /// <summary>
    /// Defaults to (1,1,1), and IconTextureOffset defaults to (0,0,0); whole-texture presets pass
    /// matching values, while sheet presets overwrite both with halves of an icons.Get result.
    /// </summary>
    private Vector3 _iconTextureSize = Vector3.one;
    public Vector3 IconTextureSize
    {
        get
        {
            return _iconTextureSize;
        }
        set
        {
            _iconTextureSize = value;
        }
    }
    /// <summary>
    /// Whole-texture presets pass Vector3.zero or Vector2.zero here, which both end up as (0,0,0),
    /// so for them the offset stays the same as this default.
    /// </summary>
    private Vector3 _iconTextureOffset = Vector3.zero;
    public Vector3 IconTextureOffset
    {
        get
        {
            return _iconTextureOffset;
        }
        set
        {
            _iconTextureOffset = value;
        }
    }
    /// <summary>
    /// Default tint is Color32(0,0,0,0), black with zero alpha, so an instance that never goes
    /// through an Init keeps a fully transparent colour.
    /// </summary>
    private Color32 _iconTextureColor = new Color32(0, 0, 0, 0);
    public Color32 IconTextureColor
    {
        get
        {
            return _iconTextureColor;
        }
        set
        {
            _iconTextureColor = value;
        }
    }
    /// <summary>
    /// May be null: TimerIcon and every entry built by OptionIcons store null here, so for them
    /// only the selected size, offset and tint carry a value.
    /// </summary>
    private Texture2D _iconSelected;
    public Texture2D IconSelected
    {
        get
        {
            return _iconSelected;
        }
        set
        {
            _iconSelected = value;
        }
    }
    /// <summary>
    /// Selected-state counterpart of IconTextureSize with the same (1,1,1) default; TimerIcon and
    /// the OptionIcons entries set it to zero.
    /// </summary>
    private Vector3 _iconSelectedTextureSize = Vector3.one;
    public Vector3 IconSelectedTextureSize
    {
        get
        {
            return _iconSelectedTextureSize;
        }
        set
        {
            _iconSelectedTextureSize = value;
        }
    }
    /// <summary>
    /// Defaults to zero; most OptionIcons entries set it to (1,1,1), while the timer entry there
    /// and TimerIcon keep it at zero.
    /// </summary>
    private Vector3 _iconSelectedTextureOffset = Vector3.zero;
    public Vector3 IconSelectedTextureOffset
    {
        get
        {
            return _iconSelectedTextureOffset;
        }
        set
        {
            _iconSelectedTextureOffset = value;
        }
    }
    /// <summary>
    /// Starts fully transparent like the normal tint; presets set it to white, the skin default,
    /// red, the recording colour or a mode colour, depending on the preset.
    /// </summary>
    private Color32 _iconSelectedTextureColor = new Color32(0, 0, 0, 0);
    public Color32 IconSelectedTextureColor
    {
        get
        {
            return _iconSelectedTextureColor;
        }
        set
        {
            _iconSelectedTextureColor = value;
        }
    }
    // for editMode
    private EEditMode _editMode = EEditMode.Normal;
    /// <summary>
    /// Defaults to EEditMode.Normal; only TimerIcon and the OptionIcons entries choose another
    /// mode, and every other preset either passes Normal or leaves the nine-argument Init to supply
    /// it.
    /// </summary>
    public EEditMode editMode
    {
        get
        {
            return _editMode;
        }
        set
        {
            _editMode = value;
        }
    }
    private float _repeattime = -1;
    /// <summary>
    /// Starts at -1, which is also the default of the thirteen-argument Init; no preset in this
    /// class stores any other value.
    /// </summary>
    public float repeattime
    {
        get
        {
            return _repeattime;
        }
        set
        {
            _repeattime = value;
        }
    }
    private string _text = "";
    /// <summary>
    /// Empty by default; only the thirteen-argument Init and this setter store a caller's string,
    /// and no preset in this class supplies one.
    /// </summary>
    public string text
    {
        get
        {
            return _text;
        }
        set
        {
            _text = value;
        }
    }

    // switch
    private bool _isSwitch = false;
    /// <summary>
    /// Starts false like switchValue; only the thirteen-argument Init or the setters change either
    /// flag, and SwitchOnIcon and SwitchOffIcon leave both false, differing only in the sprite
    /// names they look up.
    /// </summary>
    public bool isSwitch
    {
        get
        {
            return _isSwitch;
        }
        set
        {
            _isSwitch = value;
        }
    }
    private bool _switchValue = false;
    public bool switchValue
    {
        get
        {
            return _switchValue;
        }
        set
        {
            _switchValue = value;
        }
    }

    /// <summary>
    /// The full initialiser overwrites every icon, selected-icon, text, switch, repeat-time and
    /// edit-mode field from its arguments and leaves srcID, size, position and mapSize unchanged.
    /// Because text has no default, any call that omits it cannot bind here and resolves to the
    /// nine-argument overload instead.
    /// </summary>
    public void Init(Texture2D icon, Vector3 iconSize, Vector3 iconOffset, Color32 iconColor, Texture2D iconSelected, Vector3 iconSelectedSize, Vector3 iconSelectedOffset, Color32 iconSelectedColor, string text, bool isSwitch = false, bool switchValue = false, float repeattime = -1f, EEditMode editMode = EEditMode.Normal)
    {
        _icon = icon;
        _iconTextureSize = iconSize;
        _iconTextureOffset = iconOffset;
        _iconTextureColor = iconColor;
        _text = text;

        _iconSelected = iconSelected;
        _iconSelectedTextureSize = iconSelectedSize;
        _iconSelectedTextureOffset = iconSelectedOffset;
        _iconSelectedTextureColor = iconSelectedColor;

        _isSwitch = isSwitch;
        _switchValue = switchValue;
        _repeattime = repeattime;
        _editMode = editMode;
    }

    /// <summary>
    /// Sets a single state: texture, size, offset and colour, with no pressed variant.
    /// </summary>
    public void Init(Texture2D icon, Vector3 iconSize, Vector3 iconOffset, Color32 iconColor)
    {
        // Selected-state fields, text, switch flags, repeat time and edit mode keep whatever they
        // held, so on a configured instance this changes only the normal-state look.
        _icon = icon;
        _iconTextureSize = iconSize;
        _iconTextureOffset = iconOffset;
        _iconTextureColor = iconColor;
    }

    /// <summary>
    /// Every preset in this class binds here, whether it names editMode or lets the
    /// EEditMode.Normal default apply, as LogicOn does.
    /// </summary>
    public void Init(Texture2D icon, Vector3 iconSize, Vector3 iconOffset, Color32 iconColor, Texture2D iconSelected, Vector3 iconSelectedSize, Vector3 iconSelectedOffset, Color32 iconSelectedColor, EEditMode editMode = EEditMode.Normal)
    {
        _icon = icon;
        _iconTextureSize = iconSize;
        _iconTextureOffset = iconOffset;
        _iconTextureColor = iconColor;
        // text, isSwitch, switchValue and repeattime are read from this instance and written back,
        // so they keep their current values: "", false, false and -1 on a new instance.
        _text = text;

        _iconSelected = iconSelected;
        _iconSelectedTextureSize = iconSelectedSize;
        _iconSelectedTextureOffset = iconSelectedOffset;
        _iconSelectedTextureColor = iconSelectedColor;

        _isSwitch = isSwitch;
        _switchValue = switchValue;
        _repeattime = repeattime;
        _editMode = editMode;
    }

    /// <summary>
    /// Has no selected texture and a zero selected size, uses eveRedJalrovex as the selected tint
    /// and sets EEditMode.Timer; the Timer entry built by OptionIcons uses eveTimerModeColor
    /// instead.
    /// </summary>
    public static IconModel TimerIcon
    {
        get
        {
            // A new model is built on every read, so a caller may change the returned object
            // without affecting later reads; only the texture references are shared with the skin.
            IconModel returnValue = new IconModel();
            returnValue.Init(
                            icon: msGUI.skin.eveTimerTexture,
                            iconSize: Vector3.one,
                            iconOffset: Vector3.zero,
                            iconColor: msGUI.skin.eveDefaultIconColor,
                            iconSelected: null, iconSelectedSize: Vector3.zero,
                            iconSelectedOffset: Vector3.zero,
                            iconSelectedColor: msGUI.skin.eveRedJalrovex,
                            editMode: EEditMode.Timer);
            return returnValue;
        }
    }

    public static IconModel AddIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // The "add" rectangle is looked up once and used for both states, so the selected
            // state takes the same coordinates from the iconsSelected sheet. A Vector4 (a,b,c,d)
            // becomes size (a,b,0) and offset (c,d,0), because the two-argument Vector3
            // constructor sets z to 0.
            Vector4 uvImage = msGUI.skin.icons.Get("add");
            returnValue.Init(
                icon: msGUI.skin.icons.texture,
                iconSize: new Vector3(uvImage.x, uvImage.y),
                iconOffset: new Vector3(uvImage.z, uvImage.w),
                iconColor: msGUI.skin.eveDefaultIconColor,
                iconSelected: msGUI.skin.iconsSelected.texture,
                iconSelectedSize: new Vector3(uvImage.x, uvImage.y),
                iconSelectedOffset: new Vector3(uvImage.z, uvImage.w),
                iconSelectedColor: Color.white,
                editMode: EEditMode.Normal); ;
            return returnValue;
        }
    }
    public static IconModel SaveIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Same layout as AddIcon with the "save" rectangle: default tint in the normal state,
            // white when selected.
            Vector4 uvImage = msGUI.skin.icons.Get("save");
            returnValue.Init(
                icon: msGUI.skin.icons.texture,
                iconSize: new Vector3(uvImage.x, uvImage.y),
                iconOffset: new Vector3(uvImage.z, uvImage.w),
                iconColor: msGUI.skin.eveDefaultIconColor,
                iconSelected: msGUI.skin.iconsSelected.texture,
                iconSelectedSize: new Vector3(uvImage.x, uvImage.y),
                iconSelectedOffset: new Vector3(uvImage.z, uvImage.w),
                iconSelectedColor: Color.white,
                editMode: EEditMode.Normal); ;
            return returnValue;
        }
    }
    public static IconModel DeleteIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // A whole-texture preset tinted Color.red in both states; Vector2.one converts
            // implicitly to Vector3 (1,1,0), so the stored size has z = 0 rather than the field
            // default of 1.
            returnValue.Init(icon: msGUI.skin.trashTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero, iconColor: Color.red,
                             iconSelected: msGUI.skin.trashTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.red,
                             editMode: EEditMode.Normal);
            return returnValue;
        }
    }



    public static IconModel ZoneIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Both states get the same texture, size, offset and tint, so a selected ZoneIcon
            // looks the same as an unselected one unless a caller changes the selected fields.
            returnValue.Init(
                            icon: msGUI.skin.accessZoneTexture,
                            iconSize: Vector3.one,
                            iconOffset: Vector3.zero,
                            iconColor: msGUI.skin.eveDefaultIconColor,
                            iconSelected: msGUI.skin.accessZoneTexture,
                            iconSelectedSize: Vector3.one,
                            iconSelectedOffset: Vector3.zero,
                            iconSelectedColor: msGUI.skin.eveDefaultIconColor,
                            editMode: EEditMode.Normal);
            return returnValue;
        }
    }

    public static IconModel NotificationDefaultIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Both states share one texture; the tint is the only difference, the skin default
            // normally and white when selected.
            returnValue.Init(icon: msGUI.skin.notificationDefaultTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: msGUI.skin.eveDefaultIconColor,
                             iconSelected: msGUI.skin.notificationDefaultTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.white,
                             editMode: EEditMode.Normal);
            return returnValue;
        }
    }

    public static IconModel CalendarIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Identical values in both states, with the Vector2 arguments converted to (1,1,0)
            // size and (0,0,0) offset.
            returnValue.Init(
                icon: msGUI.skin.calendarTexture,
                iconSize: Vector2.one,
                iconOffset: Vector2.zero,
                iconColor: msGUI.skin.eveDefaultIconColor,
                iconSelected: msGUI.skin.calendarTexture,
                iconSelectedSize: Vector2.one,
                iconSelectedOffset: Vector2.zero,
                iconSelectedColor: msGUI.skin.eveDefaultIconColor,
                editMode: EEditMode.Normal
            );
            return returnValue;
        }

    }

    public static IconModel UserIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Same pattern as CalendarIcon with the profile texture and the default tint in both
            // states.
            returnValue.Init(
                icon: msGUI.skin.eveProfileTexture,
                iconSize: Vector2.one,
                iconOffset: Vector2.zero,
                iconColor: msGUI.skin.eveDefaultIconColor,
                iconSelected: msGUI.skin.eveProfileTexture,
                iconSelectedSize: Vector2.one,
                iconSelectedOffset: Vector2.zero,
                iconSelectedColor: msGUI.skin.eveDefaultIconColor,
                editMode: EEditMode.Normal
            );
            return returnValue;
        }

    }

    public static IconModel RightArrowIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Calls icons.Get("arrow_right") once for each component, so size and offset describe
            // one rectangle only if every call returns the same Vector4. The selected state reads
            // that rectangle from the normal sheet and keeps the default tint.
            returnValue.Init(
                icon: msGUI.skin.icons.texture,
                iconSize: new Vector3(msGUI.skin.icons.Get("arrow_right").x, msGUI.skin.icons.Get("arrow_right").y),
                iconOffset: new Vector3(msGUI.skin.icons.Get("arrow_right").z, msGUI.skin.icons.Get("arrow_right").w),
                iconColor: msGUI.skin.eveDefaultIconColor,
                iconSelected: msGUI.skin.icons.texture,
                iconSelectedSize: new Vector3(msGUI.skin.icons.Get("arrow_right").x, msGUI.skin.icons.Get("arrow_right").y),
                iconSelectedOffset: new Vector3(msGUI.skin.icons.Get("arrow_right").z, msGUI.skin.icons.Get("arrow_right").w),
                iconSelectedColor: msGUI.skin.eveDefaultIconColor,
                editMode: EEditMode.Normal
            );
            return returnValue;
        }

    }

    public static IconModel InfoIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // The "about" rectangle is used for both states on icons.texture, white when selected;
            // the about entry in OptionIcons instead has no selected texture and uses
            // EEditMode.Info.
            returnValue.Init(
                icon: msGUI.skin.icons.texture,
                iconSize: new Vector3(msGUI.skin.icons.Get("about").x, msGUI.skin.icons.Get("about").y),
                iconOffset: new Vector3(msGUI.skin.icons.Get("about").z, msGUI.skin.icons.Get("about").w),
                iconColor: msGUI.skin.eveDefaultIconColor,
                iconSelected: msGUI.skin.icons.texture,
                iconSelectedSize: new Vector3(msGUI.skin.icons.Get("about").x, msGUI.skin.icons.Get("about").y),
                iconSelectedOffset: new Vector3(msGUI.skin.icons.Get("about").z, msGUI.skin.icons.Get("about").w),
                iconSelectedColor: Color.white,
                editMode: EEditMode.Normal
            );
            return returnValue;
        }

    }

    public static IconModel RepeatIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Sprite-sheet preset built like InfoIcon from the "repeat" key: both states use
            // icons.texture, with white as the selected tint.
            returnValue.Init(icon: msGUI.skin.icons.texture,
                             iconSize: new Vector3(msGUI.skin.icons.Get("repeat").x, msGUI.skin.icons.Get("repeat").y),
                             iconOffset: new Vector3(msGUI.skin.icons.Get("repeat").z, msGUI.skin.icons.Get("repeat").w),
                             iconColor: msGUI.skin.eveDefaultIconColor,
                             iconSelected: msGUI.skin.icons.texture,
                             iconSelectedSize: new Vector3(msGUI.skin.icons.Get("repeat").x, msGUI.skin.icons.Get("repeat").y),
                             iconSelectedOffset: new Vector3(msGUI.skin.icons.Get("repeat").z, msGUI.skin.icons.Get("repeat").w),
                             iconSelectedColor: Color.white,
                             editMode: EEditMode.Normal);
            return returnValue;
        }
    }


    public static IconModel SunsetIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Same construction with the "sunset" key; this is separate from the SunsetPlus and
            // SunsetMinus presets, which use dedicated textures.
            returnValue.Init(icon: msGUI.skin.icons.texture,
                         iconSize: new Vector3(msGUI.skin.icons.Get("sunset").x, msGUI.skin.icons.Get("sunset").y),
                         iconOffset: new Vector3(msGUI.skin.icons.Get("sunset").z, msGUI.skin.icons.Get("sunset").w),
                         iconColor: msGUI.skin.eveDefaultIconColor,
                         iconSelected: msGUI.skin.icons.texture,
                         iconSelectedSize: new Vector3(msGUI.skin.icons.Get("sunset").x, msGUI.skin.icons.Get("sunset").y),
                         iconSelectedOffset: new Vector3(msGUI.skin.icons.Get("sunset").z, msGUI.skin.icons.Get("sunset").w),
                         iconSelectedColor: Color.white,
                         editMode: EEditMode.Normal);
            return returnValue;
        }
    }
    public static IconModel SunriseIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Same construction with the "sunrise" key, on the normal sheet for both states.
            returnValue.Init(icon: msGUI.skin.icons.texture,
                             iconSize: new Vector3(msGUI.skin.icons.Get("sunrise").x, msGUI.skin.icons.Get("sunrise").y),
                             iconOffset: new Vector3(msGUI.skin.icons.Get("sunrise").z, msGUI.skin.icons.Get("sunrise").w),
                             iconColor: msGUI.skin.eveDefaultIconColor,
                             iconSelected: msGUI.skin.icons.texture,
                             iconSelectedSize: new Vector3(msGUI.skin.icons.Get("sunrise").x, msGUI.skin.icons.Get("sunrise").y),
                             iconSelectedOffset: new Vector3(msGUI.skin.icons.Get("sunrise").z, msGUI.skin.icons.Get("sunrise").w),
                             iconSelectedColor: Color.white,
                             editMode: EEditMode.Normal);
            return returnValue;
        }
    }

    public static IconModel PlayerIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Same construction with the "player" key, default tint normally and white when
            // selected.
            returnValue.Init(icon: msGUI.skin.icons.texture,
                             iconSize: new Vector3(msGUI.skin.icons.Get("player").x, msGUI.skin.icons.Get("player").y),
                             iconOffset: new Vector3(msGUI.skin.icons.Get("player").z, msGUI.skin.icons.Get("player").w),
                             iconColor: msGUI.skin.eveDefaultIconColor,
                             iconSelected: msGUI.skin.icons.texture,
                             iconSelectedSize: new Vector3(msGUI.skin.icons.Get("player").x, msGUI.skin.icons.Get("player").y),
                             iconSelectedOffset: new Vector3(msGUI.skin.icons.Get("player").z, msGUI.skin.icons.Get("player").w),
                             iconSelectedColor: Color.white,
                             editMode: EEditMode.Normal);
            return returnValue;
        }
    }

    public static IconModel SwitchOnIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Unlike AddIcon, the selected rectangle is looked up in iconsSelected itself, so the
            // two sheets may place "switch_on" at different coordinates.
            returnValue.Init(
                icon: msGUI.skin.icons.texture,
                iconSize: new Vector3(msGUI.skin.icons.Get("switch_on").x, msGUI.skin.icons.Get("switch_on").y),
                iconOffset: new Vector3(msGUI.skin.icons.Get("switch_on").z, msGUI.skin.icons.Get("switch_on").w),
                iconColor: msGUI.skin.eveDefaultIconColor,
                iconSelected: msGUI.skin.iconsSelected.texture,
                iconSelectedSize: new Vector3(msGUI.skin.iconsSelected.Get("switch_on").x, msGUI.skin.iconsSelected.Get("switch_on").y),
                iconSelectedOffset: new Vector3(msGUI.skin.iconsSelected.Get("switch_on").z, msGUI.skin.iconsSelected.Get("switch_on").w),
                iconSelectedColor: Color.white,
                editMode: EEditMode.Normal);
            return returnValue;
        }
    }
    public static IconModel SwitchOffIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Mirrors SwitchOnIcon with "switch_off"; neither preset sets isSwitch or switchValue,
            // so both report false for them.
            returnValue.Init(
                icon: msGUI.skin.icons.texture,
                iconSize: new Vector3(msGUI.skin.icons.Get("switch_off").x, msGUI.skin.icons.Get("switch_off").y),
                iconOffset: new Vector3(msGUI.skin.icons.Get("switch_off").z, msGUI.skin.icons.Get("switch_off").w),
                iconColor: msGUI.skin.eveDefaultIconColor,
                iconSelected: msGUI.skin.iconsSelected.texture,
                iconSelectedSize: new Vector3(msGUI.skin.iconsSelected.Get("switch_off").x, msGUI.skin.iconsSelected.Get("switch_off").y),
                iconSelectedOffset: new Vector3(msGUI.skin.iconsSelected.Get("switch_off").z, msGUI.skin.iconsSelected.Get("switch_off").w),
                iconSelectedColor: Color.white,
                editMode: EEditMode.Normal);
            return returnValue;
        }
    }
    public static IconModel SelectedIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Uses radiusSelectedTexture in both states, and otherwise stores the same values as
            // DeselectedIcon.
            returnValue.Init(icon: msGUI.skin.radiusSelectedTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: msGUI.skin.eveDefaultIconColor,
                             iconSelected: msGUI.skin.radiusSelectedTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.white,
                             editMode: EEditMode.Normal);
            return returnValue;
        }

    }

    public static IconModel DeselectedIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Uses radiusTexture in both states, with the default tint normally and white when
            // selected.
            returnValue.Init(icon: msGUI.skin.radiusTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: msGUI.skin.eveDefaultIconColor,
                             iconSelected: msGUI.skin.radiusTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.white,
                             editMode: EEditMode.Normal);
            return returnValue;
        }
    }

    public static IconModel ServerIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // A whole-texture preset: unit size, zero offset, the skin default tint normally and
            // white when selected.
            returnValue.Init(icon: msGUI.skin.eveServerTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: msGUI.skin.eveDefaultIconColor,
                             iconSelected: msGUI.skin.eveServerTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.white,
                             editMode: EEditMode.Normal);
            return returnValue;
        }
    }

    public static IconModel FileIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Same whole-texture layout as ServerIcon, with eveFileTexture in both states.
            returnValue.Init(icon: msGUI.skin.eveFileTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: msGUI.skin.eveDefaultIconColor,
                             iconSelected: msGUI.skin.eveFileTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.white,
                             editMode: EEditMode.Normal);
            return returnValue;
        }
    }

    public static IconModel Folder
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Same whole-texture layout, with eveFolderTexture in both states.
            returnValue.Init(icon: msGUI.skin.eveFolderTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: msGUI.skin.eveDefaultIconColor,
                             iconSelected: msGUI.skin.eveFolderTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.white,
                             editMode: EEditMode.Normal);
            return returnValue;
        }
    }

    public static IconModel Service
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Same whole-texture layout, with eveCloudTexture in both states.
            returnValue.Init(icon: msGUI.skin.eveCloudTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: msGUI.skin.eveDefaultIconColor,
                             iconSelected: msGUI.skin.eveCloudTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.white,
                             editMode: EEditMode.Normal);
            return returnValue;
        }
    }


    public static IconModel Rec
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Uses itemBackgroundTexture tinted eveRecordingModeColor in both states, so the
            // colour, not the image, is what sets this preset apart.
            returnValue.Init(icon: msGUI.skin.itemBackgroundTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: msGUI.skin.eveRecordingModeColor,
                             iconSelected: msGUI.skin.itemBackgroundTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: msGUI.skin.eveRecordingModeColor,
                             editMode: EEditMode.Normal);
            return returnValue;
        }
    }

    public static IconModel LogicOn
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Omits editMode, so the nine-argument overload's default EEditMode.Normal applies; it
            // is tinted white in both states rather than the skin default, unlike SelectedIcon,
            // which shares its texture.
            returnValue.Init(icon: msGUI.skin.radiusSelectedTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: Color.white,
                             iconSelected: msGUI.skin.radiusSelectedTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.white);
            return returnValue;
        }
    }

    public static IconModel LogicOff
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Same as LogicOn but with radiusTexture, matching the texture DeselectedIcon uses.
            returnValue.Init(icon: msGUI.skin.radiusTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: Color.white,
                             iconSelected: msGUI.skin.radiusTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.white);
            return returnValue;
        }
    }

    public static IconModel SunsetPlus
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Eight named arguments with a white tint in both states; the mode is Normal by
            // default.
            returnValue.Init(icon: msGUI.skin.eveSunsetPlusTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: Color.white,
                             iconSelected: msGUI.skin.eveSunsetPlusTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.white);
            return returnValue;
        }
    }

    public static IconModel SunsetMinus
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Same layout as SunsetPlus with eveSunsetMinusTexture.
            returnValue.Init(icon: msGUI.skin.eveSunsetMinusTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: Color.white,
                             iconSelected: msGUI.skin.eveSunsetMinusTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.white);
            return returnValue;
        }
    }

    public static IconModel SunrisePlus
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Same layout with eveSunrisePlusTexture.
            returnValue.Init(icon: msGUI.skin.eveSunrisePlusTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: Color.white,
                             iconSelected: msGUI.skin.eveSunrisePlusTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.white);
            return returnValue;
        }
    }

    public static IconModel SunriseMinus
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Same layout with eveSunriseMinusTexture.
            returnValue.Init(icon: msGUI.skin.eveSunriseMinusTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: Color.white,
                             iconSelected: msGUI.skin.eveSunriseMinusTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.white);
            return returnValue;
        }
    }

    public static IconModel Camera
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Whole-texture preset with eveCameraTexture, white in both states.
            returnValue.Init(icon: msGUI.skin.eveCameraTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: Color.white,
                             iconSelected: msGUI.skin.eveCameraTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.white);
            return returnValue;
        }
    }

    public static IconModel CloseButton
    {
        get
        {
            IconModel returnValue = new IconModel();
            // Whole-texture preset with eveCloseButtonTexture, white in both states.
            returnValue.Init(icon: msGUI.skin.eveCloseButtonTexture,
                             iconSize: Vector2.one,
                             iconOffset: Vector2.zero,
                             iconColor: Color.white,
                             iconSelected: msGUI.skin.eveCloseButtonTexture,
                             iconSelectedSize: Vector2.one,
                             iconSelectedOffset: Vector2.zero,
                             iconSelectedColor: Color.white);
            return returnValue;
        }
    }
    /// <summary>
    /// Builds the list in a fixed order: Timer if msUtility.isTimed, Zwave if msUtility.isZWave,
    /// ForceTimer and TimerCalendar always, EditUI if msUtility.isUIEditable, then Info always, so
    /// it holds three to six entries. For example, with isTimed true and the other two flags false,
    /// it returns Timer, ForceTimer, TimerCalendar and Info. The flags are read on each access, so
    /// a change shows up the next time the list is requested.
    /// </summary>
    public static List<IconModel> OptionIcons
    {
        get
        {
            List<IconModel> returnValue = new List<IconModel>();
            if (msUtility.isTimed == true)
            {
                // No entry in this list has a selected texture; the timer entry uses
                // eveTimerModeColor as its selected tint, while every later entry uses
                // selectionColor.
                IconModel timerIcon = new IconModel();
                timerIcon.Init(icon: msGUI.skin.eveTimerTexture,
                               iconSize: Vector3.one,
                               iconOffset: Vector2.zero,
                               iconColor: msGUI.skin.eveDefaultIconColor,
                               iconSelected: null,
                               iconSelectedSize: Vector2.zero,
                               iconSelectedOffset: Vector2.zero,
                               iconSelectedColor: msGUI.skin.eveTimerModeColor,
                               editMode: EEditMode.Timer);
                returnValue.Add(timerIcon);
            }
            if (msUtility.isZWave == true)
            {
                // Reuses the local name timerIcon, which the if block's own scope allows; its
                // selected offset is (1,1,1), while the timer entry above keeps it at zero.
                IconModel timerIcon = new IconModel();
                timerIcon.Init(icon: msGUI.skin.zWaveTexture,
                               iconSize: Vector3.one,
                               iconOffset: Vector2.zero,
                               iconColor: msGUI.skin.eveDefaultIconColor,
                               iconSelected: null,
                               iconSelectedSize: Vector2.zero,
                               iconSelectedOffset: Vector3.one,
                               iconSelectedColor: msGUI.skin.selectionColor,
                               editMode: EEditMode.Zwave);
                returnValue.Add(timerIcon);
            }
            {
                // Added unconditionally; the bare braces around it scope the local, so the same
                // name can be declared again.
                IconModel timerIcon = new IconModel();
                timerIcon.Init(icon: msGUI.skin.eveForceTimerTexture,
                               iconSize: Vector3.one,
                               iconOffset: Vector2.zero,
                               iconColor: msGUI.skin.eveDefaultIconColor,
                               iconSelected: null,
                               iconSelectedSize: Vector2.zero,
                               iconSelectedOffset: Vector3.one,
                               iconSelectedColor: msGUI.skin.selectionColor,
                               editMode: EEditMode.ForceTimer);
                returnValue.Add(timerIcon);
            }
            {
                // Also unconditional, and it always follows the ForceTimer entry in the list.
                IconModel icon = new IconModel();
                icon.Init(icon: msGUI.skin.eveTimerCalendarTexture,
                               iconSize: Vector3.one,
                               iconOffset: Vector2.zero,
                               iconColor: msGUI.skin.eveDefaultIconColor,
                               iconSelected: null,
                               iconSelectedSize: Vector2.zero,
                               iconSelectedOffset: Vector3.one,
                               iconSelectedColor: msGUI.skin.selectionColor,
                               editMode: EEditMode.TimerCalendar);
                returnValue.Add(icon);
            }
            if (msUtility.isUIEditable == true)
            {
                // Included only when msUtility.isUIEditable is true, so the Info entry's index
                // moves down by one when it is absent.
                IconModel editUIIcon = new IconModel();
                editUIIcon.Init(icon: msGUI.skin.eveEditUITexture,
                                iconSize: Vector3.one,
                                iconOffset: Vector2.zero,
                                iconColor: msGUI.skin.eveDefaultIconColor,
                                iconSelected: null,
                                iconSelectedSize: Vector2.zero,
                                iconSelectedOffset: Vector3.one,
                                iconSelectedColor: msGUI.skin.selectionColor,
                                editMode: EEditMode.EditUI);
                returnValue.Add(editUIIcon);

            }

            {
                // x and y of the "about" rectangle become the normal size and z and w the offset;
                // the selected state keeps a zero size and a (1,1,1) offset.
                Vector4 uvImage = msGUI.skin.icons.Get("about");
                IconModel aboutIcon = new IconModel();
                aboutIcon.Init(icon: msGUI.skin.icons.texture,
                               iconSize: new Vector3(uvImage.x, uvImage.y),
                               iconOffset: new Vector3(uvImage.z, uvImage.w),
                               iconColor: msGUI.skin.eveDefaultIconColor,
                               iconSelected: null,
                               iconSelectedSize: Vector2.zero,
                               iconSelectedOffset: Vector3.one,
                               iconSelectedColor: msGUI.skin.selectionColor,
                               editMode: EEditMode.Info);
                returnValue.Add(aboutIcon);
            }

            // A fresh list of fresh models on every read, so callers may reorder or change it
            // without affecting later calls.
            return returnValue;
        }
    }

    public static IconModel QuitIcon
    {
        get
        {
            IconModel returnValue = new IconModel();
            Vector4 uvImage = msGUI.skin.icons.Get("back_to");
            // The "back_to" rectangle is reused for the iconsSelected texture as in AddIcon, but
            // the selected tint stays eveDefaultIconColor instead of white.
            returnValue.Init(
                icon: msGUI.skin.icons.texture,
                iconSize: new Vector3(uvImage.x, uvImage.y),
                iconOffset: new Vector3(uvImage.z, uvImage.w),
                iconColor: msGUI.skin.eveDefaultIconColor,
                iconSelected: msGUI.skin.iconsSelected.texture,
                iconSelectedSize: new Vector3(uvImage.x, uvImage.y),
                iconSelectedOffset: new Vector3(uvImage.z, uvImage.w),
                iconSelectedColor: msGUI.skin.eveDefaultIconColor,
                editMode: EEditMode.Normal); ;
            return returnValue;
        }
    }


    public static syvelin.Eden.SceneGraph.Icon defaultIcon
    {
        get
        {
            // Nested initializers such as canvasSize = { w = 1000, h = 2000 } assign members of
            // the objects these properties already hold rather than creating new ones.
            syvelin.Eden.SceneGraph.Icon returnValue = new syvelin.Eden.SceneGraph.Icon()
            {
                canvasSize = { w = 1000, h = 2000 },
                color = { r = 255, g = 255, b = 255, a = 255 },
                enableColors = false,
                name = "",
                position = { x = -600, y = -1428 },
                scaleFactor = 1f,
                size = { w = 100, h = 102 },
                srcId = "EVEIcons",
                status = 0
            };
            // Runs after the object initializer has finished, so it receives the icon with every
            // listed field already set; a new icon is built on each read.
            syvelin.Eden.SceneGraph.Icon.ComputeTextureTransform(returnValue);
            return returnValue;
        }
    }

    /// <summary>
    /// Six entries, with green and yellow each repeated; the array is static, so one instance
    /// serves every caller.
    /// </summary>
    private static Color[] colors = new Color[]{
        Color.blue, 
        Color.green,
        Color.green,
        Color.yellow,
        Color.yellow,
        Color.red
    };

    /// <summary>
    /// The getter returns the shared array itself, so writing an element changes it for every
    /// reader; the setter replaces the array outright, and any value, including null or a shorter
    /// array, is stored as given.
    /// </summary>
    public static Color[] barGraphColors
    {
        get
        {
            return colors;
        }
        set
        {
            colors = value;
        }
    }
}
