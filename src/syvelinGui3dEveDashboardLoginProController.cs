/*
 * Builds and runs a 3D GUI login dashboard: a top bar with a settings button and a new-account
 * button, and a list with one row per account held in a syvelinAccounts store. onAwake must run
 * first, because it creates the shared child controls and loads the list. After that, Update and
 * the root item's screen and size events all lead to update_presentation, which lays out every
 * child from the root item's size, while layer and transparency events are copied down to the
 * children. The bar buttons and each row's edit button open full-screen pop-ups whose rows write
 * into a LoginDataModel or into PlayerPrefs. Their back handlers save to the store and call
 * LoadAccountList, which rebuilds the rows, and owner code hears about each step through the
 * public event properties.
 */
using System;
using System.Collections.Generic;
using syvelin;
using syvelin.Unity;
using fastJSON;
using UnityEngine;
using GuiSystem = syvelin.Unity.Gui.System;

/// <summary>
/// Wraps a plain button controller (_baseItem) as its root: item and text are passed through from
/// it, and every other visual is parented under its item transform, directly or through the bar.
/// </summary>
public class syvelinGui3dEveDashboardLoginProController : syvelinIGui3dEveDashboardLoginProController, syvelinIGui3dBaseController
{
  /// <summary>
  /// A non-interactive strip one row high at the top of the root. The edit and setting buttons are
  /// parented to it so they move with it.
  /// </summary>
  private syvelinIGui3dButtonProController _bar;
  private syvelinIGui3dButtonProController _editButton;
  private syvelinIGui3dButtonProController _settingButton;
  /// <summary>
  /// Holds one login row per stored account. LoadAccountList rebuilds its children as a whole, and
  /// update_presentation sizes them one by one; only addLogin adds to it, so every child is a login
  /// row controller.
  /// </summary>
  private syvelinIGui3dListProController _list;
  /// <summary>
  /// editLogin and popUpEdit point at whichever edit or settings pop-up was opened last. Each open
  /// replaces them, and popUpEdit is set back to null by the close, back and delete handlers so the
  /// layout and layer code skip it.
  /// </summary>
  private syvelinIGui3dEveEditLoginProController editLogin;
  private syvelinIGui3dEvePopUpProController popUpEdit;
  /// <summary>
  /// The debug controls are handled only when non-null. update_presentation and setBlur dereference
  /// _debugIpValue and _debugCustomFilePath whenever _debugButton is set, so the three must be
  /// assigned together.
  /// </summary>
  private syvelinIGui3dButtonProController _debugButton;
  private syvelinIGui3dTextProController _debugIpValue;
  private syvelinIGui3dTextProController _debugCustomFilePath;
  /// <summary>
  /// _numericPad and popUpPin are dialogs opened from the settings pop-up. Their own close or save
  /// handlers, or ClosePinPopUp, destroy them and clear these fields.
  /// </summary>
  private syvelinIGui3dEveNumericPadProController _numericPad;
  private syvelinIGui3dEvePopUpProController popUpPin;
  /// <summary>
  /// Component added to the QR pop-up's game object while that pop-up is open; the pop-up's close
  /// handler sets this field back to null.
  /// </summary>
  private msQRCode _QRCodeManager;
  private MonoBehaviour _behaviour;
  private syvelinAccounts accounts;
  /// <summary>
  /// Set to true by the settings change handlers, and the settings back handler raises
  /// onEditSetting only when it is true. Nothing in this class sets it back to false, so after the
  /// first flagged change every later settings close raises the event.
  /// </summary>
  private bool _callOnEditSettingsCallback;
  /// <summary>
  /// Copied from the root's starting local z at the end of onAwake and exposed through zHeight.
  /// </summary>
  private float _zHeight;
  /// <summary>
  /// Created along with the controller. onAwake wires it up, and its item is the parent transform
  /// for the bar and the list.
  /// </summary>
  private syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController();
  /// <summary>
  /// Switches between the skin's two row background colors while pop-up rows are built. It is reset
  /// to true before each build so the first row always gets color A.
  /// </summary>
  private bool bkgColorA = true;
  /// <summary>
  /// Height given to each account row. It starts at 0.4 and is replaced by 1.3 row heights when
  /// update_presentation sees the matching skin; once replaced, it keeps that value.
  /// </summary>
  private float loginItemSizeY = 0.4f;
  /// <summary>
  /// Shown read-only in the settings Version row. The row copies this value when the pop-up is
  /// built, so it must be set before settings is opened.
  /// </summary>
  private string _appVersion = "";

  public string appVersion
  {
    get
    {
      return this._appVersion;
    }
    set
    {
      this._appVersion = value;
    }
  }

  /// <summary>
  /// Raised with the row's data when a login row reports onLogin; nothing is raised when no handler
  /// is attached.
  /// </summary>
  public syvelinIGui3dEveDashboardLoginProConnectionEvent onConnectLoginCallback { get; set; }

  /// <summary>
  /// Raised at the start of each account pop-up with the model being edited, and with null when the
  /// settings pop-up opens.
  /// </summary>
  public syvelinIGui3dEveDashboardLoginProConnectionEvent onEnterInEditMode { get; set; }

  /// <summary>
  /// Raised from the settings back handler, only after at least one flagged setting change.
  /// </summary>
  public syvelinIGui3dEveDashboardLoginProEvent onEditSetting { get; set; }

  /// <summary>
  /// Raised from the add/edit pop-up's back handler whether or not anything was stored.
  /// </summary>
  public syvelinIGui3dEveDashboardLoginProEvent onSaveAccount { get; set; }

  /// <summary>
  /// Raised after the delete row has removed an account, carrying the model as it stood in the
  /// pop-up.
  /// </summary>
  public syvelinIGui3dEveDashboardLoginProConnectionEvent onRemoveLogin { get; set; }

  /// <summary>
  /// Raised when the pin matrix or the idle-time numeric pad is opened from settings.
  /// </summary>
  public syvelinIGui3dEveDashboardLoginProEvent onChangePin { get; set; }

  /// <summary>
  /// item and text both come straight from _baseItem, so they reflect the root control.
  /// </summary>
  public syvelinIGui3dItem item
  {
    get
    {
      return this._baseItem.item;
    }
  }

  public syvelinIGui3dMeshText text
  {
    get
    {
      return this._baseItem.text;
    }
  }

  /// <summary>
  /// Starting local z of the root, recorded in onAwake.
  /// </summary>
  public float zHeight
  {
    get
    {
      return this._zHeight;
    }
  }

  /// <summary>
  /// Runs the full layout on every call, so sizes and positions are recomputed each time rather
  /// than only when something changes.
  /// </summary>
  public void Update()
  {
    this.update_presentation();
  }

