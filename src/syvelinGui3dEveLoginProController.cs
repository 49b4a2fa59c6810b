/*
 * Builds and runs a 3D GUI login screen: a top bar with edit, logo and setting buttons over a
 * vertical list of saved account rows read from syvelinAccounts storage. onAwake must run first;
 * it creates the root, bar, buttons and list, subscribes to the root's screen, layer, size and
 * transparency callbacks, and fills the list through LoadAccountList, which adds rows with
 * addLogin and ends with the layout pass update_presentation. The edit button and each row's edit
 * action open createEditLogin, whose row closures write into a shared LoginDataModel that the
 * pop-up's back action then saves. The setting button opens createSettingLogin, whose rows read
 * and write PlayerPrefs keys and raise onEditSetting on exit once a change is flagged. A long
 * press on the logo opens a debug overlay, and a backup-restore handler downloads listed files one
 * after another through onFileDownloaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

using syvelin;
using syvelin.Unity;
using syvelin.Unity.Gui;

using CI.HttpClient;

using syvelinGui3dSystemPro = syvelin.Unity.Gui.System;

/// <summary>
/// A plain class that derives from no Unity type, so it runs only when its owner calls the public
/// entry points: onAwake once to build everything, Update for layout, and onDestroy for teardown.
/// Every private field that holds a widget stays null until onAwake runs.
/// </summary>
public class syvelinGui3dEveLoginProController :
    syvelinIGui3dEveLoginProController
{
    #region ##### Properties #####

    /// <summary>
    /// Shown as it is in the settings pop-up's Version row. createSettingLogin copies the value
    /// into that row once, when the row is built, so it must be set before the settings pop-up
    /// opens for the right text to appear.
    /// </summary>
    string _appVersion = "";
    public string appVersion
    { 
        get { return _appVersion; }
        set { _appVersion = value; }
    }

    /// <summary>
    /// Invisible root button. The bar, list and debug overlay are parented directly under its item,
    /// and the bar's buttons under the bar. Its screen, size, layer and transparency callbacks
    /// drive the layout pass and the propagation methods below.
    /// </summary>
    syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController();

	/// <summary>
	/// Top strip that carries the edit, logo and setting buttons. Its height, one
	/// CalculateHeightRow(0) unit, is taken off the root height to size the list beneath it.
	/// </summary>
	syvelinIGui3dButtonProController _bar = null;

    syvelinIGui3dButtonProController _editButton = null;
    syvelinIGui3dImageProController   _logoButton = null;
    syvelinIGui3dButtonProController _settingButton = null;
	/// <summary>
	/// Vertical list of account rows. LoadAccountList clears and refills it, and
	/// update_presentation sizes and positions each child on every layout pass.
	/// </summary>
	syvelinIGui3dListProController _list = null;

    /// <summary>
    /// Raised with the row's LoginDataModel when a row fires onLogin. If no handler is set, a login
    /// click does nothing here.
    /// </summary>
    private syvelinIGui3dEveLoginProConnectionEvent _onConnectLoginCallback;
    public syvelinIGui3dEveLoginProConnectionEvent onConnectLoginCallback
    {
        get { return _onConnectLoginCallback; }
        set { _onConnectLoginCallback = value; }
    }

    /// <summary>
    /// Hold the most recently built edit or settings pop-up and its inner row container. Each new
    /// pop-up overwrites both references, and onLayerChanged and onTransparencyChanged forward only
    /// to whatever they hold at that moment.
    /// </summary>
    syvelinIGui3dEveEditLoginProController editLogin = null;
    syvelinIGui3dEvePopUpProController popUpEdit = null;

    // Debug
    syvelinIGui3dButtonProController _debugButton = null;
    /// <summary>
    /// Text fields of the debug overlay, created by CreateDebugWindow as children of _debugButton.
    /// They are null until the logo is first long-pressed, which is why the propagation methods and
    /// update_presentation check for null before using them.
    /// </summary>
    syvelinIGui3dTextProController _debugIpValue = null;
    syvelinIGui3dTextProController _debugCustomFilePath = null;
    syvelinIGui3dTextProController _debugNotificationID = null;
    /// <summary>
    /// Numeric pad for the idle-time value. The IdleTime settings row creates it, and its save and
    /// close handlers and ClosePinPopUp destroy it and set it back to null.
    /// </summary>
    syvelinIGui3dEveNumericPadProController _numericPad = null;

    // Pin
    syvelinIGui3dEvePopUpProController popUpPin = null;

    /// <summary>
    /// Raised at the end of the edit pop-up's back action, after the account has been written to
    /// storage and the list has been rebuilt.
    /// </summary>
    syvelinIGui3dEveLoginProEvent _onSaveAccount;
    public syvelinIGui3dEveLoginProEvent onSaveAccount 
    {
        get { return _onSaveAccount; }
        set { _onSaveAccount = value; }
    }

    /// <summary>
    /// Set true by most settings and edit-row handlers when a value changes. The settings back
    /// action raises onEditSetting only while it is true. No code in this class sets it back to
    /// false, so once it is set it stays true for later settings sessions too.
    /// </summary>
    bool _callOnEditSettingsCallback = false;
    syvelinIGui3dEveLoginProEvent _onEditSetting;
    public syvelinIGui3dEveLoginProEvent onEditSetting 
    {
        get { return _onEditSetting; }
        set { _onEditSetting = value; }
    }

    /// <summary>
    /// Raised by the Delete row after the account has been removed from storage, the edit pop-up
    /// destroyed and the list reloaded.
    /// </summary>
    syvelinIGui3dEveLoginProEvent _onRemoveLogin;
    public syvelinIGui3dEveLoginProEvent onRemoveLogin 
    {
        get { return _onRemoveLogin; }
        set { _onRemoveLogin = value; }
    }

    /// <summary>
    /// Raised from both the Pin row and the IdleTime row, before the pin pop-up or the numeric pad
    /// is created.
    /// </summary>
    syvelinIGui3dEveLoginProEvent _onChangePin;
    public syvelinIGui3dEveLoginProEvent onChangePin 
    {
        get { return _onChangePin; }
        set { _onChangePin = value; }
    }

    /// <summary>
    /// Optional overrides for the settings rows. When one of its fields is non-empty, the matching
    /// row starts from that value instead of the PlayerPrefs value. Only the starting display comes
    /// from it; every change made in a row is still written to PlayerPrefs.
    /// </summary>
    customAppSettings _customAppSettings = null;
    public customAppSettings customAppSettings { 
        get { return _customAppSettings; } 
        set { _customAppSettings = value; }
    }

    /// <summary>
    /// Gives the host the root item so it can size, place and layer the whole screen. Size changes
    /// made through it come back here through onSizeChanged.
    /// </summary>
    public syvelinIGui3dItem item
    {
        get { return _baseItem.item; }
    }

    public syvelinIGui3dMeshText text
    {
        get { return _baseItem.text; }
    }

    /// <summary>
    /// Set once at the end of onAwake from the local z used to place the root, which is 0.
    /// </summary>
    float _zHeight;
    public float zHeight { get { return _zHeight; } }

    /// <summary>
    /// Runs the full layout pass on every call. Screen and size changes trigger the same pass
    /// through their callbacks.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    #endregion

    #region ##### Constructors #####
	
    /// <summary>
    /// Alternation flag for row backgrounds. Each pop-up builder resets it to true so its first row
    /// gets colour A, then flips it after every row.
    /// </summary>
    bool bkgColorA = true;
    /// <summary>
    /// Account storage wrapper created in onAwake. Methods here call LoadStorage before they read
    /// or change it, so each edit works on freshly loaded data.
    /// </summary>
    syvelinAccounts accounts;
    /// <summary>
    /// Height of each account row. It starts at 0.4 and is replaced only for the GalteNex skin, by
    /// 1.3 row units in update_presentation. The Photo row also uses it as the height of the
    /// camera's visible area, so snapshots match the row shape.
    /// </summary>
    float loginItemSizeY = 0.4f;
	
    /// <summary>
    /// HTTP client returned by a backup upload. The settings pop-up's close handler aborts it and
    /// drops the reference.
    /// </summary>
    CI.HttpClient.HttpClient uploadFileClient = null;
    /// <summary>
    /// When the settings pop-up closes, its state callback is detached and the reference dropped.
    /// </summary>
    UploadFileUtils uploadFile = null;

    /// <summary>
    /// All setup happens in onAwake. Until then every widget field is null, and Update or any
    /// layout call would dereference them.
    /// </summary>
    public syvelinGui3dEveLoginProController()
    {

    }

    #endregion

    #region ##### Public methods #####

    /// <summary>
    /// msQRCode component added to the QR pop-up's game object while that pop-up is open. The
    /// pop-up's close handler sets it back to null.
    /// </summary>
    msQRCode _QRCodeManager = null;

    /// <summary>
    /// Raised at the start of createEditLogin with the model being edited, and at the start of
    /// createSettingLogin with null, so a handler can tell the two apart.
    /// </summary>
    syvelinIGui3dEveLoginProConnectionEvent _onEnterInEditMode;
    public syvelinIGui3dEveLoginProConnectionEvent onEnterInEditMode
    {
        get { return _onEnterInEditMode; }
        set { _onEnterInEditMode = value; }
    }

    private MonoBehaviour _behaviour = null;
	/// <summary>
	/// Builds the widget tree in a fixed order: root, bar, then the edit button, logo, list and
	/// setting button, and last the accounts. The order matters because LoadAccountList ends with
	/// update_presentation, which reads the bar, both buttons, the logo and the list. All of them
	/// must already exist when it runs.
	/// </summary>
	public void onAwake(MonoBehaviour behaviour)
	{
        _behaviour = behaviour;

        // The storage wrapper must exist before LoadAccountList runs at the end of this method,
        // and before any edit pop-up opens.
        accounts = new syvelinAccounts();
		Vector3 localPosition = new Vector3(0,0,0);
		
		_baseItem.onAwake(behaviour);
        // These subscriptions let the layout follow the host. Screen and size changes trigger a
        // new layout pass, while layer and transparency changes are copied down to every child
        // widget.
        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;
        _baseItem.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {};

        _baseItem.item.transform.localPosition = localPosition;
        // Places the text 0.001 further along negative z than its own mesh. The whole tree uses
        // small negative z steps like this one to stack each child over its parent.
        _baseItem.text.transform.localPosition = new Vector3(_baseItem.text.transform.localPosition.x, _baseItem.text.transform.localPosition.y, _baseItem.text.transform.localPosition.z - 0.001f);
        _baseItem.text.text = "";
        _baseItem.item.mesh.texture = null;
		
        // transparent image.
        _baseItem.item.mesh.color = new Color(0,0,0,0);
		// Pushes the texture, colour and text changes made above into the root's mesh and text.
		_baseItem.item.mesh.Update();
		_baseItem.text.Update();

        //Bar
        _bar = syvelinGui3dSystemPro.CreateButton();
        _bar.item.transform.parent = _baseItem.item.transform;
		_bar.item.mesh.texture = null;

        // The bar is black for every skin except the two GalteNex variants, which use the skin's
        // scene background colour instead.
        if (syvelinGui3dSystemPro.skin.eSkin != syvelinEGui3dSkinPro.GalteNex && 
            syvelinGui3dSystemPro.skin.eSkin != syvelinEGui3dSkinPro.GalteNex_Norvora)
        {
            _bar.item.mesh.color = Color.black;
        }
        else
        {
            _bar.item.mesh.color = syvelinGui3dSystemPro.skin.backgroundSceneColor;
        }

        _bar.item.name = "_bar";
		_bar.text.text = "";
		_bar.text.Update();
        // The bar takes no input itself. The edit, logo and setting buttons placed on it are the
        // parts that respond to clicks.
        _bar.item.isInteractive = false;
        _bar.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState){};
	    _bar.item.transparency = syvelinGui3dSystemPro.skin.eveLoginBarTransparency;

        //Edit button
        _editButton = syvelinGui3dSystemPro.CreateButton();
        _editButton.item.transform.parent = _bar.item.transform;
        _editButton.item.mesh.texture = syvelinGui3dSystemPro.skin.eveProfileTexture;
		_editButton.item.mesh.color = syvelinGui3dSystemPro.skin.eveDefaultIconColor;

        // The Small row style shrinks the icon to 75%. The first layout pass replaces this scale
        // with CalculateScale(size, 0.5f), so this value only lasts until then.
        if(syvelinGui3dSystemPro.skin.loginStyle == ELoginRowStyle.Small)
        {
            _editButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
        }
        else
        {
            _editButton.item.mesh.scale = new Vector3(1, 1);
        }
		

		_editButton.item.mesh.Update();
		_editButton.item.name = "_editButton";
		_editButton.text.text = "";
        _editButton.text.Update();
        _editButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState){};
        // Opens createEditLogin in add mode with a fresh model named "New account". Host, password
        // and username are empty, there is no image, and the account is not a favourite.
        // Notifications and editing are enabled and auto-resolve is off. The belveRia skin gets a
        // clear image colour instead of the account default colour.
        _editButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
        LoginDataModel loginNew;
            //create edit login popup
            if (syvelinGui3dSystemPro.skin.eSkin != syvelinEGui3dSkinPro.belveRia)
            {
                loginNew = new LoginDataModel("New account", "", "", "", syvelinMathUtility.ColorFromHex(syvelinAccount.COLOR), syvelinMathUtility.ColorFromHex(syvelinAccount.COLORNAME), null, false, true, true, false);
                createEditLogin(msUtility.Translate("New account"), loginNew, false);
            }
            else
            {
                loginNew = new LoginDataModel("New account", "", "", "", Color.clear, syvelinMathUtility.ColorFromHex(syvelinAccount.COLORNAME), null, false, true, true, false);
                createEditLogin(msUtility.Translate("New account"), loginNew, false);
            }
    };

        //Logo button
        _logoButton = syvelinGui3dSystemPro.CreateImage();
        // The logo's background mesh is clear, so only the logo image shows.
        _logoButton.item.mesh.color = Color.clear;


        _logoButton.item.transform.parent = _bar.item.transform;
        _logoButton.image = syvelinGui3dSystemPro.skin.logoTexture;
        _logoButton.imageColor = Color.white;
        _logoButton.item.name = "_logoButton";
        _logoButton.text.text = "";
        _logoButton.text.Update();
        _logoButton.letterBox = true;
        // Turns on long-press handling, which the debug-window hook below relies on.
        _logoButton.item.selectionCallbacks.enableLongDown = true;
        // Press feedback: on down the logo is tinted with the skin's selection colour, except on
        // the two GalteNex skins. On up it always goes back to white.
        _logoButton.item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            if (syvelinGui3dSystemPro.skin.eSkin != syvelinEGui3dSkinPro.GalteNex &&
               syvelinGui3dSystemPro.skin.eSkin != syvelinEGui3dSkinPro.GalteNex_Norvora)
            {
                _logoButton.imageColor = syvelinGui3dSystemPro.skin.eveSelectionColor;
            }   
        };
       
        _logoButton.item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            _logoButton.imageColor = Color.white;
        };

        // enable debug button here.
        _logoButton.item.selectionCallbacks.onLongDownCallback += delegate(syvelinSelectionManager.SelectionData oData) {
            // Every long press calls CreateDebugWindow, which builds a new overlay and overwrites
            // the debug fields with the new widgets.
            CreateDebugWindow();
        };

        _logoButton.Update();


        //login list
        _list = syvelinGui3dSystemPro.CreateList();
		_list.item.mesh.isEmpty = false;

        // Large row styles get a translucent black backdrop with alpha 100 of 255. The Small style
        // leaves the list clear so the separate rows show against the scene.
        if (syvelinGui3dSystemPro.skin.loginStyle != ELoginRowStyle.Small)
        {
            _list.item.mesh.color = new Color32(0,0,0,100);
        }
        else
        {
            _list.item.mesh.color = Color.clear;
        }
        _list.horizontal = false;
		_list.item.AlignToScreen(msScreen.AlignmentMode);
		_list.scrollBar.item.isActive = true;
		_list.outline = false;
		_list.item.name = "_list";
		_list.item.transform.parent = _baseItem.item.transform;
		// Starts just in front of the root. The first layout pass moves it down by one bar height.
		_list.item.transform.localPosition = new Vector3(localPosition.x, localPosition.y, localPosition.z - 0.001f);
		_list.item.mesh.Update();
        _list.centerItems = true;

        _list.scrollBar.item.isActive = false;
		
        //Setting button
        _settingButton = syvelinGui3dSystemPro.CreateButton();
        _settingButton.item.transform.parent = _bar.item.transform;
        _settingButton.item.mesh.texture = syvelinGui3dSystemPro.skin.icons.texture;
        // An icon atlas entry. x and y give the cell size and z and w its offset in the shared
        // icons texture. The settings pop-up reads the same "setting" cell for its header icon.
        Vector4 settingSize = syvelinGui3dSystemPro.skin.icons.Get("setting");
        _settingButton.item.mesh.textureSize = new Vector2(settingSize.x, settingSize.y);
        _settingButton.item.mesh.textureOffset = new Vector2(settingSize.z, settingSize.w);
        _settingButton.item.mesh.color = syvelinGui3dSystemPro.skin.eveDefaultIconColor;

        if (syvelinGui3dSystemPro.skin.loginStyle == ELoginRowStyle.Small)
        {
            _settingButton.item.mesh.scale = new Vector3(0.75f, 0.75f);
        }
        else
        {
            _settingButton.item.mesh.scale = new Vector3(1, 1);
        }

		_settingButton.item.mesh.Update();
		_settingButton.item.name = "_settingButton";
		_settingButton.text.text = "";
        _settingButton.text.Update();
        _settingButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState){};
        _settingButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            createSettingLogin();
        };

        // First load of the saved accounts. It also runs the first layout pass, because
        // LoadAccountList ends with update_presentation.
        LoadAccountList(true);

		// The root was placed at this local position above, so the stored height is 0.
		_zHeight = localPosition.z;
	}
	
    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    /// <summary>
    /// Any screen size change triggers a full layout pass.
    /// </summary>
    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the root's new layer to the optional widgets (the debug fields, edit pop-up, row
    /// container and numeric pad) only when they exist, then to the six fixed widgets.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        if (_debugIpValue != null) { _debugIpValue.item.layer = oObj.layer; }
        if (_debugCustomFilePath != null) { _debugCustomFilePath.item.layer = oObj.layer; }
        if (_debugNotificationID != null) { _debugNotificationID.item.layer = oObj.layer; }
        if (_debugButton != null) { _debugButton.item.layer = oObj.layer; }

        if (popUpEdit != null) { popUpEdit.item.layer = oObj.layer; }
        if (editLogin != null) { editLogin.item.layer = oObj.layer; }
        if (_numericPad != null) { _numericPad.item.layer = oObj.layer ; }

		// The chained assignment is evaluated from right to left, so all six fixed widgets end up
		// with oObj.layer.
		_settingButton.item.layer = _logoButton.item.layer = _editButton.item.layer = _list.item.layer = _bar.item.layer = _baseItem.item.layer = oObj.layer;
    }

    /// <summary>
    /// Any size change on the root triggers a full layout pass, which sizes the bar and list from
    /// the new root size.
    /// </summary>
    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// Copies the root's transparency to the optional debug fields, pop-up, row container and
    /// numeric pad when they exist, then to the six fixed widgets through one chained assignment.
    /// </summary>
    private void onTransparencyChanged(float transparency)
    {
        if (_debugIpValue != null) { _debugIpValue.item.transparency = transparency; }
        if (_debugCustomFilePath != null) { _debugCustomFilePath.item.transparency = transparency; }
        if (_debugNotificationID != null) { _debugNotificationID.item.transparency = transparency; }

        if (popUpEdit != null) { popUpEdit.item.transparency = transparency; }
        if (editLogin != null) { editLogin.item.transparency = transparency; }
        if (_numericPad != null) { _numericPad.item.transparency = transparency; }

        _settingButton.item.transparency = _logoButton.item.transparency = _editButton.item.transparency = _list.item.transparency = _bar.item.transparency = _baseItem.item.transparency = transparency;
    }

    /// <summary>
    /// Full layout pass. It runs from Update, from screen and size changes, after each list reload,
    /// and when the debug overlay or a pad is created. Positions are local to the root, with
    /// downward offsets as negative y. Example: a 6 by 10 root with a row unit of 1 gives a 6 by 1
    /// bar at y 0, a 1 by 1 edit button at x 5, a 2 by 1 logo at x 2, a 1 by 1 setting button at x
    /// 0, and a 6 by 9 list at y -1.
    /// </summary>
    private void update_presentation()
	{
        // Resets the alternation flag. The pop-up builders also reset it before they create their
        // rows.
        bkgColorA = true;
		
		//bar
		_bar.item.size = new Vector3(_baseItem.item.size.x, msUtility.CalculateHeightRow(0));
        // The bar is 0.05 further along negative z than the root, while the list is only 0.001
        // further. This keeps the bar and its buttons on a separate z from the list and its rows.
        _bar.item.transform.localPosition = new Vector3(0 , 0, _baseItem.item.transform.localPosition.z - 0.05f);
		
		//edit button
		_editButton.item.size = new Vector3(_bar.item.size.y, _bar.item.size.y);
		_editButton.item.transform.localPosition = new Vector3(_bar.item.size.x - _editButton.item.size.x, _bar.item.transform.localPosition.y, -0.001f);
		// Scales the icon to half of its square button through CalculateScale(size, 0.5f).
		_editButton.item.mesh.scale = msUtility.CalculateScale(_editButton.item.size, 0.5f);
		_editButton.item.mesh.Update();
		
        //logo
        _logoButton.item.size = new Vector3(_bar.item.size.x / 3, _bar.item.size.y);
        // The logo is centred across the root at (root width − logo width) / 2. Its y offset is
        // (logo height − bar height) / 2, which is zero because both heights are equal.
        _logoButton.item.transform.localPosition = new Vector3(((_baseItem.item.size.x - _logoButton.item.size.x)/2),  _bar.item.transform.localPosition.y + (_logoButton.item.size.y - _bar.item.size.y)/2, -0.001f); //add border
			_logoButton.item.mesh.scale = msUtility.CalculateScale(_logoButton.item.size, 1f);
			_logoButton.item.mesh.Update();
		
		//list
        _list.item.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y - _bar.item.size.y);
		// The list starts one bar height below the top and fills the rest of the root's height.
		_list.item.transform.localPosition = new Vector3(0, 0 - _bar.item.size.y, _baseItem.item.transform.localPosition.z - 0.001f);

        // Only the GalteNex skin, not GalteNex_Norvora, replaces the default row height, with 1.3
        // row units. The new value stays in the field for later passes.
        if (syvelinGui3dSystemPro.skin.eSkin == syvelinEGui3dSkinPro.GalteNex &&
            syvelinGui3dSystemPro.skin.eSkin != syvelinEGui3dSkinPro.GalteNex_Norvora)
        {
            loginItemSizeY = msUtility.CalculateHeightRow(0) * 1.3f;
        }

        // Gap between Small-style rows, a fifth of a row unit. With a unit of 1 and a row height
        // of 1.3, row 0 sits at y 0, row 1 at -1.5 and row 2 at -3.0.
        float distanceBetweenLoginRow = msUtility.CalculateHeightRow(0) * 0.2f; 

		for (int i = 0; i < _list.children.Count; i++)
        {
            if (syvelinGui3dSystemPro.skin.loginStyle == ELoginRowStyle.Small)
            {
                // Small-style rows are the list width divided by 1.3 and centred. In a 6-wide list
                // each row is about 4.62 wide and starts at x of about 0.69.
                _list.children[i].item.size = new Vector3(_list.item.size.x / 1.3f, loginItemSizeY);
                // Each row's y is taken from the previous row's y, which was already set earlier
                // in this loop, so rows must be processed in index order. Each row keeps its own
                // z.
                _list.children[i].item.transform.localPosition = new Vector3((_list.item.size.x - _list.children[i].item.size.x) / 2, i == 0 ? 0 : (_list.children[i - 1].item.transform.localPosition.y - distanceBetweenLoginRow - _list.children[i].item.size.y), _list.children[i].item.transform.localPosition.z);
            }
            else
            {
			    // Other styles only set full-width size here. Reorder(false) below then stacks the
			    // rows.
			    _list.children[i].item.size = new Vector3 (_list.item.size.x, loginItemSizeY);
            }

			_list.children[i].Update();
		}
		
		_list.Update();

        // The Small style has already positioned its rows by hand in the loop, so it calls
        // ReorderFromContentSize instead of Reorder(false).
        if (syvelinGui3dSystemPro.skin.loginStyle != ELoginRowStyle.Small)
		    _list.Reorder(false);
        else
            _list.ReorderFromContentSize();
		
		//setting
		_settingButton.item.size = new Vector3(_bar.item.size.y, _bar.item.size.y);
		// The setting button sits at the bar's left edge, opposite the edit button at the right
		// edge.
		_settingButton.item.transform.localPosition = new Vector3(0, _bar.item.transform.localPosition.y, -0.001f);
        _settingButton.item.mesh.scale = msUtility.CalculateScale(_settingButton.item.size, 0.5f);
		_settingButton.item.mesh.Update();


        //Debug window
        if (_debugButton != null)
        {
            // The overlay covers the whole root, 0.1 further along negative z than the root, and
            // the three text fields are stacked inside it.
            _debugButton.item.size = _baseItem.item.size;
            _debugButton.item.transform.localPosition = new Vector3(0, 0, -0.1f);
            _debugButton.item.layer = _baseItem.item.layer;

            _debugIpValue.item.size = new Vector3(_debugButton.item.size.x, msUtility.CalculateHeightRow(0));
            // With a 10-high overlay and a row unit of 1, the IP field sits at y -4.5, which
            // centres it vertically. The path field goes at -5.5 and the notification line at
            // -6.5, each 0.002 beyond the bar's z.
            _debugIpValue.item.transform.localPosition = new Vector3((_debugButton.item.size.x - _debugIpValue.item.size.x) / 2, -(_debugButton.item.size.y - _debugIpValue.item.size.y) / 2, _bar.item.transform.localPosition.z - 0.001f * 2);
            _debugIpValue.item.layer = _debugIpValue.item.layer;

            _debugCustomFilePath.item.size = new Vector3(_debugButton.item.size.x, msUtility.CalculateHeightRow(0));
            _debugCustomFilePath.item.transform.localPosition = new Vector3(_debugIpValue.item.transform.localPosition.x, _debugIpValue.item.transform.localPosition.y - _debugCustomFilePath.item.size.y, _debugIpValue.item.transform.localPosition.z);
            _debugCustomFilePath.item.layer = _debugIpValue.item.layer;

            _debugNotificationID.item.size = new Vector3(_debugButton.item.size.x, msUtility.CalculateHeightRow(0));
            _debugNotificationID.item.transform.localPosition = new Vector3(_debugIpValue.item.transform.localPosition.x, _debugIpValue.item.transform.localPosition.y - _debugCustomFilePath.item.size.y - _debugNotificationID.item.size.y, _debugIpValue.item.transform.localPosition.z);
            _debugNotificationID.item.layer = _debugIpValue.item.layer;

            _debugButton.text.containerSize = _debugButton.item.size;
            // Offsets the overlay caption by one field height from the overlay's centre.
            _debugButton.text.offset = new Vector3(0, _debugIpValue.item.size.y);
            _debugButton.text.Update();
        }

        // update list
        _list.Update();

        if (_numericPad != null)
        {
            // The numeric pad covers the whole app screen and is set to z -2. That is far beyond
            // the small offsets used to stack the pop-ups, so it draws over them.
            _numericPad.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _numericPad.item.AlignToScreen(msScreen.AlignmentMode);
            _numericPad.item.transform.localPosition = new Vector3(_numericPad.item.transform.localPosition.x, _numericPad.item.transform.localPosition.y, -2);
        }

        if (_backupProgress != null)
        {
            // The backup progress strip is full width and 0.6 row units high. It is aligned to
            // bottom centre, lifted by the safe-area bottom size and set to z -99, beyond every
            // other widget here.
            _backupProgress.item.size = new Vector3(msScreen.AppWidth, msUtility.CalculateHeightRow(0) * 0.6f);
            _backupProgress.item.AlignToScreen(syvelinAlignUtility.EMode.BottomCenter);
            _backupProgress.item.transform.localPosition = new Vector3(_backupProgress.item.transform.localPosition.x, _backupProgress.item.transform.localPosition.y + msScreen.SafeBarBottomSize, -99);
        }
        
        // Blur is refreshed last, after the debug overlay has its final size and position.
        setBlur();
	}
	
	/// <summary>
	/// Builds the pop-up for adding or editing one account. Each row's closure writes directly into
	/// loginData, and nothing is stored until the back action runs. isEditMode false means a new
	/// account, which is saved only when host, password and username are all non-empty. true means
	/// the stored record matching the old values is replaced.
	/// </summary>
	private void createEditLogin(string title, LoginDataModel loginData, bool isEditMode)
	{
        // Reloads storage so the name checks done while typing in the Title row compare against
        // current accounts.
        accounts.LoadStorage();

        // The handler sees the model before any row has changed it.
        if (_onEnterInEditMode != null)
        {
            _onEnterInEditMode(this, loginData);
        }

        // Snapshot of the model before any row changes it. The row closures change loginData
        // itself, so these copies are the only record of the stored account's old values, used to
        // find and replace that record and to delete it by its old name.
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
        bool oldAutoResolveIP = loginData.autoResolveIP;

        bkgColorA = true;
		// Each call creates a new pop-up and overwrites editLogin and popUpEdit. The propagation
		// methods then follow only this latest pop-up.
		editLogin = msFactory.CreateEditLogin();
		
        popUpEdit = msFactory.CreatePopUp();
        // The pop-up spans the root's width and the full app height. It sits 0.032 further along
        // negative z than the bar, so it stacks over the bar and list.
        popUpEdit.item.size = new Vector3(_baseItem.item.size.x, msScreen.AppHeight);
        popUpEdit.item.AlignToScreen(msScreen.AlignmentMode);
        popUpEdit.item.transform.localPosition = new Vector3(popUpEdit.item.transform.localPosition.x, popUpEdit.item.transform.localPosition.y, _bar.item.transform.localPosition.z - 0.032f);
        popUpEdit.iconTexture = syvelinGui3dSystemPro.skin.icons.texture;

        // Reads the "edit" cell from the icon atlas: x and y are the size and z and w the offset.
        Vector4 editButtonRect = syvelinGui3dSystemPro.skin.icons.Get("edit");
        popUpEdit.iconTextureSize = new Vector2(editButtonRect.x, editButtonRect.y);
        popUpEdit.iconTextureOffset = new Vector2(editButtonRect.z, editButtonRect.w);

        // The Small style shrinks the header icon to 60%. Other styles set it back to full size.
        if (syvelinGui3dSystemPro.skin.loginStyle == ELoginRowStyle.Small)
        {
            popUpEdit.iconTextureScale = new Vector2(0.6f, 0.6f);
        } else
        {
            popUpEdit.iconTextureScale = new Vector2(1f, 1f);
        }

        popUpEdit.iconColor = syvelinGui3dSystemPro.skin.eveDefaultIconColor;
        popUpEdit.title = msUtility.Translate(title);
        // Runs when the user leaves the pop-up. In edit mode it rebuilds the old record from the
        // snapshot and has ChangeStorage replace it with the current model. In add mode it
        // de-duplicates the name and adds the account, or logs and saves nothing when host,
        // password or username is empty. In both cases the list is reloaded, the keyboard hidden
        // and onSaveAccount raised.
        popUpEdit.onClickBack += delegate(syvelinIGui3dEvePopUpProController sender)
        {
            // Reloads storage before changing it, so the change applies to the current stored data
            // and not to what was loaded when the pop-up opened.
            accounts.LoadStorage();

            if (isEditMode == true)
            {
                // Rebuilt with the same argument order as the model constructor: name, host,
                // password, username, image colour, text colour, image, then the four flags.
                LoginDataModel oldLoginData = new LoginDataModel(oldName, oldHost, oldPassword, oldUsername, oldImageColor, oldTextColor, oldImage, oldIsFavourite, oldIsNotificationEnabled, oldIsEditable, oldAutoResolveIP);
                accounts.ChangeStorage(oldLoginData.ConvertTo_syvelinAccount(), loginData.ConvertTo_syvelinAccount());
                LoadAccountList(false);
            }
            else
            {
                // All three connection fields must be non-empty. A new account missing any of them
                // is dropped, and only a console line records it.
                if (loginData.host != "" && loginData.password != "" && loginData.username != "")
                {
                    // Checked again at save time because the Title row checks the name only when
                    // its text changes. An untouched "New account" title is de-duplicated only
                    // here.
                    loginData.name = accounts.EnsureNoDuplicateName(loginData.name);
                    accounts.AddStorage(loginData.ConvertTo_syvelinAccount());
                } else
                {
                    syvelin.Console.WriteLine("Host or password or username are empty");
                }

                LoadAccountList(false);
            }

            syvelinGui3dSystemPro.HideKeyboard();

            if (_onSaveAccount != null)
            {
                _onSaveAccount(this);
            }
        };

        // The row set depends on the mode. Editing an editable account shows the connection fields
        // and Delete. A non-editable account hides auto search, IP, username and password. Adding
        // shows the connection fields plus QR code access instead of Delete.
        List<EEditLoginRow> foundRows;

        if (isEditMode)
        {
            if (loginData.isEditable == true)
            {
                foundRows = new List<EEditLoginRow>(new EEditLoginRow[] {
                    EEditLoginRow.Title, 
                    EEditLoginRow.AutoSearch,
                    EEditLoginRow.IpAddress, 
                    EEditLoginRow.Username, 
                    EEditLoginRow.Password, 
                    EEditLoginRow.EnableNotification,
                    EEditLoginRow.AutoResolveIP,
                    EEditLoginRow.ColorText,
                    EEditLoginRow.Photo,
                    EEditLoginRow.ColorImage,
                    EEditLoginRow.DeleteLogin,
                });
            } else
            {
                foundRows = new List<EEditLoginRow>(new EEditLoginRow[] {
                    EEditLoginRow.Title,
                    EEditLoginRow.EnableNotification,
                    EEditLoginRow.AutoResolveIP,
                    EEditLoginRow.ColorText,
                    EEditLoginRow.Photo,
                    EEditLoginRow.ColorImage,
                    EEditLoginRow.DeleteLogin,
                });
            }
        } else
        {
            foundRows = new List<EEditLoginRow>(new EEditLoginRow[] {
                    EEditLoginRow.Title, 
                    EEditLoginRow.AutoSearch,
                    EEditLoginRow.IpAddress, 
                    EEditLoginRow.Username, 
                    EEditLoginRow.Password, 
                    EEditLoginRow.EnableNotification,
                    EEditLoginRow.AutoResolveIP,
                    EEditLoginRow.ColorText,
                    EEditLoginRow.Photo,
                    EEditLoginRow.ColorImage,
                    EEditLoginRow.QRCodeAccess,
                });
        }

        // The notification toggle appears only on mobile platforms.
        if(!Application.isMobilePlatform)
        {
            foundRows.Remove(EEditLoginRow.EnableNotification);
        }

		// Creates one custom row per entry, in list order. The switch sets up each row type's
		// caption, controls and handlers before the row is added to editLogin.
		foreach (EEditLoginRow e in foundRows)
		{
			syvelinIGui3dEveCustomRowProController cnt = msFactory.CreateCustomRow(e.ToString());
			cnt.rowType = e;
			cnt.item.size = new Vector3(_baseItem.item.size.x, msUtility.CalculateHeightRow(0));

			// Rows alternate backgrounds: the first gets A, the second B, and so on.
			if (bkgColorA)
				cnt.item.mesh.color = syvelinGui3dSystemPro.skin.eveBackgroundColorA;
			else
				cnt.item.mesh.color = syvelinGui3dSystemPro.skin.eveBackgroundColorB;

			bkgColorA = !bkgColorA;
			
			switch (e)
			{
                // The drop-down starts with a "No server found" caption. Picking a server copies
                // its item name into the IP row and the model, and fills the password and username
                // rows with "password" and "admin" only when they are blank.
                case EEditLoginRow.AutoSearch:
                    cnt.text.text = msUtility.Translate("Auto search");
                    cnt.isDropDown = true;
                    cnt.isAutoSearchRow = true;

                    cnt.dropDown.text.text = msUtility.Translate("No server found");
                    cnt.dropDown.text.Update();

                    // Finds the fields by walking editLogin's rows and switching on rowType, so it
                    // does not depend on row order.
                    cnt.dropDown.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController sender)
                    {
                        foreach (syvelinIGui3dBaseController c in editLogin.list.children)
                        {
                            syvelinIGui3dEveCustomRowProController it = c as syvelinIGui3dEveCustomRowProController;
                            

                            switch(it.rowType)
                            {
                                case EEditLoginRow.Password:

                                    // Only blank fields are filled, so a value the user already
                                    // typed is kept.
                                    if (it.getText() == "")
                                    {
                                        it.setText("password", msUtility.Translate("Password"), TextAnchor.MiddleCenter);
                                        loginData.password = "password";
                                    }

                                break;

                                case EEditLoginRow.IpAddress:
                                    // The chosen item's name is used as the host and always
                                    // overwrites the IP row.
                                    string host = sender.GetItem(sender.selectedItem).name;

                                    it.setText(host, msUtility.Translate("Ip address"), TextAnchor.MiddleCenter);
                                    loginData.host = host;

                                break;

                                case EEditLoginRow.Username:
                                    if (it.getText() == "")
                                    {
                                        it.setText("admin", msUtility.Translate("Username"), TextAnchor.MiddleCenter);
                                        loginData.username = "admin";
                                    }

                                break;
                            }
                        }
                    };
                break;

                // The row shows a colour-change icon at 0.65 scale. Tapping it opens a full-screen
                // picker that starts at the model's current image colour.
                case EEditLoginRow.ColorImage:
                {
                    cnt.text.text = msUtility.Translate("Picture color");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;

                    IconModel icon = new IconModel();
                    icon.Init(
                        syvelinGui3dSystemPro.skin.eveColorChangeTexture, 
                        Vector3.one,
                        Vector3.zero,
                        syvelinGui3dSystemPro.skin.eveDefaultIconColor,
                        null,
                        Vector3.zero,
                        Vector3.zero,
                        new Color32(0,0,0, 0),
                        "", 
                        false,
                        false, 
                        -1, 
                        EEditMode.Normal
                    );

                    // The second argument is the icon's scale inside the row. This row and the
                    // title-colour row use 0.65, while the photo, QR and delete rows use 1.
                    cnt.setComponentIcon(icon, 0.65f);
                    cnt.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        syvelinIGui3dEvePopUpProController popUp = msFactory.CreatePopUp();
                        popUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        popUp.item.AlignToScreen(msScreen.AlignmentMode);
                        // Each nested pop-up sits 0.03 further along negative z than popUpEdit, so
                        // it stacks over the edit pop-up.
                        popUp.item.transform.localPosition = new Vector3(popUp.item.transform.localPosition.x, popUp.item.transform.localPosition.y, popUpEdit.item.transform.localPosition.z - 0.03f);
                        popUp.iconTexture = syvelinGui3dSystemPro.skin.eveColorChangeTexture;
                        popUp.iconColor = syvelinGui3dSystemPro.skin.eveDefaultIconColor;
                        popUp.iconTextureSize = Vector2.one;
                        popUp.iconTextureOffset = Vector2.one;

                        popUp.title = msUtility.Translate("Picture color");

                        syvelinIGui3dEveRGBProController cmr = msFactory.CreateColor("_colorPicker");
                        cmr.item.size = new Vector3(msScreen.AppWidth, popUp.item.size.y - msUtility.CalculateHeightRow(0));
                        cmr.SetColor(loginData.imageColor);

                        popUp.list.AddItem(cmr);

                        // Both the live-change and release callbacks write the model. The colour
                        // reaches storage only when the edit pop-up's back action runs.
                        cmr.onColorChangeCallback = delegate (syvelinIGui3dEveRGBProController senders, Color new_color)
                        {
                            loginData.imageColor = new_color;
                        };

                        cmr.onMouseUpCallback = delegate (syvelinIGui3dEveRGBProController senders, Color new_color)
                        {
                            loginData.imageColor = new_color;
                        };
                    };

                    break;
                }

                // Same flow as the image-colour row, but it starts from and writes
                // loginData.textColor.
                case EEditLoginRow.ColorText:
                {
                    cnt.text.text = msUtility.Translate("Title color");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;

                    IconModel icon = new IconModel();
                    icon.Init(
                        syvelinGui3dSystemPro.skin.eveColorChangeTexture, 
                        Vector3.one,
                        Vector3.zero,
                        syvelinGui3dSystemPro.skin.eveDefaultIconColor,
                        null,
                        Vector3.zero,
                        Vector3.zero,
                        new Color32(0,0,0, 0),
                        "", 
                        false,
                        false, 
                        -1, 
                        EEditMode.Normal
                    );

                    cnt.setComponentIcon(icon, 0.65f);
                    cnt.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        syvelinIGui3dEvePopUpProController popUp = msFactory.CreatePopUp();
                        popUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        popUp.item.AlignToScreen(msScreen.AlignmentMode);
                        popUp.item.transform.localPosition = new Vector3(popUp.item.transform.localPosition.x, popUp.item.transform.localPosition.y, popUpEdit.item.transform.localPosition.z - 0.03f);
                        popUp.iconTexture = syvelinGui3dSystemPro.skin.eveColorChangeTexture;
                        popUp.iconColor = syvelinGui3dSystemPro.skin.eveDefaultIconColor;
                        popUp.iconTextureSize = Vector2.one;
                        popUp.iconTextureOffset = Vector2.one;

                        popUp.title = msUtility.Translate("Title color");

                        syvelinIGui3dEveRGBProController cmr = msFactory.CreateColor("_colorPicker");
                        cmr.item.size = new Vector3(msScreen.AppWidth, popUp.item.size.y - msUtility.CalculateHeightRow(0));
                        cmr.SetColor(loginData.textColor);

                        popUp.list.AddItem(cmr);

                        cmr.onColorChangeCallback = delegate (syvelinIGui3dEveRGBProController senders, Color new_color)
                        {
                            loginData.textColor = new_color;
                        };

                        cmr.onMouseUpCallback = delegate (syvelinIGui3dEveRGBProController senders, Color new_color)
                        {
                            loginData.textColor = new_color;
                        };
                    };

                break;
                }
				// Every text change writes straight into loginData.host. Nothing is stored until
				// the back action.
				case EEditLoginRow.IpAddress:
				    cnt.text.text = msUtility.Translate("IP address");
                    cnt.isTextEditable = true;
                    cnt.isPassword = false;
                    cnt.setText(loginData.host, msUtility.Translate("IP address"), TextAnchor.MiddleCenter);

                    cnt.onTextChange = delegate(syvelinIGui3dEveCustomRowProController sender, string value)
                    {
					    loginData.host = value;
				    };

				break;
				// Masked input. Each change writes loginData.password, which the back action later
				// checks to be non-empty in add mode.
				case EEditLoginRow.Password:
					cnt.text.text = msUtility.Translate("Password");
					cnt.isTextEditable = true;
					cnt.isPassword = true;
                    cnt.setText(loginData.password, msUtility.Translate("Password"), TextAnchor.MiddleCenter);

                    cnt.onTextChange = delegate(syvelinIGui3dEveCustomRowProController sender, string value)
                    {
						loginData.password = value;
					};

				break;
				// Opens a camera pop-up whose visible area matches one login row: the root width
				// by loginItemSizeY. The snapshot callback toggles: while the camera plays it
				// captures into loginData.image and pauses, and while paused it resumes playing.
				// Delete clears the image and closes the pop-up.
				case EEditLoginRow.Photo:
				    cnt.text.text = msUtility.Translate("Picture");
					cnt.isTextEditable = false;
					cnt.isPassword = false;

                    IconModel photoIcon = new IconModel();
                    photoIcon.Init(
                        syvelinGui3dSystemPro.skin.eveCameraTexture, 
                        Vector3.one,
                        Vector3.zero,
                        syvelinGui3dSystemPro.skin.eveDefaultIconColor,
                        null,
                        Vector3.zero,
                        Vector3.zero,
                        new Color32(0,0,0, 0),
                        "", 
                        false,
                        false, 
                        -1, 
                        EEditMode.Normal
                    );

                    cnt.setComponentIcon(photoIcon, 1f);
                    cnt.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        syvelinIGui3dEvePopUpProController popUp = msFactory.CreatePopUp();
						popUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        popUp.item.AlignToScreen(msScreen.AlignmentMode);
						popUp.item.transform.localPosition = new Vector3(popUp.item.transform.localPosition.x, popUp.item.transform.localPosition.y, popUpEdit.item.transform.localPosition.z - 0.03f);
						popUp.iconTexture = syvelinGui3dSystemPro.skin.eveCameraTexture;
                        popUp.iconColor = syvelinGui3dSystemPro.skin.eveDefaultIconColor;
						popUp.iconTextureSize = Vector2.one;
						popUp.iconTextureOffset = Vector2.one;

                        popUp.title = msUtility.Translate("Login picture");

						syvelinIGui3dCameraSnapshotProController cmr = msFactory.CreateCamerasnapshot();
                        cmr.item.size = new Vector3(msScreen.AppWidth, popUp.item.size.y - msUtility.CalculateHeightRow(0));
                        // The visible area uses the same width and row height as an account row,
                        // so the captured picture fits the row it will appear in.
                        cmr.setVisibleArea(new Vector2(_baseItem.item.size.x, loginItemSizeY));

						cmr.onSnapshotCallback += delegate(syvelinIGui3dCameraSnapshotProController senders)
						{
							if (cmr.isInPlay == true)
							{
								loginData.image = senders.GetSnapshot(true);
								cmr.Pause();
							}
							else
							{
								cmr.Play();
							}
						};

						cmr.onDeleteSnapshotCallback += delegate(syvelinIGui3dCameraSnapshotProController senders)
						{
							loginData.image = null;
							popUp.ClosePopUp(false);
						};

                        // On close the camera is stopped, its callbacks are detached and its
                        // object destroyed, so no camera keeps running once the pop-up is gone.
                        popUp.onClosePopUp += delegate(syvelinIGui3dEvePopUpProController senders)
                        {
                            cmr.Stop();
                            cmr.onSnapshotCallback = null;
                            cmr.onDeleteSnapshotCallback = null;
                            GameObject.Destroy(cmr.item.gameObject);
                            cmr = null;
                        };

						popUp.list.AddItem(cmr);
					};
					break;
				// Title row. In edit mode, typing the original name back keeps it unchanged. Any
				// other text goes through EnsureNoDuplicateName, so an unchanged title is not
				// treated as clashing with its own stored record.
				case EEditLoginRow.Title:
				    cnt.text.text = msUtility.Translate("Title");
					cnt.isTextEditable = true;
                    cnt.isPassword = false;
                    cnt.setText(loginData.name, msUtility.Translate("Account title"), TextAnchor.MiddleCenter);

                    cnt.onTextChange = delegate(syvelinIGui3dEveCustomRowProController sender, string value)
                    {
                        if (oldName == value && isEditMode == true)
                        {
                            loginData.name = value;
                            return;
                        }

                        loginData.name = accounts.EnsureNoDuplicateName(value);

                    };

				break;
				case EEditLoginRow.Username:
				    cnt.text.text = msUtility.Translate("Username");
					cnt.isTextEditable = true;
                    cnt.isPassword = false;
                    cnt.setText(loginData.username, msUtility.Translate("Username"), TextAnchor.MiddleCenter);
                    cnt.onTextChange = delegate(syvelinIGui3dEveCustomRowProController sender, string value)
                    {
                        loginData.username = value;
					};

				break;
                // Notification toggle. It writes the model and also sets the settings-changed
                // flag, although onEditSetting is raised only from the settings pop-up's back
                // action.
                case EEditLoginRow.EnableNotification:
                    cnt.text.text = msUtility.Translate("Enable notification");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;

                    cnt.flag = true;
                    cnt.withoutIcon = true;
                    cnt.setFlagValue(loginData.notificationEnabled);

                    cnt.onFlagValueChange += delegate (syvelinIGui3dEveCustomRowProController sender, bool value)
                    {
                        _callOnEditSettingsCallback = true;
                        loginData.notificationEnabled = value;
                    };

                break;
                case EEditLoginRow.AutoResolveIP:
                    cnt.text.text = msUtility.Translate("Auto resolve IP");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;

                    cnt.flag = true;
                    cnt.withoutIcon = true;
                    cnt.setFlagValue(loginData.autoResolveIP);

                    cnt.onFlagValueChange += delegate (syvelinIGui3dEveCustomRowProController sender, bool value)
                    {
                        _callOnEditSettingsCallback = true;
                        loginData.autoResolveIP = value;
                    };

                break;
                // Delete removes the account by the name captured when the pop-up opened, not the
                // title as currently edited. It then destroys the edit pop-up's object directly
                // instead of going through the back action, so nothing is saved.
                case EEditLoginRow.DeleteLogin:
                    cnt.text.text = msUtility.Translate("Delete");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;

                    IconModel iconDelete = new IconModel();
                    iconDelete.Icon = syvelinGui3dSystemPro.skin.trashTexture;
                    iconDelete.IconTextureColor = Color.red;
                    iconDelete.IconTextureSize = Vector2.one;
                    iconDelete.IconTextureOffset = Vector2.zero;

                    cnt.setComponentIcon(iconDelete, 1f);

                    cnt.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        // Uses oldName because the Title row may already have changed
                        // loginData.name while the stored record still has the old name.
                        accounts.RemoveStorage(oldName);
                        GameObject.Destroy(popUpEdit.item.gameObject);
                        LoadAccountList(false);

                        if (_onRemoveLogin != null)
                        {
                            _onRemoveLogin(this);
                        }

                    };
                break;

                // Opens a full-screen camera in QR mode and attaches an msQRCode component to the
                // pop-up's game object. Decoded text arrives through onQRCodeDecoded.
                case EEditLoginRow.QRCodeAccess:
                    cnt.text.text = msUtility.Translate("QR code access");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;

                    IconModel qrCodeIcon = new IconModel();
                    qrCodeIcon.Init(
                        syvelinGui3dSystemPro.skin.eveQRCodeTexture, 
                        Vector3.one,
                        Vector3.zero,
                        syvelinGui3dSystemPro.skin.eveDefaultIconColor,
                        null,
                        Vector3.zero,
                        Vector3.zero,
                        new Color32(0,0,0, 0),
                        "", 
                        false,
                        false, 
                        -1, 
                        EEditMode.Normal
                    );

                    cnt.setComponentIcon(qrCodeIcon, 1f);
                    cnt.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        syvelinIGui3dEvePopUpProController popUp = msFactory.CreatePopUp();
						popUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        popUp.item.AlignToScreen(msScreen.AlignmentMode);
						popUp.item.transform.localPosition = new Vector3(popUp.item.transform.localPosition.x, popUp.item.transform.localPosition.y, popUpEdit.item.transform.localPosition.z - 0.03f);
						popUp.iconTexture = syvelinGui3dSystemPro.skin.eveQRCodeTexture;
                        popUp.iconColor = syvelinGui3dSystemPro.skin.eveDefaultIconColor;
						popUp.iconTextureSize = Vector2.one;
						popUp.iconTextureOffset = Vector2.zero;

                        popUp.title = msUtility.Translate("QR code access");

						syvelinIGui3dCameraSnapshotProController cmr = msFactory.CreateCamerasnapshot();
                        cmr.item.size = new Vector3(msScreen.AppWidth, popUp.item.size.y - msUtility.CalculateHeightRow(0));
                        // Unlike the Photo row, the whole app screen is the visible area, so a
                        // code anywhere in view can be read.
                        cmr.setVisibleArea(new Vector2(msScreen.AppWidth, msScreen.AppHeight));

						cmr.onSnapshotCallback += delegate(syvelinIGui3dCameraSnapshotProController senders)
						{
							if (cmr.isInPlay == true)
							{
								loginData.image = senders.GetSnapshot(true);
								cmr.Pause();
							}
							else
							{
								cmr.Play();
							}
						};

						cmr.onDeleteSnapshotCallback += delegate(syvelinIGui3dCameraSnapshotProController senders)
						{
							loginData.image = null;
							popUp.ClosePopUp(false);
						};      

                        // Switches the camera into its QR mode and refreshes it before the decoder
                        // component is attached.
                        cmr.snapshotMode = ESyvelinCameraSnapshotMode.QrCode;
                        cmr.Update();

                        // The component belongs to the pop-up's GameObject, so Unity removes it
                        // whenever that object is destroyed.
                        _QRCodeManager = popUp.item.gameObject.AddComponent<msQRCode>();
                        _QRCodeManager.camController = cmr;
                        // The text is passed through DecryptMD5String and then parsed as JSON. It
                        // is used only when the result is an object with title, ipAddress,
                        // username and password keys; isEditable is optional. Empty text, a
                        // non-object result or a missing key leaves the model as it was. Any
                        // exception thrown along the way is caught and ignored, and the camera
                        // pop-up stays open.
                        _QRCodeManager.onQRCodeDecoded = delegate(string text)
                        {
                            syvelin.Console.WriteLine("QR CODE FOUNDED !! -> " + text);

                            if (!string.IsNullOrEmpty(text))
                            {
                                try {

                                    // The decoded string replaces the raw text before parsing, so
                                    // the JSON parser only ever sees the decoded form.
                                    text = syvelin.Utility.DecryptMD5String(text);
                                    
                                    syvelin.Console.WriteLine("QR CODE DECODED");

                                    var jsonDict = fastJSON.JSON.Parse(text) as Dictionary<string, object>;

                                    if (jsonDict != null && 
                                        jsonDict.ContainsKey("title") && 
                                        jsonDict.ContainsKey("ipAddress") && 
                                        jsonDict.ContainsKey("username") &&
                                        jsonDict.ContainsKey("password")
                                        )
                                    {
                                        // The title follows the same rule as the Title row: the
                                        // original name is kept in edit mode, and any other name
                                        // is de-duplicated.
                                        if (oldName == jsonDict["title"].ToString() && isEditMode == true)
                                        {
                                            loginData.name = jsonDict["title"].ToString();
                                        } else
                                        {
                                            loginData.name = accounts.EnsureNoDuplicateName(jsonDict["title"].ToString());
                                        }

                                        loginData.host = jsonDict["ipAddress"].ToString();
                                        loginData.username = jsonDict["username"].ToString();
                                        loginData.password = jsonDict["password"].ToString();

                                        // When isEditable is absent the account is editable. A
                                        // present value that bool.TryParse cannot read, such as
                                        // "yes", leaves the model's current flag unchanged.
                                        if (jsonDict.ContainsKey("isEditable"))
                                        {
                                            bool result = false;
                                            if (bool.TryParse(jsonDict["isEditable"].ToString(), out result))
                                                loginData.isEditable = result;
                                        } else
                                        {
                                            loginData.isEditable = true;
                                        }

                                        // A successful read closes the camera pop-up first and
                                        // then the edit pop-up.
                                        popUp.ClosePopUp(false);
                                        popUpEdit.ClosePopUp(true);
                                    }
                                } catch (Exception) { }
                            }

                        };
                        popUp.onClosePopUp += delegate(syvelinIGui3dEvePopUpProController senders)
						{
							cmr.Stop();
							cmr.onSnapshotCallback = null;
							cmr.onDeleteSnapshotCallback = null;
							GameObject.Destroy(cmr.item.gameObject);
							cmr = null;
                            _QRCodeManager = null;
						};

						popUp.list.AddItem(cmr);
					};
                break;
			}

			// The caption and row are refreshed after the switch so each type's settings take
			// effect before the row joins the container.
			cnt.text.Update();
			cnt.Update();
			editLogin.AddEditRow(cnt);
		}
		
		// The container is added to the pop-up only after all its rows exist, and then the pop-up
		// is refreshed.
		popUpEdit.list.AddItem(editLogin);
		popUpEdit.Update();
	}

	/// <summary>
	/// Builds the settings pop-up. Each row starts from a customAppSettings value when that field
	/// is non-empty, and from PlayerPrefs otherwise. Row handlers write PlayerPrefs right away, so
	/// changes persist even if the pop-up closes in some other way. The back action raises
	/// onEditSetting only when a handler has flagged a change, then reloads the account list.
	/// </summary>
	private void createSettingLogin()
	{
        if (_onEnterInEditMode != null)
        {
            _onEnterInEditMode(this, null);
        }
		bkgColorA = true;
		editLogin = msFactory.CreateEditLogin();

        popUpEdit = msFactory.CreatePopUp();
        // Unlike the edit pop-up, this one takes the root's full size. It sits 0.04 further along
        // negative z than the bar.
        popUpEdit.item.size = new Vector3(_baseItem.item.size.x, _baseItem.item.size.y);
        popUpEdit.item.AlignToScreen(msScreen.AlignmentMode);
		popUpEdit.item.transform.localPosition = new Vector3(popUpEdit.item.transform.localPosition.x, popUpEdit.item.transform.localPosition.y, _bar.item.transform.localPosition.z - 0.04f);
		popUpEdit.iconTexture = syvelinGui3dSystemPro.skin.icons.texture;

        Vector4 settingSize = syvelinGui3dSystemPro.skin.icons.Get("setting");
		popUpEdit.iconTextureOffset = new Vector2(settingSize.z, settingSize.w);
        popUpEdit.iconTextureSize = new Vector2(settingSize.x, settingSize.y);

        // Only the Small style sets a header icon scale here. Other styles keep the pop-up's own
        // scale.
        if (syvelinGui3dSystemPro.skin.loginStyle == ELoginRowStyle.Small)
        {
            popUpEdit.iconTextureScale = new Vector2(0.6f, 0.6f);
        }

		popUpEdit.iconColor = syvelinGui3dSystemPro.skin.eveDefaultIconColor;
		popUpEdit.title = msUtility.Translate("Settings");
        // Cleanup on close: aborts any running upload, detaches the uploader's callback, removes
        // the backup progress strip and hides the keyboard.
        popUpEdit.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController sender)
        {
            if (uploadFileClient != null)
            {
                uploadFileClient.Abort();
                uploadFileClient = null;
            }

            if (uploadFile != null)
            {
                uploadFile.onFileUploadStateChange = null;
                uploadFile = null;
            }

            if (_backupProgress != null)
            {
                GameObject.Destroy(_backupProgress.item.gameObject);
                _backupProgress = null;
            }

            syvelinGui3dSystemPro.HideKeyboard();
        };

		// Calls Hide on every account row before reloading, the same call the show-animation
		// handler makes for the rows that were not clicked.
		popUpEdit.onClickBack = delegate(syvelinIGui3dEvePopUpProController sender)
		{
            foreach(syvelinIGui3dBaseController c in _list.children)
            {
                syvelinIGui3dEveLoginRowProController it = c as syvelinIGui3dEveLoginRowProController;
                it.Hide();
            }

            // Requires both a subscriber and a flagged change; opening and closing settings
            // without changing anything raises nothing.
            if (_onEditSetting != null && _callOnEditSettingsCallback)
            {
                _onEditSetting(this);
            }

            LoadAccountList(false);
		};

        // Base order of the settings rows. FullScreen is removed on mobile, and the belveRia skin
        // inserts Language second and SupportEmail just before the last row. On desktop with
        // belveRia that gives 16 rows, with Language second, SupportEmail fifteenth and Quit last.
        List<EEditLoginRow> foundRows = new List<EEditLoginRow>(new EEditLoginRow[] {
                    EEditLoginRow.AppVersion,
                    EEditLoginRow.Pin, 
                    EEditLoginRow.ScreenOrientation,
                    EEditLoginRow.AlwaysOnScreen,
                    EEditLoginRow.AutoLogoutOnUpToBackground,
                    EEditLoginRow.UseFX,
                    EEditLoginRow.PowerConsumption,
                    EEditLoginRow.ScaleSize,
                    EEditLoginRow.IsArabic,
                    EEditLoginRow.IdleTime,
                    EEditLoginRow.ScreenWidth,
                    EEditLoginRow.ScreenHeight,
                    EEditLoginRow.FullScreen,
                    EEditLoginRow.ForceExit
        });

        // Full screen applies only to non-mobile platforms.
        if(Application.isMobilePlatform)
        {
            foundRows.Remove(EEditLoginRow.FullScreen);
        }

        // Insert(Count - 1) runs after Language has been added, so SupportEmail always lands right
        // before ForceExit.
        if (syvelinGui3dSystemPro.skin.eSkin == syvelinEGui3dSkinPro.belveRia)
        {
            foundRows.Insert(1, EEditLoginRow.Language);
            foundRows.Insert(foundRows.Count - 1, EEditLoginRow.SupportEmail);
        }

		foreach (EEditLoginRow e in foundRows)
		{
			syvelinIGui3dEveCustomRowProController cnt = msFactory.CreateCustomRow(e.ToString());
			
			if (bkgColorA)
				cnt.item.mesh.color = syvelinGui3dSystemPro.skin.eveBackgroundColorA;
			else
				cnt.item.mesh.color = syvelinGui3dSystemPro.skin.eveBackgroundColorB;

			bkgColorA = !bkgColorA;
			
			switch (e)
			{
                // Pin row. The flag shows the stored "pinActive": missing (-1) or 0 is off and 1
                // is on. Any other stored value sets nothing. Toggling writes 1 or 0 at once.
                case EEditLoginRow.Pin:
                {
                    cnt.text.text = msUtility.Translate("Pin");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;

                    IconModel pinIcon = new IconModel();
                    pinIcon.Init(
                        syvelinGui3dSystemPro.skin.evePinTexture, 
                        Vector3.one,
                        Vector3.one,
                        syvelinGui3dSystemPro.skin.eveDefaultIconColor,
                        null,
                        Vector3.zero,
                        Vector3.zero,
                        new Color32(0,0,0, 0),
                        "", 
                        false,
                        false, 
                        -1, 
                        EEditMode.Normal
                    );

                    cnt.setComponentIcon(pinIcon, 0.75f);
				    cnt.flag = true;

                    // -1 is the default for a missing key, which lets an unset value be told apart
                    // from an explicit 0, though both show as off.
                    int pinActive = PlayerPrefs.GetInt("pinActive", -1);

                    if (pinActive == -1 || pinActive == 0)
                    {
                                cnt.setFlagValue(false);
                    } else if (pinActive == 1)
                    {
                                cnt.setFlagValue(true);
                    }
					
					cnt.onFlagValueChange += delegate (syvelinIGui3dEveCustomRowProController sender, bool value)
					{
                        _callOnEditSettingsCallback = true;

						if (value == true)
						{
							PlayerPrefs.SetInt("pinActive", 1);
						}
						else
						{
							PlayerPrefs.SetInt("pinActive", 0);
						}
					};

                    // Tapping the icon opens a pin pad in its own pop-up, 0.08 further along
                    // negative z than the settings pop-up. Save stores the entered pin under "pin"
                    // and destroys that pop-up. popUpPin holds it so ClosePinPopUp can remove it
                    // from outside.
                    cnt.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        if (_onChangePin != null)
                        {
                            _onChangePin(this);
                        }

                        popUpPin = msFactory.CreatePopUp();
                        popUpPin.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        popUpPin.item.AlignToScreen(msScreen.AlignmentMode);
                        popUpPin.item.transform.localPosition = new Vector3(popUpPin.item.transform.localPosition.x, popUpPin.item.transform.localPosition.y, popUpEdit.item.transform.localPosition.z - 0.08f);
                        popUpPin.iconTexture = syvelinGui3dSystemPro.skin.evePinTexture;
                        popUpPin.iconColor = syvelinGui3dSystemPro.skin.eveDefaultIconColor;
                        popUpPin.iconTextureSize = Vector2.one;
                        popUpPin.iconTextureOffset = Vector2.one;

                        popUpPin.title = msUtility.Translate("Set pin");

                        syvelinIGui3dEvePinButtonMatrixProController pinMatrix = msFactory.CreatePin("_pin");
                        pinMatrix.item.size = new Vector3(msScreen.AppWidth, popUpPin.item.size.y - msUtility.CalculateHeightRow(0));

                        popUpPin.list.AddItem(pinMatrix);

                        // Only Save stores anything. Closing the pad any other way leaves the
                        // stored pin as it was.
                        pinMatrix.onSavePressed += delegate (syvelinIGui3dEvePinButtonMatrixProController senders)
						{
                            _callOnEditSettingsCallback = true;
                            PlayerPrefs.SetString("pin", senders.getPin());
                            GameObject.Destroy(popUpPin.item.gameObject);
						};
					};
				break;
                }
                case EEditLoginRow.ScreenOrientation:
                    cnt.text.text = msUtility.Translate("Force orientation");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;
                    cnt.flag = true;

                    IconModel orientationIcon = new IconModel();
                    orientationIcon.Init(
                        syvelinGui3dSystemPro.skin.eveScreenOrientationTexture, 
                        Vector3.one,
                        Vector3.one,
                        syvelinGui3dSystemPro.skin.eveDefaultIconColor,
                        null,
                        Vector3.zero,
                        Vector3.zero,
                        new Color32(0,0,0, 0),
                        "", 
                        false,
                        false, 
                        -1, 
                        EEditMode.Normal
                    );

                    cnt.setComponentIcon(orientationIcon, 0.75f);

                    // Orientation row. The flag uses the same three states on "screenOverride":
                    // unset or 0 is off and 1 is on.
                    int screenOverride = PlayerPrefs.GetInt("screenOverride", -1);

                    if (screenOverride == -1 || screenOverride == 0)
                    {
                        cnt.setFlagValue(false);
                    } else if (screenOverride == 1)
                    {
                        cnt.setFlagValue(true);
                    }

					cnt.onFlagValueChange += delegate (syvelinIGui3dEveCustomRowProController sender, bool value)
					{
                        _callOnEditSettingsCallback = true;

                        if (value == true)
						{
							PlayerPrefs.SetInt("screenOverride", 1);
						}
						else
						{
							PlayerPrefs.SetInt("screenOverride", 0);
						}
					};
                    
                    cnt.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        syvelinIGui3dEvePopUpProController popUp = msFactory.CreatePopUp();
                        popUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                        popUp.item.AlignToScreen(msScreen.AlignmentMode);
						popUp.item.transform.localPosition = new Vector3(popUp.item.transform.localPosition.x, popUp.item.transform.localPosition.y, popUpEdit.item.transform.localPosition.z - 0.08f);
                        popUp.iconTexture = syvelinGui3dSystemPro.skin.eveScreenOrientationTexture;
						popUp.iconColor = syvelinGui3dSystemPro.skin.eveDefaultIconColor;
						popUp.iconTextureSize = Vector2.one;
						popUp.iconTextureOffset = Vector2.one;

                        popUp.title = msUtility.Translate("Force orientation");

                        syvelinIGui3dEveScreenOrientationSelectorProController screenSelector = msFactory.CreateScreenOrientationSelector();
                        screenSelector.item.size = new Vector3(msScreen.AppWidth, popUp.item.size.y - msUtility.CalculateHeightRow(0));
						screenSelector.item.transform.localPosition = new Vector3(0, 0, -0.001f);

						// Each pick applies the orientation at once through
						// msScreen.SetOrientation and stores its enum name under
						// "defaultOrientation".
						screenSelector.onChangeRotation += delegate (syvelinIGui3dEveScreenOrientationSelectorProController senders, EMsScreenOrientation eOrientation)
						{
                            _callOnEditSettingsCallback = true;

                            msScreen.SetOrientation(eOrientation);

                            PlayerPrefs.SetString("defaultOrientation", eOrientation.ToString());
						};

						popUp.list.AddItem(screenSelector);
                    };
                break;
                case EEditLoginRow.AlwaysOnScreen:
                    cnt.text.text = msUtility.Translate("Force screen always on");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;
				    cnt.flag = true;
                    cnt.withoutIcon = true;

                    int screenAlwaysOn = -1;

                    // When customAppSettings has a non-empty value, exactly "1" means on and any
                    // other text off. Otherwise "alwaysOnScreen" from PlayerPrefs is used, and
                    // unset (-1) shows as off.
                    if (_customAppSettings != null && !String.IsNullOrEmpty(_customAppSettings.forceScreenAlwayson))
                    {
                        screenAlwaysOn = _customAppSettings.forceScreenAlwayson == "1" ? 1 : 0; 
                    } else
                    {
                        screenAlwaysOn = PlayerPrefs.GetInt("alwaysOnScreen", -1);
                    }

					if (screenAlwaysOn == -1 || screenAlwaysOn == 0)
					{
                                cnt.setFlagValue(false);
					} else if (screenAlwaysOn == 1)
					{
                                cnt.setFlagValue(true);
					}
					
					cnt.onFlagValueChange += delegate (syvelinIGui3dEveCustomRowProController sender, bool value)
					{
                        _callOnEditSettingsCallback = true;

                        if (value == true)
						{
							PlayerPrefs.SetInt("alwaysOnScreen", 1);
						}
						else
						{
							PlayerPrefs.SetInt("alwaysOnScreen", 0);
						}
					};
				break;
                case EEditLoginRow.AutoLogoutOnUpToBackground:
                    cnt.text.text = msUtility.Translate("Logout when in background");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;
                    cnt.flag = true;
                    cnt.withoutIcon = true;

                    int isAutologoutEnabled = -1;

                    // Same rule as the always-on row, using
                    // customAppSettings.logoutWhenInBackground or the "autoLogout" key.
                    if (_customAppSettings != null && !String.IsNullOrEmpty(_customAppSettings.logoutWhenInBackground))
                    {
                        isAutologoutEnabled = _customAppSettings.logoutWhenInBackground == "1" ? 1 : 0;
                    }
                    else
                    {
                        isAutologoutEnabled = PlayerPrefs.GetInt("autoLogout", -1);
                    }

                    if (isAutologoutEnabled == -1 || isAutologoutEnabled == 0)
                    {
                        cnt.setFlagValue(false);
                    }
                    else if (isAutologoutEnabled == 1)
                    {
                        cnt.setFlagValue(true);
                    }

                    cnt.onFlagValueChange += delegate (syvelinIGui3dEveCustomRowProController sender, bool value)
                    {
                        _callOnEditSettingsCallback = true;

                        if (value == true)
                        {
                            PlayerPrefs.SetInt("autoLogout", 1);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("autoLogout", 0);
                        }
                    };
                break;
				// Language drop-down. Index 0 maps to "en", 1 to "zh" and 2 to "it". A stored code
				// that is not recognised shows English. The chosen code is written to "language"
				// immediately.
				case EEditLoginRow.Language:
				    cnt.text.text = msUtility.Translate("Language");
					cnt.isDropDown = true;
					cnt.dropDown.text.Update();
					
					cnt.dropDown.AddItem(msUtility.Translate("English"));
					cnt.dropDown.AddItem(msUtility.Translate("Chinese"));
                    cnt.dropDown.AddItem(msUtility.Translate("Italian"));

                    // force language
                    string language = "en";
                    if (_customAppSettings != null && !String.IsNullOrEmpty(_customAppSettings.language))
                    {
                        language = _customAppSettings.language;
                    } else
                    {
                        language = PlayerPrefs.GetString("language", "en");
                    }

					// Matching ignores case, so a stored "ZH" still selects item 1.
					switch (language.ToLower())
					{
						case "zh":
							cnt.dropDown.selectedItem = 1;
						break;
                        case "it":
                            cnt.dropDown.selectedItem = 2;
                            break;
						case "en":
						default:
							cnt.dropDown.selectedItem = 0;
						break;
					}
					
					cnt.dropDown.Update();
					cnt.dropDown.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController sender)
					{
                        _callOnEditSettingsCallback = true;

                        // Reads the index back from cnt.dropDown. Any index other than 1 or 2 is
                        // saved as "en".
                        switch (cnt.dropDown.selectedItem)
						{
							case 1:
								PlayerPrefs.SetString("language", "zh");
							break;
                            case 2:
                                PlayerPrefs.SetString("language", "it");
                                break;
							case 0:
							default:
								PlayerPrefs.SetString("language", "en");
							break;
						}
					};
				break;
                // Read-only line showing appVersion.
                case EEditLoginRow.AppVersion:
                    cnt.text.text = msUtility.Translate("Version");
                    cnt.isTextEditable = false;
                    cnt.isOnlyText = true;
                    cnt.isPassword = false;
                    cnt.setText(_appVersion, "", TextAnchor.MiddleRight);
                    break;
                case EEditLoginRow.ScreenWidth:
                    cnt.text.text = msUtility.Translate("Screen width");
                    cnt.isTextEditable = false;
                    cnt.isOnlyText = true;
                    cnt.isPassword = false;
                    // Pixel size read once when the pop-up is built. It does not change if the
                    // window is resized while the pop-up is open.
                    cnt.setText(UnityEngine.Screen.width.ToString(), "", TextAnchor.MiddleRight);
                    break;
                case EEditLoginRow.ScreenHeight:
                    cnt.text.text = msUtility.Translate("Screen height");
                    cnt.isTextEditable = false;
                    cnt.isOnlyText = true;
                    cnt.isPassword = false;
                    cnt.setText(UnityEngine.Screen.height.ToString(), "", TextAnchor.MiddleRight);
                    break;
                // Read-only contact line.
                case EEditLoginRow.SupportEmail:
                    cnt.text.text = msUtility.Translate("Contact us:");
                    cnt.isTextEditable = false;
                    cnt.isOnlyText = true;
                    cnt.isPassword = false;
                    cnt.setText("info@support.example", "", TextAnchor.MiddleRight);
                    break;
				// Effects row. Unlike most flags here, an unset value (-1) shows as on. A
				// customAppSettings value of exactly "1" is on and any other non-empty text off.
				case EEditLoginRow.UseFX:
				    cnt.text.text = msUtility.Translate("Use effects");
					cnt.isTextEditable = false;
                    cnt.isPassword = false;
				    cnt.flag = true;
                    cnt.withoutIcon = true;

                    int useFX = -1;

                    if (_customAppSettings != null && !String.IsNullOrEmpty(_customAppSettings.useEffect))
                    {
                        useFX = _customAppSettings.useEffect == "1" ? 1 : 0;
                    }
                    else
                    {
                        useFX = PlayerPrefs.GetInt("useFX", -1);
                    }

					if (useFX == -1 || useFX == 1)
					{
                        cnt.setFlagValue(true);
                    } else if (useFX == 0)
					{
                        cnt.setFlagValue(false);
					}
					
					cnt.onFlagValueChange += delegate (syvelinIGui3dEveCustomRowProController sender, bool value)
					{
                        _callOnEditSettingsCallback = true;

                        if (value == true)
						{
							PlayerPrefs.SetInt("useFX", 1);
						}
						else
						{
							PlayerPrefs.SetInt("useFX", 0);
						}
					};
				break;
				// Power drop-down. Index 0 is High, 1 Medium and 2 Low. A pick stores the index
				// and sets the frame rate to 60, 30 or 15 at once.
				case EEditLoginRow.PowerConsumption:
				    cnt.text.text = msUtility.Translate("Power consumption");
					cnt.isDropDown = true;
					cnt.dropDown.text.Update();
					
					cnt.dropDown.AddItem(msUtility.Translate("High"));
					cnt.dropDown.AddItem(msUtility.Translate("Medium"));
					cnt.dropDown.AddItem(msUtility.Translate("Low"));

                    int powerConsumption = -1;
                    if (_customAppSettings != null && !String.IsNullOrEmpty(_customAppSettings.powerConsumption))
                    {
                        // Int32.TryParse sets its out value to 0 when parsing fails, so an
                        // override such as "abc" selects High.
                        Int32.TryParse(_customAppSettings.powerConsumption, out powerConsumption);
                    }
                    else
                    {
                        powerConsumption = PlayerPrefs.GetInt("powerconsumption", 0);
                    }
                    
                    cnt.dropDown.selectedItem = powerConsumption;
					cnt.dropDown.Update();
					
					// The index is written to "powerconsumption" before the frame rate changes.
					// Indexes above 2 are stored but leave the frame rate alone.
					cnt.dropDown.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController sender)
					{
                        PlayerPrefs.SetInt("powerconsumption", sender.selectedItem);
						
						if (sender.selectedItem == 0)
						{
							syvelinSystem.frameRate = 60;
						}
						else if (sender.selectedItem == 1) 
						{
							syvelinSystem.frameRate = 30;
						}
						else if (sender.selectedItem == 2) 
						{
							syvelinSystem.frameRate = 15;
						}
					};
				break;
				// Text-size drop-down. Index 0 is Large, 1 Medium and 2 Small, and the default
				// when unset is 1, Medium. A pick stores the index under "displayscale".
				case EEditLoginRow.ScaleSize:
				    cnt.text.text = msUtility.Translate("Text size");
					cnt.isDropDown = true;
					cnt.dropDown.text.Update();
					
					cnt.dropDown.AddItem(msUtility.Translate("Large"));
					cnt.dropDown.AddItem(msUtility.Translate("Medium"));
					cnt.dropDown.AddItem(msUtility.Translate("Small"));

                    int displayScale = 1;
                    if (_customAppSettings != null && !String.IsNullOrEmpty(_customAppSettings.displaySize))
                    {
                        // As with power, an override that does not parse leaves 0 here, which
                        // selects Large.
                        Int32.TryParse(_customAppSettings.displaySize, out displayScale);
                    }
                    else
                    {
                        displayScale = PlayerPrefs.GetInt("displayscale", 1);
                    }
                    
                    cnt.dropDown.selectedItem = displayScale;
					cnt.dropDown.Update();
					
					cnt.dropDown.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController sender)
					{
                        PlayerPrefs.SetInt("displayscale", sender.selectedItem);
                        _callOnEditSettingsCallback = true;
					};

				break;
				// Writing-direction drop-down. 0 is left to right and 1 right to left. An override
				// of exactly "1" selects right to left and any other non-empty text left to right.
				case EEditLoginRow.IsArabic:
				    cnt.text.text = msUtility.Translate("Writing system");
					cnt.isDropDown = true;
					cnt.dropDown.text.Update();
					
					cnt.dropDown.AddItem(msUtility.Translate("Left to right"));
					cnt.dropDown.AddItem(msUtility.Translate("Right to left"));

                    int isArabic = 0;
                    if (_customAppSettings != null && !String.IsNullOrEmpty(_customAppSettings.arabic))
                    {
                        isArabic = _customAppSettings.arabic == "1" ? 1 : 0;
                    }
                    else
                    {
                        isArabic = PlayerPrefs.GetInt("isarabic", 0);
                    }
                    
                    cnt.dropDown.selectedItem = isArabic;
					cnt.dropDown.Update();
					
					cnt.dropDown.onSelectionChangedCallback += delegate(syvelinIGui3dDropDownProController sender)
					{
                        PlayerPrefs.SetInt("isarabic", sender.selectedItem);
                        _callOnEditSettingsCallback = true;
                    };
				break;
                // Auto-resolve row. An unset value (-1) shows as on, and an override of exactly
                // "1" is on.
                case EEditLoginRow.AutoResolveIP:
                    cnt.text.text = msUtility.Translate("Auto resolve IP");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;
                    cnt.flag = true;
                    cnt.withoutIcon = true;

                    int autoResolve = -1;

                    if (_customAppSettings != null && !String.IsNullOrEmpty(_customAppSettings.useAutoResolveIP))
                    {
                        autoResolve = _customAppSettings.useAutoResolveIP == "1" ? 1 : 0;
                    }
                    else
                    {
                        autoResolve = PlayerPrefs.GetInt("autoresolveip", -1);
                    }

                if (autoResolve == -1 || autoResolve == 1)
					{
                            cnt.setFlagValue(true);
                    } else if (autoResolve == 0)
					{
                            cnt.setFlagValue(false);
					}

                    cnt.onFlagValueChange += delegate (syvelinIGui3dEveCustomRowProController sender, bool value)
                    {
                        _callOnEditSettingsCallback = true;

                        if (value == true)
                        {
                            PlayerPrefs.SetInt("autoresolveip", 1);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("autoresolveip", 0);
                        }
                    };
                    break;
                // Full-screen row, kept only on non-mobile platforms. An unset value shows as on,
                // and toggling writes 1 or 0 to "fullscreen".
                case EEditLoginRow.FullScreen:
                    cnt.text.text = msUtility.Translate("Full screen");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;
                    cnt.flag = true;
                    cnt.withoutIcon = true;

                    int fullScreen = PlayerPrefs.GetInt("fullscreen", -1);

                    if (fullScreen == -1 || fullScreen == 1)
                    {
                        cnt.setFlagValue(true);
                    }
                    else if (fullScreen == 0)
                    {
                        cnt.setFlagValue(false);
                    }

                    cnt.onFlagValueChange += delegate (syvelinIGui3dEveCustomRowProController sender, bool value)
                    {
                        _callOnEditSettingsCallback = true;

                        if (value == true)
                        {
                            PlayerPrefs.SetInt("fullscreen", 1);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("fullscreen", 0);
                        }
                    };
                break;
                // Idle-pin row. The flag "idleTime" turns it on or off, and unset shows as off.
                // The setting icon opens a numeric pad for "idleTimeValue".
                case EEditLoginRow.IdleTime:
				    cnt.text.text = msUtility.Translate("Show pin on idle");
					cnt.isTextEditable = false;
                    cnt.isPassword = false;

                    IconModel idleTimeIcon = new IconModel();

                    Vector4 settingIcon = syvelinGui3dSystemPro.skin.icons.Get("setting");
                    idleTimeIcon.Init(
                        syvelinGui3dSystemPro.skin.icons.texture, 
                        new Vector2(settingIcon.x, settingIcon.y),
                        new Vector2(settingIcon.z, settingIcon.w),
                        syvelinGui3dSystemPro.skin.eveDefaultIconColor,
                        null,
                        Vector3.zero,
                        Vector3.zero,
                        new Color32(0,0,0, 0),
                        "", 
                        false,
                        false, 
                        -1, 
                        EEditMode.Normal
                    );

                    cnt.setComponentIcon(idleTimeIcon, 0.75f);
				    cnt.flag = true;

                    // Same three-state reading as the pin flag: missing or 0 is off and 1 is on.
                    int idleFlag = PlayerPrefs.GetInt("idleTime", -1);

                    if (idleFlag == -1 || idleFlag == 0)
                    {
                            cnt.setFlagValue(false);
                    } else if (idleFlag == 1)
                    {
                            cnt.setFlagValue(true);
                    }
					
					cnt.onFlagValueChange += delegate (syvelinIGui3dEveCustomRowProController sender, bool value)
					{
                        _callOnEditSettingsCallback = true;

                        if (value == true)
						{
							PlayerPrefs.SetInt("idleTime", 1);
						}
						else
						{
							PlayerPrefs.SetInt("idleTime", 0);
						}
					};

                    // The pad is created with the root's layer and no size. The layout pass at the
                    // end of this handler sizes it to the full screen at z -2.
                    cnt.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        if (_onChangePin != null)
                        {
                            _onChangePin(this);
                        }

                        _numericPad = msFactory.CreateEveNumericPad("_numPad");
                        // The stored value defaults to 1 when the key has never been saved.
                        int seconds = PlayerPrefs.GetInt("idleTimeValue", 1);
    					_numericPad.SetText(seconds);
                        _numericPad.item.layer = _baseItem.item.layer;
                        _numericPad.onCloseNumericPad = delegate(syvelinIGui3dEveNumericPadProController senders)
                        {
                            GameObject.Destroy(senders.item.gameObject);
                            _numericPad = null;
                        };
                        _numericPad.onSaveNumericPad = delegate(syvelinIGui3dEveNumericPadProController senders)
                        {
                            bool result = false;
                            // Save stores the value only when GetValue reports success, truncated
                            // to an int, so 12.7 is stored as 12. Either way the pad is destroyed
                            // and the field set to null.
                            double value = senders.GetValue(out result);
                            if (result == true)
                            {
                                PlayerPrefs.SetInt("idleTimeValue", (int)value);
                            }

                            GameObject.Destroy(senders.item.gameObject);
                            _numericPad = null;
                        };
                        _numericPad.Update();
                        // Layout must run now because the pad has no size or position until
                        // update_presentation sets them.
                        update_presentation();
                    };
				break;
                // Quit row. It asks for confirmation; Yes closes the message box and calls
                // Application.Quit, and No only closes the box.
                case EEditLoginRow.ForceExit:
                    cnt.text.text = msUtility.Translate("Quit");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;

                    cnt.setComponentIcon(IconModel.QuitIcon, 0.75f);
                    cnt.flag = false;

                    cnt.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        Dictionary<msUtility.EMessaggeBoxButtonType, syvelinIGui3dButtonProController> result = msUtility.showGfxMessage(msUtility.Translate("Sure ?"), msUtility.EMessaggeBoxLogType.Alert, new string[] { msUtility.Translate("Yes"), msUtility.Translate("No") }, TextAlignment.Center, false);

                        // The buttons are wired only when the message box returns both an Ok and a
                        // Cancel button. Otherwise the box has no handlers from this row.
                        if (result != null && result.ContainsKey(msUtility.EMessaggeBoxButtonType.Ok) && result.ContainsKey(msUtility.EMessaggeBoxButtonType.Cancel))
                        {
                            result[msUtility.EMessaggeBoxButtonType.Ok].onClickedCallback += delegate (syvelinIGui3dButtonProController a)
                            {

                                msUtility.CloseMessageBox();
                                Application.Quit();
                            };

                            result[msUtility.EMessaggeBoxButtonType.Cancel].onClickedCallback += delegate (syvelinIGui3dButtonProController a)
                            {
                                msUtility.CloseMessageBox();
                            };
                        }
                    };
                break;
                // Backup row. The _backupProgress check allows only one upload or restore at a
                // time. It lists every file directly in the user data directory, shows a 0–100
                // progress strip and starts the upload, keeping the client so closing settings can
                // abort it.
                case EEditLoginRow.Backup:
                    cnt.text.text = msUtility.Translate("Backup");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;

                    cnt.setComponentIcon(IconModel.SaveIcon, 0.75f);
                    cnt.flag = false;

                    cnt.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        if (_backupProgress == null)
                        {
                            // Directory.GetFiles without a search option returns only the files at
                            // the top level, not those in subdirectories.
                            List<string> files = Directory.GetFiles(Globals.DirectoryUserData + Globals.DirectorySeparatorChar).ToList();

                            _backupProgress = msFactory.CreateLoginLoader("_backupProgress");
                            _backupProgress.Slider.min = 0;
                            _backupProgress.Slider.max = 100;
                            _backupProgress.Slider.Update();
                            _backupProgress.item.layer = syvelinGui3dSystemPro.mainGuiNoBlurLayerID;
                            update_presentation();

                            UploadFileUtils fileUploader = new UploadFileUtils();
                            // When done, the final status is shown and the strip removed. When not
                            // done, a negative status removes the strip, and any other status is
                            // shown as the slider value and a percent label.
                            fileUploader.onFileUploadStateChange += delegate(System.Int32 status, bool isDone)
                            {
                                if (isDone)
                                {
                                    Debug.Log("uploads done");

                                    if (_backupProgress != null)
                                    {
                                        _backupProgress.setInfo(string.Format("{0} %", status));
                                        _backupProgress.Slider.SetValue(status);
                                        GameObject.Destroy(_backupProgress.item.gameObject);
                                    }
                                    _backupProgress = null;
                                }
                                else
                                {
                                    if (status < 0)
                                    {
                                        if (_backupProgress != null) GameObject.Destroy(_backupProgress.item.gameObject);
                                        _backupProgress = null;
                                    }
                                    else
                                    {
                                        if (_backupProgress != null)
                                        {
                                            _backupProgress.Slider.SetValue(status);
                                            _backupProgress.setInfo(string.Format("{0} %", status));
                                        }
                                    }
                                }
                            };

                            // The returned client is kept in uploadFileClient so the settings
                            // close handler can abort the transfer.
                            uploadFileClient = fileUploader.UploadFile(files);
                        }
                    };
                break;

                // Restore row. It asks the backup service for this device's file list and then
                // downloads the files one by one into the user data directory.
                case EEditLoginRow.BackupRestore:
                    cnt.text.text = msUtility.Translate("Restore backup");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;

                    cnt.setComponentIcon(IconModel.SaveIcon, 0.75f);
                    cnt.flag = false;

                    cnt.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        string userID = "";
                        // Dots in the application identifier become underscores, so "a.b.c" is
                        // sent as "a_b_c".
                        string appID = Application.identifier.Replace(".", "_");

                        // The user ID is the MD5 hash of the device's unique identifier: 16 bytes
                        // written as two hex digits each ("X2"), then lowercased, giving 32
                        // lowercase hex characters.
                        using (MD5 md5 = MD5.Create())
                        {
                            byte[] data = Encoding.ASCII.GetBytes(SystemInfo.deviceUniqueIdentifier);
                            byte[] hash = md5.ComputeHash(data);
                            StringBuilder stringBuilder = new StringBuilder();

                            for (int i = 0; i < hash.Length; i++)
                                stringBuilder.Append(hash[i].ToString("X2"));

                            userID = stringBuilder.ToString().ToLower();
                        }

                        HttpClient httpClient = new HttpClient();

                        // The list request returns a JSON array of file paths. An array starts the
                        // chain with index 0 and a progress strip whose maximum is the file count.
                        // Any other response body does nothing.
                        httpClient.Get(new System.Uri("http://203.0.113.10:8080/api/backup/" + userID + "/list?appName=" + appID), HttpCompletionOption.AllResponseContent, delegate (HttpResponseMessage response)
                        {
                            string result = response.ReadAsString();

                            if (!string.IsNullOrEmpty(result))
                            {
                                var jsonResults = fastJSON.JSON.Parse(result) as List<object>;
                                if (jsonResults != null)
                                {
                                    //make the restore of backup

                                    _backupProgress = msFactory.CreateLoginLoader("_backupProgress");
                                    _backupProgress.Slider.min = 0;
                                    _backupProgress.Slider.max = jsonResults.Count;
                                    _backupProgress.Slider.Update();
                                    _backupProgress.item.layer = syvelinGui3dSystemPro.mainGuiNoBlurLayerID;
                                    update_presentation();

                                    // Only the first path is requested here; onFileDownloaded
                                    // requests each later one itself.
                                    var firstUrl = jsonResults[0].ToString();

                                    FormUrlEncodedContent content = new FormUrlEncodedContent(new Dictionary<string, string>
                                    {
                                        { "filePath", firstUrl }
                                    });

                                    HttpClient httpClientDownload = new HttpClient();

                                    httpClientDownload.Post(new System.Uri("http://203.0.113.10:8080/api/backup/" + userID + "/download?appName=" + appID), content, HttpCompletionOption.AllResponseContent, delegate (HttpResponseMessage responseDownload)
                                    {
                                        // The same client is passed on so every later request in
                                        // the chain reuses it.
                                        onFileDownloaded(responseDownload, userID, appID, 0, jsonResults, httpClientDownload);
                                    }, null);
                                }
                            }
                        });
                    };


                    break;

                // Dashboard row. After confirmation it flips the "AppVisualStyle" preference
                // between Normal and Dashboard, matching case-insensitively with Normal as the
                // default, and then quits the app. Any other stored value is left as it is, but
                // the app still quits.
                case EEditLoginRow.MultiEVE:
                    cnt.text.text = msUtility.Translate("Dashboard view");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;

                    cnt.setComponentIcon(IconModel.RepeatIcon, 0.75f);
                    cnt.flag = false;

                    cnt.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        Dictionary<msUtility.EMessaggeBoxButtonType, syvelinIGui3dButtonProController> result = msUtility.showGfxMessage("Sure ?", msUtility.EMessaggeBoxLogType.Alert, new string[]{"Yes", "No"}, TextAlignment.Center, false);

                        if (result != null && result.ContainsKey(msUtility.EMessaggeBoxButtonType.Ok) && result.ContainsKey(msUtility.EMessaggeBoxButtonType.Cancel))
                        {
                            result[msUtility.EMessaggeBoxButtonType.Ok].onClickedCallback += delegate(syvelinIGui3dButtonProController a)
                            {
                                var appVisualStyle = "AppVisualStyle";
                                var appVisualStyleDefaultValue = AppVisualStyle.Normal;

                                // The default is the name of AppVisualStyle.Normal, so an unset
                                // preference is treated as "normal" and switches to Dashboard.
                                var appVS = PlayerPrefs.GetString(appVisualStyle, appVisualStyleDefaultValue.ToString());

                                switch(appVS.ToLower()) 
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

                            result[msUtility.EMessaggeBoxButtonType.Cancel].onClickedCallback += delegate(syvelinIGui3dButtonProController a)
                            {
                                msUtility.CloseMessageBox();
                            };
                        }
                    };

                    break;

                // Notch row. It uses the "haveNotch" flag, where unset or 0 is off and 1 is on,
                // and flags a settings change on each toggle.
                case EEditLoginRow.HaveNotch:
                    cnt.text.text = msUtility.Translate("Notch mode");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;
                    cnt.flag = true;
                    cnt.withoutIcon = true;

                    // A missing key returns -1, which shows as off like 0.
                    int notchFlag = PlayerPrefs.GetInt("haveNotch", -1);

                    if (notchFlag == -1 || notchFlag == 0)
                    {
                        cnt.setFlagValue(false);
                    }
                    else if (notchFlag == 1)
                    {
                        cnt.setFlagValue(true);
                    }

                    cnt.onFlagValueChange += delegate (syvelinIGui3dEveCustomRowProController sender, bool value)
                    {
                        _callOnEditSettingsCallback = true;

                        if (value == true)
                        {
                            PlayerPrefs.SetInt("haveNotch", 1);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("haveNotch", 0);
                        }
                    };

                break;

                // Save-accounts row. After confirmation, Yes calls
                // AccountsAPI.SaveAccountsToCloud, and No closes the message box.
                case EEditLoginRow.SaveAccounts:

                    cnt.text.text = msUtility.Translate("Save Accounts");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;

                    cnt.setComponentIcon(IconModel.UserIcon, 0.75f);
                    cnt.flag = false;

                    cnt.onClickedComponent += delegate (syvelinIGui3dEveCustomRowProController sender)
                    {
                        Dictionary<msUtility.EMessaggeBoxButtonType, syvelinIGui3dButtonProController> result = msUtility.showGfxMessage("Sure ?", msUtility.EMessaggeBoxLogType.Alert, new string[] { "Yes", "No" }, TextAlignment.Center, false);

                        if (result != null && result.ContainsKey(msUtility.EMessaggeBoxButtonType.Ok) && result.ContainsKey(msUtility.EMessaggeBoxButtonType.Cancel))
                        {
                            result[msUtility.EMessaggeBoxButtonType.Ok].onClickedCallback += delegate (syvelinIGui3dButtonProController a)
                            {
                                AccountsAPI.SaveAccountsToCloud();
                            };

                            result[msUtility.EMessaggeBoxButtonType.Cancel].onClickedCallback += delegate (syvelinIGui3dButtonProController a)
                            {
                                msUtility.CloseMessageBox();
                            };
                        }
                    };

                    break;


                case EEditLoginRow.RestoreAccounts:

                    cnt.text.text = msUtility.Translate("Restore Accounts");
                    cnt.isTextEditable = false;
                    cnt.isPassword = false;

                    cnt.setComponentIcon(IconModel.UserIcon, 0.75f);
                    cnt.flag = false;

                    cnt.onClickedComponent += delegate(syvelinIGui3dEveCustomRowProController sender)
                    {
                        Dictionary<msUtility.EMessaggeBoxButtonType, syvelinIGui3dButtonProController> result = msUtility.showGfxMessage("Sure ?", msUtility.EMessaggeBoxLogType.Alert, new string[] { "Yes", "No" }, TextAlignment.Center, false);

                        if (result != null && result.ContainsKey(msUtility.EMessaggeBoxButtonType.Ok) && result.ContainsKey(msUtility.EMessaggeBoxButtonType.Cancel))
                        {
                            result[msUtility.EMessaggeBoxButtonType.Ok].onClickedCallback += delegate (syvelinIGui3dButtonProController a)
                            {
                            };

                            result[msUtility.EMessaggeBoxButtonType.Cancel].onClickedCallback += delegate (syvelinIGui3dButtonProController a)
                            {
                                msUtility.CloseMessageBox();
                            };
                        }
                    };
                    break;
			}
			
			cnt.text.Update();
			cnt.Update();

			// Each row joins the container as soon as it is built, before the next row is created.
			editLogin.AddEditRow(cnt);

			// The container list is reordered and refreshed after every added row, not only once
			// at the end.
			editLogin.list.Reorder(false);
			editLogin.list.Update();
			editLogin.Update();
		}

		// The container is added to the pop-up after the loop and then laid out once more as a
		// whole.
		popUpEdit.list.AddItem(editLogin);
		popUpEdit.list.Reorder(false);
		popUpEdit.list.Update();
		popUpEdit.Update();
	}
	
	/// <summary>
	/// Creates one account row, adds it to the list and wires its events. Showing one row's
	/// animation hides the others, a favourite toggle is stored by row ID, edit opens
	/// createEditLogin in edit mode, and login raises onConnectLoginCallback. The row's final size
	/// and position come from the next update_presentation.
	/// </summary>
	public syvelinIGui3dEveLoginRowProController addLogin(string name, string ip, string username, string password, Texture2D image, Color32 nameColor, Color32 imageColor, bool isFavourite, bool isNotificationEnabled, bool isEditable, bool autoResolveIP)
	{
        syvelinIGui3dEveLoginRowProController controller = msFactory.CreateLoginItem(name);

        controller.rowStyle = syvelinGui3dSystemPro.skin.loginStyle;

        controller.setData(name, ip, username, password, image, nameColor, imageColor, isFavourite, isNotificationEnabled, isEditable, autoResolveIP);
		
        // The row joins the list before its handlers are attached; the list is refreshed straight
        // away.
        _list.AddItem(controller);
		_list.Update();
		
		// The loop treats every list child as a login row; the one whose ID matches the row that
		// started the animation is left shown.
		controller.onShowAnimation += delegate(syvelinIGui3dEveLoginRowProController sender)
		{
			foreach (syvelinIGui3dEveLoginRowProController c in _list.children)
			{
				if (controller.ID != c.ID)
				{
					c.Hide();
				}
			}
		};
		
		// Favourite changes go to storage immediately by row ID, without waiting for a pop-up to
		// close.
		controller.onFavoriteClick += delegate(syvelinIGui3dEveLoginRowProController sender, bool value)
		{
            accounts.SetFavoriteStorage(sender.ID, value);
		};
		
		// Passes the row's own data object, so changes made in the pop-up go straight into that
		// model until the back action saves it.
		controller.onEditClicked += delegate(syvelinIGui3dEveLoginRowProController sender)
		{
            createEditLogin("Edit ", sender.data, true);
        };
		
		// Sends this row's data model, captured when the row was created.
		controller.onLogin += delegate(syvelinIGui3dEveLoginRowProController sender)
		{
            if (_onConnectLoginCallback != null)
            {
                _onConnectLoginCallback(this, controller.data);
            }
         };
		
		return controller;
	}
    #endregion
    
    #region ##### Private methods #####

    /// <summary>
    /// Builds a full-root overlay with an editable debug-address field, a read-only path line and a
    /// notification status line. Tapping the overlay background dismisses it. Confirming an address
    /// forwards console output and dismisses it too. The shared cursor is black while the overlay
    /// is open and white again after either exit.
    /// </summary>
    private void CreateDebugWindow()
    {
        _debugButton = syvelinGui3dSystemPro.CreateButton();
        _debugButton.item.transform.parent = _baseItem.item.transform;
        _debugButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState){};
        _debugButton.item.mesh.texture = null;
        _debugButton.item.mesh.color = new UnityEngine.Color(0, 0, 0, 0.8f);
        _debugButton.item.mesh.Update();
        // Dismissing restores the cursor colour and hides the keyboard before destroying the
        // overlay and its child fields.
        _debugButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
        {
            syvelinGui3dSystemPro.sharedCursor.colorA = UnityEngine.Color.white;
            syvelinGui3dSystemPro.HideKeyboard();
            GameObject.Destroy(_debugButton.item.gameObject);
            _debugButton = null;
        };
        _debugButton.item.name = "_debugButton";
        _debugButton.text.text = msUtility.Translate("Debug ip address");
        _debugButton.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
        _debugButton.text.color = Color.white;
        _debugButton.text.Update();

        //Ip text.
        _debugIpValue = syvelinGui3dSystemPro.CreateText();
        _debugIpValue.item.name = "_debugIpValue";
        _debugIpValue.item.gameObject.transform.parent = _debugButton.item.transform;
        _debugIpValue.text.password = false;
        _debugIpValue.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
        _debugIpValue.placeholderValue = "";
        // Only the address field takes input; the path line below is read-only.
        _debugIpValue.editable = true;
        _debugIpValue.text.overflow = false;
        _debugIpValue.Update();
        _debugIpValue.item.transform.localPosition = new Vector3(0, 0, -0.002f);
        _debugIpValue.item.mesh.color = new Color32(255, 255, 255, 127);
        _debugIpValue.text.color = Color.black;
        _debugIpValue.placeholderColor = new Color32(0, 0, 0, 127);
        _debugIpValue.item.selectionCallbacks.enableLongDown = true;
        // A long press shows eveSelector.DevID in the field and copies it through msUtility.Copy.
        _debugIpValue.item.selectionCallbacks.onLongDownCallback += delegate (syvelinSelectionManager.SelectionData a)
        {
            _debugIpValue.text.text = eveSelector.DevID;
            _debugIpValue.text.Update();
            msUtility.Copy(eveSelector.DevID);
        };
        _debugIpValue.text.Update();
        // The placeholder shows the saved "debugIP", with ":" and "debugPort" added when a port
        // was saved.
        string debugIP = PlayerPrefs.GetString("debugIP", "insert ip for debug");
        int debugPort = PlayerPrefs.GetInt("debugPort", -1);

        string value = "";

        if (debugPort == -1)
        {
            value = debugIP;
        } else
        {
            value = debugIP + ":" + debugPort;
        }

        _debugIpValue.placeholderValue = value;
        // On Done the input is split at ':'. The first part must parse as an IP address or the
        // default is kept, and the second part sets the port. The finally block forwards the
        // console, saves both values and closes the overlay even after an error. Examples: an
        // address followed by ":9000" uses port 9000. An address with no colon throws on parts[1],
        // which is logged, and keeps port 10000. An address followed by ":abc" gives port 0,
        // because TryParse zeroes its out value.
        _debugIpValue.onKeyboardCallback += delegate(syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController)
        {
            if (eAction == syvelinKeyboardManagerController.EKeybordAction.Done) 
            {
                // Defaults used when the typed text does not supply a valid value.
                String ip = "192.168.1.1";
                UInt16 port = 10000;

                try {

                    String[] parts = textController.text.text.Split(':');

                    System.Net.IPAddress parsedIp;

                    // parsedIp.ToString() is saved, so the stored address is in the form IPAddress
                    // prints.
                    if (System.Net.IPAddress.TryParse(parts[0], out parsedIp))
                    {
                        ip = parsedIp.ToString();
                    } 

                    // A port above 65535 fails the UInt16 parse and also leaves 0.
                    UInt16.TryParse(parts[1], out port);

                } catch(Exception e)
                {
                    syvelin.Console.WriteLine("Error on connect to debug --> " + e.Message);
                } finally {
                    syvelin.Console.ForwardTo(ip, port);

                    syvelin.Console.WriteLine("Connected to ip --> " + ip + " and port --> " + port);

                    PlayerPrefs.SetString("debugIP", ip);
                    PlayerPrefs.SetInt("debugPort", (int)port);

                    GameObject.Destroy(_debugButton.item.gameObject);
                    _debugButton = null;
                }
                
                syvelinGui3dSystemPro.sharedCursor.colorA = UnityEngine.Color.white;
            }
        };

        // The cursor turns black so it shows against the white input fields. Both exit paths set
        // it back to white.
        syvelinGui3dSystemPro.sharedCursor.colorA = UnityEngine.Color.black;

        _debugIpValue.text.Update();

        //Custom file path text.
        _debugCustomFilePath = syvelinGui3dSystemPro.CreateText();
        _debugCustomFilePath.item.name = "_debugCustomFilePath";
        _debugCustomFilePath.item.gameObject.transform.parent = _debugButton.item.transform;
        _debugCustomFilePath.text.password = false;
        _debugCustomFilePath.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
        _debugCustomFilePath.placeholderValue = "";
        // Read-only line showing a relative path built with the platform's directory separator.
        _debugCustomFilePath.editable = false;
        _debugCustomFilePath.text.overflow = false;
        _debugCustomFilePath.Update();
        _debugCustomFilePath.item.mesh.color = new Color32(255, 255, 255, 127);
        _debugCustomFilePath.text.color = Color.black;
        _debugCustomFilePath.placeholderColor = new Color32(0, 0, 0, 127);

        var filePath = Globals.DirectorySeparatorChar + "jalrovex" + Globals.DirectorySeparatorChar + "autologin.json";

        _debugCustomFilePath.placeholderValue = filePath;
        _debugCustomFilePath.text.Update();
        _debugCustomFilePath.Update();

        // notification debug
        _debugNotificationID = syvelinGui3dSystemPro.CreateText();
        _debugNotificationID.item.name = "_debugNotificationID";
        _debugNotificationID.item.gameObject.transform.parent = _debugButton.item.transform;
        _debugNotificationID.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
        _debugNotificationID.text.overflow = false;
        _debugNotificationID.item.mesh.color = new Color32(255, 255, 255, 127);
        _debugNotificationID.text.color = Color.black;

        // The status line shows one of three texts. With notifications enabled, the text depends
        // on whether a registration ID exists. With them disabled, it says so. When the model or
        // its notification manager is null, it reports an error.
        if (msUtility.eve_model != null && msUtility.eve_model.NotificationManager != null) // E.g. EVE Simulator can be null
        {
            if (msUtility.eve_model.NotificationManager.enableNotification == true)
            {
                _debugNotificationID.text.text = string.IsNullOrEmpty(msUtility.eve_model.NotificationManager.RegistrationId) ? "Notification NOT OK" : "Notification OK";
            }
            else
            {
                _debugNotificationID.text.text = "Notifications are disabled";
            }
        }
        else
        {
            _debugNotificationID.text.text = "NOTIFICATION ERROR";
        }

        _debugNotificationID.text.Update();
        _debugNotificationID.Update();

        update_presentation();
    }

    /// <summary>
    /// Rebuilds the list from storage: it removes all rows, reloads accounts and adds one row per
    /// stored account in storage order, then runs a layout pass.
    /// </summary>
    private void LoadAccountList(bool firstLoad)
    {
        // The list is emptied before storage is reloaded, so rows for removed accounts do not
        // stay.
        _list.RemoveAllItems(true);

        accounts.LoadStorage();

        var storage = accounts.allAccounts;

        foreach (syvelinIAccount pair in storage)
        {
            // Stored values are converted for the row. Image bytes become a texture only when
            // non-empty. Hex colours go through ColorFromHex, with colorName for the title and
            // color for the picture. notification and isEditable are true unless exactly "false",
            // and a missing autoResolveIP counts as false.
            if (pair.image != null && pair.image.Length > 0)
            {
                addLogin(pair.name, pair.host, pair.user, pair.password, syvelinResourcesBuilder.BuildTexture2D(pair.image), syvelinMathUtility.ColorFromHex(pair.colorName), syvelinMathUtility.ColorFromHex(pair.color), pair.isFavorite, pair.notification == "false" ? false : true, pair.isEditable == "false" ? false : true, pair.autoResolveIP.GetValueOrDefault(false));
            } else
            {
                addLogin(pair.name, pair.host, pair.user, pair.password, null, syvelinMathUtility.ColorFromHex(pair.colorName), syvelinMathUtility.ColorFromHex(pair.color), pair.isFavorite, pair.notification == "false" ? false : true, pair.isEditable == "false" ? false : true, pair.autoResolveIP.GetValueOrDefault(false));
            }
        }

        update_presentation();
    }

    /// <summary>
    /// Acts only while the debug overlay exists. With effects on, it moves the overlay, its fields
    /// and the cursor to the blur layer whenever the system supplies blur settings, and shows the
    /// blurred render texture behind them. With effects off, the overlay becomes black at 0.2
    /// transparency.
    /// </summary>
    private void setBlur()
    {
        if (_debugButton != null)
        { 
            if (msUtility.useFX == true)
            {
                int mainLayer;
                RenderTexture blurTexture;
                Vector2 blurOffset;
                Vector2 blurSize;

                // When no blur settings come back, the layers and texture stay as they were, but
                // the white tint below is still applied.
                if(syvelinGui3dSystemPro.GetBluredTextureSetting(_debugButton, out mainLayer, out blurTexture, out blurOffset, out blurSize))
                {
                    _debugButton.item.layer = mainLayer;
                    _debugIpValue.item.layer = mainLayer;
                    _debugCustomFilePath.item.layer = mainLayer;
                    _debugNotificationID.item.layer = mainLayer;
                    syvelinGui3dSystemPro.sharedCursor.item.layer = mainLayer;

                    _debugButton.item.mesh.textureRender = blurTexture;
                    _debugButton.item.mesh.textureOffset = blurOffset;
                    _debugButton.item.mesh.textureSize = blurSize;
                }

                _debugButton.item.mesh.color = Color.white;
                _debugButton.text.color = syvelinGui3dSystemPro.skin.textColor;
                _debugButton.text.Update();
            }
            else
            {
                // No-effects look: a plain black backdrop.
                _debugButton.item.mesh.color = Color.black;
                _debugButton.item.transparency = 0.2f;
                _debugButton.text.Update();
            }
        }
    }

    /// <summary>
    /// Lets the host dismiss the idle numeric pad and the pin pop-up. Each one is skipped when it
    /// is already null.
    /// </summary>
    public void ClosePinPopUp()
    {
        if (_numericPad != null)
        {
            GameObject.Destroy(_numericPad.item.gameObject);
            _numericPad = null;
        }

        if (popUpPin != null)
        {
            GameObject.Destroy(popUpPin.item.gameObject);
            popUpPin = null;
        }
    }

    /// <summary>
    /// Progress strip shared by backup upload and restore. While it is non-null the Backup row
    /// starts no new upload, and the settings close handler and the transfer handlers destroy it
    /// and set it to null.
    /// </summary>
    private syvelinIGui3dEveLoginLoaderProController _backupProgress = null;

    /// <summary>
    /// One link in the restore chain. A successful response is saved under the last path segment of
    /// files[currentIndex] in the user data directory. A failure is logged and skipped. The handler
    /// then advances the index and posts the next request through the same client. Example with 3
    /// files: it runs for indexes 0, 1 and 2; after the third the index becomes 3, equals the
    /// count, and the strip is removed.
    /// </summary>
    private void onFileDownloaded(HttpResponseMessage response, string userID, string appID, int currentIndex, List<object> files, HttpClient client)
    {
        if (response != null && response.IsSuccessStatusCode == true)
        {
            // Only the text after the last '/' is kept, so "a/b/c.dat" is saved as c.dat directly
            // in the user data directory.
            var explodedUrl = files[currentIndex].ToString().Split('/');
            var fileName = explodedUrl.Last();
            var localFilePath = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + fileName;

            Debug.Log("done file " + fileName);

            // An existing file with the same name is deleted first, then replaced by the
            // downloaded bytes.
            if (File.Exists(localFilePath) == true)
            {
                File.Delete(localFilePath);
            }

            File.WriteAllBytes(localFilePath, response.ReadAsByteArray());
        }
        else
        {
            Debug.Log(string.Format("error on download file {0}", currentIndex));
        }

        // The index advances even after a failed download, so one bad file does not stop the files
        // after it.
        currentIndex += 1;

        if(_backupProgress != null)
        {
            _backupProgress.Slider.SetValue(currentIndex);
            _backupProgress.setInfo(string.Format("{0} %", currentIndex));
        }

        // More files remain while the count is greater than the new index. The next request goes
        // out from inside this callback, so the downloads run strictly one after another.
        if (files.Count > currentIndex)
        {
            var firstUrl = files[currentIndex].ToString();

            FormUrlEncodedContent content = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                { "filePath", firstUrl }
            });

            client.Post(new System.Uri("http://203.0.113.10:8080/api/backup/" + userID + "/download?appName=" + appID), content, HttpCompletionOption.AllResponseContent, delegate (HttpResponseMessage responseCallback)
            {
                onFileDownloaded(responseCallback, userID, appID, currentIndex, files, client);
            }, null);
        } else
        {
            Debug.Log("done all files");

            if (_backupProgress != null)
            {
                GameObject.Destroy(_backupProgress.item.gameObject);
                _backupProgress = null;
            }
        }
    }

    #endregion
}
