/*
 * Read-only contract for a visual skin. One object supplies the materials, colors, textures, font
 * settings, icon atlases, timing values and default accounts the 3D GUI draws with. Every member
 * is a getter, so callers read a skin but nothing here lets them change it. Icon name arrays sit
 * beside a normal and a selected atlas, once for a general set and once for an eve set.
 * Implementers decide where the values come from; the interface fixes only their types.
 */
using UnityEngine;
using System.Collections.Generic;
using syvelin;
using static syvelin.Eden.SceneGraph;

public interface syvelinIGui3dSkinPro
{
	#region PROPERTIES
	/// <summary>
	/// Which skin variant this object is, read together with the login row style it uses.
	/// </summary>
	syvelinEGui3dSkinPro eSkin						{ get; }
	ELoginRowStyle loginStyle					{ get; }

	/// <summary>
	/// Rendering materials: plain and stencil1 variants for textured quads and for fonts, a stencil
	/// mask material, and three chart materials for lines, inner areas and points.
	/// </summary>
	Material rgbaUvMaterial        				{ get; }
	Material maskStencil1Material 				{ get; }
	Material rgbaUvStencil1Material		{ get; }
	Material fontStencil1Material 				{ get; }
	Material fontMaterial 						{ get; }
	Material chartLineMaterial 					{ get; }
	Material chartInnerMaterial 				{ get; }
	Material chartPointMaterial 				{ get; }
	
	/// <summary>
	/// Status colors for alerts, warnings and selection, followed by a border texture.
	/// </summary>
	Color   alertColor                   		{ get; }
	Color   warningColor                   		{ get; }
	Color   selectionColor       				{ get; }
	Texture2D borderTexture						{ get; }
	
	/// <summary>
	/// Scene and panel backgrounds each come as a texture plus a color; panels also get selected
	/// and disabled colors.
	/// </summary>
	Texture2D backgroundSceneTexture 			{ get; }
	Color   backgroundSceneColor				{ get; }
	Texture2D backgroundTexture					{ get; }
	Color   backgroundColor 					{ get; }
	Color   backgroundSelectedColor 			{ get; }
	Color   backgroundDisabledColor  			{ get; }
	/// <summary>
	/// Text has normal, selected and disabled colors that match the three background states above.
	/// </summary>
	Color 	textColor 							{ get; }
	Color  	textSelectedColor 					{ get; }
	Color  	textDisabledColor 					{ get; }
	Font  	font								{ get; }
	FontStyle fontStyle							{ get; }
	char  	fontPasswordChar					{ get; }
	
	/// <summary>
	/// Item backgrounds and lines have their own texture and colors, separate from the panel
	/// background.
	/// </summary>
	Texture2D itemBackgroundTexture 			{ get; }
	Color   itemBackgroundColor                 { get; }
	Color  	lineColor							{ get; }
	
	/// <summary>
	/// General icon names with two atlases, one for the normal state and one for the selected
	/// state; eveIconsNames below repeats this layout for the eve set.
	/// </summary>
	string[] iconsNames							{ get; }
	syvelinGui3dAtlas icons  							{ get; }
	syvelinGui3dAtlas iconsSelected  					{ get; }
	
	/// <summary>
	/// Single-purpose textures for the loader, the color map, the list cursor and a circular
	/// shadow.
	/// </summary>
	Texture2D loaderTexture 					{ get; }
	Texture2D colorMapTexture 					{ get; }
	Texture2D listCursorTexture					{ get; }
	Texture2D shadowCircleTexture				{ get; }
	
	/// <summary>
	/// Numeric settings: show fade time, title bar height, login bar transparency and
	/// disableFactor, all as floats.
	/// </summary>
	float showFadeTime							{ get; }
	float titelBarHeight 						{ get; }
	float eveLoginBarTransparency				{ get; }
	float disableFactor							{ get; }
	