  /// <summary>
  /// Builds the control tree in a fixed order: the root, the bar, the edit button on the bar, the
  /// list, and the setting button on the bar, then loads the accounts. It must be called once
  /// before Update or any callback, because the layout and event code dereference _bar, _list and
  /// both buttons without checks.
  /// </summary>
  public void onAwake(MonoBehaviour behaviour)
  {
    // The accounts store is created fresh here; LoadAccountList and the pop-ups reload it from
    // storage before they use it.
    this._behaviour = behaviour;
    this.accounts = new syvelinAccounts();
    Vector3 localPosition = new Vector3(0.0f, 0.0f, 0.0f);
    this._baseItem.onAwake(behaviour);
    // These four root callbacks keep the children in step: screen and size changes rerun the
    // layout, while layer and transparency changes are copied onto each child.
    this._baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(this.onScreenChanged);
    this._baseItem.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(this.onLayerChanged);
    this._baseItem.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(this.onSizeChanged);
    this._baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback(this.onTransparencyChanged);
    // The graphic-state handlers on the root, bar and buttons are empty.
    this._baseItem.onGfxStateCallback += (sender, eState) =>
    {
    };
    this._baseItem.item.transform.localPosition = localPosition;
    // Moves the root text 0.001 toward negative z, the same direction used throughout this class
    // to place one element over another.
    this._baseItem.text.transform.localPosition = new Vector3(this._baseItem.text.transform.localPosition.x, this._baseItem.text.transform.localPosition.y, this._baseItem.text.transform.localPosition.z - 0.001f);
    this._baseItem.text.text = "";
    this._baseItem.item.mesh.texture = null;
    // With no texture and an all-zero color, the root mesh draws nothing and only serves as a
    // container.
    this._baseItem.item.mesh.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    this._baseItem.item.mesh.Update();
    this._baseItem.text.Update();
    this._bar = GuiSystem.CreateButton();
    this._bar.item.transform.parent = this._baseItem.item.transform;
    this._bar.item.mesh.texture = null;
    // Under either of the two named skins the bar takes the skin's scene background color; any
    // other skin gets plain black.
    if (GuiSystem.skin.eSkin == syvelinEGui3dSkinPro.GalteNex || GuiSystem.skin.eSkin == syvelinEGui3dSkinPro.GalteNex_Norvora)
      this._bar.item.mesh.color = GuiSystem.skin.backgroundSceneColor;
    else
      this._bar.item.mesh.color = Color.black;
    this._bar.item.name = "_bar";
    this._bar.text.text = "";
    this._bar.text.Update();
    // The bar itself takes no input; only the buttons parented to it respond to clicks.
    this._bar.item.isInteractive = false;
    this._bar.onGfxStateCallback += (sender, eState) =>
    {
    };
    this._bar.item.transparency = GuiSystem.skin.eveLoginBarTransparency;

    this._editButton = GuiSystem.CreateButton();
    this._editButton.item.transform.parent = this._bar.item.transform;
    this._editButton.item.mesh.texture = GuiSystem.skin.eveProfileTexture;
    this._editButton.item.mesh.color = GuiSystem.skin.eveDefaultIconColor;
    // This starting icon scale lasts only until the first layout, because update_presentation
    // replaces the edit button's mesh scale with CalculateScale on every pass.
    if (GuiSystem.skin.loginStyle == ELoginRowStyle.Small)
      this._editButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
    else
      this._editButton.item.mesh.scale = new Vector3(1f, 1f);
    this._editButton.item.mesh.Update();
    this._editButton.item.name = "_editButton";
    this._editButton.text.text = "";
    this._editButton.text.Update();

    this._editButton.onGfxStateCallback += (sender, eState) =>
    {
    };
    // The profile-icon button opens the pop-up in add mode. The fresh model has an empty host,
    // password and username, the default colors parsed from syvelinAccount's hex constants, and no
    // image.
    this._editButton.onClickedCallback += (sender) =>
    {
      LoginDataModel loginData = new LoginDataModel("New account", "", "", "", syvelinMathUtility.ColorFromHex(syvelinAccount.COLOR), syvelinMathUtility.ColorFromHex(syvelinAccount.COLORNAME), null, false, true, true, true);
      this.createEditLogin("New account", loginData, false);
    };

    this._list = GuiSystem.CreateList();
    this._list.item.mesh.isEmpty = false;
    // Full-width rows get a translucent black backing (alpha 100 of 255); the Small style leaves
    // the list clear so the spaced-out rows stand alone.
    if (GuiSystem.skin.loginStyle != ELoginRowStyle.Small)
      this._list.item.mesh.color = (Color) new Color32((byte) 0, (byte) 0, (byte) 0, (byte) 100);
    else
      this._list.item.mesh.color = Color.clear;
    this._list.horizontal = false;
    this._list.item.AlignToScreen(msScreen.AlignmentMode);
    this._list.scrollBar.item.isActive = true;
    this._list.outline = false;
    this._list.item.name = "_list";
    this._list.item.transform.parent = this._baseItem.item.transform;
    // The list sits 0.001 in front of the root; update_presentation later moves it down by the bar
    // height.
    this._list.item.transform.localPosition = new Vector3(localPosition.x, localPosition.y, -0.001f);
    this._list.item.mesh.Update();
    this._list.centerItems = true;
    this._list.scrollBar.item.isActive = false;
    this._settingButton = GuiSystem.CreateButton();
    this._settingButton.item.transform.parent = this._bar.item.transform;
    this._settingButton.item.mesh.texture = GuiSystem.skin.icons.texture;
    // icons.Get returns the atlas rectangle packed into a Vector4: x and y become the texture size
    // and z and w the offset, the same unpacking used for the pop-up icons.
    Vector4 settingIcon = GuiSystem.skin.icons.Get("setting");
    this._settingButton.item.mesh.textureSize = new Vector2(settingIcon.x, settingIcon.y);
    this._settingButton.item.mesh.textureOffset = new Vector2(settingIcon.z, settingIcon.w);
    this._settingButton.item.mesh.color = GuiSystem.skin.eveDefaultIconColor;
    if (GuiSystem.skin.loginStyle == ELoginRowStyle.Small)
      this._settingButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
    else
      this._settingButton.item.mesh.scale = new Vector3(1f, 1f);
    this._settingButton.item.mesh.Update();
    this._settingButton.item.name = "_settingButton";
    this._settingButton.text.text = "";
    this._settingButton.text.Update();
    this._settingButton.onGfxStateCallback += (sender, eState) =>
    {
    };
    // The gear button opens the settings pop-up.
    this._settingButton.onClickedCallback += (sender) => this.createSettingLogin();
    // The first account load also runs the first layout, since LoadAccountList ends with
    // update_presentation.
    this.LoadAccountList(true);
    this._zHeight = localPosition.z;
  }

  /// <summary>
  /// Only the root controller receives the destroy call; pop-ups shown on the GUI system's pop-up
  /// layer are not touched here.
  /// </summary>
  public void onDestroy()
  {
    this._baseItem.onDestroy();
  }

  private void onScreenChanged(float w, float h)
  {
    this.update_presentation();
  }

  /// <summary>
  /// Copies the new layer onto each optional child that exists, then onto the root, bar, both
  /// buttons and list in one chained assignment.
  /// </summary>
  private void onLayerChanged(GameObject oObj, int previousLayer)
  {
    if (this._debugIpValue != null)
      this._debugIpValue.item.layer = oObj.layer;
    if (this._debugCustomFilePath != null)
      this._debugCustomFilePath.item.layer = oObj.layer;
    if (this._debugButton != null)
      this._debugButton.item.layer = oObj.layer;
    if (this.popUpEdit != null)
      this.popUpEdit.item.layer = oObj.layer;
    if (this.editLogin != null)
      this.editLogin.item.layer = oObj.layer;
    if (this._numericPad != null)
      this._numericPad.item.layer = oObj.layer;
    this._bar.item.layer = this._settingButton.item.layer = this._editButton.item.layer = this._list.item.layer = this._baseItem.item.layer = oObj.layer;
  }

  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
  {
    this.update_presentation();
  }

  /// <summary>
  /// Works like onLayerChanged but passes on transparency; the chained assignment sets the same
  /// value on all five fixed controls.
  /// </summary>
  private void onTransparencyChanged(float transparency)
  {
    if (this._debugIpValue != null)
      this._debugIpValue.item.transparency = transparency;
    if (this._debugCustomFilePath != null)
      this._debugCustomFilePath.item.transparency = transparency;
    if (this.popUpEdit != null)
      this.popUpEdit.item.transparency = transparency;
    if (this.editLogin != null)
      this.editLogin.item.transparency = transparency;
    if (this._numericPad != null)
      this._numericPad.item.transparency = transparency;
    this._bar.item.transparency = this._settingButton.item.transparency = this._editButton.item.transparency = this._list.item.transparency = this._baseItem.item.transparency = transparency;
  }

