/*
 * Holds the visual settings of a 3D GUI for one selected skin: colours, textures, materials, a
 * font, icon atlases and default login accounts, exposed as getter-only properties over private
 * fields. Init switches skins by unloading, storing the new skin value and loading again, and does
 * nothing when that skin is already current; Term unloads and resets the skin to Unknown. Loading
 * runs a shared stage, then a switch on the skin that overrides colours, font, textures and
 * accounts. Fields that unloading does not clear and the chosen case does not assign keep earlier
 * values, and each method logs exceptions rather than throwing.
 */
using System;
using syvelin.Unity;
using System.Collections.Generic;
using UnityEngine;
using syvelin;
#pragma warning disable 618

/// <summary>
/// Only Init and Term change state, through the private load and unload methods; every other public
/// member is a property that reads a field with no side effect. Between Term and the next Init that
/// loads, properties backed by fields that unloading clears return null. Colour fields and the
/// per-skin textures that unloading leaves alone still return their last values. A caller therefore
/// cannot tell from a single property whether a skin is loaded; the eSkin property is the one value
/// that states it.
/// </summary>
public class syvelinGui3dSkinPro : syvelinIGui3dSkinPro {
	#region fields
	/// <summary>
	/// Skin whose resources are currently loaded. Init compares the requested skin against it to
	/// decide whether to reload, and load_resources switches on it, which is why Init must assign
	/// it after unloading and before loading. Its start value is the enum's zero value, so a first
	/// Init with that same value loads nothing at all and every property stays at its initialiser
	/// or null.
	/// </summary>
	private syvelinEGui3dSkinPro _eSkin;
	/// <summary>
	/// Row style for the login list. load_resources resets it to Normal before the switch; the
	/// Quadera, GalteNex, GalteNex_Norvora, MELNOBEX, belveRia and SmartFountain cases change it to
	/// Small, and the remaining cases either set Normal again or leave the reset value.
	/// </summary>
	private ELoginRowStyle _loginStyle;
	/// <summary>
	/// Field initialisers such as this one run once, when the object is built. load_resources never
	/// restores them, so after a skin switch a colour that the new case does not assign still holds
	/// whatever the previous skin wrote. Alert red is written to the same value by each of the
	/// twelve cases, so it cannot drift.
	/// </summary>
	private Color _alertColor = Color.red;
	/// <summary>
	/// Color32 channels are bytes that convert to Color by dividing by 255: (0xff, 0x66, 0x00,
	/// 0xff) becomes (1.0, 0.4, 0.0, 1.0), since 0x66 is 102 and 102 / 255 = 0.4. belveRia is the
	/// one case with a different warning colour; each other case writes this value back.
	/// </summary>
	private Color _warningColor = new Color32(0xff, 0x66, 0x00, 0xff);
	/// <summary>
	/// Alpha 200 converts to 200 / 255, about 0.78, so this selection colour is not opaque; the RGB
	/// part (43, 179, 255) becomes about (0.17, 0.70, 1.0). Eve, BRIVIFEN, Daltenia, Cysanex_i,
	/// MELNOBEX and VelneNix write this exact value again, while Quadera, Bravotro, GalteNex,
	/// GalteNex_Norvora, belveRia and SmartFountain write their own.
	/// </summary>
	private Color _selectionColor = new Color32(0x2b, 0xb3, 0xff, 200);
	/// <summary>
	/// The seven materials from here to the chart point material, plus the text material, are
	/// loaded by the shared stage of load_resources from fixed paths whatever the skin, and
	/// unload_resources destroys and nulls each of them. Resources.Load returns null for a missing
	/// path, and the as cast yields null for an asset of another type, so any of these properties
	/// can return null after a load without an error being logged.
	/// </summary>
	private Material _rgbaUvMaterial;
	private Material _maskStencil1Material;
	private Material _rgbaUvStencil1Material;
	/// <summary>
	/// Text material for the stencil layer. It receives the same glyph texture as _fontMaterial
	/// each time a font is loaded, but unlike _fontMaterial it is not loaded again inside the
	/// cases, so a case that changes font only overwrites its texture. If it is null, the
	/// SetTexture call on it throws and loading stops at that point.
	/// </summary>
	private Material _fontStencil1Material;
	private Material _chartLineMaterial;
	private Material _chartInnerMaterial;
	private Material _chartPointMaterial;
	/// <summary>
	/// Unlike the shared resources, this texture and most below are loaded only inside a switch
	/// case. For a skin with no case they are null after unloading when unloading clears them, as
	/// it does for this border, or keep the previous skin's object otherwise.
	/// </summary>
	private Texture2D _borderTexture;
	private Texture2D _backgroundSceneTexture;
	private Color _backgroundSceneColor = Color.white;
	private Texture2D _backgroundTexture;
	/// <summary>
	/// Colour (20, 20, 20, 255) is about 0.078 per channel. GalteNex and GalteNex_Norvora end with
	/// (75, 75, 75) instead, because a later line in each of their cases overwrites the earlier
	/// assignment; all other cases write (20, 20, 20) back.
	/// </summary>
	private Color _backgroundColor = new Color32(20, 20, 20, 255);
	private Color _backgroundSelectedColor = Color.white;
	private Color _backgroundDisabledColor = Color.gray;
	/// <summary>
	/// Text colours. Bravotro, GalteNex and GalteNex_Norvora set the disabled text colour to (6, 6,
	/// 6), about 0.024 per channel, and copy it into the selected text colour; the two GalteNex
	/// cases also turn the main text black. No case restores the white, black and grey defaults, so
	/// those values persist into any skin loaded later in the same object.
	/// </summary>
	private Color _textColor = Color.white;
	private Color _textSelectedColor = Color.black;
	private Color _textDisabledColor = new Color32(100, 100, 100, 255);
	/// <summary>
	/// Font object and its text material. Both come first from the shared stage's path built on
	/// _fontName and may then be replaced by a case that loads another font; the reference from the
	/// shared stage is simply overwritten. Unloading destroys both and nulls them.
	/// </summary>
	private Font _font;
	private Material _fontMaterial;
	/// <summary>
	/// Name of the font resource the shared stage of each load opens. Eve, MELNOBEX, VelneNix,
	/// belveRia and SmartFountain reassign it and nothing resets it, so after one of them has run,
	/// the next load's shared stage opens the font named by the last such case rather than this
	/// initial name. GalteNex_Norvora and Cysanex_i load their fonts by literal path and leave it
	/// unchanged.
	/// </summary>
	private string _fontName = "Helvetica";
	/// <summary>
	/// Character displayed in place of each typed character of a password. It is not reassigned
	/// anywhere in this class, so every skin shares it.
	/// </summary>
	private char _fontPasswordChar = '●';
	private FontStyle _fontStyle;
	private Texture2D _itemBackgroundTexture;
	/// <summary>
	/// Black with alpha 0.8. Every case assigns this same value again, so it cannot be left changed
	/// by an earlier skin.
	/// </summary>
	private Color _itemBackgroundColor = new Color(0f, 0f, 0f, 0.8f);
	private Color _lineColor = new Color32(40, 40, 40, 255);
	/// <summary>
	/// Names for the general icon atlases. The same array is passed when building both the normal
	/// and the selected atlas, with a 128 by 128 size for each. Unloading destroys each atlas
	/// texture, then nulls both atlases and this array; the shared stage rebuilds all three on the
	/// next load.
	/// </summary>
	private string[] _iconsNames;
	private syvelinGui3dAtlas _icons, _iconsSelected;
	/// <summary>
	/// Fade and title bar values are fixed at 0.15; no method in this class reassigns them, so
	/// every skin shares them.
	/// </summary>
	private float _showFadeTime = 0.15f;
	private float _titelBarHeight = 0.15f;
	/// <summary>
	/// Loader, colour map, list cursor and shadow textures. The colour map, cursor and shadow come
	/// from the shared stage, the loader from each case; all four are destroyed and nulled on
	/// unload, so the loader is null under a skin with no case.
	/// </summary>
	private Texture2D _loaderTexture;
	private Texture2D _colorMapTexture;
	private Texture2D _listCursorTexture;
	private Texture2D _shadowCircleTexture;
	/// <summary>
	/// Defaults to (78, 201, 255, 255), about (0.31, 0.79, 1.0). Eve, Bravotro, Cysanex_i, MELNOBEX
	/// and VelneNix do not assign it, so under those skins it keeps whatever value the previous
	/// skin left, and equals this default only if no earlier skin changed it. The Quadera case also
	/// copies it into _eveBarColor.
	/// </summary>
	private Color _eveSelectedColor = new Color32(78, 201, 255, 255);
	private Color _eveLineColor = new Color(0.4f, 0.4f, 0.4f, 1.0f);
	/// <summary>
	/// Three background shades, by default 48, 32 and 24 per channel, roughly 0.19, 0.13 and 0.09.
	/// Quadera, GalteNex, GalteNex_Norvora, MELNOBEX, belveRia and SmartFountain set all three; the
	/// other cases leave the values of the previous skin.
	/// </summary>
	private Color _eveBackgroundColorA = new Color32(48, 48, 48, 255);
	private Color _eveBackgroundColorB = new Color32(32, 32, 32, 255);
	private Color _eveBackgroundColorC = new Color32(24, 24, 24, 255);
	private Color _eveFeedbackColor = new Color32(232, 197, 97, 255);
    /// <summary>
    /// Dark red (154, 0, 0, 255), about 0.60 in the red channel. It is not reassigned anywhere in
    /// this class.
    /// </summary>
    private Color _eveRedJalrovex = new Color32(154, 0, 0, 255);
    private Color _eveConfirmActionColor = Color.green;
	/// <summary>
	/// Alpha 200, about 0.78. Only SmartFountain reassigns it, to the opaque blue (0, 67, 102), and
	/// no case sets it back.
	/// </summary>
	private Color _eveListBackgroundColor = new Color32(32, 32, 32, 200);
	/// <summary>
	/// Loaded in the shared stage for every skin, then set to null by the Quadera, GalteNex,
	/// GalteNex_Norvora and MELNOBEX cases, so the property returns null under those skins.
	/// Unloading destroys it only when it is not null.
	/// </summary>
	private Texture2D _eveBackgroundTexture;
    /// <summary>
    /// Bar, home and setting backgrounds are loaded by every case from the same paths; Quadera
    /// alone sets the bar background back to null near the end of its case. Unloading does not
    /// destroy or null these three.
    /// </summary>
    private Texture2D _eveBarBackground;
    private Texture2D _eveHomeBackground;
    private Texture2D _eveSettingBackground;
	/// <summary>
	/// Ten names for the list icon atlases, which are built the same way as the general atlases,
	/// with a 128 by 128 size, and destroyed with them on unload.
	/// </summary>
	private string[] _eveIconsNames;
	private syvelinGui3dAtlas _eveIcons, _eveIconsSelected;
	private Texture2D _evePresetTexture;
	private Texture2D _evePresetShadeTexture;
	private Texture2D _eveChronothermostatTexture;
	private Texture2D _eveAxisTexture;
	private Texture2D _eveRemoteTexture;
	private Texture2D _eveSeekerTexture;
	private Texture2D _eveSeekerOnTexture;
	private Texture2D _eveBackgroundgButtonLogin;
	private Texture2D _eveCircleEmptyBackground;
	private Texture2D _eveAxisXTexture;
	private Texture2D _eveAxisYTexture;
	private Texture2D _eveNavigatorTexture;
	private Texture2D _eveErrorTexture;
	private Texture2D _eveInfoTexture;
	private Texture2D _eveCameraTexture;
	private Texture2D _eveSwitchCameraTexture;
	private Texture2D _eveColorChangeTexture;
	private Texture2D _evePinTexture;
	private Texture2D _eveCheckmarkOffTexture;
	private Texture2D _eveCheckmarkOnTexture;
	private Texture2D _eveCheckmarkTexture;
	private Texture2D _eveScreenOrientationTexture;
	private Texture2D _eveMobileTexture;
	private Texture2D _eveTimerTexture;
	/// <summary>
	/// The logo is loaded by every case from the same path. Unloading neither destroys nor nulls
	/// it, so under a skin with no case it still holds the previous skin's texture.
	/// </summary>
	private Texture2D _logoTexture;
	private Texture2D _trashTexture;
	private Texture2D _zWaveTexture;
	private Texture2D _accessSchedulingTexture;
	private Texture2D _accessZoneTexture;
	private Texture2D _calendarTexture;
	private Texture2D _radiusTexture;
	private Texture2D _radiusSelectedTexture;
	private Color _eveNotificationBackgroundColor = new Color32(48, 48, 48, 255);
	/// <summary>
	/// White by default; GalteNex and GalteNex_Norvora set it to black and no case sets it back to
	/// white.
	/// </summary>
	private Color _eveHomeButtonColor = Color.white;
	/// <summary>
	/// Black by default. Quadera copies shade C into it, the GalteNex cases set (159, 159, 159),
	/// MELNOBEX (40, 40, 40) and belveRia (20, 20, 20).
	/// </summary>
	private Color _eveRowListColor = Color.black;
	/// <summary>
	/// Dropdown colour, (20, 20, 20) by default. Quadera sets (45, 45, 45), the GalteNex cases
	/// (100, 100, 100) and SmartFountain (3, 33, 51); other cases leave the previous value.
	/// </summary>
	private Color _eveDropDownColor = new Color32(20, 20, 20, 255);
	/// <summary>
	/// Grey (99, 99, 99), about 0.39 per channel. Most cases set white, the GalteNex cases restore
	/// this grey, and belveRia sets Color.clear.
	/// </summary>
	private Color _eveItemLoginRow = new Color32(99, 99, 99, 255);
	private Texture2D _notificationDefaultTexture;
	private Texture2D _eveAlbumTexture;
	private Texture2D _eveProfileTexture;
	private Texture2D _eveConfirmTexture;
	private Texture2D _eveServerTexture;
	private Texture2D _eveFileTexture;
	private Texture2D _eveFolderTexture;
	private Texture2D _eveIPCameraInitTexture;
	private Texture2D _eveCloudTexture;
	/// <summary>
	/// White unless a GalteNex case sets it to black; no case restores white.
	/// </summary>
	private Color _eveDefaultIconColor = Color.white;
	private Texture2D _eveQRCodeTexture;
	private Texture2D _eveForceTimerTexture;
	private Texture2D _eveTimerCalendarTexture;
	private Texture2D _eveEditUITexture;
	private Texture2D _eveSunrisePlusTexture;
	private Texture2D _eveSunriseMinusTexture;
	private Texture2D _eveSunsetPlusTexture;
	private Texture2D _eveSunsetMinusTexture;
	/// <summary>
	/// Mode colours: red, (254, 173, 82) about (1.0, 0.68, 0.32), and (255, 86, 0) about (1.0,
	/// 0.34, 0.0). None of the three is reassigned in this class.
	/// </summary>
	private Color _eveRecordingModeColor = Color.red;
	private Color _eveTimerModeColor = new Color32(254,173,82,255);
	private Color _eveForceTimerModeColor = new Color32(255,86,0,255);
	private Texture2D _eveCloseButtonTexture;
	/// <summary>
	/// Bar colour white, main bar colour Color.clear, separator grey. Quadera copies its selection
	/// colour into the bar colour, SmartFountain sets both bar colours to (3, 33, 51), and the
	/// GalteNex cases make the separator black; nothing restores these defaults.
	/// </summary>
	private Color _eveBarColor = Color.white;
	private Color _eveMainBarColor = Color.clear;
	private Color _eveListSeparatorColor = Color.gray;
	/// <summary>
	/// Starts at 0.2. Cases set 0.3 (Eve, GalteNex, GalteNex_Norvora, Cysanex_i, VelneNix), 0.5
	/// (Quadera, SmartFountain), 0.8 (MELNOBEX) or 1.0 (belveRia). BRIVIFEN, Daltenia and Bravotro
	/// do not assign it, so under them it keeps the previous skin's value, or 0.2 if no case has
	/// run yet.
	/// </summary>
	private float _eveLoginBarTransparency = 0.2f;
	/// <summary>
	/// Fixed at 0.5; no method in this class reassigns it.
	/// </summary>
	private float _disableFactor = 0.5f;
	/// <summary>
	/// Default accounts for the login list. load_resources creates a new list on each load and the
	/// cases add one to three entries; unloading clears and nulls it, so the property returns null
	/// after Term and an empty list under a skin with no case.
	/// </summary>
	private List<syvelinIAccount> _defaultAccount;
	#endregion
	#region properties
	/// <summary>
	/// Each property below returns its field directly with no check. Colour and float values come
	/// back as copies, while the arrays, the list, textures, materials, atlases and the font are
	/// references to objects this class destroys or drops on unload, so a caller that keeps one
	/// past a skin change may hold a destroyed object.
	/// </summary>
	public syvelinEGui3dSkinPro eSkin { get { return _eSkin; } }
	public ELoginRowStyle loginStyle { get { return _loginStyle; } }
	public Material rgbaUvMaterial { get { return _rgbaUvMaterial; } }
	public Material maskStencil1Material { get { return _maskStencil1Material; } }
	public Material rgbaUvStencil1Material { get { return _rgbaUvStencil1Material; } }
	public Material fontStencil1Material { get { return _fontStencil1Material; } }
	public Material chartLineMaterial { get { return _chartLineMaterial; } }
	public Material chartInnerMaterial { get { return _chartInnerMaterial; } }
	public Material chartPointMaterial { get { return _chartPointMaterial; } }
	public Material fontMaterial { get { return _fontMaterial; } }
	public Color alertColor { get { return _alertColor; } }
	public Color warningColor { get { return _warningColor; } }
	public Color selectionColor { get { return _selectionColor; } }
	public Texture2D borderTexture { get { return _borderTexture; } }
	public Color eveRedJalrovex { get { return _eveRedJalrovex; } }
	public Color eveRowListColor { get { return _eveRowListColor; } }
    public Texture2D backgroundSceneTexture { get { return _backgroundSceneTexture; } }
	public Color backgroundSceneColor { get { return _backgroundSceneColor; } }
	public Texture2D backgroundTexture { get { return _backgroundTexture; } }
	public Color backgroundColor { get { return _backgroundColor; } }
	public Color backgroundSelectedColor { get { return _backgroundSelectedColor; } }
	public Color backgroundDisabledColor { get { return _backgroundDisabledColor; } }
	public Color eveDropDownColor { get { return _eveDropDownColor; } }
	public Color eveBarColor { get { return _eveBarColor; } }
	public Color eveMainBarColor { get { return _eveMainBarColor; } }
	public Color textColor { get { return _textColor; } }
	public Color textSelectedColor { get { return _textSelectedColor; } }
	public Color textDisabledColor { get { return _textDisabledColor; } }
	public Font font { get { return _font; } }
	public FontStyle fontStyle { get { return _fontStyle; } } 
	public char fontPasswordChar { get { return _fontPasswordChar; } } 
	public Texture2D itemBackgroundTexture { get { return _itemBackgroundTexture; } }
	public Color itemBackgroundColor { get { return _itemBackgroundColor; } }
	public Color lineColor { get { return _lineColor; } }
	public string[] iconsNames { get { return _iconsNames; } }
	public syvelinGui3dAtlas icons { get { return _icons; } }
	public syvelinGui3dAtlas iconsSelected { get { return _iconsSelected; } }
	public Texture2D loaderTexture { get { return _loaderTexture; } }
	public Texture2D colorMapTexture { get { return _colorMapTexture; } }
	public Texture2D listCursorTexture { get { return _listCursorTexture; } }
	public Texture2D shadowCircleTexture { get { return _shadowCircleTexture; } }
	public Texture2D eveAlbumTexture { get { return _eveAlbumTexture; } }
	public float showFadeTime { get { return _showFadeTime; } }
    public float titelBarHeight { get { return _titelBarHeight; } }
	public Texture2D eveBackgroundTexture { get { return _eveBackgroundTexture; } }
    public Texture2D eveBarBackground { get { return _eveBarBackground; } }
    public Texture2D eveHomeBackground { get { return _eveHomeBackground; } }
    public Texture2D eveSettingBackground { get { return _eveSettingBackground; } }
	public Texture2D evePresetTexture { get { return _evePresetTexture; } }
	public Texture2D evePresetShadeTexture { get { return _evePresetShadeTexture; } }
	public Texture2D eveChronothermostatTexture { get { return _eveChronothermostatTexture; } }
	public Texture2D eveAxisTexture { get { return _eveAxisTexture; } }
	public Texture2D eveRemoteTexture { get { return _eveRemoteTexture; } }
	public Texture2D eveSeekerTexture { get { return _eveSeekerTexture; } }
	public Texture2D eveSeekerOnTexture { get { return _eveSeekerOnTexture; } }
	public Texture2D eveBackgroundgButtonLogin { get { return _eveBackgroundgButtonLogin; } }
	public Texture2D eveCircleEmptyBackground { get { return _eveCircleEmptyBackground; } }
	public Texture2D eveAxisXTexture { get { return _eveAxisXTexture; } }
	public Texture2D eveAxisYTexture { get { return _eveAxisYTexture; } }
	public Texture2D eveNavigatorTexture { get { return _eveNavigatorTexture; } }
	public Texture2D eveErrorTexture { get { return _eveErrorTexture; } }
	public Texture2D eveInfoTexture { get { return _eveInfoTexture; } }
	public Texture2D eveCameraTexture { get { return _eveCameraTexture; } }
	public Texture2D eveSwitchCameraTexture { get { return _eveSwitchCameraTexture; } }
	public Texture2D eveColorChangeTexture { get { return _eveColorChangeTexture; } }
	public Texture2D evePinTexture { get { return _evePinTexture; } }
	public Texture2D eveCheckmarkOffTexture { get { return _eveCheckmarkOffTexture; } }
	public Texture2D eveCheckmarkOnTexture { get { return _eveCheckmarkOnTexture; } }
	public Texture2D eveCheckmarkTexture { get { return _eveCheckmarkTexture; } }
	public Texture2D eveScreenOrientationTexture { get { return _eveScreenOrientationTexture; } }
	public Texture2D eveTimerTexture { get { return _eveTimerTexture; } }
	public Texture2D eveMobileTexture { get { return _eveMobileTexture; } }
	public Texture2D logoTexture { get { return _logoTexture; } }
	public Texture2D trashTexture { get { return _trashTexture; } }
	public Texture2D zWaveTexture { get { return _zWaveTexture; } }
	public Texture2D accessSchedulingTexture { get { return _accessSchedulingTexture; } }
	public Texture2D accessZoneTexture { get { return _accessZoneTexture; } }
	public Texture2D calendarTexture { get { return _calendarTexture; } }
	public Texture2D radiusTexture { get { return _radiusTexture; } }
	public Texture2D notificationDefaultTexture { get { return _notificationDefaultTexture; } }
	public Texture2D radiusSelectedTexture { get { return _radiusSelectedTexture; } }
	public Texture2D eveProfileTexture { get { return _eveProfileTexture; } }
	public Texture2D eveConfirmTexture { get { return _eveConfirmTexture; } }
	public Texture2D eveServerTexture { get { return _eveServerTexture; } }
	public Texture2D eveFileTexture { get { return _eveFileTexture; } }
	public Texture2D eveFolderTexture { get { return _eveFolderTexture; } }
	public Texture2D eveIPCameraInitTexture { get { return _eveIPCameraInitTexture; } }
	public Texture2D eveCloudTexture { get { return _eveCloudTexture; } }
	public Texture2D eveQRCodeTexture { get { return _eveQRCodeTexture; } }
	/// <summary>
	/// The property name differs from its field: eveSelectionColor returns _eveSelectedColor, which
	/// several cases set to a value different from _selectionColor, for example with alpha 255
	/// against 200 in SmartFountain.
	/// </summary>
	public Color eveSelectionColor { get { return _eveSelectedColor; } }
	public Texture2D eveForceTimerTexture { get { return _eveForceTimerTexture; } }
	public Texture2D eveEditUITexture { get { return _eveEditUITexture; } }
	public Texture2D eveTimerCalendarTexture { get { return _eveTimerCalendarTexture; } }
	public Texture2D eveSunrisePlusTexture { get { return _eveSunrisePlusTexture; } }
	public Texture2D eveSunriseMinusTexture { get { return _eveSunriseMinusTexture; } }
	public Texture2D eveSunsetPlusTexture { get { return _eveSunsetPlusTexture; } }
	public Texture2D eveSunsetMinusTexture { get { return _eveSunsetMinusTexture; } }
	public Texture2D eveCloseButtonTexture { get { return _eveCloseButtonTexture; } }
	public Color eveHomeButtonColor { get { return _eveHomeButtonColor; } }
	public Color eveBackgroundColorA { get { return _eveBackgroundColorA; } }
	public Color eveBackgroundColorB { get { return _eveBackgroundColorB; } }
	public Color eveBackgroundColorC { get { return _eveBackgroundColorC; } }
	public Color eveLineColor { get { return _eveLineColor; } }
	public Color eveFeedbackColor { get { return _eveFeedbackColor; } }
	public Color eveConfirmActionColor { get { return _eveConfirmActionColor; } }
	public Color eveListBackgroundColor { get { return _eveListBackgroundColor; } }
	public Color eveDefaultIconColor { get { return _eveDefaultIconColor; } }
	public Color eveRecordingModeColor { get { return _eveRecordingModeColor; } }
	public Color eveTimerModeColor { get { return _eveTimerModeColor; } }
	public Color eveForceTimerModeColor { get { return _eveForceTimerModeColor; } }
	public Color eveItemLoginRow { get { return _eveItemLoginRow; } }
	public Color eveNotificationBackgroundColor { get { return _eveNotificationBackgroundColor; } }
	public Color eveListSeparatorColor { get { return _eveListSeparatorColor; } }
	public string[] eveIconsNames { get { return _eveIconsNames; } }
	public syvelinGui3dAtlas eveIcons { get { return _eveIcons; } }
	public syvelinGui3dAtlas eveIconsSelected { get { return _eveIconsSelected; } }
	public float eveLoginBarTransparency { get { return _eveLoginBarTransparency; } }
	public float disableFactor { get { return _disableFactor; } }
	/// <summary>
	/// Returns the live list, not a copy; entries a caller adds stay until the next unload clears
	/// the list, and after Term the property returns null.
	/// </summary>
	public List<syvelinIAccount> defaultAccount { get { return _defaultAccount; } }
	#endregion
	#region methods
	/// <summary>
	/// Loads the resources of the given skin. Unloading comes first so the previous skin's atlases,
	/// materials and shared textures are destroyed before new ones are loaded, and the skin field
	/// is set between the two because load_resources reads it for its switch. A call with the
	/// current skin is a no-op, so reloading the same skin needs Term first.
	/// </summary>
	public void Init(syvelinEGui3dSkinPro eSkin) {
		try {
			// Equality check on the enum value. Example: with Eve loaded, Init(Eve) skips
			// everything, while Init(Quadera) unloads Eve's resources, stores Quadera and loads
			// Quadera's values on top of whatever Eve left in fields that neither unloading nor
			// the Quadera case touch.
			if (_eSkin != eSkin) {
				unload_resources();
				_eSkin = eSkin;
				load_resources();
			}
		}
		catch (System.Exception ex) {
			// Errors are logged and not rethrown. Since unload and load catch their own exceptions
			// too, a failed load shows up only as console output and properties that are null or
			// still hold an earlier skin's values.
			syvelin.Console.WriteLine(ex);
		}
	}
	/// <summary>
	/// Unloads everything unload_resources handles and sets the skin to Unknown. Colours and the
	/// per-skin textures that unloading leaves untouched keep their values after Term, so
	/// properties such as the logo or the home background still return the last skin's objects.
	/// </summary>
	public void Term() {
		try {
			unload_resources();
			// Set after unloading. Unknown has no case in the load switch, and a later Init with
			// any other value passes the inequality check and loads.
			_eSkin = syvelinEGui3dSkinPro.Unknown;
		}
		catch (System.Exception ex) {
			syvelin.Console.WriteLine(ex);
		}
	}
	#endregion
	#region private functions
	/// <summary>
	/// Builds all resources for _eSkin in two stages. The shared stage creates the account list,
	/// both icon atlas pairs, the materials, the font from _fontName and common textures; the
	/// switch then fills the skin's colours, textures and accounts, and some cases load a different
	/// font. A single try covers both stages, so an exception anywhere skips every later line:
	/// those fields stay null if unloading cleared them, or keep the previous skin's values.
	/// </summary>
	private void load_resources() {
		try {
			// A fresh list on each load, which the cases fill. For a skin with no case it stays
			// empty rather than null.
			_defaultAccount = new List<syvelinIAccount>();
			// The size 41 must equal the count of names in the initialiser, or the compiler
			// rejects the array, so adding or removing a name means changing the count as well.
			_iconsNames = new string[41]{ "logo","add","remove","delete","starred","setting","duplicate","menu","back_to","arrow_left","arrow_right","arrow_up","arrow_down","edit",
				"save","saved","rotate_left","rotate_right","more","search","about","help","camera","player","previous","next","play","stop","pause","max_volume","min_volume",
				"medium_volume","mute","shuffle","repeat","repeat_one","player_device","sunrise","sunset","switch_on","switch_off"};
			// Both atlases use the same names array and a 128 by 128 size, one from the normal
			// sheet and one from the selected sheet. If Resources.Load finds no texture at a path
			// it returns null, and that null is passed on to BuildAtlas.
			_icons = syvelinResourcesBuilder.BuildAtlas(Resources.Load<Texture2D>("jalrovex/current_app/gui_items/general_icons"), new Vector2 (128,128), _iconsNames);
			_iconsSelected = syvelinResourcesBuilder.BuildAtlas(Resources.Load<Texture2D>("jalrovex/current_app/gui_items/general_icons_selected"), new Vector2 (128,128), _iconsNames);

			// Each material is loaded by path and cast with as, which yields null for a missing
			// asset or one of another type instead of throwing. A null here does not stop loading
			// unless a later line calls into that material, as happens for the two text materials.
			_rgbaUvMaterial = Resources.Load("syvelin/materials/syvelin_cg_rgba_uv") as Material;
			_maskStencil1Material = Resources.Load("syvelin/materials/stencil/syvelin_cg_mask_layer_1") as Material;
			_rgbaUvStencil1Material = Resources.Load("syvelin/materials/stencil/syvelin_cg_rgba_uv_layer_1") as Material;
			_fontStencil1Material = Resources.Load("syvelin/materials/stencil/syvelin_cg_text_layer_1") as Material;
			_chartLineMaterial = Resources.Load("syvelin/materials/syvelin_chart_line") as Material;
			_chartInnerMaterial = Resources.Load("syvelin/materials/syvelin_chart_inner") as Material;
			_chartPointMaterial = Resources.Load("syvelin/materials/syvelin_chart_point") as Material;
			// Opens the font named by _fontName, which is the initial name on the first load but
			// the name left by the last case that assigned it on later loads. _fontMaterial is
			// loaded next so the glyph texture can be set on it.
			_font = Resources.Load<Font> ("syvelin/fonts/"+_fontName);
			_fontMaterial = Resources.Load("syvelin/materials/syvelin_cg_text") as Material;
			// The font's own material at the same path supplies the glyph texture. If it is
			// missing, glyphMaterial is null, the next line throws, and the rest of load_resources is
			// skipped through the catch.
			var glyphMaterial = Resources.Load<Material> ("syvelin/fonts/"+_fontName);
			// Both text materials receive the font's glyph texture under the _MainTex property
			// name. The cases that switch fonts repeat these two calls, so whichever font loaded
			// last decides the texture on both materials.
			_fontMaterial.SetTexture("_MainTex", glyphMaterial.mainTexture);
			_fontStencil1Material.SetTexture("_MainTex", glyphMaterial.mainTexture);
			// The colour map, list cursor and shadow circle are loaded for every skin and are not
			// touched by the switch.
			_colorMapTexture = Resources.Load ("syvelin/textures/rgb") as Texture2D;

			_listCursorTexture = Resources.Load ("jalrovex/current_app/gui_items/cursor_01") as Texture2D;
			_shadowCircleTexture = Resources.Load ("jalrovex/current_app/gui_items/circle_shadow") as Texture2D;

			// The eve background and the list icon atlases are also loaded here for every skin;
			// four cases later set the background to null.
			_eveBackgroundTexture = Resources.Load("jalrovex/current_app/gui_items/eve_item_background") as Texture2D;
			// Ten names, matching the declared size 10. This array and the general names are
			// nulled on unload and rebuilt here on each load.
			_eveIconsNames = new string[10]{ "plus", "less", "hand", "circle", "arrow", "sphere", "perimeter", "square", "lock", "star" };
			_eveIcons = syvelinResourcesBuilder.BuildAtlas(Resources.Load<Texture2D>("jalrovex/current_app/gui_items/eve_list_icon"), new Vector2 (128,128), _eveIconsNames);
			_eveIconsSelected = syvelinResourcesBuilder.BuildAtlas(Resources.Load<Texture2D>("jalrovex/current_app/gui_items/eve_list_icon_selected"), new Vector2 (128,128), _eveIconsNames);

			// Reset before the switch so that a case which does not set a style, or a skin with no
			// case, ends with Normal instead of the previous skin's style.
			_loginStyle = ELoginRowStyle.Normal;
			// No default label: a skin value without a case, such as Unknown, gets only the shared
			// stage, an empty account list, and null for every case-loaded texture that unloading
			// cleared, such as the border, backgrounds, item background and loader.
			switch (_eSkin)	{
				// Eve case. It switches font by name before anything else in the case, does not
				// assign the eve background shades or _eveSelectedColor, and sets a login bar
				// transparency of 0.3.
				case syvelinEGui3dSkinPro.Eve:
				{
					// Two accounts with isFavorite false are added to the list the shared stage
					// created; each case adds its own accounts the same way.
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo (Map)", host = "demo.vendor.example", user = "demomap", password = "<PASSWORD>", isFavorite = false});
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo (Classic)", host = "demo.vendor.example", user = "demo", password = "<PASSWORD>", isFavorite = false});

                    // Assigning _fontName here, rather than loading by a literal path, makes the
                    // change persist: the shared stage of every later load opens this font first.
                    _fontName = "GoogleSans-Regular";
                    _font = Resources.Load<Font> ("syvelin/fonts/"+_fontName);
                    // _fontMaterial is loaded again from the shared stage's path and its texture
                    // overwritten, while _fontStencil1Material keeps its reference and only gets
                    // the new texture. A missing material for this font leaves glyphMaterial null,
                    // so the SetTexture call throws and the rest of the case is skipped.
                    _fontMaterial = Resources.Load("syvelin/materials/syvelin_cg_text") as Material;
                    glyphMaterial = Resources.Load<Material> ("syvelin/fonts/"+_fontName);
                    _fontMaterial.SetTexture("_MainTex", glyphMaterial.mainTexture);
                    _fontStencil1Material.SetTexture("_MainTex", glyphMaterial.mainTexture);

					_loginStyle = ELoginRowStyle.Normal;
					// Writes back the same alert, warning and selection values as the field
					// initialisers, undoing changes an earlier skin may have made to them.
					_alertColor = Color.red;
					_warningColor = new Color32(0xff, 0x66, 0x00, 0xff);
					_selectionColor = new Color32(43,179,255,200);
					_borderTexture = Resources.Load ("jalrovex/current_app/gui_items/border") as Texture2D;
					_backgroundSceneTexture = Resources.Load ("jalrovex/current_app/backgrounds/bg_01") as Texture2D;
					_backgroundSceneColor = Color.white;
					_fontStyle = FontStyle.Normal;
					_backgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/circle_background") as Texture2D;
					_backgroundColor = new Color32(20, 20, 20, 255);
					_itemBackgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/item_background") as Texture2D;
					_itemBackgroundColor = new Color(0f, 0f, 0f, 0.8f);
					_loaderTexture = Resources.Load ("jalrovex/current_app/gui_items/loader") as Texture2D;

					// From here the case loads its per-skin texture set by path. Unloading does
					// not destroy or null most of these fields, so each load replaces the
					// references, and a missing path leaves the field null.
					_eveBarBackground = Resources.Load ("jalrovex/current_app/gui_items/bar_background") as Texture2D;
					_eveHomeBackground = Resources.Load ("jalrovex/current_app/gui_items/home") as Texture2D;
					_eveSettingBackground = Resources.Load ("jalrovex/current_app/gui_items/setting") as Texture2D;
					_evePresetTexture = Resources.Load("jalrovex/current_app/gui_items/preset_background") as Texture2D;
					_evePresetShadeTexture = Resources.Load("jalrovex/current_app/gui_items/preset_shade") as Texture2D;
					_eveChronothermostatTexture = Resources.Load("jalrovex/current_app/gui_items/chronothermostat") as Texture2D;
					_eveAxisTexture = Resources.Load("jalrovex/current_app/gui_items/axis") as Texture2D;
					_eveRemoteTexture = Resources.Load("jalrovex/current_app/gui_items/remoteIcon") as Texture2D;
					_eveSeekerTexture = Resources.Load("jalrovex/current_app/gui_items/seeker") as Texture2D;
					_eveSeekerOnTexture = Resources.Load("jalrovex/current_app/gui_items/seekerOn") as Texture2D;
					_eveBackgroundgButtonLogin = Resources.Load("jalrovex/current_app/backgrounds/bg_button_login") as Texture2D;
					_eveCircleEmptyBackground = Resources.Load("jalrovex/current_app/gui_items/circle_empty_background") as Texture2D;
					_eveAxisXTexture = Resources.Load("jalrovex/current_app/gui_items/axisX") as Texture2D;
					_eveAxisYTexture = Resources.Load("jalrovex/current_app/gui_items/axisY") as Texture2D;
					_eveNavigatorTexture = Resources.Load("jalrovex/current_app/gui_items/eveNavigator") as Texture2D;
					_eveErrorTexture = Resources.Load("jalrovex/current_app/gui_items/eveError") as Texture2D;
					_eveInfoTexture = Resources.Load("jalrovex/current_app/gui_items/info") as Texture2D;
					_eveCameraTexture = Resources.Load("jalrovex/current_app/gui_items/camera") as Texture2D;
					_eveQRCodeTexture = Resources.Load("jalrovex/current_app/gui_items/qrcode") as Texture2D;
					_eveSwitchCameraTexture = Resources.Load("jalrovex/current_app/gui_items/switch_camera") as Texture2D;
					_eveColorChangeTexture = Resources.Load("jalrovex/current_app/gui_items/color_change") as Texture2D;
					_evePinTexture = Resources.Load("jalrovex/current_app/gui_items/pin") as Texture2D;
					_eveCheckmarkOffTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_off") as Texture2D;
					_eveCheckmarkOnTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_on") as Texture2D;
					_eveCheckmarkTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark") as Texture2D;
					_eveScreenOrientationTexture = Resources.Load("jalrovex/current_app/gui_items/screen_orientation") as Texture2D;
					_eveMobileTexture = Resources.Load("jalrovex/current_app/gui_items/mobile") as Texture2D;
					_eveTimerTexture = Resources.Load("jalrovex/current_app/gui_items/timer") as Texture2D;
					_logoTexture = Resources.Load("jalrovex/current_app/logo") as Texture2D;
					_trashTexture = Resources.Load("jalrovex/current_app/gui_items/trash") as Texture2D;
					_zWaveTexture = Resources.Load("jalrovex/current_app/gui_items/zWave") as Texture2D;
					_accessSchedulingTexture = Resources.Load("jalrovex/current_app/gui_items/access_scheduling") as Texture2D;
					_accessZoneTexture = Resources.Load("jalrovex/current_app/gui_items/access_zone") as Texture2D;
					_calendarTexture = Resources.Load("jalrovex/current_app/gui_items/calendar") as Texture2D;
					_radiusTexture = Resources.Load("jalrovex/current_app/gui_items/radius") as Texture2D;
					_radiusSelectedTexture = Resources.Load("jalrovex/current_app/gui_items/radius_selected") as Texture2D;
					// White replaces the grey (99, 99, 99) that the field starts with.
					_eveItemLoginRow = Color.white;

					_notificationDefaultTexture = Resources.Load ("jalrovex/current_app/gui_items/notification") as Texture2D;
					_eveAlbumTexture = Resources.Load("jalrovex/current_app/gui_items/album") as Texture2D;
					_eveProfileTexture = Resources.Load("jalrovex/current_app/gui_items/profile") as Texture2D;
					_eveConfirmTexture = Resources.Load("jalrovex/current_app/gui_items/confirm") as Texture2D;
					_eveServerTexture = Resources.Load("jalrovex/current_app/gui_items/server") as Texture2D;
					_eveFileTexture = Resources.Load("jalrovex/current_app/gui_items/file") as Texture2D;
					_eveFolderTexture = Resources.Load("jalrovex/current_app/gui_items/folder") as Texture2D;
					_eveIPCameraInitTexture = Resources.Load("jalrovex/current_app/gui_items/initIPCameraBackground") as Texture2D;
					_eveCloudTexture = Resources.Load("jalrovex/current_app/gui_items/cloud") as Texture2D;
					_eveForceTimerTexture = Resources.Load("jalrovex/current_app/gui_items/forcedTimer") as Texture2D;
					_eveTimerCalendarTexture = Resources.Load("jalrovex/current_app/gui_items/timerCalendar") as Texture2D;
					_eveEditUITexture = Resources.Load("jalrovex/current_app/gui_items/editUI") as Texture2D;
					_eveSunrisePlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_plus") as Texture2D;
					_eveSunriseMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_minus") as Texture2D;
					_eveSunsetPlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_plus") as Texture2D;
					_eveSunsetMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_minus") as Texture2D;
					_eveCloseButtonTexture = Resources.Load("jalrovex/current_app/gui_items/closeButton") as Texture2D;

					_eveLoginBarTransparency = 0.3f;
				}
				break;

				// Quadera case. It keeps the current font, copies an orange selection colour into
				// the eve selection and bar colours, lightens the eve background shades, and ends
				// with no eve background or bar background texture.
				case syvelinEGui3dSkinPro.Quadera:
				{
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo (Map)", host = "demo.vendor.example", user = "demomap", password = "<PASSWORD>", isFavorite = false});
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo (Classic)", host = "demo.vendor.example", user = "demo", password = "<PASSWORD>", isFavorite = false});

					// Quadera uses the compact login row. Every brand that does not set a style
					// keeps the Normal value assigned before the switch.
					_loginStyle = ELoginRowStyle.Small;
					_alertColor = Color.red;
					_warningColor = new Color32(0xff, 0x66, 0x00, 0xff);
					// Color with three arguments sets alpha to 1, so this orange is opaque, unlike
					// the alpha 200 of the default selection colour.
					_selectionColor = new Color (0.95f, 0.57f,0f);
					_eveSelectedColor = new Color (0.95f, 0.57f,0f);
					_borderTexture = Resources.Load ("jalrovex/current_app/gui_items/border") as Texture2D;
					_backgroundSceneTexture = Resources.Load ("jalrovex/current_app/backgrounds/bg_01") as Texture2D;
					_logoTexture = Resources.Load ("jalrovex/current_app/logo") as Texture2D;
					_backgroundSceneColor = Color.white;
					_fontStyle = FontStyle.Normal;
					_backgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/circle_background") as Texture2D;
					_backgroundColor = new Color32(20, 20, 20, 255);
					_itemBackgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/item_background") as Texture2D;
					_itemBackgroundColor = new Color(0f, 0f, 0f, 0.8f);
					_loaderTexture = Resources.Load ("jalrovex/current_app/gui_items/loader") as Texture2D;

					// The bar background loaded here is replaced by null near the end of this
					// case, so the property returns null under this skin.
					_eveBarBackground = Resources.Load ("jalrovex/current_app/gui_items/bar_background") as Texture2D;
					_eveHomeBackground = Resources.Load ("jalrovex/current_app/gui_items/home") as Texture2D;
					_eveSettingBackground = Resources.Load ("jalrovex/current_app/gui_items/setting") as Texture2D;
					_evePresetTexture = Resources.Load("jalrovex/current_app/gui_items/preset_background") as Texture2D;
					_evePresetShadeTexture = Resources.Load("jalrovex/current_app/gui_items/preset_shade") as Texture2D;
					_eveChronothermostatTexture = Resources.Load("jalrovex/current_app/gui_items/chronothermostat") as Texture2D;
					_eveAxisTexture = Resources.Load("jalrovex/current_app/gui_items/axis") as Texture2D;
					_eveRemoteTexture = Resources.Load("jalrovex/current_app/gui_items/remoteIcon") as Texture2D;
					_eveSeekerTexture = Resources.Load("jalrovex/current_app/gui_items/seeker") as Texture2D;
					_eveSeekerOnTexture = Resources.Load("jalrovex/current_app/gui_items/seekerOn") as Texture2D;
					_eveBackgroundgButtonLogin = Resources.Load("jalrovex/current_app/backgrounds/bg_button_login") as Texture2D;
					_eveCircleEmptyBackground = Resources.Load("jalrovex/current_app/gui_items/circle_empty_background") as Texture2D;
					_eveAxisXTexture = Resources.Load("jalrovex/current_app/gui_items/axisX") as Texture2D;
					_eveAxisYTexture = Resources.Load("jalrovex/current_app/gui_items/axisY") as Texture2D;
					_eveNavigatorTexture = Resources.Load("jalrovex/current_app/gui_items/eveNavigator") as Texture2D;
					_eveErrorTexture = Resources.Load("jalrovex/current_app/gui_items/eveError") as Texture2D;
					_eveInfoTexture = Resources.Load("jalrovex/current_app/gui_items/info") as Texture2D;
					_eveCameraTexture = Resources.Load("jalrovex/current_app/gui_items/camera") as Texture2D;
					_eveQRCodeTexture = Resources.Load("jalrovex/current_app/gui_items/qrcode") as Texture2D;
					_eveSwitchCameraTexture = Resources.Load("jalrovex/current_app/gui_items/switch_camera") as Texture2D;
					_eveColorChangeTexture = Resources.Load("jalrovex/current_app/gui_items/color_change") as Texture2D;
					_evePinTexture = Resources.Load("jalrovex/current_app/gui_items/pin") as Texture2D;
					_eveCheckmarkOffTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_off") as Texture2D;
					_eveCheckmarkOnTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_on") as Texture2D;
					_eveCheckmarkTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark") as Texture2D;
					_eveScreenOrientationTexture = Resources.Load("jalrovex/current_app/gui_items/screen_orientation") as Texture2D;
					_eveMobileTexture = Resources.Load("jalrovex/current_app/gui_items/mobile") as Texture2D;
					_eveTimerTexture = Resources.Load("jalrovex/current_app/gui_items/timer") as Texture2D;
					_trashTexture = Resources.Load("jalrovex/current_app/gui_items/trash") as Texture2D;
					_zWaveTexture = Resources.Load("jalrovex/current_app/gui_items/zWave") as Texture2D;
					_accessSchedulingTexture = Resources.Load("jalrovex/current_app/gui_items/access_scheduling") as Texture2D;
					_accessZoneTexture = Resources.Load("jalrovex/current_app/gui_items/access_zone") as Texture2D;
					_calendarTexture = Resources.Load("jalrovex/current_app/gui_items/calendar") as Texture2D;
					_radiusTexture = Resources.Load("jalrovex/current_app/gui_items/radius") as Texture2D;
					_radiusSelectedTexture = Resources.Load("jalrovex/current_app/gui_items/radius_selected") as Texture2D;
					_eveItemLoginRow = Color.white;

					_notificationDefaultTexture = Resources.Load ("jalrovex/current_app/gui_items/notification") as Texture2D;
					_eveAlbumTexture = Resources.Load("jalrovex/current_app/gui_items/album") as Texture2D;
					_eveProfileTexture = Resources.Load("jalrovex/current_app/gui_items/profile") as Texture2D;
					_eveConfirmTexture = Resources.Load("jalrovex/current_app/gui_items/confirm") as Texture2D;
					_eveServerTexture = Resources.Load("jalrovex/current_app/gui_items/server") as Texture2D;
					_eveFileTexture = Resources.Load("jalrovex/current_app/gui_items/file") as Texture2D;
					_eveFolderTexture = Resources.Load("jalrovex/current_app/gui_items/folder") as Texture2D;
					_eveIPCameraInitTexture = Resources.Load("jalrovex/current_app/gui_items/initIPCameraBackground") as Texture2D;
					_eveCloudTexture = Resources.Load("jalrovex/current_app/gui_items/cloud") as Texture2D;
					_eveForceTimerTexture = Resources.Load("jalrovex/current_app/gui_items/forcedTimer") as Texture2D;
					_eveTimerCalendarTexture = Resources.Load("jalrovex/current_app/gui_items/timerCalendar") as Texture2D;
					_eveEditUITexture = Resources.Load("jalrovex/current_app/gui_items/editUI") as Texture2D;
					_eveSunrisePlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_plus") as Texture2D;
					_eveSunriseMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_minus") as Texture2D;
					_eveSunsetPlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_plus") as Texture2D;
					_eveSunsetMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_minus") as Texture2D;
					_eveCloseButtonTexture = Resources.Load("jalrovex/current_app/gui_items/closeButton") as Texture2D;
					// 0.5, the same value SmartFountain uses.
					_eveLoginBarTransparency = 0.5f;

                    // Overrides applied after the texture list: the dropdown (45, 45, 45) and
                    // shades A 84, B 72 and C 57, about 0.33, 0.28 and 0.22 per channel.
                    _eveDropDownColor = new Color32 (45, 45, 45, 255);
                    _eveBackgroundTexture = null;
                    _eveBackgroundColorA = new Color32 (84, 84, 84, 255);
                    _eveBackgroundColorB = new Color32 (72, 72, 72, 255);
                    _eveBackgroundColorC = new Color32 (57, 57, 57, 255);
                    _eveBarBackground = null;
                    // Color is a struct, so this copies the orange value at this point and later
                    // changes to _eveSelectedColor do not follow. The same holds for the row list
                    // colour copied from shade C on the next line.
                    _eveBarColor = _eveSelectedColor;
                    _eveRowListColor = _eveBackgroundColorC;
				}
				break;

				// BRIVIFEN case. It adds one account and sets both selection colours, but assigns
				// no font, login style, login bar transparency or eve background shades, so those
				// come from the shared stage, the Normal reset or the previous skin.
				case syvelinEGui3dSkinPro.BRIVIFEN:
				{
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo", host = "demo.partner-one.example", user = "demo_user_a", password = "<PASSWORD>", isFavorite = false});

					_alertColor = Color.red;
					_warningColor = new Color32(0xff, 0x66, 0x00, 0xff);
					_selectionColor = new Color32(43,179,255,200);
					_eveSelectedColor = new Color32(43,179,255,200);
					_borderTexture = Resources.Load ("jalrovex/current_app/gui_items/border") as Texture2D;
					_backgroundSceneTexture = Resources.Load ("jalrovex/current_app/backgrounds/bg_01") as Texture2D;
					_logoTexture = Resources.Load ("jalrovex/current_app/logo") as Texture2D;
					_backgroundSceneColor = Color.white;
					_fontStyle = FontStyle.Normal;
					_backgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/circle_background") as Texture2D;
					_backgroundColor = new Color32(20, 20, 20, 255);
					_itemBackgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/item_background") as Texture2D;
					_itemBackgroundColor = new Color(0f, 0f, 0f, 0.8f);
					_loaderTexture = Resources.Load ("jalrovex/current_app/gui_items/loader") as Texture2D;

					_eveBarBackground = Resources.Load ("jalrovex/current_app/gui_items/bar_background") as Texture2D;
					_eveHomeBackground = Resources.Load ("jalrovex/current_app/gui_items/home") as Texture2D;
					_eveSettingBackground = Resources.Load ("jalrovex/current_app/gui_items/setting") as Texture2D;
					_evePresetTexture = Resources.Load("jalrovex/current_app/gui_items/preset_background") as Texture2D;
					_evePresetShadeTexture = Resources.Load("jalrovex/current_app/gui_items/preset_shade") as Texture2D;
					_eveChronothermostatTexture = Resources.Load("jalrovex/current_app/gui_items/chronothermostat") as Texture2D;
					_eveAxisTexture = Resources.Load("jalrovex/current_app/gui_items/axis") as Texture2D;
					_eveRemoteTexture = Resources.Load("jalrovex/current_app/gui_items/remoteIcon") as Texture2D;
					_eveSeekerTexture = Resources.Load("jalrovex/current_app/gui_items/seeker") as Texture2D;
					_eveSeekerOnTexture = Resources.Load("jalrovex/current_app/gui_items/seekerOn") as Texture2D;
					_eveBackgroundgButtonLogin = Resources.Load("jalrovex/current_app/backgrounds/bg_button_login") as Texture2D;
					_eveCircleEmptyBackground = Resources.Load("jalrovex/current_app/gui_items/circle_empty_background") as Texture2D;
					_eveAxisXTexture = Resources.Load("jalrovex/current_app/gui_items/axisX") as Texture2D;
					_eveAxisYTexture = Resources.Load("jalrovex/current_app/gui_items/axisY") as Texture2D;
					_eveNavigatorTexture = Resources.Load("jalrovex/current_app/gui_items/eveNavigator") as Texture2D;
					_eveErrorTexture = Resources.Load("jalrovex/current_app/gui_items/eveError") as Texture2D;
					_eveInfoTexture = Resources.Load("jalrovex/current_app/gui_items/info") as Texture2D;
					_eveCameraTexture = Resources.Load("jalrovex/current_app/gui_items/camera") as Texture2D;
					_eveQRCodeTexture = Resources.Load("jalrovex/current_app/gui_items/qrcode") as Texture2D;
					_eveSwitchCameraTexture = Resources.Load("jalrovex/current_app/gui_items/switch_camera") as Texture2D;
					_eveColorChangeTexture = Resources.Load("jalrovex/current_app/gui_items/color_change") as Texture2D;
					_evePinTexture = Resources.Load("jalrovex/current_app/gui_items/pin") as Texture2D;
					_eveCheckmarkOffTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_off") as Texture2D;
					_eveCheckmarkOnTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_on") as Texture2D;
					_eveCheckmarkTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark") as Texture2D;
					_eveScreenOrientationTexture = Resources.Load("jalrovex/current_app/gui_items/screen_orientation") as Texture2D;
					_eveMobileTexture = Resources.Load("jalrovex/current_app/gui_items/mobile") as Texture2D;
					_eveTimerTexture = Resources.Load("jalrovex/current_app/gui_items/timer") as Texture2D;
					_trashTexture = Resources.Load("jalrovex/current_app/gui_items/trash") as Texture2D;
					_zWaveTexture = Resources.Load("jalrovex/current_app/gui_items/zWave") as Texture2D;
					_accessSchedulingTexture = Resources.Load("jalrovex/current_app/gui_items/access_scheduling") as Texture2D;
					_accessZoneTexture = Resources.Load("jalrovex/current_app/gui_items/access_zone") as Texture2D;
					_calendarTexture = Resources.Load("jalrovex/current_app/gui_items/calendar") as Texture2D;
					_radiusTexture = Resources.Load("jalrovex/current_app/gui_items/radius") as Texture2D;
					_radiusSelectedTexture = Resources.Load("jalrovex/current_app/gui_items/radius_selected") as Texture2D;
					_eveItemLoginRow = Color.white;

					_notificationDefaultTexture = Resources.Load ("jalrovex/current_app/gui_items/notification") as Texture2D;
					_eveAlbumTexture = Resources.Load("jalrovex/current_app/gui_items/album") as Texture2D;
					_eveProfileTexture = Resources.Load("jalrovex/current_app/gui_items/profile") as Texture2D;
					_eveConfirmTexture = Resources.Load("jalrovex/current_app/gui_items/confirm") as Texture2D;
					_eveServerTexture = Resources.Load("jalrovex/current_app/gui_items/server") as Texture2D;
					_eveFileTexture = Resources.Load("jalrovex/current_app/gui_items/file") as Texture2D;
					_eveFolderTexture = Resources.Load("jalrovex/current_app/gui_items/folder") as Texture2D;
					_eveIPCameraInitTexture = Resources.Load("jalrovex/current_app/gui_items/initIPCameraBackground") as Texture2D;
					_eveCloudTexture = Resources.Load("jalrovex/current_app/gui_items/cloud") as Texture2D;
					_eveForceTimerTexture = Resources.Load("jalrovex/current_app/gui_items/forcedTimer") as Texture2D;
					_eveTimerCalendarTexture = Resources.Load("jalrovex/current_app/gui_items/timerCalendar") as Texture2D;
					_eveEditUITexture = Resources.Load("jalrovex/current_app/gui_items/editUI") as Texture2D;
					_eveSunrisePlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_plus") as Texture2D;
					_eveSunriseMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_minus") as Texture2D;
					_eveSunsetPlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_plus") as Texture2D;
					_eveSunsetMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_minus") as Texture2D;
					_eveCloseButtonTexture = Resources.Load("jalrovex/current_app/gui_items/closeButton") as Texture2D;
				}
				break;

				// Daltenia case. Apart from the two accounts it adds, it assigns the same values
				// as the BRIVIFEN case, with the same fields left unassigned.
				case syvelinEGui3dSkinPro.Daltenia:
				{
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo (Map)", host = "demo.partner-one.example", user = "demo_user_b_map", password = "<PASSWORD>", isFavorite = false});
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo (Classic)", host = "demo.partner-one.example", user = "demo_user_b", password = "<PASSWORD>", isFavorite = false});

					_alertColor = Color.red;
					_warningColor = new Color32(0xff, 0x66, 0x00, 0xff);
					_selectionColor = new Color32(43,179,255,200);
					_eveSelectedColor = new Color32(43,179,255,200);
					_borderTexture = Resources.Load ("jalrovex/current_app/gui_items/border") as Texture2D;
					_backgroundSceneTexture = Resources.Load ("jalrovex/current_app/backgrounds/bg_01") as Texture2D;
					_logoTexture = Resources.Load ("jalrovex/current_app/logo") as Texture2D;
					_backgroundSceneColor = Color.white;
					_fontStyle = FontStyle.Normal;
					_backgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/circle_background") as Texture2D;
					_backgroundColor = new Color32(20, 20, 20, 255);
					_itemBackgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/item_background") as Texture2D;
					_itemBackgroundColor = new Color(0f, 0f, 0f, 0.8f);
					_loaderTexture = Resources.Load ("jalrovex/current_app/gui_items/loader") as Texture2D;

					_eveBarBackground = Resources.Load ("jalrovex/current_app/gui_items/bar_background") as Texture2D;
					_eveHomeBackground = Resources.Load ("jalrovex/current_app/gui_items/home") as Texture2D;
					_eveSettingBackground = Resources.Load ("jalrovex/current_app/gui_items/setting") as Texture2D;
					_evePresetTexture = Resources.Load("jalrovex/current_app/gui_items/preset_background") as Texture2D;
					_evePresetShadeTexture = Resources.Load("jalrovex/current_app/gui_items/preset_shade") as Texture2D;
					_eveChronothermostatTexture = Resources.Load("jalrovex/current_app/gui_items/chronothermostat") as Texture2D;
					_eveAxisTexture = Resources.Load("jalrovex/current_app/gui_items/axis") as Texture2D;
					_eveRemoteTexture = Resources.Load("jalrovex/current_app/gui_items/remoteIcon") as Texture2D;
					_eveSeekerTexture = Resources.Load("jalrovex/current_app/gui_items/seeker") as Texture2D;
					_eveSeekerOnTexture = Resources.Load("jalrovex/current_app/gui_items/seekerOn") as Texture2D;
					_eveBackgroundgButtonLogin = Resources.Load("jalrovex/current_app/backgrounds/bg_button_login") as Texture2D;
					_eveCircleEmptyBackground = Resources.Load("jalrovex/current_app/gui_items/circle_empty_background") as Texture2D;
					_eveAxisXTexture = Resources.Load("jalrovex/current_app/gui_items/axisX") as Texture2D;
					_eveAxisYTexture = Resources.Load("jalrovex/current_app/gui_items/axisY") as Texture2D;
					_eveNavigatorTexture = Resources.Load("jalrovex/current_app/gui_items/eveNavigator") as Texture2D;
					_eveErrorTexture = Resources.Load("jalrovex/current_app/gui_items/eveError") as Texture2D;
					_eveInfoTexture = Resources.Load("jalrovex/current_app/gui_items/info") as Texture2D;
					_eveCameraTexture = Resources.Load("jalrovex/current_app/gui_items/camera") as Texture2D;
					_eveQRCodeTexture = Resources.Load("jalrovex/current_app/gui_items/qrcode") as Texture2D;
					_eveSwitchCameraTexture = Resources.Load("jalrovex/current_app/gui_items/switch_camera") as Texture2D;
					_eveColorChangeTexture = Resources.Load("jalrovex/current_app/gui_items/color_change") as Texture2D;
					_evePinTexture = Resources.Load("jalrovex/current_app/gui_items/pin") as Texture2D;
					_eveCheckmarkOffTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_off") as Texture2D;
					_eveCheckmarkOnTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_on") as Texture2D;
					_eveCheckmarkTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark") as Texture2D;
					_eveScreenOrientationTexture = Resources.Load("jalrovex/current_app/gui_items/screen_orientation") as Texture2D;
					_eveMobileTexture = Resources.Load("jalrovex/current_app/gui_items/mobile") as Texture2D;
					_eveTimerTexture = Resources.Load("jalrovex/current_app/gui_items/timer") as Texture2D;
					_trashTexture = Resources.Load("jalrovex/current_app/gui_items/trash") as Texture2D;
					_zWaveTexture = Resources.Load("jalrovex/current_app/gui_items/zWave") as Texture2D;
					_accessSchedulingTexture = Resources.Load("jalrovex/current_app/gui_items/access_scheduling") as Texture2D;
					_accessZoneTexture = Resources.Load("jalrovex/current_app/gui_items/access_zone") as Texture2D;
					_calendarTexture = Resources.Load("jalrovex/current_app/gui_items/calendar") as Texture2D;
					_radiusTexture = Resources.Load("jalrovex/current_app/gui_items/radius") as Texture2D;
					_radiusSelectedTexture = Resources.Load("jalrovex/current_app/gui_items/radius_selected") as Texture2D;
					_eveItemLoginRow = Color.white;

					_notificationDefaultTexture = Resources.Load ("jalrovex/current_app/gui_items/notification") as Texture2D;
					_eveAlbumTexture = Resources.Load("jalrovex/current_app/gui_items/album") as Texture2D;
					_eveProfileTexture = Resources.Load("jalrovex/current_app/gui_items/profile") as Texture2D;
					_eveConfirmTexture = Resources.Load("jalrovex/current_app/gui_items/confirm") as Texture2D;
					_eveServerTexture = Resources.Load("jalrovex/current_app/gui_items/server") as Texture2D;
					_eveFileTexture = Resources.Load("jalrovex/current_app/gui_items/file") as Texture2D;
					_eveFolderTexture = Resources.Load("jalrovex/current_app/gui_items/folder") as Texture2D;
					_eveIPCameraInitTexture = Resources.Load("jalrovex/current_app/gui_items/initIPCameraBackground") as Texture2D;
					_eveCloudTexture = Resources.Load("jalrovex/current_app/gui_items/cloud") as Texture2D;
					_eveForceTimerTexture = Resources.Load("jalrovex/current_app/gui_items/forcedTimer") as Texture2D;
					_eveTimerCalendarTexture = Resources.Load("jalrovex/current_app/gui_items/timerCalendar") as Texture2D;
					_eveEditUITexture = Resources.Load("jalrovex/current_app/gui_items/editUI") as Texture2D;
					_eveSunrisePlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_plus") as Texture2D;
					_eveSunriseMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_minus") as Texture2D;
					_eveSunsetPlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_plus") as Texture2D;
					_eveSunsetMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_minus") as Texture2D;
					_eveCloseButtonTexture = Resources.Load("jalrovex/current_app/gui_items/closeButton") as Texture2D;
				}
				break;

				// Bravotro case. It uses an opaque green selection (0, 125, 47), about (0, 0.49,
				// 0.18), without setting _eveSelectedColor, and darkens both disabled and selected
				// text.
				case syvelinEGui3dSkinPro.Bravotro:
				{
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo (Map)", host = "demo.vendor.example", user = "demomap", password = "<PASSWORD>", isFavorite = false});
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo (Classic)", host = "demo.vendor.example", user = "demo", password = "<PASSWORD>", isFavorite = false});

					_alertColor = Color.red;
					_warningColor = new Color32(0xff, 0x66, 0x00, 0xff);
					_selectionColor = new Color32(0,125,47,255);
					_textDisabledColor = new Color32 (6, 6, 6, 255);
					// Copies the (6, 6, 6) value into the selected text colour; no case sets the
					// selected text colour back to its black default.
					_textSelectedColor = _textDisabledColor;
					_borderTexture = Resources.Load ("jalrovex/current_app/gui_items/border") as Texture2D;
					_backgroundSceneTexture = Resources.Load ("jalrovex/current_app/backgrounds/bg_01") as Texture2D;
					_logoTexture = Resources.Load ("jalrovex/current_app/logo") as Texture2D;
					_backgroundSceneColor = Color.white;
					_fontStyle = FontStyle.Normal;
					_backgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/circle_background") as Texture2D;
					_backgroundColor = new Color32(20, 20, 20, 255);
					_itemBackgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/item_background") as Texture2D;
					_itemBackgroundColor = new Color(0f, 0f, 0f, 0.8f);
					_loaderTexture = Resources.Load ("jalrovex/current_app/gui_items/loader") as Texture2D;

					_eveBarBackground = Resources.Load ("jalrovex/current_app/gui_items/bar_background") as Texture2D;
					_eveHomeBackground = Resources.Load ("jalrovex/current_app/gui_items/home") as Texture2D;
					_eveSettingBackground = Resources.Load ("jalrovex/current_app/gui_items/setting") as Texture2D;
					_evePresetTexture = Resources.Load("jalrovex/current_app/gui_items/preset_background") as Texture2D;
					_evePresetShadeTexture = Resources.Load("jalrovex/current_app/gui_items/preset_shade") as Texture2D;
					_eveChronothermostatTexture = Resources.Load("jalrovex/current_app/gui_items/chronothermostat") as Texture2D;
					_eveAxisTexture = Resources.Load("jalrovex/current_app/gui_items/axis") as Texture2D;
					_eveRemoteTexture = Resources.Load("jalrovex/current_app/gui_items/remoteIcon") as Texture2D;
					_eveSeekerTexture = Resources.Load("jalrovex/current_app/gui_items/seeker") as Texture2D;
					_eveSeekerOnTexture = Resources.Load("jalrovex/current_app/gui_items/seekerOn") as Texture2D;
					_eveBackgroundgButtonLogin = Resources.Load("jalrovex/current_app/backgrounds/bg_button_login") as Texture2D;
					_eveCircleEmptyBackground = Resources.Load("jalrovex/current_app/gui_items/circle_empty_background") as Texture2D;
					_eveAxisXTexture = Resources.Load("jalrovex/current_app/gui_items/axisX") as Texture2D;
					_eveAxisYTexture = Resources.Load("jalrovex/current_app/gui_items/axisY") as Texture2D;
					_eveNavigatorTexture = Resources.Load("jalrovex/current_app/gui_items/eveNavigator") as Texture2D;
					_eveErrorTexture = Resources.Load("jalrovex/current_app/gui_items/eveError") as Texture2D;
					_eveInfoTexture = Resources.Load("jalrovex/current_app/gui_items/info") as Texture2D;
					_eveCameraTexture = Resources.Load("jalrovex/current_app/gui_items/camera") as Texture2D;
					_eveQRCodeTexture = Resources.Load("jalrovex/current_app/gui_items/qrcode") as Texture2D;
					_eveSwitchCameraTexture = Resources.Load("jalrovex/current_app/gui_items/switch_camera") as Texture2D;
					_eveColorChangeTexture = Resources.Load("jalrovex/current_app/gui_items/color_change") as Texture2D;
					_evePinTexture = Resources.Load("jalrovex/current_app/gui_items/pin") as Texture2D;
					_eveCheckmarkOffTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_off") as Texture2D;
					_eveCheckmarkOnTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_on") as Texture2D;
					_eveCheckmarkTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark") as Texture2D;
					_eveScreenOrientationTexture = Resources.Load("jalrovex/current_app/gui_items/screen_orientation") as Texture2D;
					_eveMobileTexture = Resources.Load("jalrovex/current_app/gui_items/mobile") as Texture2D;
					_eveTimerTexture = Resources.Load("jalrovex/current_app/gui_items/timer") as Texture2D;
					_trashTexture = Resources.Load("jalrovex/current_app/gui_items/trash") as Texture2D;
					_zWaveTexture = Resources.Load("jalrovex/current_app/gui_items/zWave") as Texture2D;
					_accessSchedulingTexture = Resources.Load("jalrovex/current_app/gui_items/access_scheduling") as Texture2D;
					_accessZoneTexture = Resources.Load("jalrovex/current_app/gui_items/access_zone") as Texture2D;
					_calendarTexture = Resources.Load("jalrovex/current_app/gui_items/calendar") as Texture2D;
					_radiusTexture = Resources.Load("jalrovex/current_app/gui_items/radius") as Texture2D;
					_radiusSelectedTexture = Resources.Load("jalrovex/current_app/gui_items/radius_selected") as Texture2D;
					_eveItemLoginRow = Color.white;

					_notificationDefaultTexture = Resources.Load ("jalrovex/current_app/gui_items/notification") as Texture2D;
					_eveAlbumTexture = Resources.Load("jalrovex/current_app/gui_items/album") as Texture2D;
					_eveProfileTexture = Resources.Load("jalrovex/current_app/gui_items/profile") as Texture2D;
					_eveConfirmTexture = Resources.Load("jalrovex/current_app/gui_items/confirm") as Texture2D;
					_eveServerTexture = Resources.Load("jalrovex/current_app/gui_items/server") as Texture2D;
					_eveFileTexture = Resources.Load("jalrovex/current_app/gui_items/file") as Texture2D;
					_eveFolderTexture = Resources.Load("jalrovex/current_app/gui_items/folder") as Texture2D;
					_eveIPCameraInitTexture = Resources.Load("jalrovex/current_app/gui_items/initIPCameraBackground") as Texture2D;
					_eveCloudTexture = Resources.Load("jalrovex/current_app/gui_items/cloud") as Texture2D;
					_eveForceTimerTexture = Resources.Load("jalrovex/current_app/gui_items/forcedTimer") as Texture2D;
					_eveTimerCalendarTexture = Resources.Load("jalrovex/current_app/gui_items/timerCalendar") as Texture2D;
					_eveEditUITexture = Resources.Load("jalrovex/current_app/gui_items/editUI") as Texture2D;
					_eveSunrisePlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_plus") as Texture2D;
					_eveSunriseMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_minus") as Texture2D;
					_eveSunsetPlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_plus") as Texture2D;
					_eveSunsetMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_minus") as Texture2D;
					_eveCloseButtonTexture = Resources.Load("jalrovex/current_app/gui_items/closeButton") as Texture2D;
				}
				break;

				// GalteNex case, a light theme. It adds three accounts, uses the Small login style
				// and a dark blue selection, turns text, home button, default icon and list
				// separator black, lightens the eve shades and drops the eve background texture.
				case syvelinEGui3dSkinPro.GalteNex:
				{
					// ColorToHex(Color.black) stores the colour as a string in colorName, unlike
					// the belveRia accounts, which set a "color" field directly.
					_defaultAccount.Add (new syvelinAccount () { name = "BMS", host = "bms.partner-four.example", user = "facility", password = "<PASSWORD>"
						, colorName = syvelinMathUtility.ColorToHex(Color.black), isFavorite = false});
					_defaultAccount.Add (new syvelinAccount () { name = "BMS (Classic)", host = "bms.partner-four.example", user = "facility_list", password = "<PASSWORD>"
						, colorName = syvelinMathUtility.ColorToHex(Color.black), isFavorite = false});
					_defaultAccount.Add (new syvelinAccount () { name = "Sam", host = "bms.partner-four.example", user = "sam", password = "<PASSWORD>"
						, colorName = syvelinMathUtility.ColorToHex(Color.black), isFavorite = false});

					_loginStyle = ELoginRowStyle.Small;
					_alertColor = Color.red;
					_warningColor = new Color32(0xff, 0x66, 0x00, 0xff);
					// (15, 71, 128, 255) converts to about (0.06, 0.28, 0.50); the next line
					// writes the same value to the eve selection colour.
					_selectionColor = new Color32(15,71,128,255);
                    _eveSelectedColor = new Color32(15,71,128,255);
					_textDisabledColor = new Color32 (6, 6, 6, 255);
					_textSelectedColor = _textDisabledColor;
					_borderTexture = Resources.Load ("jalrovex/current_app/gui_items/border") as Texture2D;
					_backgroundSceneTexture = Resources.Load ("jalrovex/current_app/backgrounds/bg_01") as Texture2D;
					_logoTexture = Resources.Load ("jalrovex/current_app/logo") as Texture2D;
					// Light grey scene colour (209, 211, 211), about (0.82, 0.83, 0.83).
					_backgroundSceneColor = new Color32(209, 211, 211, 255);
					_fontStyle = FontStyle.Normal;
					_backgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/circle_background") as Texture2D;
					_backgroundColor = new Color32(20, 20, 20, 255);
					_itemBackgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/item_background") as Texture2D;
					_itemBackgroundColor = new Color(0f, 0f, 0f, 0.8f);
					_loaderTexture = Resources.Load ("jalrovex/current_app/gui_items/loader") as Texture2D;

					_eveBarBackground = Resources.Load ("jalrovex/current_app/gui_items/bar_background") as Texture2D;
					_eveHomeBackground = Resources.Load ("jalrovex/current_app/gui_items/home") as Texture2D;
					_eveSettingBackground = Resources.Load ("jalrovex/current_app/gui_items/setting") as Texture2D;
					_evePresetTexture = Resources.Load("jalrovex/current_app/gui_items/preset_background") as Texture2D;
					_evePresetShadeTexture = Resources.Load("jalrovex/current_app/gui_items/preset_shade") as Texture2D;
					_eveChronothermostatTexture = Resources.Load("jalrovex/current_app/gui_items/chronothermostat") as Texture2D;
					_eveAxisTexture = Resources.Load("jalrovex/current_app/gui_items/axis") as Texture2D;
					_eveRemoteTexture = Resources.Load("jalrovex/current_app/gui_items/remoteIcon") as Texture2D;
					_eveSeekerTexture = Resources.Load("jalrovex/current_app/gui_items/seeker") as Texture2D;
					_eveSeekerOnTexture = Resources.Load("jalrovex/current_app/gui_items/seekerOn") as Texture2D;
					_eveBackgroundgButtonLogin = Resources.Load("jalrovex/current_app/backgrounds/bg_button_login") as Texture2D;
					_eveCircleEmptyBackground = Resources.Load("jalrovex/current_app/gui_items/circle_empty_background") as Texture2D;
					_eveAxisXTexture = Resources.Load("jalrovex/current_app/gui_items/axisX") as Texture2D;
					_eveAxisYTexture = Resources.Load("jalrovex/current_app/gui_items/axisY") as Texture2D;
					_eveNavigatorTexture = Resources.Load("jalrovex/current_app/gui_items/eveNavigator") as Texture2D;
					_eveErrorTexture = Resources.Load("jalrovex/current_app/gui_items/eveError") as Texture2D;
					_eveInfoTexture = Resources.Load("jalrovex/current_app/gui_items/info") as Texture2D;
					_eveCameraTexture = Resources.Load("jalrovex/current_app/gui_items/camera") as Texture2D;
					_eveQRCodeTexture = Resources.Load("jalrovex/current_app/gui_items/qrcode") as Texture2D;
					_eveSwitchCameraTexture = Resources.Load("jalrovex/current_app/gui_items/switch_camera") as Texture2D;
					_eveColorChangeTexture = Resources.Load("jalrovex/current_app/gui_items/color_change") as Texture2D;
					_evePinTexture = Resources.Load("jalrovex/current_app/gui_items/pin") as Texture2D;
					_eveCheckmarkOffTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_off") as Texture2D;
					_eveCheckmarkOnTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_on") as Texture2D;
					_eveCheckmarkTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark") as Texture2D;
					_eveScreenOrientationTexture = Resources.Load("jalrovex/current_app/gui_items/screen_orientation") as Texture2D;
					_eveMobileTexture = Resources.Load("jalrovex/current_app/gui_items/mobile") as Texture2D;
					_eveTimerTexture = Resources.Load("jalrovex/current_app/gui_items/timer") as Texture2D;
					_trashTexture = Resources.Load("jalrovex/current_app/gui_items/trash") as Texture2D;
					_zWaveTexture = Resources.Load("jalrovex/current_app/gui_items/zWave") as Texture2D;
					_accessSchedulingTexture = Resources.Load("jalrovex/current_app/gui_items/access_scheduling") as Texture2D;
					_accessZoneTexture = Resources.Load("jalrovex/current_app/gui_items/access_zone") as Texture2D;
					_calendarTexture = Resources.Load("jalrovex/current_app/gui_items/calendar") as Texture2D;
					_radiusTexture = Resources.Load("jalrovex/current_app/gui_items/radius") as Texture2D;
					_radiusSelectedTexture = Resources.Load("jalrovex/current_app/gui_items/radius_selected") as Texture2D;
					// Restores the field's starting grey (99, 99, 99), undoing white that an
					// earlier case may have set.
					_eveItemLoginRow = new Color32(99, 99, 99, 255);

					_notificationDefaultTexture = Resources.Load ("jalrovex/current_app/gui_items/notification") as Texture2D;
					_eveAlbumTexture = Resources.Load("jalrovex/current_app/gui_items/album") as Texture2D;
					// Shades A 207, B 159 and C 100, about 0.81, 0.62 and 0.39 per channel; the
					// row list colour a few lines below reuses 159.
					_eveBackgroundColorA = new Color32(207, 207, 207, 255);
					_eveBackgroundColorB = new Color32(159, 159, 159, 255);
					_eveBackgroundColorC = new Color32(100, 100, 100, 255);
					// Black text for these light shades. No case sets _textColor back to white, so
					// skins loaded afterwards in the same object keep black text.
					_textColor = Color.black;
					_eveBackgroundTexture = null;
					_eveHomeButtonColor = Color.black;
					_eveRowListColor = new Color32(159, 159, 159, 255);
					_eveLoginBarTransparency = 0.3f;
					_eveDropDownColor = new Color32(100, 100, 100, 255);
					_eveDefaultIconColor = Color.black;
                    // Second write to _backgroundColor in this case; the last one wins, so the
                    // result is (75, 75, 75), about 0.29 per channel, not the (20, 20, 20) written
                    // above.
                    _backgroundColor = new Color32(75, 75, 75, 255);
					_eveListSeparatorColor = Color.black;
					_eveProfileTexture = Resources.Load("jalrovex/current_app/gui_items/profile") as Texture2D;
					_eveConfirmTexture = Resources.Load("jalrovex/current_app/gui_items/confirm") as Texture2D;
					_eveServerTexture = Resources.Load("jalrovex/current_app/gui_items/server") as Texture2D;
					_eveFileTexture = Resources.Load("jalrovex/current_app/gui_items/file") as Texture2D;
					_eveFolderTexture = Resources.Load("jalrovex/current_app/gui_items/folder") as Texture2D;
					_eveIPCameraInitTexture = Resources.Load("jalrovex/current_app/gui_items/initIPCameraBackground") as Texture2D;
					_eveCloudTexture = Resources.Load("jalrovex/current_app/gui_items/cloud") as Texture2D;
					_eveForceTimerTexture = Resources.Load("jalrovex/current_app/gui_items/forcedTimer") as Texture2D;
					_eveTimerCalendarTexture = Resources.Load("jalrovex/current_app/gui_items/timerCalendar") as Texture2D;
					_eveEditUITexture = Resources.Load("jalrovex/current_app/gui_items/editUI") as Texture2D;
					_eveSunrisePlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_plus") as Texture2D;
					_eveSunriseMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_minus") as Texture2D;
					_eveSunsetPlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_plus") as Texture2D;
					_eveSunsetMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_minus") as Texture2D;
					_eveCloseButtonTexture = Resources.Load("jalrovex/current_app/gui_items/closeButton") as Texture2D;
				}
				break;

				// GalteNex_Norvora case. It differs from GalteNex in loading its font from a
				// literal path and in a black scene colour; its final values otherwise match
				// GalteNex, including the background colour, which ends at (75, 75, 75) in both.
				case syvelinEGui3dSkinPro.GalteNex_Norvora:
				{
					// Loaded by literal path without changing _fontName, so the shared part of a
					// later load still uses the previous _fontName and not NorvoraLight.
					_font = Resources.Load<Font> ("syvelin/fonts/NorvoraLight");
                    _fontMaterial = Resources.Load("syvelin/materials/syvelin_cg_text") as Material;
                    glyphMaterial = Resources.Load<Material> ("syvelin/fonts/NorvoraLight");
                    _fontMaterial.SetTexture("_MainTex", glyphMaterial.mainTexture);
                    _fontStencil1Material.SetTexture("_MainTex", glyphMaterial.mainTexture);

					_defaultAccount.Add (new syvelinAccount () { name = "BMS", host = "bms.partner-four.example", user = "facility", password = "<PASSWORD>"
						, colorName = syvelinMathUtility.ColorToHex(Color.black), isFavorite = false});
					_defaultAccount.Add (new syvelinAccount () { name = "BMS (Classic)", host = "bms.partner-four.example", user = "facility_list", password = "<PASSWORD>"
						, colorName = syvelinMathUtility.ColorToHex(Color.black), isFavorite = false});
					_defaultAccount.Add (new syvelinAccount () { name = "Sam", host = "bms.partner-four.example", user = "sam", password = "<PASSWORD>"
						, colorName = syvelinMathUtility.ColorToHex(Color.black), isFavorite = false});

					_loginStyle = ELoginRowStyle.Small;
					_alertColor = Color.red;
					_warningColor = new Color32(0xff, 0x66, 0x00, 0xff);
					_selectionColor = new Color32(15,71,128,255);
                    _eveSelectedColor = new Color32(15,71,128,255);
					_textDisabledColor = new Color32 (6, 6, 6, 255);
					_textSelectedColor = _textDisabledColor;
					_borderTexture = Resources.Load ("jalrovex/current_app/gui_items/border") as Texture2D;
					_backgroundSceneTexture = Resources.Load ("jalrovex/current_app/backgrounds/bg_01") as Texture2D;
					_logoTexture = Resources.Load ("jalrovex/current_app/logo") as Texture2D;
					_backgroundSceneColor = Color.black;
					_fontStyle = FontStyle.Normal;
					_backgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/circle_background") as Texture2D;
					// Overwritten later in this case by (75, 75, 75), so black is not the final
					// value.
					_backgroundColor = Color.black;
					_itemBackgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/item_background") as Texture2D;
					_itemBackgroundColor = new Color(0f, 0f, 0f, 0.8f);
					_loaderTexture = Resources.Load ("jalrovex/current_app/gui_items/loader") as Texture2D;

					_eveBarBackground = Resources.Load ("jalrovex/current_app/gui_items/bar_background") as Texture2D;
					_eveHomeBackground = Resources.Load ("jalrovex/current_app/gui_items/home") as Texture2D;
					_eveSettingBackground = Resources.Load ("jalrovex/current_app/gui_items/setting") as Texture2D;
					_evePresetTexture = Resources.Load("jalrovex/current_app/gui_items/preset_background") as Texture2D;
					_evePresetShadeTexture = Resources.Load("jalrovex/current_app/gui_items/preset_shade") as Texture2D;
					_eveChronothermostatTexture = Resources.Load("jalrovex/current_app/gui_items/chronothermostat") as Texture2D;
					_eveAxisTexture = Resources.Load("jalrovex/current_app/gui_items/axis") as Texture2D;
					_eveRemoteTexture = Resources.Load("jalrovex/current_app/gui_items/remoteIcon") as Texture2D;
					_eveSeekerTexture = Resources.Load("jalrovex/current_app/gui_items/seeker") as Texture2D;
					_eveSeekerOnTexture = Resources.Load("jalrovex/current_app/gui_items/seekerOn") as Texture2D;
					_eveBackgroundgButtonLogin = Resources.Load("jalrovex/current_app/backgrounds/bg_button_login") as Texture2D;
					_eveCircleEmptyBackground = Resources.Load("jalrovex/current_app/gui_items/circle_empty_background") as Texture2D;
					_eveAxisXTexture = Resources.Load("jalrovex/current_app/gui_items/axisX") as Texture2D;
					_eveAxisYTexture = Resources.Load("jalrovex/current_app/gui_items/axisY") as Texture2D;
					_eveNavigatorTexture = Resources.Load("jalrovex/current_app/gui_items/eveNavigator") as Texture2D;
					_eveErrorTexture = Resources.Load("jalrovex/current_app/gui_items/eveError") as Texture2D;
					_eveInfoTexture = Resources.Load("jalrovex/current_app/gui_items/info") as Texture2D;
					_eveCameraTexture = Resources.Load("jalrovex/current_app/gui_items/camera") as Texture2D;
					_eveQRCodeTexture = Resources.Load("jalrovex/current_app/gui_items/qrcode") as Texture2D;
					_eveSwitchCameraTexture = Resources.Load("jalrovex/current_app/gui_items/switch_camera") as Texture2D;
					_eveColorChangeTexture = Resources.Load("jalrovex/current_app/gui_items/color_change") as Texture2D;
					_evePinTexture = Resources.Load("jalrovex/current_app/gui_items/pin") as Texture2D;
					_eveCheckmarkOffTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_off") as Texture2D;
					_eveCheckmarkOnTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_on") as Texture2D;
					_eveCheckmarkTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark") as Texture2D;
					_eveScreenOrientationTexture = Resources.Load("jalrovex/current_app/gui_items/screen_orientation") as Texture2D;
					_eveMobileTexture = Resources.Load("jalrovex/current_app/gui_items/mobile") as Texture2D;
					_eveTimerTexture = Resources.Load("jalrovex/current_app/gui_items/timer") as Texture2D;
					_trashTexture = Resources.Load("jalrovex/current_app/gui_items/trash") as Texture2D;
					_zWaveTexture = Resources.Load("jalrovex/current_app/gui_items/zWave") as Texture2D;
					_accessSchedulingTexture = Resources.Load("jalrovex/current_app/gui_items/access_scheduling") as Texture2D;
					_accessZoneTexture = Resources.Load("jalrovex/current_app/gui_items/access_zone") as Texture2D;
					_calendarTexture = Resources.Load("jalrovex/current_app/gui_items/calendar") as Texture2D;
					_radiusTexture = Resources.Load("jalrovex/current_app/gui_items/radius") as Texture2D;
					_radiusSelectedTexture = Resources.Load("jalrovex/current_app/gui_items/radius_selected") as Texture2D;
					_eveItemLoginRow = new Color32(99, 99, 99, 255);

					_notificationDefaultTexture = Resources.Load ("jalrovex/current_app/gui_items/notification") as Texture2D;
					_eveAlbumTexture = Resources.Load("jalrovex/current_app/gui_items/album") as Texture2D;
					_eveBackgroundColorA = new Color32(207, 207, 207, 255);
					_eveBackgroundColorB = new Color32(159, 159, 159, 255);
					_eveBackgroundColorC = new Color32(100, 100, 100, 255);
					_textColor = Color.black;
					_eveBackgroundTexture = null;
					_eveHomeButtonColor = Color.black;
					_eveRowListColor = new Color32(159, 159, 159, 255);
					_eveLoginBarTransparency = 0.3f;
					_eveDropDownColor = new Color32(100, 100, 100, 255);
					_eveDefaultIconColor = Color.black;
                    _backgroundColor = new Color32(75, 75, 75, 255);
					_eveListSeparatorColor = Color.black;
					_eveProfileTexture = Resources.Load("jalrovex/current_app/gui_items/profile") as Texture2D;
					_eveConfirmTexture = Resources.Load("jalrovex/current_app/gui_items/confirm") as Texture2D;
					_eveServerTexture = Resources.Load("jalrovex/current_app/gui_items/server") as Texture2D;
					_eveFileTexture = Resources.Load("jalrovex/current_app/gui_items/file") as Texture2D;
					_eveFolderTexture = Resources.Load("jalrovex/current_app/gui_items/folder") as Texture2D;
					_eveIPCameraInitTexture = Resources.Load("jalrovex/current_app/gui_items/initIPCameraBackground") as Texture2D;
					_eveCloudTexture = Resources.Load("jalrovex/current_app/gui_items/cloud") as Texture2D;
					_eveForceTimerTexture = Resources.Load("jalrovex/current_app/gui_items/forcedTimer") as Texture2D;
					_eveTimerCalendarTexture = Resources.Load("jalrovex/current_app/gui_items/timerCalendar") as Texture2D;
					_eveEditUITexture = Resources.Load("jalrovex/current_app/gui_items/editUI") as Texture2D;
					_eveSunrisePlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_plus") as Texture2D;
					_eveSunriseMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_minus") as Texture2D;
					_eveSunsetPlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_plus") as Texture2D;
					_eveSunsetMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_minus") as Texture2D;
					_eveCloseButtonTexture = Resources.Load("jalrovex/current_app/gui_items/closeButton") as Texture2D;
				}
				break;

				// Cysanex_i case. Apart from its font, loaded from a literal path, it assigns the
				// same colours and textures as the Eve case and the same 0.3 login bar
				// transparency.
				case syvelinEGui3dSkinPro.Cysanex_i:
				{
					// Like the NorvoraLight skin, the font path is literal and _fontName is left
					// unchanged.
					_font = Resources.Load<Font> ("syvelin/fonts/NexaLight");
                    _fontMaterial = Resources.Load("syvelin/materials/syvelin_cg_text") as Material;
                    glyphMaterial = Resources.Load<Material> ("syvelin/fonts/NexaLight");
                    _fontMaterial.SetTexture("_MainTex", glyphMaterial.mainTexture);
                    _fontStencil1Material.SetTexture("_MainTex", glyphMaterial.mainTexture);

					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo (Map)", host = "demo.vendor.example", user = "demomap", password = "<PASSWORD>", isFavorite = false});
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo (Classic)", host = "demo.vendor.example", user = "demo", password = "<PASSWORD>", isFavorite = false});

					_loginStyle = ELoginRowStyle.Normal;
					_alertColor = Color.red;
					_warningColor = new Color32(0xff, 0x66, 0x00, 0xff);
					_selectionColor = new Color32(43,179,255,200);
					_borderTexture = Resources.Load ("jalrovex/current_app/gui_items/border") as Texture2D;
					_backgroundSceneTexture = Resources.Load ("jalrovex/current_app/backgrounds/bg_01") as Texture2D;
					_backgroundSceneColor = Color.white;
					_fontStyle = FontStyle.Normal;
					_backgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/circle_background") as Texture2D;
					_backgroundColor = new Color32(20, 20, 20, 255);
					_itemBackgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/item_background") as Texture2D;
					_itemBackgroundColor = new Color(0f, 0f, 0f, 0.8f);
					_loaderTexture = Resources.Load ("jalrovex/current_app/gui_items/loader") as Texture2D;

					_eveBarBackground = Resources.Load ("jalrovex/current_app/gui_items/bar_background") as Texture2D;
					_eveHomeBackground = Resources.Load ("jalrovex/current_app/gui_items/home") as Texture2D;
					_eveSettingBackground = Resources.Load ("jalrovex/current_app/gui_items/setting") as Texture2D;
					_evePresetTexture = Resources.Load("jalrovex/current_app/gui_items/preset_background") as Texture2D;
					_evePresetShadeTexture = Resources.Load("jalrovex/current_app/gui_items/preset_shade") as Texture2D;
					_eveChronothermostatTexture = Resources.Load("jalrovex/current_app/gui_items/chronothermostat") as Texture2D;
					_eveAxisTexture = Resources.Load("jalrovex/current_app/gui_items/axis") as Texture2D;
					_eveRemoteTexture = Resources.Load("jalrovex/current_app/gui_items/remoteIcon") as Texture2D;
					_eveSeekerTexture = Resources.Load("jalrovex/current_app/gui_items/seeker") as Texture2D;
					_eveSeekerOnTexture = Resources.Load("jalrovex/current_app/gui_items/seekerOn") as Texture2D;
					_eveBackgroundgButtonLogin = Resources.Load("jalrovex/current_app/backgrounds/bg_button_login") as Texture2D;
					_eveCircleEmptyBackground = Resources.Load("jalrovex/current_app/gui_items/circle_empty_background") as Texture2D;
					_eveAxisXTexture = Resources.Load("jalrovex/current_app/gui_items/axisX") as Texture2D;
					_eveAxisYTexture = Resources.Load("jalrovex/current_app/gui_items/axisY") as Texture2D;
					_eveNavigatorTexture = Resources.Load("jalrovex/current_app/gui_items/eveNavigator") as Texture2D;
					_eveErrorTexture = Resources.Load("jalrovex/current_app/gui_items/eveError") as Texture2D;
					_eveInfoTexture = Resources.Load("jalrovex/current_app/gui_items/info") as Texture2D;
					_eveCameraTexture = Resources.Load("jalrovex/current_app/gui_items/camera") as Texture2D;
					_eveQRCodeTexture = Resources.Load("jalrovex/current_app/gui_items/qrcode") as Texture2D;
					_eveSwitchCameraTexture = Resources.Load("jalrovex/current_app/gui_items/switch_camera") as Texture2D;
					_eveColorChangeTexture = Resources.Load("jalrovex/current_app/gui_items/color_change") as Texture2D;
					_evePinTexture = Resources.Load("jalrovex/current_app/gui_items/pin") as Texture2D;
					_eveCheckmarkOffTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_off") as Texture2D;
					_eveCheckmarkOnTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_on") as Texture2D;
					_eveCheckmarkTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark") as Texture2D;
					_eveScreenOrientationTexture = Resources.Load("jalrovex/current_app/gui_items/screen_orientation") as Texture2D;
					_eveMobileTexture = Resources.Load("jalrovex/current_app/gui_items/mobile") as Texture2D;
					_eveTimerTexture = Resources.Load("jalrovex/current_app/gui_items/timer") as Texture2D;
					_logoTexture = Resources.Load("jalrovex/current_app/logo") as Texture2D;
					_trashTexture = Resources.Load("jalrovex/current_app/gui_items/trash") as Texture2D;
					_zWaveTexture = Resources.Load("jalrovex/current_app/gui_items/zWave") as Texture2D;
					_accessSchedulingTexture = Resources.Load("jalrovex/current_app/gui_items/access_scheduling") as Texture2D;
					_accessZoneTexture = Resources.Load("jalrovex/current_app/gui_items/access_zone") as Texture2D;
					_calendarTexture = Resources.Load("jalrovex/current_app/gui_items/calendar") as Texture2D;
					_radiusTexture = Resources.Load("jalrovex/current_app/gui_items/radius") as Texture2D;
					_radiusSelectedTexture = Resources.Load("jalrovex/current_app/gui_items/radius_selected") as Texture2D;
					_eveItemLoginRow = Color.white;

					_notificationDefaultTexture = Resources.Load ("jalrovex/current_app/gui_items/notification") as Texture2D;
					_eveAlbumTexture = Resources.Load("jalrovex/current_app/gui_items/album") as Texture2D;
					_eveProfileTexture = Resources.Load("jalrovex/current_app/gui_items/profile") as Texture2D;
					_eveConfirmTexture = Resources.Load("jalrovex/current_app/gui_items/confirm") as Texture2D;
					_eveServerTexture = Resources.Load("jalrovex/current_app/gui_items/server") as Texture2D;
					_eveFileTexture = Resources.Load("jalrovex/current_app/gui_items/file") as Texture2D;
					_eveFolderTexture = Resources.Load("jalrovex/current_app/gui_items/folder") as Texture2D;
					_eveIPCameraInitTexture = Resources.Load("jalrovex/current_app/gui_items/initIPCameraBackground") as Texture2D;
					_eveCloudTexture = Resources.Load("jalrovex/current_app/gui_items/cloud") as Texture2D;
					_eveForceTimerTexture = Resources.Load("jalrovex/current_app/gui_items/forcedTimer") as Texture2D;
					_eveTimerCalendarTexture = Resources.Load("jalrovex/current_app/gui_items/timerCalendar") as Texture2D;
					_eveEditUITexture = Resources.Load("jalrovex/current_app/gui_items/editUI") as Texture2D;
					_eveSunrisePlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_plus") as Texture2D;
					_eveSunriseMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_minus") as Texture2D;
					_eveSunsetPlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_plus") as Texture2D;
					_eveSunsetMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_minus") as Texture2D;
					_eveCloseButtonTexture = Resources.Load("jalrovex/current_app/gui_items/closeButton") as Texture2D;
					_eveLoginBarTransparency = 0.3f;
				}
				break;

				// MELNOBEX case. It assigns the font by name as Eve does, uses the Small login
				// style, eve shades A 58, B 75 and C 100, a row list colour of 40, a grey scene
				// colour, a login bar transparency of 0.8 and no eve background texture.
				case syvelinEGui3dSkinPro.MELNOBEX:
				{
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo (Map)", host = "demo.vendor.example", user = "demomap", password = "<PASSWORD>", isFavorite = false});
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo (Classic)", host = "demo.vendor.example", user = "demo", password = "<PASSWORD>", isFavorite = false});

                    _fontName = "GoogleSans-Regular";
                    _font = Resources.Load<Font> ("syvelin/fonts/"+_fontName);
                    _fontMaterial = Resources.Load("syvelin/materials/syvelin_cg_text") as Material;
                    glyphMaterial = Resources.Load<Material> ("syvelin/fonts/"+_fontName);
                    _fontMaterial.SetTexture("_MainTex", glyphMaterial.mainTexture);
                    _fontStencil1Material.SetTexture("_MainTex", glyphMaterial.mainTexture);

					_loginStyle = ELoginRowStyle.Small;
					_alertColor = Color.red;
					_warningColor = new Color32(0xff, 0x66, 0x00, 0xff);
					_selectionColor = new Color32(43,179,255,200);
					_eveBackgroundColorA = new Color32(58, 58, 58, 255);
					_eveBackgroundColorB = new Color32(75, 75, 75, 255);
					_eveBackgroundColorC = new Color32(100, 100, 100, 255);
					_eveRowListColor = new Color32(40, 40, 40, 255);
					_borderTexture = Resources.Load ("jalrovex/current_app/gui_items/border") as Texture2D;
                    _backgroundSceneTexture = null; Resources.Load<Texture2D> ("jalrovex/current_app/backgrounds/bg_01");
					// Scene colour (120, 120, 120), about 0.47 per channel; the scene texture
					// field holds null under this skin.
					_backgroundSceneColor = new Color32(120, 120, 120, 255);
					_fontStyle = FontStyle.Normal;
					_backgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/circle_background") as Texture2D;
					_backgroundColor = new Color32(20, 20, 20, 255);
					_itemBackgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/item_background") as Texture2D;
					_itemBackgroundColor = new Color(0f, 0f, 0f, 0.8f);
					_loaderTexture = Resources.Load ("jalrovex/current_app/gui_items/loader") as Texture2D;

					_eveBarBackground = Resources.Load ("jalrovex/current_app/gui_items/bar_background") as Texture2D;
					_eveHomeBackground = Resources.Load ("jalrovex/current_app/gui_items/home") as Texture2D;
					_eveSettingBackground = Resources.Load ("jalrovex/current_app/gui_items/setting") as Texture2D;
					_evePresetTexture = Resources.Load("jalrovex/current_app/gui_items/preset_background") as Texture2D;
					_evePresetShadeTexture = Resources.Load("jalrovex/current_app/gui_items/preset_shade") as Texture2D;
					_eveChronothermostatTexture = Resources.Load("jalrovex/current_app/gui_items/chronothermostat") as Texture2D;
					_eveAxisTexture = Resources.Load("jalrovex/current_app/gui_items/axis") as Texture2D;
					_eveRemoteTexture = Resources.Load("jalrovex/current_app/gui_items/remoteIcon") as Texture2D;
					_eveSeekerTexture = Resources.Load("jalrovex/current_app/gui_items/seeker") as Texture2D;
					_eveSeekerOnTexture = Resources.Load("jalrovex/current_app/gui_items/seekerOn") as Texture2D;
					_eveBackgroundgButtonLogin = Resources.Load("jalrovex/current_app/backgrounds/bg_button_login") as Texture2D;
					_eveCircleEmptyBackground = Resources.Load("jalrovex/current_app/gui_items/circle_empty_background") as Texture2D;
					_eveAxisXTexture = Resources.Load("jalrovex/current_app/gui_items/axisX") as Texture2D;
					_eveAxisYTexture = Resources.Load("jalrovex/current_app/gui_items/axisY") as Texture2D;
					_eveNavigatorTexture = Resources.Load("jalrovex/current_app/gui_items/eveNavigator") as Texture2D;
					_eveErrorTexture = Resources.Load("jalrovex/current_app/gui_items/eveError") as Texture2D;
					_eveInfoTexture = Resources.Load("jalrovex/current_app/gui_items/info") as Texture2D;
					_eveCameraTexture = Resources.Load("jalrovex/current_app/gui_items/camera") as Texture2D;
					_eveQRCodeTexture = Resources.Load("jalrovex/current_app/gui_items/qrcode") as Texture2D;
					_eveSwitchCameraTexture = Resources.Load("jalrovex/current_app/gui_items/switch_camera") as Texture2D;
					_eveColorChangeTexture = Resources.Load("jalrovex/current_app/gui_items/color_change") as Texture2D;
					_evePinTexture = Resources.Load("jalrovex/current_app/gui_items/pin") as Texture2D;
					_eveCheckmarkOffTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_off") as Texture2D;
					_eveCheckmarkOnTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_on") as Texture2D;
					_eveCheckmarkTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark") as Texture2D;
					_eveScreenOrientationTexture = Resources.Load("jalrovex/current_app/gui_items/screen_orientation") as Texture2D;
					_eveMobileTexture = Resources.Load("jalrovex/current_app/gui_items/mobile") as Texture2D;
					_eveTimerTexture = Resources.Load("jalrovex/current_app/gui_items/timer") as Texture2D;
					_logoTexture = Resources.Load("jalrovex/current_app/logo") as Texture2D;
					_trashTexture = Resources.Load("jalrovex/current_app/gui_items/trash") as Texture2D;
					_zWaveTexture = Resources.Load("jalrovex/current_app/gui_items/zWave") as Texture2D;
					_accessSchedulingTexture = Resources.Load("jalrovex/current_app/gui_items/access_scheduling") as Texture2D;
					_accessZoneTexture = Resources.Load("jalrovex/current_app/gui_items/access_zone") as Texture2D;
					_calendarTexture = Resources.Load("jalrovex/current_app/gui_items/calendar") as Texture2D;
					_radiusTexture = Resources.Load("jalrovex/current_app/gui_items/radius") as Texture2D;
					_radiusSelectedTexture = Resources.Load("jalrovex/current_app/gui_items/radius_selected") as Texture2D;
					_eveItemLoginRow = Color.white;

					_notificationDefaultTexture = Resources.Load ("jalrovex/current_app/gui_items/notification") as Texture2D;
					_eveAlbumTexture = Resources.Load("jalrovex/current_app/gui_items/album") as Texture2D;
					_eveProfileTexture = Resources.Load("jalrovex/current_app/gui_items/profile") as Texture2D;
					_eveConfirmTexture = Resources.Load("jalrovex/current_app/gui_items/confirm") as Texture2D;
					_eveServerTexture = Resources.Load("jalrovex/current_app/gui_items/server") as Texture2D;
					_eveFileTexture = Resources.Load("jalrovex/current_app/gui_items/file") as Texture2D;
					_eveFolderTexture = Resources.Load("jalrovex/current_app/gui_items/folder") as Texture2D;
					_eveIPCameraInitTexture = Resources.Load("jalrovex/current_app/gui_items/initIPCameraBackground") as Texture2D;
					_eveCloudTexture = Resources.Load("jalrovex/current_app/gui_items/cloud") as Texture2D;
					_eveForceTimerTexture = Resources.Load("jalrovex/current_app/gui_items/forcedTimer") as Texture2D;
					_eveTimerCalendarTexture = Resources.Load("jalrovex/current_app/gui_items/timerCalendar") as Texture2D;
					_eveEditUITexture = Resources.Load("jalrovex/current_app/gui_items/editUI") as Texture2D;
					_eveSunrisePlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_plus") as Texture2D;
					_eveSunriseMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_minus") as Texture2D;
					_eveSunsetPlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_plus") as Texture2D;
					_eveSunsetMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_minus") as Texture2D;
					_eveCloseButtonTexture = Resources.Load("jalrovex/current_app/gui_items/closeButton") as Texture2D;
					_eveLoginBarTransparency = 0.8f;
                    _eveBackgroundTexture = null;
				}
				break;

				// VelneNix case. Its single account is the only one in the whole switch with
				// isFavorite true; its other values match the Eve case.
				case syvelinEGui3dSkinPro.VelneNix:
				{
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo", host = "demo.partner-two.example", user = "demo_user_c", password = "<PASSWORD>", isFavorite = true});

                    _fontName = "GoogleSans-Regular";
                    _font = Resources.Load<Font> ("syvelin/fonts/"+_fontName);
                    _fontMaterial = Resources.Load("syvelin/materials/syvelin_cg_text") as Material;
                    glyphMaterial = Resources.Load<Material> ("syvelin/fonts/"+_fontName);
                    _fontMaterial.SetTexture("_MainTex", glyphMaterial.mainTexture);
                    _fontStencil1Material.SetTexture("_MainTex", glyphMaterial.mainTexture);

					_loginStyle = ELoginRowStyle.Normal;
					_alertColor = Color.red;
					_warningColor = new Color32(0xff, 0x66, 0x00, 0xff);
					_selectionColor = new Color32(43,179,255,200);
					_borderTexture = Resources.Load ("jalrovex/current_app/gui_items/border") as Texture2D;
					_backgroundSceneTexture = Resources.Load ("jalrovex/current_app/backgrounds/bg_01") as Texture2D;
					_backgroundSceneColor = Color.white;
					_fontStyle = FontStyle.Normal;
					_backgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/circle_background") as Texture2D;
					_backgroundColor = new Color32(20, 20, 20, 255);
					_itemBackgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/item_background") as Texture2D;
					_itemBackgroundColor = new Color(0f, 0f, 0f, 0.8f);
					_loaderTexture = Resources.Load ("jalrovex/current_app/gui_items/loader") as Texture2D;

					_eveBarBackground = Resources.Load ("jalrovex/current_app/gui_items/bar_background") as Texture2D;
					_eveHomeBackground = Resources.Load ("jalrovex/current_app/gui_items/home") as Texture2D;
					_eveSettingBackground = Resources.Load ("jalrovex/current_app/gui_items/setting") as Texture2D;
					_evePresetTexture = Resources.Load("jalrovex/current_app/gui_items/preset_background") as Texture2D;
					_evePresetShadeTexture = Resources.Load("jalrovex/current_app/gui_items/preset_shade") as Texture2D;
					_eveChronothermostatTexture = Resources.Load("jalrovex/current_app/gui_items/chronothermostat") as Texture2D;
					_eveAxisTexture = Resources.Load("jalrovex/current_app/gui_items/axis") as Texture2D;
					_eveRemoteTexture = Resources.Load("jalrovex/current_app/gui_items/remoteIcon") as Texture2D;
					_eveSeekerTexture = Resources.Load("jalrovex/current_app/gui_items/seeker") as Texture2D;
					_eveSeekerOnTexture = Resources.Load("jalrovex/current_app/gui_items/seekerOn") as Texture2D;
					_eveBackgroundgButtonLogin = Resources.Load("jalrovex/current_app/backgrounds/bg_button_login") as Texture2D;
					_eveCircleEmptyBackground = Resources.Load("jalrovex/current_app/gui_items/circle_empty_background") as Texture2D;
					_eveAxisXTexture = Resources.Load("jalrovex/current_app/gui_items/axisX") as Texture2D;
					_eveAxisYTexture = Resources.Load("jalrovex/current_app/gui_items/axisY") as Texture2D;
					_eveNavigatorTexture = Resources.Load("jalrovex/current_app/gui_items/eveNavigator") as Texture2D;
					_eveErrorTexture = Resources.Load("jalrovex/current_app/gui_items/eveError") as Texture2D;
					_eveInfoTexture = Resources.Load("jalrovex/current_app/gui_items/info") as Texture2D;
					_eveCameraTexture = Resources.Load("jalrovex/current_app/gui_items/camera") as Texture2D;
					_eveQRCodeTexture = Resources.Load("jalrovex/current_app/gui_items/qrcode") as Texture2D;
					_eveSwitchCameraTexture = Resources.Load("jalrovex/current_app/gui_items/switch_camera") as Texture2D;
					_eveColorChangeTexture = Resources.Load("jalrovex/current_app/gui_items/color_change") as Texture2D;
					_evePinTexture = Resources.Load("jalrovex/current_app/gui_items/pin") as Texture2D;
					_eveCheckmarkOffTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_off") as Texture2D;
					_eveCheckmarkOnTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_on") as Texture2D;
					_eveCheckmarkTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark") as Texture2D;
					_eveScreenOrientationTexture = Resources.Load("jalrovex/current_app/gui_items/screen_orientation") as Texture2D;
					_eveMobileTexture = Resources.Load("jalrovex/current_app/gui_items/mobile") as Texture2D;
					_eveTimerTexture = Resources.Load("jalrovex/current_app/gui_items/timer") as Texture2D;
					_logoTexture = Resources.Load("jalrovex/current_app/logo") as Texture2D;
					_trashTexture = Resources.Load("jalrovex/current_app/gui_items/trash") as Texture2D;
					_zWaveTexture = Resources.Load("jalrovex/current_app/gui_items/zWave") as Texture2D;
					_accessSchedulingTexture = Resources.Load("jalrovex/current_app/gui_items/access_scheduling") as Texture2D;
					_accessZoneTexture = Resources.Load("jalrovex/current_app/gui_items/access_zone") as Texture2D;
					_calendarTexture = Resources.Load("jalrovex/current_app/gui_items/calendar") as Texture2D;
					_radiusTexture = Resources.Load("jalrovex/current_app/gui_items/radius") as Texture2D;
					_radiusSelectedTexture = Resources.Load("jalrovex/current_app/gui_items/radius_selected") as Texture2D;
					_eveItemLoginRow = Color.white;

					_notificationDefaultTexture = Resources.Load ("jalrovex/current_app/gui_items/notification") as Texture2D;
					_eveAlbumTexture = Resources.Load("jalrovex/current_app/gui_items/album") as Texture2D;
					_eveProfileTexture = Resources.Load("jalrovex/current_app/gui_items/profile") as Texture2D;
					_eveConfirmTexture = Resources.Load("jalrovex/current_app/gui_items/confirm") as Texture2D;
					_eveServerTexture = Resources.Load("jalrovex/current_app/gui_items/server") as Texture2D;
					_eveFileTexture = Resources.Load("jalrovex/current_app/gui_items/file") as Texture2D;
					_eveFolderTexture = Resources.Load("jalrovex/current_app/gui_items/folder") as Texture2D;
					_eveIPCameraInitTexture = Resources.Load("jalrovex/current_app/gui_items/initIPCameraBackground") as Texture2D;
					_eveCloudTexture = Resources.Load("jalrovex/current_app/gui_items/cloud") as Texture2D;
					_eveForceTimerTexture = Resources.Load("jalrovex/current_app/gui_items/forcedTimer") as Texture2D;
					_eveTimerCalendarTexture = Resources.Load("jalrovex/current_app/gui_items/timerCalendar") as Texture2D;
					_eveEditUITexture = Resources.Load("jalrovex/current_app/gui_items/editUI") as Texture2D;
					_eveSunrisePlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_plus") as Texture2D;
					_eveSunriseMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_minus") as Texture2D;
					_eveSunsetPlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_plus") as Texture2D;
					_eveSunsetMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_minus") as Texture2D;
					_eveCloseButtonTexture = Resources.Load("jalrovex/current_app/gui_items/closeButton") as Texture2D;
					_eveLoginBarTransparency = 0.3f;
				}
				break;

				// belveRia case. It switches font by name, so later loads keep that font in the
				// shared stage, and uses one amber value (248, 164, 8), about (0.97, 0.64, 0.03),
				// for warning, selection and eve selection, with dark shades A 34, B 27 and C 22.
				case syvelinEGui3dSkinPro.belveRia:
				{
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo", host = "demo.partner-three.example", user = "User-EN", password = "<PASSWORD>", color = "00000000", isFavorite = false});
					_defaultAccount.Add (new syvelinAccount () { name = "现场演示", host = "demo.partner-three.example", user = "User-CH", password = "<PASSWORD>", color = "00000000", isFavorite = false});

                    _fontName = "PingFang_Medium";
                    _font = Resources.Load<Font> ("syvelin/fonts/"+_fontName);
                    _fontMaterial = Resources.Load("syvelin/materials/syvelin_cg_text") as Material;
                    glyphMaterial = Resources.Load<Material> ("syvelin/fonts/"+_fontName);
                    _fontMaterial.SetTexture("_MainTex", glyphMaterial.mainTexture);
                    _fontStencil1Material.SetTexture("_MainTex", glyphMaterial.mainTexture);

					_loginStyle = ELoginRowStyle.Small;
					_alertColor = Color.red;
					_warningColor = new Color32(0xF8, 0xA4, 0x08, 0xff);
					_selectionColor = new Color32(0xF8, 0xA4, 0x08, 0xff);
					_eveSelectedColor = new Color32(0xF8, 0xA4, 0x08, 0xff);
					_eveBackgroundColorA = new Color32(34, 34, 34, 255);
					_eveBackgroundColorB = new Color32(27, 27, 27, 255);
					_eveBackgroundColorC = new Color32(22, 22, 22, 255);
					_eveRowListColor = new Color32(20, 20, 20, 255);
					_borderTexture = Resources.Load ("jalrovex/current_app/gui_items/border") as Texture2D;
					_backgroundSceneTexture = Resources.Load ("jalrovex/current_app/backgrounds/bg_01") as Texture2D;
					_backgroundSceneColor = Color.white;
					_fontStyle = FontStyle.Normal;
					_backgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/circle_background") as Texture2D;
					_backgroundColor = new Color32(20, 20, 20, 255);
					_itemBackgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/item_background") as Texture2D;
					_itemBackgroundColor = new Color(0f, 0f, 0f, 0.8f);
					_loaderTexture = Resources.Load ("jalrovex/current_app/gui_items/loader") as Texture2D;

					_eveBarBackground = Resources.Load ("jalrovex/current_app/gui_items/bar_background") as Texture2D;
					_eveHomeBackground = Resources.Load ("jalrovex/current_app/gui_items/home") as Texture2D;
					_eveSettingBackground = Resources.Load ("jalrovex/current_app/gui_items/setting") as Texture2D;
					_evePresetTexture = Resources.Load("jalrovex/current_app/gui_items/preset_background") as Texture2D;
					_evePresetShadeTexture = Resources.Load("jalrovex/current_app/gui_items/preset_shade") as Texture2D;
					_eveChronothermostatTexture = Resources.Load("jalrovex/current_app/gui_items/chronothermostat") as Texture2D;
					_eveAxisTexture = Resources.Load("jalrovex/current_app/gui_items/axis") as Texture2D;
					_eveRemoteTexture = Resources.Load("jalrovex/current_app/gui_items/remoteIcon") as Texture2D;
					_eveSeekerTexture = Resources.Load("jalrovex/current_app/gui_items/seeker") as Texture2D;
					_eveSeekerOnTexture = Resources.Load("jalrovex/current_app/gui_items/seekerOn") as Texture2D;
					_eveBackgroundgButtonLogin = Resources.Load("jalrovex/current_app/backgrounds/bg_button_login") as Texture2D;
					_eveCircleEmptyBackground = Resources.Load("jalrovex/current_app/gui_items/circle_empty_background") as Texture2D;
					_eveAxisXTexture = Resources.Load("jalrovex/current_app/gui_items/axisX") as Texture2D;
					_eveAxisYTexture = Resources.Load("jalrovex/current_app/gui_items/axisY") as Texture2D;
					_eveNavigatorTexture = Resources.Load("jalrovex/current_app/gui_items/eveNavigator") as Texture2D;
					_eveErrorTexture = Resources.Load("jalrovex/current_app/gui_items/eveError") as Texture2D;
					_eveInfoTexture = Resources.Load("jalrovex/current_app/gui_items/info") as Texture2D;
					_eveCameraTexture = Resources.Load("jalrovex/current_app/gui_items/camera") as Texture2D;
					_eveQRCodeTexture = Resources.Load("jalrovex/current_app/gui_items/qrcode") as Texture2D;
					_eveSwitchCameraTexture = Resources.Load("jalrovex/current_app/gui_items/switch_camera") as Texture2D;
					_eveColorChangeTexture = Resources.Load("jalrovex/current_app/gui_items/color_change") as Texture2D;
					_evePinTexture = Resources.Load("jalrovex/current_app/gui_items/pin") as Texture2D;
					_eveCheckmarkOffTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_off") as Texture2D;
					_eveCheckmarkOnTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_on") as Texture2D;
					_eveCheckmarkTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark") as Texture2D;
					_eveScreenOrientationTexture = Resources.Load("jalrovex/current_app/gui_items/screen_orientation") as Texture2D;
					_eveMobileTexture = Resources.Load("jalrovex/current_app/gui_items/mobile") as Texture2D;
					_eveTimerTexture = Resources.Load("jalrovex/current_app/gui_items/timer") as Texture2D;
					_logoTexture = Resources.Load("jalrovex/current_app/logo") as Texture2D;
					_trashTexture = Resources.Load("jalrovex/current_app/gui_items/trash") as Texture2D;
					_zWaveTexture = Resources.Load("jalrovex/current_app/gui_items/zWave") as Texture2D;
					_accessSchedulingTexture = Resources.Load("jalrovex/current_app/gui_items/access_scheduling") as Texture2D;
					_accessZoneTexture = Resources.Load("jalrovex/current_app/gui_items/access_zone") as Texture2D;
					_calendarTexture = Resources.Load("jalrovex/current_app/gui_items/calendar") as Texture2D;
					_radiusTexture = Resources.Load("jalrovex/current_app/gui_items/radius") as Texture2D;
					_radiusSelectedTexture = Resources.Load("jalrovex/current_app/gui_items/radius_selected") as Texture2D;
					// Color.clear is (0, 0, 0, 0), fully transparent, so this is the only case
					// where the login row item colour has zero alpha.
					_eveItemLoginRow = Color.clear;

					_notificationDefaultTexture = Resources.Load ("jalrovex/current_app/gui_items/notification") as Texture2D;
					_eveAlbumTexture = Resources.Load("jalrovex/current_app/gui_items/album") as Texture2D;
					_eveProfileTexture = Resources.Load("jalrovex/current_app/gui_items/profile") as Texture2D;
					_eveConfirmTexture = Resources.Load("jalrovex/current_app/gui_items/confirm") as Texture2D;
					_eveServerTexture = Resources.Load("jalrovex/current_app/gui_items/server") as Texture2D;
					_eveFileTexture = Resources.Load("jalrovex/current_app/gui_items/file") as Texture2D;
					_eveFolderTexture = Resources.Load("jalrovex/current_app/gui_items/folder") as Texture2D;
					_eveIPCameraInitTexture = Resources.Load("jalrovex/current_app/gui_items/initIPCameraBackground") as Texture2D;
					_eveCloudTexture = Resources.Load("jalrovex/current_app/gui_items/cloud") as Texture2D;
					_eveForceTimerTexture = Resources.Load("jalrovex/current_app/gui_items/forcedTimer") as Texture2D;
					_eveTimerCalendarTexture = Resources.Load("jalrovex/current_app/gui_items/timerCalendar") as Texture2D;
					_eveEditUITexture = Resources.Load("jalrovex/current_app/gui_items/editUI") as Texture2D;
					_eveSunrisePlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_plus") as Texture2D;
					_eveSunriseMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_minus") as Texture2D;
					_eveSunsetPlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_plus") as Texture2D;
					_eveSunsetMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_minus") as Texture2D;
					_eveCloseButtonTexture = Resources.Load("jalrovex/current_app/gui_items/closeButton") as Texture2D;
					// 1.0 is the highest login bar transparency any case sets.
					_eveLoginBarTransparency = 1.0f;
				}
				break;

				// SmartFountain case, a blue theme. It is the only case that sets the list
				// background, line and main bar colours, and it assigns its font by name as Eve
				// does.
				case syvelinEGui3dSkinPro.SmartFountain:
				{
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo (Map)", host = "demo.vendor.example", user = "demomap", password = "<PASSWORD>", isFavorite = false});
					_defaultAccount.Add (new syvelinAccount () { name = "Live Demo (Classic)", host = "demo.vendor.example", user = "demo", password = "<PASSWORD>", isFavorite = false});

                    _fontName = "GoogleSans-Regular";
                    _font = Resources.Load<Font> ("syvelin/fonts/"+_fontName);
                    _fontMaterial = Resources.Load("syvelin/materials/syvelin_cg_text") as Material;
                    glyphMaterial = Resources.Load<Material> ("syvelin/fonts/"+_fontName);
                    _fontMaterial.SetTexture("_MainTex", glyphMaterial.mainTexture);
                    _fontStencil1Material.SetTexture("_MainTex", glyphMaterial.mainTexture);

					_loginStyle = ELoginRowStyle.Small;
					_alertColor = Color.red;
					_warningColor = new Color32(0xff, 0x66, 0x00, 0xff);
					// The two selection colours share RGB (169, 207, 219), about (0.66, 0.81,
					// 0.86), but differ in alpha: 200 for _selectionColor and 255 for
					// _eveSelectedColor.
					_selectionColor = new Color32(169,207,219,200);
					_eveSelectedColor = new Color32(169,207,219,255);
					_eveBackgroundColorA = new Color32(0,67,102,255);
					_eveBackgroundColorB = new Color32(0,95,130,255);
					// Shade C, the dropdown, both bar colours and the line colour all use (3, 33,
					// 51), about (0.01, 0.13, 0.20).
					_eveBackgroundColorC = new Color32(3,33,51,255);
					_eveListBackgroundColor = new Color32(0,67,102,255);
					_eveDropDownColor = new Color32(3,33,51,255);
					_eveBarColor = new Color32(3,33,51,255);
                    _eveMainBarColor = new Color32(3,33,51,255);
					_eveLineColor = new Color32(3,33,51,255);
					_borderTexture = Resources.Load ("jalrovex/current_app/gui_items/border") as Texture2D;
					_backgroundSceneTexture = Resources.Load ("jalrovex/current_app/backgrounds/bg_01") as Texture2D;
					_backgroundSceneColor = Color.white;
					_fontStyle = FontStyle.Normal;
					_backgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/circle_background") as Texture2D;
					_backgroundColor = new Color32(20, 20, 20, 255);
					_itemBackgroundTexture = Resources.Load ("jalrovex/current_app/gui_items/item_background") as Texture2D;
					_itemBackgroundColor = new Color(0f, 0f, 0f, 0.8f);
					_loaderTexture = Resources.Load ("jalrovex/current_app/gui_items/loader") as Texture2D;

					_eveBarBackground = Resources.Load ("jalrovex/current_app/gui_items/bar_background") as Texture2D;
					_eveHomeBackground = Resources.Load ("jalrovex/current_app/gui_items/home") as Texture2D;
					_eveSettingBackground = Resources.Load ("jalrovex/current_app/gui_items/setting") as Texture2D;
					_evePresetTexture = Resources.Load("jalrovex/current_app/gui_items/preset_background") as Texture2D;
					_evePresetShadeTexture = Resources.Load("jalrovex/current_app/gui_items/preset_shade") as Texture2D;
					_eveChronothermostatTexture = Resources.Load("jalrovex/current_app/gui_items/chronothermostat") as Texture2D;
					_eveAxisTexture = Resources.Load("jalrovex/current_app/gui_items/axis") as Texture2D;
					_eveRemoteTexture = Resources.Load("jalrovex/current_app/gui_items/remoteIcon") as Texture2D;
					_eveSeekerTexture = Resources.Load("jalrovex/current_app/gui_items/seeker") as Texture2D;
					_eveSeekerOnTexture = Resources.Load("jalrovex/current_app/gui_items/seekerOn") as Texture2D;
					_eveBackgroundgButtonLogin = Resources.Load("jalrovex/current_app/backgrounds/bg_button_login") as Texture2D;
					_eveCircleEmptyBackground = Resources.Load("jalrovex/current_app/gui_items/circle_empty_background") as Texture2D;
					_eveAxisXTexture = Resources.Load("jalrovex/current_app/gui_items/axisX") as Texture2D;
					_eveAxisYTexture = Resources.Load("jalrovex/current_app/gui_items/axisY") as Texture2D;
					_eveNavigatorTexture = Resources.Load("jalrovex/current_app/gui_items/eveNavigator") as Texture2D;
					_eveErrorTexture = Resources.Load("jalrovex/current_app/gui_items/eveError") as Texture2D;
					_eveInfoTexture = Resources.Load("jalrovex/current_app/gui_items/info") as Texture2D;
					_eveCameraTexture = Resources.Load("jalrovex/current_app/gui_items/camera") as Texture2D;
					_eveQRCodeTexture = Resources.Load("jalrovex/current_app/gui_items/qrcode") as Texture2D;
					_eveSwitchCameraTexture = Resources.Load("jalrovex/current_app/gui_items/switch_camera") as Texture2D;
					_eveColorChangeTexture = Resources.Load("jalrovex/current_app/gui_items/color_change") as Texture2D;
					_evePinTexture = Resources.Load("jalrovex/current_app/gui_items/pin") as Texture2D;
					_eveCheckmarkOffTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_off") as Texture2D;
					_eveCheckmarkOnTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark_on") as Texture2D;
					_eveCheckmarkTexture = Resources.Load("jalrovex/current_app/gui_items/check_mark") as Texture2D;
					_eveScreenOrientationTexture = Resources.Load("jalrovex/current_app/gui_items/screen_orientation") as Texture2D;
					_eveMobileTexture = Resources.Load("jalrovex/current_app/gui_items/mobile") as Texture2D;
					_eveTimerTexture = Resources.Load("jalrovex/current_app/gui_items/timer") as Texture2D;
					_logoTexture = Resources.Load("jalrovex/current_app/logo") as Texture2D;
					_trashTexture = Resources.Load("jalrovex/current_app/gui_items/trash") as Texture2D;
					_zWaveTexture = Resources.Load("jalrovex/current_app/gui_items/zWave") as Texture2D;
					_accessSchedulingTexture = Resources.Load("jalrovex/current_app/gui_items/access_scheduling") as Texture2D;
					_accessZoneTexture = Resources.Load("jalrovex/current_app/gui_items/access_zone") as Texture2D;
					_calendarTexture = Resources.Load("jalrovex/current_app/gui_items/calendar") as Texture2D;
					_radiusTexture = Resources.Load("jalrovex/current_app/gui_items/radius") as Texture2D;
					_radiusSelectedTexture = Resources.Load("jalrovex/current_app/gui_items/radius_selected") as Texture2D;
					_eveItemLoginRow = Color.white;

					_notificationDefaultTexture = Resources.Load ("jalrovex/current_app/gui_items/notification") as Texture2D;
					_eveAlbumTexture = Resources.Load("jalrovex/current_app/gui_items/album") as Texture2D;
					_eveProfileTexture = Resources.Load("jalrovex/current_app/gui_items/profile") as Texture2D;
					_eveConfirmTexture = Resources.Load("jalrovex/current_app/gui_items/confirm") as Texture2D;
					_eveServerTexture = Resources.Load("jalrovex/current_app/gui_items/server") as Texture2D;
					_eveFileTexture = Resources.Load("jalrovex/current_app/gui_items/file") as Texture2D;
					_eveFolderTexture = Resources.Load("jalrovex/current_app/gui_items/folder") as Texture2D;
					_eveIPCameraInitTexture = Resources.Load("jalrovex/current_app/gui_items/initIPCameraBackground") as Texture2D;
					_eveCloudTexture = Resources.Load("jalrovex/current_app/gui_items/cloud") as Texture2D;
					_eveForceTimerTexture = Resources.Load("jalrovex/current_app/gui_items/forcedTimer") as Texture2D;
					_eveTimerCalendarTexture = Resources.Load("jalrovex/current_app/gui_items/timerCalendar") as Texture2D;
					_eveEditUITexture = Resources.Load("jalrovex/current_app/gui_items/editUI") as Texture2D;
					_eveSunrisePlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_plus") as Texture2D;
					_eveSunriseMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunrise_offset_minus") as Texture2D;
					_eveSunsetPlusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_plus") as Texture2D;
					_eveSunsetMinusTexture = Resources.Load("jalrovex/current_app/gui_items/sunset_offset_minus") as Texture2D;
					_eveCloseButtonTexture = Resources.Load("jalrovex/current_app/gui_items/closeButton") as Texture2D;
					_eveLoginBarTransparency = 0.5f;
				}
				break;

			}
		}
		catch (System.Exception ex) {
			// Logs and swallows the exception; fields assigned before the failing line keep their
			// new values and all later fields keep their old ones.
			syvelin.Console.WriteLine(ex);	
		}
	}
	/// <summary>
	/// Releases what the shared stage of load_resources creates, plus the border, background,
	/// scene, item background and loader textures that the cases load. Each field is destroyed only
	/// when not null and then nulled, so a second call, or a call before any load, finds nulls and
	/// skips them. Per-skin eve textures, the logo and similar fields are not destroyed here and
	/// are replaced on the next load.
	/// </summary>
	private void unload_resources() {
		try {
			// Atlases are released through their texture: the sheet is destroyed and the atlas
			// reference dropped.
			if (_iconsSelected != null) {
				destroy_resource(_iconsSelected.texture);
				_iconsSelected = null;
			}
			if (_icons != null) {
				destroy_resource(_icons.texture);
				_icons = null;
			}
			if (_loaderTexture != null) {
				destroy_resource(_loaderTexture);
				_loaderTexture = null;
			}
			if (_itemBackgroundTexture != null) {
				destroy_resource(_itemBackgroundTexture);
				_itemBackgroundTexture = null;
			}
			if (_borderTexture != null) {
				destroy_resource(_borderTexture);
				_borderTexture = null;
			}
			if (_backgroundTexture != null) {
				destroy_resource(_backgroundTexture);
				_backgroundTexture = null;
			}
			if (_backgroundSceneTexture != null) {
				destroy_resource(_backgroundSceneTexture);
				_backgroundSceneTexture = null;
			}
			if (_listCursorTexture != null) {
				destroy_resource(_listCursorTexture);
				_listCursorTexture = null;
			}
			if (_shadowCircleTexture != null) {
				destroy_resource(_shadowCircleTexture);
				_shadowCircleTexture = null;
			}
			if (_colorMapTexture != null) {
				destroy_resource(_colorMapTexture);
				_colorMapTexture = null;
			}
			// Font and text material are destroyed here; the glyph texture they received from the
			// font's own material is not held in a field, so this method does not destroy it.
			if (_fontMaterial != null) {
				destroy_resource(_fontMaterial);
				_fontMaterial = null;
			}
			if (_font != null) {
				destroy_resource(_font);
				_font = null;
			}
			if (_rgbaUvMaterial != null) {
				destroy_resource(_rgbaUvMaterial);
				_rgbaUvMaterial = null;
			}
			if (_maskStencil1Material != null) {
				destroy_resource(_maskStencil1Material);
				_maskStencil1Material = null;
			}
			if (_rgbaUvStencil1Material != null) {
				destroy_resource(_rgbaUvStencil1Material);
				_rgbaUvStencil1Material = null;
			}
			if (_fontStencil1Material != null) {
				destroy_resource(_fontStencil1Material);
				_fontStencil1Material = null;
			}
			if (_chartLineMaterial != null) {
				destroy_resource (_chartLineMaterial);
				_chartLineMaterial = null;
			}
			if (_chartInnerMaterial != null) {
				destroy_resource (_chartInnerMaterial);
				_chartInnerMaterial = null;
			}
			if (_chartPointMaterial != null) {
				destroy_resource (_chartPointMaterial);
				_chartPointMaterial = null;
			}

			// Among the eve fields only the background texture and the two list icon atlases are
			// destroyed; the remaining eve textures are overwritten by the next load.
			if (_eveBackgroundTexture != null) {
				destroy_resource(_eveBackgroundTexture);
				_eveBackgroundTexture = null;
			}
			if (_eveIconsSelected != null) {
				destroy_resource(_eveIconsSelected.texture);
				_eveIconsSelected = null;
			}
			if (_eveIcons != null) {
				destroy_resource(_eveIcons.texture);
				_eveIcons = null;
			}

			// Clears the list before dropping it, so a caller that kept the list from the
			// defaultAccount property now sees it empty.
			if (_defaultAccount != null) {
				_defaultAccount.Clear ();
				_defaultAccount = null;
			}

			// The name arrays are dropped without further work; the shared stage builds new ones
			// on the next load.
			_eveIconsNames = null;
			_iconsNames = null;

			// Forces an immediate garbage collection of all generations once the references above
			// are cleared.
			System.GC.Collect();
		}
		catch (System.Exception ex) {
			syvelin.Console.WriteLine(ex);	
		}
	}
	/// <summary>
	/// Destroys one engine object. Unity delays the actual destruction until after the current
	/// update loop, so the object stays usable until then. The three overloads share this body and
	/// differ only in parameter type; each logs and swallows errors so one failure does not stop
	/// the remaining unload steps.
	/// </summary>
	private void destroy_resource (Texture2D item) {
		try {
			UnityEngine.Object.Destroy(item);
		}
		catch (System.Exception ex) {
			syvelin.Console.WriteLine(ex);	
		}
	}
	/// <summary>
	/// Material overload, used for the seven shared materials and the text material.
	/// </summary>
	private void destroy_resource (Material item) {
		try {
			UnityEngine.Object.Destroy(item);
		}
		catch (System.Exception ex) {
			syvelin.Console.WriteLine(ex);	
		}
	}
	/// <summary>
	/// Font overload, used once, for _font.
	/// </summary>
	private void destroy_resource (Font item) {
		try {
			UnityEngine.Object.Destroy(item);
		}
		catch (System.Exception ex) {
			syvelin.Console.WriteLine(ex);	
		}
	}
	#endregion
}
