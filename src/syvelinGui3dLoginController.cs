/*
 * Runs a 3D login panel that shows stored connection profiles (name, host, user, password) one at
 * a time and lets the user page through them, edit them, add one from a blank slot past the end,
 * and drop one whose fields were all cleared. onAwake must run first: it builds every child widget
 * and creates the profile list that AddLogin and loginIndex use. Each button handler first copies
 * edited field text back into the current profile and reports it through the change callback, then
 * does its own work. Layout is recomputed from the base item's size whenever Update, a screen
 * change or a size change calls update_presentation. Profiles live only in memory, and outside
 * code learns of creation, change and deletion through the callbacks.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class syvelinGui3dLoginController : syvelinIGui3dLoginController, syvelinIGui3dBaseController
{
    /// <summary>
    /// One stored profile. Its fields start as empty strings, but AddLogin assigns whatever it is
    /// passed.
    /// </summary>
    private class Login
    {
        public string name = "";
        public string host = "";
        public string user = "";
        public string password = "";
    }

    /// <summary>
    /// Ordered profiles. It is created at the end of onAwake, so AddLogin or loginIndex used before
    /// onAwake would throw on the null list.
    /// </summary>
    private List<Login> _logins;
    /// <summary>
    /// Ranges from 0 to _logins.Count. The value Count is the blank new-profile slot:
    /// get_current_login returns null there and Prev/Next may turn the typed text into a new
    /// profile.
    /// </summary>
    private Int32 _loginIndex;

    /// <summary>
    /// Cleared by each button handler after the write-back. The loginIndex setter neither reads nor
    /// clears it.
    /// </summary>
    private bool _currentLoginChanged;

    /// <summary>
    /// Root item of the panel. Its size and corner radius drive every position and size in
    /// update_presentation.
    /// </summary>
    private syvelinGui3dItem _baseItem;
    /// <summary>
    /// Header text. The height of its text bounds decides where the first field row starts.
    /// </summary>
    private syvelinGui3dMeshText _textItem;

    private syvelinGui3dList _listConnections;

    /// <summary>
    /// Static captions beside the value fields. They are non-interactive and have a translucent
    /// background.
    /// </summary>
    private syvelinIGui3dTextController _txtName;
    private syvelinIGui3dTextController _txtHost;
    private syvelinIGui3dTextController _txtUser;
    private syvelinIGui3dTextController _txtPassword;

    /// <summary>
    /// Editable fields. GetCurrentLogin and the write-back in each handler read their text, not the
    /// stored Login.
    /// </summary>
    private syvelinIGui3dTextController _txtNameValue;
    private syvelinIGui3dTextController _txtHostValue;
    private syvelinIGui3dTextController _txtUserValue;
    private syvelinIGui3dTextController _txtPasswordValue;

    private syvelinIGui3dButtonController _btnOk;
    private syvelinIGui3dButtonController _btnCancel;

    private syvelinIGui3dButtonController _btnNext;
    private syvelinIGui3dButtonController _btnPrev;

    /// <summary>
    /// Each one is null until set, and every handler checks for null before calling.
    /// </summary>
    private syvelinLoginOnCancelCallback _onCancelCallback;
    private syvelinLoginOnOkCallback _onOkCallback;
    private syvelinLoginOnPrevCallback _onPrevCallback;
    private syvelinLoginOnNextCallback _onNextCallback;

    /// <summary>
    /// Tell outside code when a profile is added, removed or rewritten, so it can keep its own copy
    /// in step.
    /// </summary>
    private syvelinLoginOnCreateLoginCallback _onCreateLoginCallback;
    private syvelinLoginOnDeleteLoginCallback _onDeleteLoginCallback;
    private syvelinLoginOnChangeLoginCallback _onChangeLoginCallback;

    public syvelinIGui3dItem                    item { get { return _baseItem; } }
    public syvelinIGui3dMeshText                text { get { return _textItem; } }
    public float                          zHeight { get { return 0.0f; } }

    /// <summary>
    /// These expose the editable value fields, not the caption labels.
    /// </summary>
    public syvelinIGui3dTextController        textName { get { return _txtNameValue; } }
    public syvelinIGui3dTextController        textHost { get { return _txtHostValue; } }
    public syvelinIGui3dTextController        textUser { get { return _txtUserValue; } }
    public syvelinIGui3dTextController    textPassword { get { return _txtPasswordValue; } }
    public syvelinIGui3dButtonController       btnOk   { get { return _btnOk; } }
    public syvelinIGui3dButtonController       btnCancel   { get { return _btnCancel; } }

    public syvelinIGui3dButtonController       btnPrev { get { return _btnPrev; } }
    public syvelinIGui3dButtonController       btnNext { get { return _btnNext; } }

    public syvelinLoginOnCancelCallback     onCancelCallback { get { return _onCancelCallback; } set { _onCancelCallback = value; } }
    public syvelinLoginOnOkCallback         onOkCallback     { get { return _onOkCallback; } set { _onOkCallback = value; } }
    public syvelinLoginOnPrevCallback       onPrevCallback   { get { return _onPrevCallback; } set { _onPrevCallback = value; } }
    public syvelinLoginOnNextCallback       onNextCallback   { get { return _onNextCallback; } set { _onNextCallback = value; } }

    public syvelinLoginOnCreateLoginCallback    onCreateLoginCallback   { get { return _onCreateLoginCallback; } set { _onCreateLoginCallback = value; } }
    public syvelinLoginOnDeleteLoginCallback    onDeleteLoginCallback   { get { return _onDeleteLoginCallback; } set { _onDeleteLoginCallback = value; } }
    public syvelinLoginOnChangeLoginCallback    onChangeLoginCallback   { get { return _onChangeLoginCallback; } set { _onChangeLoginCallback = value; } }

    public Int32 loginIndex
    {
        get
        {
            return _loginIndex;
        }
        // A negative value is clamped to 0. A value past the end, including any value when the
        // list is empty, moves the index to the new-profile slot (Count) and blanks the fields.
        set
        {
            // Example with 3 profiles: setting 5 gives 3 and blank fields, and setting -2 gives 0
            // and shows profile 0. With an empty list, any value gives 0 and blank fields. Field
            // text is replaced without copying unsaved edits back first.
            _loginIndex = value;

            bool updateLoginField = true;

            if(_loginIndex < 0)
            {
                _loginIndex = 0;
                updateLoginField = true;
            }

            if(_loginIndex > _logins.Count - 1)
            {
                _loginIndex = _logins.Count;
                if(_loginIndex < 0)
                {
                    _loginIndex = 0;
                }

                updateLoginField = false;
            }

            if(updateLoginField)
            {
                login_update();
            }
            else
            {
                login_clear();
            }
        }
    }

    /// <summary>
    /// Recomputes the whole layout on every call.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }

    /// <summary>
    /// Appends at the end and leaves the index, the fields and the callbacks alone. Duplicates are
    /// allowed. If the index sat on the blank slot, it now names this new profile while the fields
    /// keep their old text; setting loginIndex afterwards refreshes them.
    /// </summary>
    public void AddLogin(string strName, string strHost, string strUser, string strPassword)
    {
        Login login = new Login();
        login.name = strName;
        login.host = strHost;
        login.user = strUser;
        login.password = strPassword;

        _logins.Add(login);
    }

    /// <summary>
    /// Reads the four value fields directly, so it returns unsaved edits and also works on the
    /// blank slot.
    /// </summary>
    public void GetCurrentLogin(out string strName, out string strHost, out string strUser, out string strPassword)
    {
        strName = _txtNameValue.text.text;
        strHost = _txtHostValue.text.text;
        strUser = _txtUserValue.text.text;
        strPassword = _txtPasswordValue.text.text;
    }

    public void onAwake(UnityEngine.GameObject oObj)
    {
        // Children are placed 0.01 toward negative local z from the base. The x and y values are
        // only provisional until update_presentation runs.
        Vector3 pos = new Vector3(0.0f, 0.0f, -0.01f);


        _baseItem = new syvelinGui3dItem();
        // Binds the base item to oObj and its BoxCollider with this controller. The three
        // callbacks added next make screen and size changes re-run the layout and make layer
        // changes reach every child.
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(this.onScreenChanged);
        _baseItem.onLayerChangedCallback  += new syvelinOnLayerChangedCallback(this.onLayerChanged);
        _baseItem.onSizeChangedCallback   += new syvelinOnSizeChangedCallback(this.onSizeChanged);
        _baseItem.mesh.color              =  syvelinGui3dSystem.backgroundColorWidget;
        _baseItem.mesh.cornerResolution   = syvelinGui3dSystem.cornerResolutionWidget;
        _baseItem.mesh.cornerRadius       = syvelinGui3dSystem.cornerRadiusWidget;
        _baseItem.mesh.Update();

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name   = "_txtItem";
        _textItem.text              = "Welcome";
        // The header uses three times the base font size.
        _textItem.fontSize          = syvelinGui3dSystem.fontSize * 3.0f;
        _textItem.anchor            = TextAnchor.UpperCenter;
        _textItem.color             = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = pos;


        // Copy of the background colour at alpha 0.2, used behind the caption labels.
        Color color2D = syvelinGui3dSystem.backgroundColor;
        color2D.a = 0.2f;

        // Prev and Next each get only one rounded corner through cornerMask, and their click
        // handlers step through the profile list.
        _btnNext = syvelinGui3dSystem.Create3dButton().syvelinController;
        _btnNext.item.gameObject.name    = "_btnNext";
        _btnNext.text.text          = "Next";
        _btnNext.item.mesh.cornerResolution  = syvelinGui3dSystem.cornerResolutionWidget;
        _btnNext.item.mesh.cornerRadius      = syvelinGui3dSystem.cornerRadiusWidget;
        _btnNext.item.mesh.cornerMask        = (int)syvelinGui3dMeshCornerMask.TopRight;
        _btnNext.item.mesh.Update();
        _btnNext.onClickedCallback += new syvelinButtonOnClickedCallback(this.onBtnNext);
        _btnNext.item.transform.parent = oObj.transform;

        _btnPrev = syvelinGui3dSystem.Create3dButton().syvelinController;
        _btnPrev.item.gameObject.name    = "_btnPrev";
        _btnPrev.text.text          = "Prev";
        _btnPrev.item.mesh.cornerResolution  = syvelinGui3dSystem.cornerResolutionWidget;
        _btnPrev.item.mesh.cornerRadius      = syvelinGui3dSystem.cornerRadiusWidget;
        _btnPrev.item.mesh.cornerMask        = (int)syvelinGui3dMeshCornerMask.TopLeft;
        _btnPrev.item.mesh.Update();
        _btnPrev.onClickedCallback += new syvelinButtonOnClickedCallback(this.onBtnPrev);
        _btnPrev.item.transform.parent = oObj.transform;

        // Small horizontal inset of the text inside each label and field.
        Vector3 offset = new Vector3(0.01f, 0.0f, 0.0f);

        _txtName = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtName.item.gameObject.name    = "_txtName";
        _txtName.text.text          = "Name";
        _txtName.text.offset        = offset;
        _txtName.item.isInteractive = false;
        _txtName.item.mesh.color    = color2D;
        _txtName.item.transform.parent = oObj.transform;
        _txtName.item.transform.localPosition = pos;

        _txtHost = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtHost.item.gameObject.name    = "_txtHost";
        _txtHost.text.text          = "Host";
        _txtHost.text.offset        = offset;
        _txtHost.item.mesh.color    = color2D;
        _txtHost.item.isInteractive = false;
        _txtHost.item.transform.parent = oObj.transform;
        _txtHost.item.transform.localPosition = pos;

        _txtUser = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtUser.item.gameObject.name     = "_txtUser";
        _txtUser.text.text           = "User";
        _txtUser.text.offset         = offset;
        _txtUser.item.mesh.color     = color2D;
        _txtUser.item.isInteractive  = false;
        _txtUser.item.transform.parent = oObj.transform;
        _txtUser.item.transform.localPosition = pos;


        _txtPassword = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtPassword.item.gameObject.name = "_txtPassword";
        _txtPassword.text.text       = "Password";
        _txtPassword.text.offset     = offset;
        _txtPassword.item.mesh.color = color2D;
        _txtPassword.item.isInteractive = false;
        _txtPassword.item.transform.parent = oObj.transform;
        _txtPassword.item.transform.localPosition = pos;


        _txtNameValue = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtNameValue.item.gameObject.name    = "_txtNameValue";
        _txtNameValue.text.text          = "";
        _txtNameValue.text.offset        = offset;
        _txtNameValue.text.textPlaceholder = "Name e.g. Example Office";
        _txtNameValue.text.editable      = true;
        _txtNameValue.keyboadAlert       = false;
        _txtNameValue.keyboadSecure      = false;
        _txtNameValue.keyboadAutoCorrection = true;
        // The name field keeps autocorrection on. The host field below uses the URL keyboard
        // layout with autocorrection off.
        _txtNameValue.keyboadType        = TouchScreenKeyboardType.Default;
        _txtNameValue.item.transform.parent = oObj.transform;
        _txtNameValue.item.transform.localPosition = pos;
        // Each value field marks the profile as edited.
        _txtNameValue.onEditChangeCallback += (syvelinIGui3dTextController oText) =>
        {
            _currentLoginChanged = true;
        };

        _txtHostValue = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtHostValue.item.gameObject.name    = "_txtHostValue";
        _txtHostValue.text.text          = "";
        _txtHostValue.text.offset        = offset;
        _txtHostValue.text.textPlaceholder = "Host e.g. demo.example:18000";
        _txtHostValue.text.editable      = true;
        _txtHostValue.keyboadAlert       = false;
        _txtHostValue.keyboadSecure      = false;
        _txtHostValue.keyboadAutoCorrection = false;
        _txtHostValue.keyboadType        = TouchScreenKeyboardType.URL;
        _txtHostValue.item.transform.parent = oObj.transform;
        _txtHostValue.item.transform.localPosition = pos;
        _txtHostValue.onEditChangeCallback += (syvelinIGui3dTextController oText) =>
        {
            _currentLoginChanged = true;
        };

        _txtUserValue = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtUserValue.item.gameObject.name    = "_txtUserValue";
        _txtUserValue.text.text          = "";
        _txtUserValue.text.offset        = offset;
        _txtUserValue.text.textPlaceholder = "User e.g. demo";
        _txtUserValue.text.editable      = true;
        _txtUserValue.keyboadAlert       = false;
        _txtUserValue.keyboadSecure      = false;
        _txtUserValue.keyboadAutoCorrection = false;
        _txtUserValue.keyboadType        = TouchScreenKeyboardType.Default;
        _txtUserValue.item.transform.parent = oObj.transform;
        _txtUserValue.item.transform.localPosition = pos;
        _txtUserValue.onEditChangeCallback += (syvelinIGui3dTextController oText) =>
        {
            _currentLoginChanged = true;
        };

        _txtPasswordValue = syvelinGui3dSystem.Create3dText().syvelinController;
        _txtPasswordValue.item.gameObject.name    = "_txtPasswordValue";
        _txtPasswordValue.text.text          = "";
        _txtPasswordValue.text.offset        = offset;
        _txtPasswordValue.text.textPlaceholder = "User password ?";
        _txtPasswordValue.text.editable      = true;
        // Marks the field as a password and asks for a secure keyboard with the alert setting on.
        _txtPasswordValue.text.password      = true;
        _txtPasswordValue.keyboadAlert       = true;
        _txtPasswordValue.keyboadSecure      = true;
        _txtPasswordValue.keyboadAutoCorrection = false;
        _txtPasswordValue.keyboadType        = TouchScreenKeyboardType.Default;
        _txtPasswordValue.item.transform.parent = oObj.transform;
        _txtPasswordValue.item.transform.localPosition = pos;
        _txtPasswordValue.onEditChangeCallback += (syvelinIGui3dTextController oText) =>
        {
            _currentLoginChanged = true;
        };

        _btnOk = syvelinGui3dSystem.Create3dButton().syvelinController;
        _btnOk.item.gameObject.name             = "_btnOk";
        _btnOk.item.mesh.cornerMask             = (int)syvelinGui3dMeshCornerMask.BottomLeft;
        _btnOk.item.mesh.cornerResolution       = syvelinGui3dSystem.cornerResolutionWidget;
        _btnOk.item.mesh.cornerRadius           = syvelinGui3dSystem.cornerRadiusWidget;
        // Connect and Cancel use twice the base font size.
        _btnOk.text.fontSize                    = syvelinGui3dSystem.fontSize * 2.0f;
        _btnOk.text.text                        = "Connect";
        _btnOk.onClickedCallback                += new syvelinButtonOnClickedCallback(this.onBtnOk);
        _btnOk.item.transform.parent            = oObj.transform;
        _btnOk.item.transform.localPosition     = pos;

        _btnCancel = syvelinGui3dSystem.Create3dButton().syvelinController;
        _btnCancel.item.gameObject.name         = "_btnCancel";
        _btnCancel.item.mesh.cornerMask         = (int)syvelinGui3dMeshCornerMask.BottomRight;
        _btnCancel.item.mesh.cornerResolution   = syvelinGui3dSystem.cornerResolutionWidget;
        _btnCancel.item.mesh.cornerRadius       = syvelinGui3dSystem.cornerRadiusWidget;
        _btnCancel.text.fontSize                = syvelinGui3dSystem.fontSize * 2.0f;
        _btnCancel.text.text                    = "Cancel";
        _btnCancel.onClickedCallback            += new syvelinButtonOnClickedCallback(this.onBtnCancel);
        _btnCancel.item.transform.parent        = oObj.transform;
        _btnCancel.item.transform.localPosition = pos;


        // Created last. Nothing in onAwake reads the list before this point.
        _logins = new List<Login>();
    }

    public void onDestroy()
    {
        _baseItem.Term();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Copies the panel object's new layer onto the header text and onto every child widget, so
        // the whole panel shares one layer.
        GameObject oTextObj = _textItem.gameObject;
        syvelinIGui3dItem oGOBtnCancel  = _btnCancel.item;
        syvelinIGui3dItem oGOBtnOk      = _btnOk.item;

        syvelinIGui3dItem oGOTxtName  = _txtName.item;
        syvelinIGui3dItem oGOTxtHost  = _txtHost.item;
        syvelinIGui3dItem oGOTxtUser  = _txtUser.item;
        syvelinIGui3dItem oGOTxtPassword  = _txtPassword.item;

        syvelinIGui3dItem oGOTxtNameValue  = _txtNameValue.item;
        syvelinIGui3dItem oGOTxtHostValue  = _txtHostValue.item;
        syvelinIGui3dItem oGOTxtUserValue  = _txtUserValue.item;
        syvelinIGui3dItem oGOTxtPasswordValue  = _txtPasswordValue.item;

        syvelinIGui3dItem oGOBtnPrev  = _btnPrev.item;
        syvelinIGui3dItem oGOBtnNext  = _btnNext.item;

        int layer = oObj.layer;

        oGOBtnPrev.layer =
        oGOBtnNext.layer = layer;

        oGOBtnCancel.layer = layer;
        oGOBtnOk.layer     = layer;

        oGOTxtPasswordValue.layer  = layer;
        oGOTxtUserValue.layer      = layer;
        oGOTxtHostValue.layer      = layer;
        oGOTxtNameValue.layer      = layer;

        oGOTxtPassword.layer  = layer;
        oGOTxtUser.layer      = layer;
        oGOTxtHost.layer      = layer;
        oGOTxtName.layer      = layer;

        oTextObj.layer = layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    private void onBtnCancel(syvelinIGui3dButtonController oBtn)
    {
        // Null when the index is on the blank slot. In that case edits are not stored anywhere,
        // but the flag is still cleared.
        Login login = get_current_login();
        // This flag is set by the edit callbacks of the four value fields.
        if(_currentLoginChanged)
        {
            // The old name is kept before the overwrite so the change callback can name the
            // profile as it was.
            string strOldName = "";
            if(login != null)
            {
                strOldName = login.name;

                login.name     = _txtNameValue.text.text;
                login.host     = _txtHostValue.text.text;
                login.user     = _txtUserValue.text.text;
                login.password = _txtPasswordValue.text.text;

                if(_onChangeLoginCallback != null)
                {
                    _onChangeLoginCallback(this, strOldName, login.name, login.host, login.user, login.password);
                }
            }

            _currentLoginChanged = false;
        }

        // Even on cancel, any edits have already been stored in the profile and reported before
        // this callback runs.
        if(_onCancelCallback != null)
            _onCancelCallback(this);
    }
    /// <summary>
    /// Same write-back as cancel, then the ok callback. Unlike Prev and Next, it neither creates a
    /// profile from the blank slot nor removes an emptied one. The caller can read the fields
    /// through GetCurrentLogin.
    /// </summary>
    private void onBtnOk(syvelinIGui3dButtonController oBtn)
    {
        Login login = get_current_login();
        if(_currentLoginChanged)
        {
            string strOldName = "";
            if(login != null)
            {
                strOldName = login.name;
                login.name     = _txtNameValue.text.text;
                login.host     = _txtHostValue.text.text;
                login.user     = _txtUserValue.text.text;
                login.password = _txtPasswordValue.text.text;

                if(_onChangeLoginCallback != null)
                {
                    _onChangeLoginCallback(this, strOldName, login.name, login.host, login.user, login.password);
                }
            }

            _currentLoginChanged = false;
        }
        if(_onOkCallback != null)
            _onOkCallback(this);
    }

    /// <summary>
    /// Order matters: write back edits, create a profile from the blank slot, remove the current
    /// profile if every field is empty, then step back and show the result.
    /// </summary>
    private void onBtnPrev(syvelinIGui3dButtonController oBtn)
    {
        Login login = get_current_login();
        if(_currentLoginChanged)
        {
            string strOldName = "";
            if(login != null)
            {
                strOldName = login.name;

                login.name     = _txtNameValue.text.text;
                login.host     = _txtHostValue.text.text;
                login.user     = _txtUserValue.text.text;
                login.password = _txtPasswordValue.text.text;

                if(_onChangeLoginCallback != null)
                {
                    _onChangeLoginCallback(this, strOldName, login.name, login.host, login.user, login.password);
                }
            }

            _currentLoginChanged = false;
        }

        // After AddLogin the old index (the old Count) names the new profile. Example: with 2
        // profiles, index 2 and only a typed name, the list grows to 3, index 2 is the new one,
        // and it is not removed because its name is not empty.
        if(_loginIndex == _logins.Count)
        {
            if( !string.IsNullOrEmpty(_txtNameValue.text.text) ||
                !string.IsNullOrEmpty(_txtHostValue.text.text) ||
                !string.IsNullOrEmpty(_txtUserValue.text.text) ||
                !string.IsNullOrEmpty(_txtPasswordValue.text.text) )
            {
                AddLogin(_txtNameValue.text.text, _txtHostValue.text.text, _txtUserValue.text.text, _txtPasswordValue.text.text);

                if(_onCreateLoginCallback != null)
                {
                    _onCreateLoginCallback(this, _txtNameValue.text.text, _txtHostValue.text.text, _txtUserValue.text.text, _txtPasswordValue.text.text);
                }
            }
        }

        // When the user cleared all four fields of a stored profile, the write-back has already
        // stored empty strings in it. The delete callback therefore receives empty values, and
        // only the earlier change callback carried the old name.
        login = login_remove_empty();
        if(login != null)
        {
            if(_onDeleteLoginCallback != null)
            {
                _onDeleteLoginCallback(this, login.name, login.host, login.user, login.password);
            }
        }

        // After a removal at index i, the following profile has moved into i, so stepping back
        // lands on i-1. Example: A, B, C at index 1 with B emptied leaves A, C and index 0. Index
        // 0 clamps to 0.
        _loginIndex--;
        if(_loginIndex < 0)
        {
            _loginIndex = 0;
        }

        // With an empty list this leaves the fields as they are. They are already blank in that
        // case, because only an all-empty profile is removed.
        login_update();

        if(_onPrevCallback != null)
            _onPrevCallback(this);
    }

    /// <summary>
    /// Same first steps as onBtnPrev; only the step and its end case differ.
    /// </summary>
    private void onBtnNext(syvelinIGui3dButtonController oBtn)
    {
        Login login = get_current_login();
        if(_currentLoginChanged)
        {
            string strOldName = "";
            if(login != null)
            {
                strOldName = login.name;

                login.name     = _txtNameValue.text.text;
                login.host     = _txtHostValue.text.text;
                login.user     = _txtUserValue.text.text;
                login.password = _txtPasswordValue.text.text;

                if(_onChangeLoginCallback != null)
                {
                    _onChangeLoginCallback(this, strOldName, login.name, login.host, login.user, login.password);
                }
            }

            _currentLoginChanged = false;
        }

        if(_loginIndex == _logins.Count)
        {
            if( !string.IsNullOrEmpty(_txtNameValue.text.text) ||
                !string.IsNullOrEmpty(_txtHostValue.text.text) ||
                !string.IsNullOrEmpty(_txtUserValue.text.text) ||
                !string.IsNullOrEmpty(_txtPasswordValue.text.text) )
            {
                AddLogin(_txtNameValue.text.text, _txtHostValue.text.text, _txtUserValue.text.text, _txtPasswordValue.text.text);

                if(_onCreateLoginCallback != null)
                {
                    _onCreateLoginCallback(this, _txtNameValue.text.text, _txtHostValue.text.text, _txtUserValue.text.text, _txtPasswordValue.text.text);
                }
            }
        }

        login = login_remove_empty();
        if(login != null)
        {
            if(_onDeleteLoginCallback != null)
            {
                _onDeleteLoginCallback(this, login.name, login.host, login.user, login.password);
            }
        }

        // Example: 3 profiles at index 2 move to 3, the blank slot. With A, B, C at index 1 and B
        // emptied, the list becomes A, C and index 2 equals Count, so the blank slot is shown.
        // From the blank slot with empty fields, the index stays at Count.
        _loginIndex += 1;
        if(_loginIndex >= _logins.Count)
        {
            _loginIndex = _logins.Count;
            login_clear();
            // Landing on the blank slot returns before the next callback, so onNextCallback fires
            // only when a stored profile is shown.
            return;
        }
        else
        {
            login_update();
        }

        if(_onNextCallback != null)
            _onNextCallback(this);
    }

    /// <summary>
    /// Blanks the four value fields and redraws them. It changes neither the list, the index nor
    /// the edit flag.
    /// </summary>
    private void login_clear()
    {
        _txtNameValue.text.text = "";
        _txtHostValue.text.text = "";
        _txtUserValue.text.text = "";
        _txtPasswordValue.text.text = "";

        _txtNameValue.Update();
        _txtHostValue.Update();
        _txtUserValue.Update();
        _txtPasswordValue.Update();
    }
    /// <summary>
    /// Copies the selected profile into the fields. On the blank slot or with an empty list it does
    /// nothing, and the fields keep their text.
    /// </summary>
    private void login_update()
    {
        if(_logins.Count > 0 && _loginIndex <= _logins.Count - 1)
        {
            Login login = _logins[_loginIndex];

            _txtNameValue.text.text = login.name;
            _txtHostValue.text.text = login.host;
            _txtUserValue.text.text = login.user;
            _txtPasswordValue.text.text = login.password;

            _txtNameValue.Update();
            _txtHostValue.Update();
            _txtUserValue.Update();
            _txtPasswordValue.Update();
        }
    }

    /// <summary>
    /// Emptiness is judged from the field text, not from the stored profile. Returns the removed
    /// profile so the caller can report it, or null when nothing was removed, including on the
    /// blank slot.
    /// </summary>
    private Login login_remove_empty()
    {
        Login login = null;

        if(_logins.Count > 0 && _loginIndex <= _logins.Count - 1)
        {
            login = _logins[_loginIndex];

            if( string.IsNullOrEmpty(_txtNameValue.text.text) &&
                string.IsNullOrEmpty(_txtHostValue.text.text) &&
                string.IsNullOrEmpty(_txtUserValue.text.text) &&
                string.IsNullOrEmpty(_txtPasswordValue.text.text) )
            {
                // Login does not override Equals, so this removes exactly this instance even when
                // another profile holds the same values.
                _logins.Remove(login);
            }
            else
            {
                login = null;
            }
        }

        return login;
    }

    /// <summary>
    /// Returns null on the blank slot or with an empty list. The handlers use that null to skip the
    /// write-back.
    /// </summary>
    private Login get_current_login()
    {
        Login login = null;

        if(_logins.Count > 0 && _loginIndex <= _logins.Count - 1)
        {
            login = _logins[_loginIndex];
        }

        return login;
    }

    private void update_presentation()
    {
        _baseItem.mesh.Update();
        
        // The header spans the base item, inset by the corner radius from its top-left corner.
        _textItem.containerSize = _baseItem.size;
        _textItem.offset = new Vector3(_baseItem.mesh.cornerRadius, -_baseItem.mesh.cornerRadius, 0.0f);
        _textItem.Update();

        // borderY is the fixed 0.01 gap between cells, used both across and down. borderX, the
        // corner radius, is the margin from the panel edges. Rows go downward as y becomes more
        // negative.
        float borderY = 0.01f;

        float borderX = _baseItem.mesh.cornerRadius;


        Vector3 pos;
        Vector3 size;

        // Labels take a third of the inner width minus one gap, and each row is 10% of the panel
        // height. Example: base 1.0 by 1.0 with radius 0.05 gives a width of 0.9 * 0.3333 - 0.01 =
        // about 0.29 and a height of 0.1.
        size = new Vector3((_baseItem.size.x - _baseItem.mesh.cornerRadius * 2.0f) * 0.3333f - borderY, _baseItem.size.y * 0.1f, 0.0f);

        // Prev and Next are half a label wide and sit in the top corners, inset by the radius. In
        // the example, Next starts at 1.0 - 0.05 - 0.145 = 0.805.
        _btnPrev.item.size           = new Vector3(size.x * 0.5f, size.y, 0.0f);
        _btnPrev.item.transform.localPosition = new Vector3(borderX, -borderX, -0.01f);

        _btnNext.item.size           = new Vector3(size.x * 0.5f, size.y, 0.0f);
        _btnNext.item.transform.localPosition = new Vector3(_baseItem.size.x - borderX - _btnNext.item.size.x, -borderX, -0.01f);


        // Rows begin below the header's text height h. Each step moves down one row plus a gap, so
        // in the example Name sits at -h-0.11 and Password at -h-0.44.
        pos = new Vector3(borderX, -_textItem.textBounds.size.y, -0.01f);
        _txtName.item.size = _txtHost.item.size = _txtUser.item.size = _txtPassword.item.size = size;

        pos.y += -(size.y + borderY);
        _txtName.item.transform.localPosition = pos;
        pos.y += -(size.y + borderY);
        _txtHost.item.transform.localPosition = pos;
        pos.y += -(size.y + borderY);
        _txtUser.item.transform.localPosition = pos;
        pos.y += -(size.y + borderY);
        _txtPassword.item.transform.localPosition = pos;

        // The value column starts one gap to the right of the labels, at 0.05 + 0.29 + 0.01 = 0.35
        // in the example, and y restarts at the first row.
        pos.x += size.x + borderY;
        pos.y = -(_textItem.textBounds.size.y);
        pos.y += -(size.y + borderY);
        _txtNameValue.item.transform.localPosition = pos;
        pos.y += -(size.y + borderY);
        _txtHostValue.item.transform.localPosition = pos;
        pos.y += -(size.y + borderY);
        _txtUserValue.item.transform.localPosition = pos;
        pos.y += -(size.y + borderY);
        _txtPasswordValue.item.transform.localPosition = pos;

        // Values take two thirds of the inner width: 0.6 in the example, which ends at 0.95, one
        // radius from the right edge.
        size.x = (_baseItem.size.x - _baseItem.mesh.cornerRadius * 2.0f) * 0.6666f;
        _txtNameValue.item.size          =
        _txtHostValue.item.size          = 
        _txtUserValue.item.size          =
        _txtPasswordValue.item.size      = size;

        pos.x = borderX;
        // The button row starts below the last value row, with an extra gap of 10% of the panel
        // width (not the height). In the example that gives y = -h-0.64.
        pos.y += -(size.y + _baseItem.size.x * 0.1f);

        // Each bottom button is half of the inner width less one gap, (1.0 - 0.1 - 0.01) * 0.5 =
        // 0.445 in the example. Its height fills the space down to one radius above the bottom,
        // 1.0 - (h + 0.64) - 0.05.
        size.x = (_baseItem.size.x - _baseItem.mesh.cornerRadius * 2.0f - borderY) * 0.5f;
        size.y = _baseItem.size.y - (-pos.y) - _baseItem.mesh.cornerRadius;

        _btnCancel.item.size = size;
        _btnCancel.item.transform.localPosition = pos;

        // Connect sits one gap to the right of Cancel, at 0.505 in the example, so it also ends at
        // 0.95.
        pos.x += size.x + borderY;

        _btnOk.item.size = size;
        _btnOk.item.transform.localPosition = pos;
    }
}