  /// <summary>
  /// Recomputes the whole layout from the root size. Example with a root 4 wide and 6 tall and a
  /// row height h of 0.5: the bar is 4 by 0.5 at z -0.05, the setting button is a 0.5 square at x
  /// 0, the edit button is a 0.5 square at x 3.5, and the list is 4 by 5.5 placed at y -0.5 below
  /// the bar.
  /// </summary>
  private void update_presentation()
  {
    this.bkgColorA = true;
    this._bar.item.size = new Vector3(this._baseItem.item.size.x, msUtility.CalculateHeightRow(0.0f));
    this._bar.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.05f);
    this._editButton.item.size = new Vector3(this._bar.item.size.y, this._bar.item.size.y);
    // Pins the edit button to the bar's right end: x is the bar width minus the button width, so 4
    // - 0.5 = 3.5 in the example.
    this._editButton.item.transform.localPosition = new Vector3(this._bar.item.size.x - this._editButton.item.size.x, this._bar.item.transform.localPosition.y, -0.001f);
    // The icon scale comes from the button size with a 0.5 factor, replacing the style-based scale
    // set in onAwake.
    this._editButton.item.mesh.scale = msUtility.CalculateScale(this._editButton.item.size, 0.5f);
    this._editButton.item.mesh.Update();
    // The list takes the height left under the bar, and its negative y places it just below the
    // bar.
    this._list.item.size = new Vector3(this._baseItem.item.size.x, this._baseItem.item.size.y - this._bar.item.size.y);
    this._list.item.transform.localPosition = new Vector3(0.0f, -this._bar.item.size.y, -0.001f);
    msUtility.CalculateHeightRow(0.0f);
    // Under the matching skin, rows become 1.3 row heights tall, for example 0.5 × 1.3 = 0.65.
    if (GuiSystem.skin.eSkin == syvelinEGui3dSkinPro.GalteNex && GuiSystem.skin.eSkin != syvelinEGui3dSkinPro.GalteNex_Norvora)
      this.loginItemSizeY = msUtility.CalculateHeightRow(0.0f) * 1.3f;
    // The gap between Small-style rows is a fifth of a row height, for example 0.1 when h is 0.5.
    float rowSpacing = msUtility.CalculateHeightRow(0.0f) * 0.2f;
    for (int index = 0; index < this._list.children.Count; ++index)
    {
      if (GuiSystem.skin.loginStyle == ELoginRowStyle.Small)
      {
        // Small-style rows are narrower (list width / 1.3) and centered, and they stack downward
        // from y 0. With list width 4, each row is about 3.08 wide at x about 0.46; with height
        // 0.4 and a gap of 0.1, the rows sit at y 0, -0.5 and -1.0.
        this._list.children[index].item.size = new Vector3(this._list.item.size.x / 1.3f, this.loginItemSizeY);
        this._list.children[index].item.transform.localPosition = new Vector3((this._list.item.size.x - this._list.children[index].item.size.x) / 2f, index == 0 ? 0.0f : this._list.children[index - 1].item.transform.localPosition.y - rowSpacing - this._list.children[index].item.size.y, this._list.children[index].item.transform.localPosition.z);
      }
      else
        this._list.children[index].item.size = new Vector3(this._list.item.size.x, this.loginItemSizeY);
      this._list.children[index].Update();
    }
    this._list.Update();
    // Full-width rows are arranged by Reorder, while Small rows, whose positions were set above,
    // use ReorderFromContentSize.
    if (GuiSystem.skin.loginStyle != ELoginRowStyle.Small)
      this._list.Reorder(false);
    else
      this._list.ReorderFromContentSize();
    // The setting button is square, one bar height on each side, at the bar's left end.
    this._settingButton.item.size = new Vector3(this._bar.item.size.y, this._bar.item.size.y);
    this._settingButton.item.transform.localPosition = new Vector3(0.0f, this._bar.item.transform.localPosition.y, -0.001f);
    this._settingButton.item.mesh.scale = msUtility.CalculateScale(this._settingButton.item.size, 0.5f);
    this._settingButton.item.mesh.Update();
    // The debug overlay covers the whole root at z -0.1. The IP text is one row high and centered
    // vertically: with a height of 6 and a row of 0.5, its y is -(6 - 0.5) / 2 = -2.75. The file
    // path text sits one row below it, and the button's own text is pushed down by one row.
    if (this._debugButton != null)
    {
      this._debugButton.item.size = this._baseItem.item.size;
      this._debugButton.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.1f);
      this._debugButton.item.layer = this._baseItem.item.layer;
      this._debugIpValue.item.size = new Vector3(this._debugButton.item.size.x, msUtility.CalculateHeightRow(0.0f));
      this._debugIpValue.item.transform.localPosition = new Vector3((this._debugButton.item.size.x - this._debugIpValue.item.size.x) / 2f, -(this._debugButton.item.size.y - this._debugIpValue.item.size.y) / 2f, this._bar.item.transform.localPosition.z - 0.002f);
      this._debugIpValue.item.layer = this._debugIpValue.item.layer;
      this._debugCustomFilePath.item.size = new Vector3(this._debugButton.item.size.x, msUtility.CalculateHeightRow(0.0f));
      this._debugCustomFilePath.item.transform.localPosition = new Vector3(this._debugIpValue.item.transform.localPosition.x, this._debugIpValue.item.transform.localPosition.y - this._debugCustomFilePath.item.size.y, this._debugIpValue.item.transform.localPosition.z);
      this._debugCustomFilePath.item.layer = this._debugIpValue.item.layer;
      this._debugButton.text.containerSize = this._debugButton.item.size;
      this._debugButton.text.offset = new Vector3(0.0f, this._debugIpValue.item.size.y);
      this._debugButton.text.Update();
    }
    this._list.Update();
    // The numeric pad fills the camera view at z -2, in front of every other element placed by
    // this class.
    if (this._numericPad != null)
    {
      this._numericPad.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
      this._numericPad.item.AlignToScreen(msScreen.AlignmentMode);
      this._numericPad.item.transform.localPosition = new Vector3(this._numericPad.item.transform.localPosition.x, this._numericPad.item.transform.localPosition.y, -2f);
    }
    // The edit pop-up sits 0.04 in front of the bar (z -0.09), and the pin pop-up, when present,
    // sits 0.08 further forward (z -0.17). The colour, photo and QR pop-ups go 0.03 in front of
    // the edit pop-up, so the layers never share a depth.
    if (this.popUpEdit != null)
    {
      this.popUpEdit.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
      this.popUpEdit.item.AlignToScreen(msScreen.AlignmentMode);
      this.popUpEdit.item.transform.localPosition = new Vector3(this.popUpEdit.item.transform.localPosition.x, this.popUpEdit.item.transform.localPosition.y, this._bar.item.transform.localPosition.z - 0.04f);
      if (this.popUpPin != null)
      {
        this.popUpPin.item.size = this.popUpEdit.item.size;
        this.popUpPin.item.AlignToScreen(msScreen.AlignmentMode);
        this.popUpPin.item.transform.localPosition = new Vector3(this.popUpPin.item.transform.localPosition.x, this.popUpPin.item.transform.localPosition.y, this.popUpEdit.item.transform.localPosition.z - 0.08f);
      }
    }
    // Runs last so the debug styling works from the final sizes and layers.
    this.setBlur();
  }

  /// <summary>
  /// Builds the add or edit account pop-up. Each row handler writes straight into the captured
  /// loginData, and nothing reaches the store until the back button. In edit mode the untouched
  /// values snapshotted below identify the stored record to replace.
  /// </summary>
  private void createEditLogin(string title, LoginDataModel loginData, bool isEditMode)
  {
    // Reloads the store so that the duplicate-name checks and the later ChangeStorage work on
    // current data.
    this.accounts.LoadStorage();
    if (this.onEnterInEditMode != null)
      this.onEnterInEditMode(this, loginData);
    // Snapshot of the model before any row edits it. The edit-mode back handler rebuilds the
    // previous record from it, the title and QR handlers compare against oldName, and delete
    // removes by oldName even if the title row was changed.
    string oldName = loginData.name;
    string oldHost = loginData.host;
    string oldPassword = loginData.password;
    string oldUsername = loginData.username;
    Color32 oldImageColor = loginData.imageColor;
    Color32 oldTextColor = loginData.textColor;
    Texture2D oldImage = loginData.image;
    bool oldIsFavourite = loginData.isFavorite;
    bool oldIsNotificationEnabled = loginData.notificationEnabled;
    bool oldIsEditable = loginData.isEditable;
    this.bkgColorA = true;
    // Each call creates a new edit-row container and pop-up and overwrites the fields, so only the
    // latest pop-up is tracked.
    this.editLogin = msFactory.CreateEditLogin();
    this.popUpEdit = msFactory.CreatePopUp();
    this.popUpEdit.customSize = true;
    this.popUpEdit.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
    this.popUpEdit.item.AlignToScreen(msScreen.AlignmentMode);
    this.popUpEdit.item.transform.localPosition = new Vector3(this.popUpEdit.item.transform.localPosition.x, this.popUpEdit.item.transform.localPosition.y, this._bar.item.transform.localPosition.z - 0.04f);
    this.popUpEdit.iconTexture = GuiSystem.skin.icons.texture;
    Vector4 popUpIcon = GuiSystem.skin.icons.Get("edit");
    this.popUpEdit.iconTextureSize = new Vector2(popUpIcon.x, popUpIcon.y);
    this.popUpEdit.iconTextureOffset = new Vector2(popUpIcon.z, popUpIcon.w);
    if (GuiSystem.skin.loginStyle == ELoginRowStyle.Small)
      this.popUpEdit.iconTextureScale = new Vector2(0.6f, 0.6f);
    else
      this.popUpEdit.iconTextureScale = new Vector2(1f, 1f);
    this.popUpEdit.iconColor = (Color32) GuiSystem.skin.eveDefaultIconColor;
    this.popUpEdit.title = msUtility.Translate(title);
    // Assigned with = so it replaces any earlier close handler; it hides the keyboard and the
    // pop-up layer and clears the field.
    this.popUpEdit.onClosePopUp = (sender) =>
    {
      GuiSystem.HideKeyboard();
      GuiSystem.HideLayerPopUp();
      this.popUpEdit = null;
    };
    // In edit mode, the stored record matching the snapshot is replaced by the edited model. In
    // add mode, the account is stored only when host, password and username are all non-empty,
    // with the name first passed through EnsureNoDuplicateName; otherwise it is logged and
    // dropped. In every case the list is rebuilt, the keyboard hidden and onSaveAccount raised.
    this.popUpEdit.onClickBack += (sender) =>
    {
      this.accounts.LoadStorage();
      if (isEditMode)
      {
        LoginDataModel previous = new LoginDataModel(oldName, oldHost, oldPassword, oldUsername, oldImageColor, oldTextColor, oldImage, oldIsFavourite, oldIsNotificationEnabled, oldIsEditable, true);
        this.accounts.ChangeStorage(previous.ConvertTo_syvelinAccount(), loginData.ConvertTo_syvelinAccount());
        this.LoadAccountList(false);
      }
      else
      {
        if (loginData.host != "" && loginData.password != "" && loginData.username != "")
        {
          loginData.name = this.accounts.EnsureNoDuplicateName(loginData.name);
          this.accounts.AddStorage(loginData.ConvertTo_syvelinAccount());
        }
        else
          syvelin.Console.WriteLine("Host or password or username are empty");
        this.LoadAccountList(false);
      }
      GuiSystem.HideKeyboard();
      if (this.onSaveAccount != null)
        this.onSaveAccount(this);
      this.popUpEdit = null;
    };
    // Add mode shows nine rows; edit mode shows the same nine with DeleteLogin appended last. The
    // array order is the order the rows appear.
    EEditLoginRow[] eeditLoginRowArray = !isEditMode ? new EEditLoginRow[9] { EEditLoginRow.Title, EEditLoginRow.AutoSearch, EEditLoginRow.IpAddress, EEditLoginRow.Username, EEditLoginRow.Password, EEditLoginRow.ColorText, EEditLoginRow.Photo, EEditLoginRow.ColorImage, EEditLoginRow.QRCodeAccess } : new EEditLoginRow[10] { EEditLoginRow.Title, EEditLoginRow.AutoSearch, EEditLoginRow.IpAddress, EEditLoginRow.Username, EEditLoginRow.Password, EEditLoginRow.ColorText, EEditLoginRow.Photo, EEditLoginRow.ColorImage, EEditLoginRow.QRCodeAccess, EEditLoginRow.DeleteLogin };
    foreach (EEditLoginRow eeditLoginRow in eeditLoginRowArray)
    {
      syvelinIGui3dEveCustomRowProController customRow = msFactory.CreateCustomRow(eeditLoginRow.ToString());
      customRow.rowType = eeditLoginRow;
      // Each row is one row height tall and as wide as the root.
      customRow.item.size = new Vector3(this._baseItem.item.size.x, msUtility.CalculateHeightRow(0.0f));
      // Rows alternate background colors: the first, third, fifth and so on get color A.
      if (this.bkgColorA)
        customRow.item.mesh.color = GuiSystem.skin.eveBackgroundColorA;
      else
        customRow.item.mesh.color = GuiSystem.skin.eveBackgroundColorB;
      this.bkgColorA = !this.bkgColorA;
      switch (eeditLoginRow)
      {
        case EEditLoginRow.IpAddress:
          customRow.text.text = msUtility.Translate("IP address");
          customRow.isTextEditable = true;
          customRow.isPassword = false;
          customRow.setText(loginData.host, msUtility.Translate("IP address"), TextAnchor.MiddleCenter);
          // Typed text goes straight into the model; it is only kept if the pop-up is closed with
          // back.
          customRow.onTextChange = (sender, value) =>
          {
            loginData.host = value;
          };
          break;
        // A dropdown that starts with the "No server found" text. Picking an item fills the IP row
        // and the model's host with the item's name. It fills the username and password rows and
        // model fields with default text only when those rows are empty, so typed values are kept.
        case EEditLoginRow.AutoSearch:
          customRow.text.text = msUtility.Translate("Auto search");
          customRow.isDropDown = true;
          customRow.isAutoSearchRow = true;
          customRow.dropDown.text.text = msUtility.Translate("No server found");
          customRow.dropDown.text.Update();
          customRow.dropDown.onSelectionChangedCallback += (sender) =>
          {
            foreach (syvelinIGui3dBaseController child in this.editLogin.list.children)
            {
              syvelinIGui3dEveCustomRowProController current = child as syvelinIGui3dEveCustomRowProController;
              switch (current.rowType)
              {
                case EEditLoginRow.IpAddress:
                  string name = sender.GetItem(sender.selectedItem).name;
                  current.setText(name, msUtility.Translate("Ip address"), TextAnchor.MiddleCenter);
                  loginData.host = name;
                  break;
                case EEditLoginRow.Username:
                  if (current.getText() == "")
                  {
                    current.setText("admin", msUtility.Translate("Username"), TextAnchor.MiddleCenter);
                    loginData.username = "admin";
                  }
                  break;
                case EEditLoginRow.Password:
                  if (current.getText() == "")
                  {
                    current.setText("password", msUtility.Translate("Password"), TextAnchor.MiddleCenter);
                    loginData.password = "password";
                  }
                  break;
              }
            }
          };
          break;
        case EEditLoginRow.Title:
          customRow.text.text = msUtility.Translate("Title");
          customRow.isTextEditable = true;
          customRow.isPassword = false;
          customRow.setText(loginData.name, msUtility.Translate("Account title"), TextAnchor.MiddleCenter);
          // Keeping the original title in edit mode is taken as is, so an account is never renamed
          // away from its own name. Any other value is passed through EnsureNoDuplicateName before
          // it goes into the model.
          customRow.onTextChange = (sender, value) =>
          {
            if (oldName == value && isEditMode)
              loginData.name = value;
            else
              loginData.name = this.accounts.EnsureNoDuplicateName(value);
          };
          break;
        // Clicking the icon opens a nested pop-up holding an RGB picker preset to the current
        // picture color. Both the change and mouse-up callbacks write the color into the model, so
        // it follows the picker live. The picker takes the pop-up height minus one row height.
        case EEditLoginRow.ColorImage:
          customRow.text.text = msUtility.Translate("Picture color");
          customRow.isTextEditable = false;
          customRow.isPassword = false;
          IconModel colorImageIconModel = new IconModel();
          colorImageIconModel.Init(GuiSystem.skin.eveColorChangeTexture, Vector3.one, Vector3.one, (Color32) GuiSystem.skin.eveDefaultIconColor, null, Vector3.zero, Vector3.zero, new Color32((byte) 0, (byte) 0, (byte) 0, (byte) 0), "", false, false, -1f, EEditMode.Normal);
          customRow.setComponentIcon(colorImageIconModel, 0.65f);
          customRow.onClickedComponent += (sender) =>
          {
            syvelinIGui3dEvePopUpProController popUp = msFactory.CreatePopUp();
            popUp.customSize = true;
            popUp.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
            popUp.item.AlignToScreen(msScreen.AlignmentMode);
            popUp.item.transform.localPosition = new Vector3(popUp.item.transform.localPosition.x, popUp.item.transform.localPosition.y, this.popUpEdit.item.transform.localPosition.z - 0.03f);
            popUp.iconTexture = GuiSystem.skin.eveColorChangeTexture;
            popUp.iconColor = (Color32) GuiSystem.skin.eveDefaultIconColor;
            popUp.iconTextureSize = Vector2.one;
            popUp.iconTextureOffset = Vector2.one;
            popUp.item.layer = this.popUpEdit.item.layer;
            popUp.title = msUtility.Translate("Picture color");
            syvelinIGui3dEveRGBProController picker = msFactory.CreateColor("_colorPicker");
            picker.item.size = new Vector3(popUp.item.size.x, popUp.item.size.y - msUtility.CalculateHeightRow(0.0f));
            picker.SetColor((Color) loginData.imageColor);
            popUp.list.AddItem(picker, null, false);
            picker.onColorChangeCallback = (senders, new_color) =>
            {
              loginData.imageColor = (Color32) new_color;
            };
            picker.onMouseUpCallback = (senders, new_color) =>
            {
              loginData.imageColor = (Color32) new_color;
            };
            // When the screen changes, the colour pop-up is refitted to the camera view and kept
            // 0.03 in front of the edit pop-up, and the picker is resized to match.
            popUp.item.onScreenChangedCallback += (a, b) =>
            {
              popUp.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
              popUp.item.AlignToScreen(msScreen.AlignmentMode);
              popUp.item.transform.localPosition = new Vector3(popUp.item.transform.localPosition.x, popUp.item.transform.localPosition.y, this.popUpEdit.item.transform.localPosition.z - 0.03f);
              picker.item.size = new Vector3(popUp.item.size.x, popUp.item.size.y - msUtility.CalculateHeightRow(0.0f));
              popUp.Update();
            };
          };
          break;
        // Works like the picture color row but reads and writes the model's text color.
        case EEditLoginRow.ColorText:
          customRow.text.text = msUtility.Translate("Title color");
          customRow.isTextEditable = false;
          customRow.isPassword = false;
          IconModel colorTextIconModel = new IconModel();
          colorTextIconModel.Init(GuiSystem.skin.eveColorChangeTexture, Vector3.one, Vector3.one, (Color32) GuiSystem.skin.eveDefaultIconColor, null, Vector3.zero, Vector3.zero, new Color32((byte) 0, (byte) 0, (byte) 0, (byte) 0), "", false, false, -1f, EEditMode.Normal);
          customRow.setComponentIcon(colorTextIconModel, 0.65f);
          customRow.onClickedComponent += (sender) =>
          {
            syvelinIGui3dEvePopUpProController popUp = msFactory.CreatePopUp();
            popUp.customSize = true;
            popUp.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
            popUp.item.AlignToScreen(msScreen.AlignmentMode);
            popUp.item.transform.localPosition = new Vector3(popUp.item.transform.localPosition.x, popUp.item.transform.localPosition.y, this.popUpEdit.item.transform.localPosition.z - 0.03f);
            popUp.iconTexture = GuiSystem.skin.eveColorChangeTexture;
            popUp.iconColor = (Color32) GuiSystem.skin.eveDefaultIconColor;
            popUp.iconTextureSize = Vector2.one;
            popUp.iconTextureOffset = Vector2.one;
            popUp.item.layer = this.popUpEdit.item.layer;
            popUp.title = msUtility.Translate("Title color");
            syvelinIGui3dEveRGBProController picker = msFactory.CreateColor("_colorPicker");
            picker.item.size = new Vector3(popUp.item.size.x, popUp.item.size.y - msUtility.CalculateHeightRow(0.0f));
            picker.SetColor((Color) loginData.textColor);
            popUp.list.AddItem(picker, null, false);
            picker.onColorChangeCallback = (senders, new_color) =>
            {
              loginData.textColor = (Color32) new_color;
            };
            picker.onMouseUpCallback = (senders, new_color) =>
            {
              loginData.textColor = (Color32) new_color;
            };
            popUp.item.onScreenChangedCallback += (a, b) =>
            {
              popUp.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
              popUp.item.AlignToScreen(msScreen.AlignmentMode);
              popUp.item.transform.localPosition = new Vector3(popUp.item.transform.localPosition.x, popUp.item.transform.localPosition.y, this.popUpEdit.item.transform.localPosition.z - 0.03f);
              picker.item.size = new Vector3(popUp.item.size.x, popUp.item.size.y - msUtility.CalculateHeightRow(0.0f));
              popUp.Update();
            };
          };
          break;
        // Opens a camera snapshot pop-up whose visible area matches one login row (root width by
        // row height). The snapshot button toggles: while the camera plays it stores the snapshot
        // as the model image and pauses, and while paused it resumes. Delete clears the image and
        // closes the pop-up.
        case EEditLoginRow.Photo:
          customRow.text.text = msUtility.Translate("Picture");
          customRow.isTextEditable = false;
          customRow.isPassword = false;
          IconModel photoIconModel = new IconModel();
          photoIconModel.Init(GuiSystem.skin.eveCameraTexture, Vector3.one, Vector3.one, (Color32) GuiSystem.skin.eveDefaultIconColor, null, Vector3.zero, Vector3.zero, new Color32((byte) 0, (byte) 0, (byte) 0, (byte) 0), "", false, false, -1f, EEditMode.Normal);
          customRow.setComponentIcon(photoIconModel, 1f);
          customRow.onClickedComponent += (sender) =>
          {
            syvelinIGui3dEvePopUpProController popUp = msFactory.CreatePopUp();
            popUp.customSize = true;
            popUp.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
            popUp.item.AlignToScreen(msScreen.AlignmentMode);
            popUp.item.transform.localPosition = new Vector3(popUp.item.transform.localPosition.x, popUp.item.transform.localPosition.y, this.popUpEdit.item.transform.localPosition.z - 0.03f);
            popUp.iconTexture = GuiSystem.skin.eveCameraTexture;
            popUp.iconColor = (Color32) GuiSystem.skin.eveDefaultIconColor;
            popUp.iconTextureSize = Vector2.one;
            popUp.iconTextureOffset = Vector2.one;
            popUp.item.layer = this.popUpEdit.item.layer;
            popUp.title = msUtility.Translate("Login picture");
            syvelinIGui3dCameraSnapshotProController cmr = msFactory.CreateCamerasnapshot();
            cmr.item.size = new Vector3(popUp.item.size.x, popUp.item.size.y - msUtility.CalculateHeightRow(0.0f));
            cmr.setVisibleArea(new Vector2(this._baseItem.item.size.x, this.loginItemSizeY));
            cmr.onSnapshotCallback += (senders) =>
            {
              if (cmr.isInPlay)
              {
                loginData.image = senders.GetSnapshot(true);
                cmr.Pause();
              }
              else
                cmr.Play();
            };
            cmr.onDeleteSnapshotCallback += (senders) =>
            {
              loginData.image = null;
              popUp.ClosePopUp(false);
            };
            cmr.Update();
            popUp.item.onScreenChangedCallback += (a, b) =>
            {
              popUp.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
              popUp.item.AlignToScreen(msScreen.AlignmentMode);
              popUp.item.transform.localPosition = new Vector3(popUp.item.transform.localPosition.x, popUp.item.transform.localPosition.y, this.popUpEdit.item.transform.localPosition.z - 0.03f);
              cmr.item.size = new Vector3(popUp.item.size.x, popUp.item.size.y - msUtility.CalculateHeightRow(0.0f));
              cmr.setVisibleArea(new Vector2(this._baseItem.item.size.x, this.loginItemSizeY));
              cmr.Update();
              popUp.Update();
            };
            // On close the camera is stopped, its callbacks detached and its game object
            // destroyed, so the camera does not keep running after the pop-up goes away.
            popUp.onClosePopUp += (senders) =>
            {
              cmr.Stop();
              cmr.onSnapshotCallback = null;
              cmr.onDeleteSnapshotCallback = null;
              UnityEngine.Object.Destroy(cmr.item.gameObject);
              cmr = null;
            };
            popUp.list.AddItem(cmr, null, false);
          };
          break;
        case EEditLoginRow.Username:
          customRow.text.text = msUtility.Translate("Username");
          customRow.isTextEditable = true;
          customRow.isPassword = false;
          customRow.setText(loginData.username, msUtility.Translate("Username"), TextAnchor.MiddleCenter);
          // Typed usernames go straight into the model, just as the IP row does for the host.
          customRow.onTextChange = (sender, value) =>
          {
            loginData.username = value;
          };
          break;
        case EEditLoginRow.Password:
          customRow.text.text = msUtility.Translate("Password");
          customRow.isTextEditable = true;
          // The password row masks its text, and typed values still go straight into the model.
          customRow.isPassword = true;
          customRow.setText(loginData.password, msUtility.Translate("Password"), TextAnchor.MiddleCenter);
          customRow.onTextChange = (sender, value) =>
          {
            loginData.password = value;
          };
          break;
        // Removes the stored account by its name at open time, destroys the edit pop-up object
        // directly, rebuilds the list, and then raises onRemoveLogin with the model as it stands
        // in the pop-up.
        case EEditLoginRow.DeleteLogin:
          customRow.text.text = msUtility.Translate("Delete");
          customRow.isTextEditable = false;
          customRow.isPassword = false;
          IconModel deleteIconModel = new IconModel();
          deleteIconModel.Icon = GuiSystem.skin.trashTexture;
          deleteIconModel.IconTextureColor = (Color32) Color.red;
          deleteIconModel.IconTextureSize = (Vector3) Vector2.one;
          deleteIconModel.IconTextureOffset = (Vector3) Vector2.zero;
          customRow.setComponentIcon(deleteIconModel, 1f);
          customRow.onClickedComponent += (sender) =>
          {
            this.accounts.RemoveStorage(oldName);
            UnityEngine.Object.Destroy(this.popUpEdit.item.gameObject);
            this.popUpEdit = null;
            this.LoadAccountList(false);
            if (this.onRemoveLogin == null)
              return;
            this.onRemoveLogin(this, loginData);
          };
          break;
        // Opens a camera pop-up in QR mode over the full app area and attaches an msQRCode
        // component that reads from that camera. The snapshot and delete callbacks behave as in
        // the photo row, including writing the model image.
        case EEditLoginRow.QRCodeAccess:
          customRow.text.text = msUtility.Translate("QR code access");
          customRow.isTextEditable = false;
          customRow.isPassword = false;
          IconModel qrCodeIconModel = new IconModel();
          qrCodeIconModel.Init(GuiSystem.skin.eveCameraTexture, Vector3.one, Vector3.one, (Color32) GuiSystem.skin.eveDefaultIconColor, null, Vector3.zero, Vector3.zero, new Color32((byte) 0, (byte) 0, (byte) 0, (byte) 0), "", false, false, -1f, EEditMode.Normal);
          customRow.setComponentIcon(qrCodeIconModel, 1f);
          customRow.onClickedComponent += (sender) =>
          {
            syvelinIGui3dEvePopUpProController popUp = msFactory.CreatePopUp();
            popUp.customSize = true;
            popUp.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
            popUp.item.AlignToScreen(msScreen.AlignmentMode);
            popUp.item.transform.localPosition = new Vector3(popUp.item.transform.localPosition.x, popUp.item.transform.localPosition.y, this.popUpEdit.item.transform.localPosition.z - 0.03f);
            popUp.iconTexture = GuiSystem.skin.eveCameraTexture;
            popUp.iconColor = (Color32) GuiSystem.skin.eveDefaultIconColor;
            popUp.iconTextureSize = Vector2.one;
            popUp.iconTextureOffset = Vector2.one;
            popUp.item.layer = this.popUpEdit.item.layer;
            popUp.title = msUtility.Translate("QR code access");
            syvelinIGui3dCameraSnapshotProController cmr = msFactory.CreateCamerasnapshot();
            cmr.item.size = new Vector3(popUp.item.size.x, popUp.item.size.y - msUtility.CalculateHeightRow(0.0f));
            cmr.setVisibleArea(new Vector2(msScreen.AppWidth, msScreen.AppHeight));
            cmr.onSnapshotCallback += (senders) =>
            {
              if (cmr.isInPlay)
              {
                loginData.image = senders.GetSnapshot(true);
                cmr.Pause();
              }
              else
                cmr.Play();
            };
            cmr.onDeleteSnapshotCallback += (senders) =>
            {
              loginData.image = null;
              popUp.ClosePopUp(false);
            };
            cmr.snapshotMode = ESyvelinCameraSnapshotMode.QrCode;
            cmr.Update();
            popUp.item.onScreenChangedCallback += (a, b) =>
            {
              popUp.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
              popUp.item.AlignToScreen(msScreen.AlignmentMode);
              popUp.item.transform.localPosition = new Vector3(popUp.item.transform.localPosition.x, popUp.item.transform.localPosition.y, this.popUpEdit.item.transform.localPosition.z - 0.03f);
              cmr.item.size = new Vector3(popUp.item.size.x, popUp.item.size.y - msUtility.CalculateHeightRow(0.0f));
              cmr.Update();
              popUp.Update();
            };
            this._QRCodeManager = popUp.item.gameObject.AddComponent<msQRCode>();
            this._QRCodeManager.camController = cmr;
            // Empty decodes are ignored. Otherwise the text goes through DecryptMD5String and is
            // parsed as a JSON object, and it is used only if it has all four keys title,
            // ipAddress, username and password. Anything else, including an exception thrown while
            // decrypting or parsing, leaves the model as it was and keeps the pop-up open.
            this._QRCodeManager.onQRCodeDecoded = (text) =>
            {
              if (!string.IsNullOrEmpty(text))
              {
                try
                {
                  text = syvelin.Utility.DecryptMD5String(text);
                  Dictionary<string, object> dictionary = JSON.Parse(text) as Dictionary<string, object>;
                  if (dictionary != null && dictionary.ContainsKey("title") && (dictionary.ContainsKey("ipAddress") && dictionary.ContainsKey("username")) && dictionary.ContainsKey("password"))
                  {
                    // The decoded title gets the same duplicate-name rule as the title row.
                    if (oldName == dictionary["title"].ToString() && isEditMode)
                      loginData.name = dictionary["title"].ToString();
                    else
                      loginData.name = this.accounts.EnsureNoDuplicateName(dictionary["title"].ToString());
                    loginData.host = dictionary["ipAddress"].ToString();
                    loginData.username = dictionary["username"].ToString();
                    loginData.password = dictionary["password"].ToString();
                    // Copies the decoded values into the visible title, IP, username and password
                    // rows so the form matches the model, then closes the scanner pop-up.
                    foreach (syvelinIGui3dEveCustomRowProController current in this.editLogin.children)
                    {
                      switch (current.rowType)
                      {
                        case EEditLoginRow.IpAddress:
                          current.setText(loginData.host, msUtility.Translate("IP address"), TextAnchor.MiddleCenter);
                          break;
                        case EEditLoginRow.Password:
                          current.setText(loginData.password, msUtility.Translate("Password"), TextAnchor.MiddleCenter);
                          break;
                        case EEditLoginRow.Title:
                          current.setText(loginData.name, msUtility.Translate("Account title"), TextAnchor.MiddleCenter);
                          break;
                        case EEditLoginRow.Username:
                          current.setText(loginData.username, msUtility.Translate("Username"), TextAnchor.MiddleCenter);
                          break;
                      }
                    }
                    popUp.ClosePopUp(false);
                  }
                }
                catch (Exception)
                {
                }
              }
            };
            // Tears down the camera as the photo row does, and also releases the QR component
            // reference.
            popUp.onClosePopUp += (senders) =>
            {
              cmr.Stop();
              cmr.onSnapshotCallback = null;
              cmr.onDeleteSnapshotCallback = null;
              UnityEngine.Object.Destroy(cmr.item.gameObject);
              cmr = null;
              this._QRCodeManager = null;
            };
            popUp.list.AddItem(cmr, null, false);
          };
          break;
      }
      // Each row is refreshed and then appended to the edit container, so rows appear in array
      // order.
      customRow.text.Update();
      customRow.Update();
      this.editLogin.AddEditRow(customRow);
    }
    // The container is added and shown on the pop-up layer only after all rows are built.
    this.popUpEdit.list.AddItem(this.editLogin, null, false);
    this.popUpEdit.Update();
    GuiSystem.ShowLayerPopUp(this.popUpEdit);
  }

  /// <summary>
  /// Builds the settings pop-up. Unlike the account pop-up, each row stores its value in
  /// PlayerPrefs as soon as it changes, and the back button only hides the open login rows, raises
  /// onEditSetting if a change was flagged, and rebuilds the list.
  /// </summary>
  private void createSettingLogin()
  {
    if (this.onEnterInEditMode != null)
      this.onEnterInEditMode(this, null);
    this.bkgColorA = true;
    this.editLogin = msFactory.CreateEditLogin();
    this.popUpEdit = msFactory.CreatePopUp();
    this.popUpEdit.customSize = true;
    this.popUpEdit.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
    this.popUpEdit.item.AlignToScreen(msScreen.AlignmentMode);
    this.popUpEdit.item.transform.localPosition = new Vector3(this.popUpEdit.item.transform.localPosition.x, this.popUpEdit.item.transform.localPosition.y, this._bar.item.transform.localPosition.z - 0.04f);
    this.popUpEdit.iconTexture = GuiSystem.skin.icons.texture;
    Vector4 popUpIcon = GuiSystem.skin.icons.Get("setting");
    this.popUpEdit.iconTextureOffset = new Vector2(popUpIcon.z, popUpIcon.w);
    this.popUpEdit.iconTextureSize = new Vector2(popUpIcon.x, popUpIcon.y);
    // The smaller icon scale is set only for the Small style; other styles keep the pop-up's own
    // icon scale.
    if (GuiSystem.skin.loginStyle == ELoginRowStyle.Small)
      this.popUpEdit.iconTextureScale = new Vector2(0.6f, 0.6f);
    this.popUpEdit.iconColor = (Color32) GuiSystem.skin.eveDefaultIconColor;
    this.popUpEdit.title = msUtility.Translate("Settings");
    // As in the account pop-up, it hides the keyboard and the pop-up layer and clears the field.
    this.popUpEdit.onClosePopUp = (sender) =>
    {
      GuiSystem.HideKeyboard();
      GuiSystem.HideLayerPopUp();
      this.popUpEdit = null;
    };
    // Assigned with =, replacing any earlier back handler. The cast to a login row holds because
    // only addLogin fills _list.
    this.popUpEdit.onClickBack = (sender) =>
    {
      foreach (syvelinIGui3dBaseController child in this._list.children)
        ((syvelinIGui3dEveLoginRowProController) child).Hide();
      if (this.onEditSetting != null && this._callOnEditSettingsCallback)
        this.onEditSetting(this);
      this.LoadAccountList(false);
      this.popUpEdit = null;
    };
    // Fourteen rows on every platform; when not running on a mobile platform the array grows by
    // one and the view-switch row is appended, for fifteen.
    EEditLoginRow[] rows = new EEditLoginRow[14] { EEditLoginRow.AppVersion, EEditLoginRow.Pin, EEditLoginRow.ScreenOrientation, EEditLoginRow.AlwaysOnScreen, EEditLoginRow.AutoLogoutOnUpToBackground, EEditLoginRow.UseFX, EEditLoginRow.PowerConsumption, EEditLoginRow.ScaleSize, EEditLoginRow.IsArabic, EEditLoginRow.AutoResolveIP, EEditLoginRow.IdleTime, EEditLoginRow.ScreenWidth, EEditLoginRow.ScreenHeight, EEditLoginRow.ForceExit };
    if (!Application.isMobilePlatform)
    {
      Array.Resize<EEditLoginRow>(ref rows, rows.Length + 1);
      rows[rows.Length - 1] = EEditLoginRow.MultiEVE;
    }
    foreach (EEditLoginRow eeditLoginRow in rows)
    {
      syvelinIGui3dEveCustomRowProController customRow = msFactory.CreateCustomRow(eeditLoginRow.ToString());
      if (this.bkgColorA)
        customRow.item.mesh.color = GuiSystem.skin.eveBackgroundColorA;
      else
        customRow.item.mesh.color = GuiSystem.skin.eveBackgroundColorB;
      this.bkgColorA = !this.bkgColorA;
      switch (eeditLoginRow)
      {
        // On/off rows follow one pattern: an unset key (-1) or 0 shows off, 1 shows on, and any
        // other stored value leaves the flag at its default. Toggling writes 1 or 0 and marks the
        // settings as changed.
        case EEditLoginRow.AlwaysOnScreen:
          customRow.text.text = msUtility.Translate("Force screen always on");
          customRow.isTextEditable = false;
          customRow.isPassword = false;
          customRow.flag = true;
          customRow.withoutIcon = true;
          int alwaysOnScreen = PlayerPrefs.GetInt("alwaysOnScreen", -1);
          if (alwaysOnScreen == -1 || alwaysOnScreen == 0)
            customRow.setFlagValue(false);
          else if (alwaysOnScreen == 1)
            customRow.setFlagValue(true);
          customRow.onFlagValueChange += (sender, value) =>
          {
            this._callOnEditSettingsCallback = true;
            if (value)
              PlayerPrefs.SetInt("alwaysOnScreen", 1);
            else
              PlayerPrefs.SetInt("alwaysOnScreen", 0);
          };
          break;
        case EEditLoginRow.AutoLogoutOnUpToBackground:
          customRow.text.text = msUtility.Translate("Logout when in background");
          customRow.isTextEditable = false;
          customRow.isPassword = false;
          customRow.flag = true;
          customRow.withoutIcon = true;
          int autoLogout = PlayerPrefs.GetInt("autoLogout", -1);
          if (autoLogout == -1 || autoLogout == 0)
            customRow.setFlagValue(false);
          else if (autoLogout == 1)
            customRow.setFlagValue(true);
          customRow.onFlagValueChange += (sender, value) =>
          {
            this._callOnEditSettingsCallback = true;
            if (value)
              PlayerPrefs.SetInt("autoLogout", 1);
            else
              PlayerPrefs.SetInt("autoLogout", 0);
          };
          break;
        // The version text is copied from _appVersion when the pop-up is built.
        case EEditLoginRow.AppVersion:
          customRow.text.text = msUtility.Translate("Version");
          customRow.isTextEditable = false;
          customRow.isOnlyText = true;
          customRow.isPassword = false;
          customRow.setText(this._appVersion, "", TextAnchor.MiddleRight);
          break;
        // Screen width and height in pixels are read once, when the row is built, and are not
        // refreshed if the screen changes while the pop-up is open.
        case EEditLoginRow.ScreenWidth:
          customRow.text.text = msUtility.Translate("Screen width");
          customRow.isTextEditable = false;
          customRow.isOnlyText = true;
          customRow.isPassword = false;
          customRow.setText(Screen.width.ToString(), "", TextAnchor.MiddleRight);
          break;
        case EEditLoginRow.ScreenHeight:
          customRow.text.text = msUtility.Translate("Screen height");
          customRow.isTextEditable = false;
          customRow.isOnlyText = true;
          customRow.isPassword = false;
          customRow.setText(Screen.height.ToString(), "", TextAnchor.MiddleRight);
          break;
        // Effects default to on: an unset key (-1) or 1 shows on, and only 0 shows off.
        case EEditLoginRow.UseFX:
          customRow.text.text = msUtility.Translate("Use effects");
          customRow.isTextEditable = false;
          customRow.isPassword = false;
          customRow.flag = true;
          customRow.withoutIcon = true;
          int useFX = PlayerPrefs.GetInt("useFX", -1);
          if (useFX == -1 || useFX == 1)
            customRow.setFlagValue(true);
          else if (useFX == 0)
            customRow.setFlagValue(false);
          customRow.onFlagValueChange += (sender, value) =>
          {
            this._callOnEditSettingsCallback = true;
            if (value)
              PlayerPrefs.SetInt("useFX", 1);
            else
              PlayerPrefs.SetInt("useFX", 0);
          };
          break;
        // The stored index maps to frame rates: 0 (High) is 60, 1 (Medium) is 30 and 2 (Low) is
        // 15, with High as the default. The rate changes only when the selection changes, and this
        // row does not flag a settings change, so changing only power does not raise
        // onEditSetting.
        case EEditLoginRow.PowerConsumption:
          customRow.text.text = msUtility.Translate("Power consumption");
          customRow.isDropDown = true;
          customRow.dropDown.text.Update();
          customRow.dropDown.AddItem("High");
          customRow.dropDown.AddItem("Medium");
          customRow.dropDown.AddItem("Low");
          customRow.dropDown.selectedItem = PlayerPrefs.GetInt("powerconsumption", 0);
          customRow.dropDown.Update();
          customRow.dropDown.onSelectionChangedCallback += (sender) =>
          {
            PlayerPrefs.SetInt("powerconsumption", sender.selectedItem);
            if (sender.selectedItem == 0)
            {
              syvelinSystem.frameRate = 60;
              return;
            }
            if (sender.selectedItem == 1)
            {
              syvelinSystem.frameRate = 30;
              return;
            }
            if (sender.selectedItem == 2)
              syvelinSystem.frameRate = 15;
          };
          break;
        // Stores the selected index under displayscale: 0 is Large, 1 is Medium (the default) and
        // 2 is Small.
        case EEditLoginRow.ScaleSize:
          customRow.text.text = msUtility.Translate("Display size");
          customRow.isDropDown = true;
          customRow.dropDown.text.Update();
          customRow.dropDown.AddItem("Large");
          customRow.dropDown.AddItem("Medium");
          customRow.dropDown.AddItem("Small");
          customRow.dropDown.selectedItem = PlayerPrefs.GetInt("displayscale", 1);
          customRow.dropDown.Update();
          customRow.dropDown.onSelectionChangedCallback += (sender) =>
          {
            PlayerPrefs.SetInt("displayscale", sender.selectedItem);
            this._callOnEditSettingsCallback = true;
          };
          break;
        // Stores the selected index under isarabic: 0 is left to right (the default) and 1 is
        // right to left.
        case EEditLoginRow.IsArabic:
          customRow.text.text = msUtility.Translate("Writing system");
          customRow.isDropDown = true;
          customRow.dropDown.text.Update();
          customRow.dropDown.AddItem("Left to right");
          customRow.dropDown.AddItem("Right to left");
          customRow.dropDown.selectedItem = PlayerPrefs.GetInt("isarabic", 0);
          customRow.dropDown.Update();
          customRow.dropDown.onSelectionChangedCallback += (sender) =>
          {
            PlayerPrefs.SetInt("isarabic", sender.selectedItem);
            this._callOnEditSettingsCallback = true;
          };
          break;
        // Auto resolve defaults to on, following the same pattern as the effects row.
        case EEditLoginRow.AutoResolveIP:
          customRow.text.text = msUtility.Translate("Auto Resolve IP");
          customRow.isTextEditable = false;
          customRow.isPassword = false;
          customRow.flag = true;
          customRow.withoutIcon = true;
          int autoResolveIp = PlayerPrefs.GetInt("autoresolveip", -1);
          if (autoResolveIp == -1 || autoResolveIp == 1)
            customRow.setFlagValue(true);
          else if (autoResolveIp == 0)
            customRow.setFlagValue(false);
          customRow.onFlagValueChange += (sender, value) =>
          {
            this._callOnEditSettingsCallback = true;
            if (value)
              PlayerPrefs.SetInt("autoresolveip", 1);
            else
              PlayerPrefs.SetInt("autoresolveip", 0);
          };
          break;
        // The flag defaults to off. Clicking the icon opens a numeric pad prefilled with the
        // stored idle value (default 1). Save writes the value only when GetValue reports it
        // valid, cast to int so 7.9 is stored as 7. Both save and close destroy the pad and clear
        // the field, and the layout runs at once so the pad is sized.
        case EEditLoginRow.IdleTime:
          customRow.text.text = msUtility.Translate("Show pin on idle");
          customRow.isTextEditable = false;
          customRow.isPassword = false;
          IconModel iconModel = new IconModel();
          Vector4 settingIcon = GuiSystem.skin.icons.Get("setting");
          iconModel.Init(GuiSystem.skin.icons.texture, (Vector3) new Vector2(settingIcon.x, settingIcon.y), (Vector3) new Vector2(settingIcon.z, settingIcon.w), (Color32) GuiSystem.skin.eveDefaultIconColor, null, Vector3.zero, Vector3.zero, new Color32((byte) 0, (byte) 0, (byte) 0, (byte) 0), "", false, false, -1f, EEditMode.Normal);
          customRow.setComponentIcon(iconModel, 0.75f);
          customRow.flag = true;
          int idleTime = PlayerPrefs.GetInt("idleTime", -1);
          if (idleTime == -1 || idleTime == 0)
            customRow.setFlagValue(false);
          else if (idleTime == 1)
            customRow.setFlagValue(true);
          customRow.onFlagValueChange += (sender, value) =>
          {
            this._callOnEditSettingsCallback = true;
            if (value)
              PlayerPrefs.SetInt("idleTime", 1);
            else
              PlayerPrefs.SetInt("idleTime", 0);
          };
          customRow.onClickedComponent += (sender) =>
          {
            if (this.onChangePin != null)
              this.onChangePin(this);
            this._numericPad = msFactory.CreateEveNumericPad("_numPad");
            this._numericPad.SetText(PlayerPrefs.GetInt("idleTimeValue", 1));
            this._numericPad.item.layer = this.popUpEdit.item.layer;
            this._numericPad.onCloseNumericPad = (senders) =>
            {
              UnityEngine.Object.Destroy(senders.item.gameObject);
              this._numericPad = null;
            };
            this._numericPad.onSaveNumericPad = (senders) =>
            {
              bool wasValid = false;
              double enteredValue = senders.GetValue(out wasValid);
              if (wasValid)
                PlayerPrefs.SetInt("idleTimeValue", (int) enteredValue);
              UnityEngine.Object.Destroy(senders.item.gameObject);
              this._numericPad = null;
            };
            this._numericPad.Update();
            this.update_presentation();
          };
          break;
        // The flag defaults to off. Clicking the icon opens a pin pop-up the same size as the
        // settings pop-up and 0.08 in front of it, holding a pin matrix as wide as the app. Saving
        // stores the entered pin string, flags the change and destroys the pop-up.
        case EEditLoginRow.Pin:
          customRow.text.text = msUtility.Translate("Pin");
          customRow.isTextEditable = false;
          customRow.isPassword = false;
          IconModel pinIconModel = new IconModel();
          pinIconModel.Init(GuiSystem.skin.evePinTexture, Vector3.one, Vector3.one, (Color32) GuiSystem.skin.eveDefaultIconColor, null, Vector3.zero, Vector3.zero, new Color32((byte) 0, (byte) 0, (byte) 0, (byte) 0), "", false, false, -1f, EEditMode.Normal);
          customRow.setComponentIcon(pinIconModel, 0.75f);
          customRow.flag = true;
          int pinActive = PlayerPrefs.GetInt("pinActive", -1);
          if (pinActive == -1 || pinActive == 0)
            customRow.setFlagValue(false);
          else if (pinActive == 1)
            customRow.setFlagValue(true);
          customRow.onFlagValueChange += (sender, value) =>
          {
            this._callOnEditSettingsCallback = true;
            if (value)
              PlayerPrefs.SetInt("pinActive", 1);
            else
              PlayerPrefs.SetInt("pinActive", 0);
          };
          customRow.onClickedComponent += (sender) =>
          {
            if (this.onChangePin != null)
              this.onChangePin(this);
            this.popUpPin = msFactory.CreatePopUp();
            this.popUpPin.item.size = this.popUpEdit.item.size;
            this.popUpPin.customSize = true;
            this.popUpPin.item.AlignToScreen(msScreen.AlignmentMode);
            this.popUpPin.item.transform.localPosition = new Vector3(this.popUpPin.item.transform.localPosition.x, this.popUpPin.item.transform.localPosition.y, this.popUpEdit.item.transform.localPosition.z - 0.08f);
            this.popUpPin.iconTexture = GuiSystem.skin.evePinTexture;
            this.popUpPin.iconColor = (Color32) GuiSystem.skin.eveDefaultIconColor;
            this.popUpPin.iconTextureSize = Vector2.one;
            this.popUpPin.iconTextureOffset = Vector2.one;
            this.popUpPin.title = msUtility.Translate("Set pin");
            this.popUpPin.item.layer = this.popUpEdit.item.layer;
            // Clearing the field on close keeps the layout and ClosePinPopUp from touching a
            // closed pop-up.
            this.popUpPin.onClosePopUp += (a) => this.popUpPin = null;
            syvelinIGui3dEvePinButtonMatrixProController pin = msFactory.CreatePin("_pin");
            pin.item.size = new Vector3(msScreen.AppWidth, this.popUpPin.item.size.y - msUtility.CalculateHeightRow(0.0f));
            this.popUpPin.list.AddItem(pin, null, false);
            pin.onSavePressed += (senders) =>
            {
              this._callOnEditSettingsCallback = true;
              PlayerPrefs.SetString("pin", senders.getPin());
              UnityEngine.Object.Destroy(this.popUpPin.item.gameObject);
              this.popUpPin = null;
            };
            this.update_presentation();
          };
          break;
        // The flag stores screenOverride with the usual off default. Clicking the icon opens a
        // selector; each pick applies the orientation at once, stores its enum name under
        // defaultOrientation, and flags a change.
        case EEditLoginRow.ScreenOrientation:
          customRow.text.text = msUtility.Translate("Force orientation");
          customRow.isTextEditable = false;
          customRow.isPassword = false;
          customRow.flag = true;
          IconModel orientationIconModel = new IconModel();
          orientationIconModel.Init(GuiSystem.skin.eveScreenOrientationTexture, Vector3.one, Vector3.one, (Color32) GuiSystem.skin.eveDefaultIconColor, null, Vector3.zero, Vector3.zero, new Color32((byte) 0, (byte) 0, (byte) 0, (byte) 0), "", false, false, -1f, EEditMode.Normal);
          customRow.setComponentIcon(orientationIconModel, 0.75f);
          int screenOverride = PlayerPrefs.GetInt("screenOverride", -1);
          if (screenOverride == -1 || screenOverride == 0)
            customRow.setFlagValue(false);
          else if (screenOverride == 1)
            customRow.setFlagValue(true);
          customRow.onFlagValueChange += (sender, value) =>
          {
            this._callOnEditSettingsCallback = true;
            if (value)
              PlayerPrefs.SetInt("screenOverride", 1);
            else
              PlayerPrefs.SetInt("screenOverride", 0);
          };
          customRow.onClickedComponent += (sender) =>
          {
            syvelinIGui3dEvePopUpProController popUp = msFactory.CreatePopUp();
            popUp.customSize = true;
            popUp.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
            popUp.item.AlignToScreen(msScreen.AlignmentMode);
            popUp.item.transform.localPosition = new Vector3(popUp.item.transform.localPosition.x, popUp.item.transform.localPosition.y, this.popUpEdit.item.transform.localPosition.z - 0.08f);
            popUp.iconTexture = GuiSystem.skin.eveScreenOrientationTexture;
            popUp.iconColor = (Color32) GuiSystem.skin.eveDefaultIconColor;
            popUp.iconTextureSize = Vector2.one;
            popUp.iconTextureOffset = Vector2.one;
            popUp.title = msUtility.Translate("Force orientation");
            popUp.item.layer = this.popUpEdit.item.layer;
            syvelinIGui3dEveScreenOrientationSelectorProController orientationSelectorPro = msFactory.CreateScreenOrientationSelector();
            orientationSelectorPro.item.size = new Vector3(popUp.item.size.x, popUp.item.size.y - msUtility.CalculateHeightRow(0.0f));
            orientationSelectorPro.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.001f);
            orientationSelectorPro.onChangeRotation += (senders, eOrientation) =>
            {
              this._callOnEditSettingsCallback = true;
              msScreen.SetOrientation(eOrientation);
              PlayerPrefs.SetString("defaultOrientation", eOrientation.ToString());
            };
            // Refits the orientation pop-up to the camera view on screen changes and keeps it 0.08
            // in front of the edit pop-up.
            popUp.item.onScreenChangedCallback += (a, b) =>
            {
              popUp.item.size = new Vector3(GuiSystem.mainCamera.worldViewDelta.x, GuiSystem.mainCamera.worldViewDelta.y);
              popUp.item.AlignToScreen(msScreen.AlignmentMode);
              popUp.item.transform.localPosition = new Vector3(popUp.item.transform.localPosition.x, popUp.item.transform.localPosition.y, this.popUpEdit.item.transform.localPosition.z - 0.08f);
            };
            popUp.list.AddItem(orientationSelectorPro, null, false);
          };
          break;
        // Asks for confirmation; the button handlers are attached only when the returned
        // dictionary has both the Ok and Cancel buttons. Ok closes the box and quits the
        // application, and Cancel only closes the box.
        case EEditLoginRow.ForceExit:
          customRow.text.text = msUtility.Translate("Quit");
          customRow.isTextEditable = false;
          customRow.isPassword = false;
          customRow.setComponentIcon(IconModel.QuitIcon, 0.75f);
          customRow.flag = false;
          customRow.onClickedComponent += (sender) =>
          {
            Dictionary<msUtility.EMessaggeBoxButtonType, syvelinIGui3dButtonProController> dictionary = msUtility.showGfxMessage("Sure ?", msUtility.EMessaggeBoxLogType.Alert, new string[2]
            {
              "Yes",
              "No"
            }, TextAlignment.Center, true);
            if (dictionary == null || !dictionary.ContainsKey(msUtility.EMessaggeBoxButtonType.Ok) || !dictionary.ContainsKey(msUtility.EMessaggeBoxButtonType.Cancel))
              return;
            dictionary[msUtility.EMessaggeBoxButtonType.Ok].onClickedCallback += (a) =>
            {
              msUtility.CloseMessageBox();
              Application.Quit();
            };
            dictionary[msUtility.EMessaggeBoxButtonType.Cancel].onClickedCallback += (a) =>
            {
              msUtility.CloseMessageBox();
            };
          };
          break;
        // After confirmation, the stored visual style is read case-insensitively (default Normal)
        // and switched between Normal and Dashboard; any other stored value is left as it is. The
        // application then quits in every case.
        case EEditLoginRow.MultiEVE:
          customRow.text.text = msUtility.Translate("Normal View");
          customRow.isTextEditable = false;
          customRow.isPassword = false;
          customRow.setComponentIcon(IconModel.RepeatIcon, 0.75f);
          customRow.flag = false;
          customRow.onClickedComponent += (sender) =>
          {
            Dictionary<msUtility.EMessaggeBoxButtonType, syvelinIGui3dButtonProController> dictionary = msUtility.showGfxMessage("Sure ?", msUtility.EMessaggeBoxLogType.Alert, new string[2]
            {
              "Yes",
              "No"
            }, TextAlignment.Center, true);
            if (dictionary == null || !dictionary.ContainsKey(msUtility.EMessaggeBoxButtonType.Ok) || !dictionary.ContainsKey(msUtility.EMessaggeBoxButtonType.Cancel))
              return;
            dictionary[msUtility.EMessaggeBoxButtonType.Ok].onClickedCallback += (a) =>
            {
              string id = "AppVisualStyle";
              AppVisualStyle appVisualStyle = AppVisualStyle.Normal;
              switch (PlayerPrefs.GetString(id, appVisualStyle.ToString()).ToLower())
              {
                case "normal":
                  PlayerPrefs.SetString("AppVisualStyle", "Dashboard");
                  break;
                case "dashboard":
                  PlayerPrefs.SetString("AppVisualStyle", "Normal");
                  break;
              }
              msUtility.CloseMessageBox();
              Application.Quit();
            };
            dictionary[msUtility.EMessaggeBoxButtonType.Cancel].onClickedCallback += (a) =>
            {
              msUtility.CloseMessageBox();
            };
          };
          break;
      }
      // The container is reordered and updated after each row is added, so the layout is
      // recomputed once per row.
      customRow.text.Update();
      customRow.Update();
      this.editLogin.AddEditRow(customRow);
      this.editLogin.list.Reorder(false);
      this.editLogin.list.Update();
      this.editLogin.Update();
    }
    // The pop-up is laid out and shown, then update_presentation places it at its depth in front
    // of the bar.
    this.popUpEdit.list.AddItem(this.editLogin, null, false);
    this.popUpEdit.list.Reorder(false);
    this.popUpEdit.list.Update();
    this.popUpEdit.Update();
    GuiSystem.ShowLayerPopUp(this.popUpEdit);
    this.update_presentation();
  }

  /// <summary>
  /// Creates a login row, appends it to _list and wires its events. It does not write to the store,
  /// so a row added only through this call is lost at the next LoadAccountList.
  /// </summary>
  public syvelinIGui3dEveLoginRowProController addLogin(string name, string ip, string username, string password, Texture2D image, Color32 nameColor, Color32 imageColor, bool isFavourite, bool isNotificationEnabled, bool isEditable)
  {
    syvelinIGui3dEveLoginRowProController loginItem = msFactory.CreateLoginItem(name);
    loginItem.rowStyle = GuiSystem.skin.loginStyle;
    loginItem.setData(name, ip, username, password, image, nameColor, imageColor, isFavourite, isNotificationEnabled, isEditable, true);
    this._list.AddItem(loginItem, null, false);
    this._list.Update();
    // When a row plays its show animation, every other row is hidden, so only one row stays open
    // at a time.
    loginItem.onShowAnimation += (sender) =>
    {
      foreach (syvelinIGui3dEveLoginRowProController child in this._list.children)
      {
        if (loginItem.ID != child.ID)
          child.Hide();
      }
    };
    // Favorite toggles go straight to the store by the row's ID, without rebuilding the list.
    loginItem.onFavoriteClick += (sender, value) => this.accounts.SetFavoriteStorage(sender.ID, value);
    // Opens the same pop-up as the bar button, but in edit mode with the row's data, so
    // DeleteLogin is included and back replaces the stored record.
    loginItem.onEditClicked += (sender) => this.createEditLogin("Edit ", sender.data, true);
    loginItem.onLogin += (sender) =>
    {
      if (this.onConnectLoginCallback == null)
        return;
      this.onConnectLoginCallback(this, sender.data);
    };
    return loginItem;
  }

  /// <summary>
  /// Clears all rows, reloads the store and adds one row per account in the store's order, then
  /// runs the layout. Image bytes become a texture only when present and non-empty. Any
  /// notification or editable value other than exactly "false", including null or "False", counts
  /// as true.
  /// </summary>
  private void LoadAccountList(bool firstLoad)
  {
    this._list.RemoveAllItems(true);
    this.accounts.LoadStorage();
    foreach (syvelinIAccount syvelinIaccount in this.accounts.allAccounts)
    {
      if (syvelinIaccount.image != null && syvelinIaccount.image.Length != 0)
        this.addLogin(syvelinIaccount.name, syvelinIaccount.host, syvelinIaccount.user, syvelinIaccount.password, syvelinResourcesBuilder.BuildTexture2D(syvelinIaccount.image), syvelinMathUtility.ColorFromHex(syvelinIaccount.colorName), syvelinMathUtility.ColorFromHex(syvelinIaccount.color), syvelinIaccount.isFavorite, syvelinIaccount.notification != "false", syvelinIaccount.isEditable != "false");
      else
        this.addLogin(syvelinIaccount.name, syvelinIaccount.host, syvelinIaccount.user, syvelinIaccount.password, null, syvelinMathUtility.ColorFromHex(syvelinIaccount.colorName), syvelinMathUtility.ColorFromHex(syvelinIaccount.color), syvelinIaccount.isFavorite, syvelinIaccount.notification != "false", syvelinIaccount.isEditable != "false");
    }
    this.update_presentation();
  }

  /// <summary>
  /// Styles the debug overlay only when one exists. Without effects it is black at 0.2
  /// transparency. With effects, when GetBluredTextureSetting succeeds, the overlay, its two texts
  /// and the shared cursor move to the returned layer and the overlay maps the blurred render
  /// texture. A white tint then leaves that texture uncolored.
  /// </summary>
  private void setBlur()
  {
    if (this._debugButton == null)
      return;
    if (!msUtility.useFX)
    {
      this._debugButton.item.mesh.color = Color.black;
      this._debugButton.item.transparency = 0.2f;
      this._debugButton.text.Update();
    }
    else
    {
      int layer;
      RenderTexture bluredTexture;
      Vector2 textureOffset;
      Vector2 textureSize;
      if (GuiSystem.GetBluredTextureSetting(this._debugButton, out layer, out bluredTexture, out textureOffset, out textureSize))
      {
        this._debugButton.item.layer = layer;
        this._debugIpValue.item.layer = layer;
        this._debugCustomFilePath.item.layer = layer;
        GuiSystem.sharedCursor.item.layer = layer;
        this._debugButton.item.mesh.textureRender = bluredTexture;
        this._debugButton.item.mesh.textureOffset = textureOffset;
        this._debugButton.item.mesh.textureSize = textureSize;
      }
      this._debugButton.item.mesh.color = Color.white;
      this._debugButton.text.color = GuiSystem.skin.textColor;
      this._debugButton.text.Update();
    }
  }

  /// <summary>
  /// Destroys the numeric pad and the pin pop-up if either is open and clears their fields; it does
  /// nothing when neither exists.
  /// </summary>
  public void ClosePinPopUp()
  {
    if (this._numericPad != null)
    {
      UnityEngine.Object.Destroy(this._numericPad.item.gameObject);
      this._numericPad = null;
    }
    if (this.popUpPin == null)
      return;
    UnityEngine.Object.Destroy(this.popUpPin.item.gameObject);
    this.popUpPin = null;
  }
}