	/// <summary>
	/// One texture per eve feature, screen or button. Each is its own getter, so adding one means
	/// extending every implementer of this interface.
	/// </summary>
	Texture2D eveBackgroundTexture              { get; }
	Texture2D eveBarBackground                  { get; }
    Texture2D eveHomeBackground                 { get; }
	Texture2D eveSettingBackground              { get; }
    Texture2D evePresetTexture                  { get; }
	Texture2D evePresetShadeTexture             { get; }
	Texture2D eveChronothermostatTexture        { get; }
	Texture2D eveAxisTexture                    { get; }
    Texture2D eveAxisXTexture                   { get; }
    Texture2D eveAxisYTexture                   { get; }
    Texture2D eveRemoteTexture                  { get; }
    Texture2D eveSeekerTexture                  { get; }
    Texture2D eveSeekerOnTexture                { get; }
    Texture2D eveBackgroundgButtonLogin      	{ get; }
	Texture2D eveCircleEmptyBackground          { get; }
	Texture2D eveNavigatorTexture              	{ get; }
	Texture2D eveErrorTexture              		{ get; }
	Texture2D eveInfoTexture              		{ get; }
	Texture2D eveCameraTexture              	{ get; }
	Texture2D eveQRCodeTexture              	{ get; }
	Texture2D eveSwitchCameraTexture          	{ get; }
	Texture2D eveColorChangeTexture          	{ get; }
	Texture2D evePinTexture          			{ get; }
	Texture2D eveCheckmarkOffTexture           	{ get; }
	Texture2D eveCheckmarkOnTexture          	{ get; }
	Texture2D eveCheckmarkTexture          		{ get; }
	Texture2D eveScreenOrientationTexture      	{ get; }
	Texture2D eveMobileTexture              	{ get; }
	Texture2D eveTimerTexture              		{ get; }
	Texture2D logoTexture              			{ get; }
	Texture2D trashTexture              		{ get; }
	Texture2D zWaveTexture              		{ get; }
	Texture2D accessSchedulingTexture           { get; }
	Texture2D accessZoneTexture              	{ get; }
	Texture2D calendarTexture              		{ get; }
	Texture2D radiusTexture              		{ get; }
	Texture2D radiusSelectedTexture             { get; }
	Texture2D notificationDefaultTexture      	{ get; }
	Texture2D eveAlbumTexture              		{ get; }
	Texture2D eveProfileTexture              	{ get; }
	Texture2D eveConfirmTexture              	{ get; }
	Texture2D eveServerTexture              	{ get; }
	Texture2D eveFileTexture              		{ get; }
	Texture2D eveFolderTexture              	{ get; }
	Texture2D eveIPCameraInitTexture        	{ get; }
	Texture2D eveCloudTexture              		{ get; }
	Texture2D eveForceTimerTexture              { get; }
	Texture2D eveTimerCalendarTexture              { get; }
	Texture2D eveSunrisePlusTexture                { get; }
	Texture2D eveSunriseMinusTexture                { get; }
	Texture2D eveSunsetPlusTexture               { get; }
	Texture2D eveSunsetMinusTexture                { get; }
	Texture2D eveEditUITexture              	{ get; }
	Texture2D eveCloseButtonTexture              	{ get; }
    
    string[] eveIconsNames						{ get; }
	syvelinGui3dAtlas eveIcons 						{ get; }
	syvelinGui3dAtlas eveIconsSelected 				{ get; }
	
	/// <summary>
	/// Selection color for the eve set, kept separate from selectionColor above.
	/// </summary>
	Color   eveSelectionColor					{ get; }
	
	/// <summary>
	/// Three background colors A, B and C, then line, feedback, confirm-action and list colors,
	/// then mode colors for recording, timer and forced timer.
	/// </summary>
	Color   eveBackgroundColorA                 { get; }
	Color   eveBackgroundColorB                 { get; }
	Color   eveBackgroundColorC                 { get; }
	Color   eveLineColor                        { get; }
	Color   eveFeedbackColor                    { get; }
	Color   eveConfirmActionColor               { get; }
	Color   eveListBackgroundColor              { get; }
	Color   eveRedJalrovex                        { get; }
	Color   eveRecordingModeColor               { get; }
	Color   eveTimerModeColor                   { get; }
	Color   eveForceTimerModeColor              { get; }
	
	/// <summary>
	/// Colors for login rows, notifications, the home button, list rows, drop-downs, default icons,
	/// list separators, bars and the main bar.
	/// </summary>
	Color   eveItemLoginRow                     { get; }
	Color   eveNotificationBackgroundColor		{ get; }
	Color	eveHomeButtonColor					{ get; }	
	Color	eveRowListColor						{ get; }	
	Color	eveDropDownColor					{ get; }	
	Color	eveDefaultIconColor					{ get; }	
	Color	eveListSeparatorColor				{ get; }	
	Color	eveBarColor							{ get; }	
	Color	eveMainBarColor						{ get; }	
	
	/// <summary>
	/// Accounts the skin provides by default. Because the value is a List, callers can still change
	/// its contents even though the property itself is get-only.
	/// </summary>
	List<syvelinIAccount>  defaultAccount				{ get; }
	#endregion
}
