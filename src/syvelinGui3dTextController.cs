/*
 * Turns a GameObject with a BoxCollider into an editable 3D text field. onAwake wraps the object
 * in a base item and a mesh text child. A click on an editable field opens the touch screen
 * keyboard, whose action callback copies the typed text back and fires the begin, change, end or
 * cancel callbacks. All instances share one blinking cursor object through static fields, and only
 * the instance stored as the current cursor owner moves it in Update. Because every path uses the
 * shared cursor, it must exist before any click, pulse or keyboard event, so onAwake creates it.
 */
using System;

using UnityEngine;

using syvelin.Unity;

public class syvelinGui3dTextController : syvelinIGui3dTextController {
    private static bool _arabic = false;

    /// <summary>
    /// Shared by every text controller. The first onAwake creates it and hides it again at once, so
    /// it only shows while a field is being edited.
    /// </summary>
    private static syvelinIGui3dBackgroundController _cursor = null;
    /// <summary>
    /// Set on click and not cleared in this class, so it keeps pointing at the last clicked field
    /// after the cursor is hidden; the activeSelf check in update_cursor covers that case.
    /// </summary>
    private static syvelinIGui3dTextController _currentCursorTextObject = null;
    private string _lastValue = "";

    private syvelinGui3dItem _baseItem = null;
    private syvelinGui3dMeshText _textItem = null;

    private TouchScreenKeyboardType _keyboadType = TouchScreenKeyboardType.Default;
    private bool _keyboadAlert = true;
    private bool _keyboadAutoCorrection = true;
    private syvelinTextOnEditBeginCallback _onEditBeginCallback = null;
    private syvelinTextOnEditChangeCallback _onEditChangeCallback = null;
    private syvelinTextOnEditEndCallback _onEditEndCallback = null;
    private syvelinTextOnEditCancelCallback _onEditCancelCallback = null;

    /// <summary>
    /// Direction flag for UpdateCursorPulse: true while alpha fades down, false while it rises. It
    /// is stored per instance even though the cursor it drives is shared.
    /// </summary>
    private bool _bSwap = false;

    public static syvelinIGui3dTextController currentCursorTextObject { get { return _currentCursorTextObject; } }

    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }

    public float zHeight { get { return 0.0f; } }
    public TouchScreenKeyboardType keyboadType {
        get { return _keyboadType; }
        set { _keyboadType = value; }
    }

    /// <summary>
    /// The secure flag is stored as the mesh text's password flag rather than in this class, and it
    /// is passed as the password argument when the keyboard opens.
    /// </summary>
    public bool keyboadSecure {
        get { return _textItem.password; }
        set { _textItem.password = value; }
    }

    public bool keyboadAlert {
        get { return _keyboadAlert; }
        set { _keyboadAlert = value; }
    }

    public bool keyboadAutoCorrection {
        get { return _keyboadAutoCorrection; }
        set { _keyboadAutoCorrection = value; }
    }

    public syvelinTextOnEditBeginCallback onEditBeginCallback {
        get { return _onEditBeginCallback; }
        set { _onEditBeginCallback = value; }
    }

    public syvelinTextOnEditChangeCallback onEditChangeCallback {
        get { return _onEditChangeCallback; }
        set { _onEditChangeCallback = value; }
    }

    public syvelinTextOnEditEndCallback onEditEndCallback {
        get { return _onEditEndCallback; }
        set { _onEditEndCallback = value; }
    }

    public syvelinTextOnEditCancelCallback onEditCancelCallback {
        get { return _onEditCancelCallback; }
        set { _onEditCancelCallback = value; }
    }

    /// <summary>
    /// Presentation is refreshed every frame whether or not the field has focus, but cursor
    /// placement runs only for the field that owns the shared cursor.
    /// </summary>
    public void Update() {
        update_presentation();
        if(_currentCursorTextObject == this) update_cursor();
    }

    public void onAwake(GameObject oObj) {
        // item
        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.selectionCallbacks.onClickedCallback += onClicked;
        _baseItem.selectionCallbacks.onLostClickCallback += onLostClick;
        _baseItem.selectionCallbacks.onLostFocusCallback += onLostFocus;

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.color = syvelinGui3dSystem.fontColor;
        _textItem.gameObject.transform.parent = oObj.transform;
        // The small negative z puts the text just in front of the base item along local z.
        _textItem.gameObject.transform.localPosition = new Vector3(0, 0, -0.01f);

        // Calling init_cursor and then term_cursor gives the new cursor this field's layer and
        // text color and leaves it hidden until a click.
        if(_cursor == null) {
            _cursor = syvelinGui3dSystem.Create3dBackground().syvelinController;
            _cursor.item.isInteractive = false;
            _cursor.item.isGesturable = false;
            _cursor.item.isDraggable = false;
            _cursor.item.gameObject.name = "text_cursor";
            init_cursor();
            term_cursor();
        }
    }

    public void onDestroy() {
        _baseItem.Term();
    }

    /// <summary>
    /// Drives the alpha as a triangle wave. With speed 2 and a 0.016 s frame, alpha moves about
    /// 0.032 per call, so a full 0 to 1 to 0 cycle takes about one second. Clamping at either end
    /// flips the direction before the step is applied.
    /// </summary>
    public void UpdateCursorPulse(float speed) {
        Color c = _cursor.item.mesh.color;
        if(c.a >= 1.0f) { c.a = 1.0f; _bSwap = true; }
        else if(c.a <= 0.0f) { c.a = 0.0f; _bSwap = false; }

        if(_bSwap) c.a -= Time.deltaTime * speed;
        else c.a += Time.deltaTime * speed;
        _cursor.item.mesh.color = c;
    }

    private void onScreenChanged(float w, float h) {
        update_presentation();
    }

    /// <summary>
    /// Keeps the text child on the same layer as its parent object.
    /// </summary>
    private void onLayerChanged(GameObject oObj, int previousLayer) {
        _textItem.gameObject.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        update_presentation();
    }

    /// <summary>
    /// Every action first copies the keyboard string into the text and rebuilds it, so the field
    /// shows the latest input even on cancel. Done and DoneWithoutConfirm are handled identically.
    /// </summary>
    private void onOpenTouchScreenKeyboard(syvelinSystem.EKeybordAction eAction, string strText) {
        switch(eAction) {
        case syvelinSystem.EKeybordAction.Active:
            _textItem.text = strText;
            _textItem.Update();
            update_cursor();
            if(_onEditChangeCallback != null) _onEditChangeCallback(this);
            break;

        case syvelinSystem.EKeybordAction.DoneWithoutConfirm:
            _textItem.text = strText;
            _textItem.Update();
            term_cursor();
            if(_onEditEndCallback != null) _onEditEndCallback(this);
            break;

        case syvelinSystem.EKeybordAction.Done:
            _textItem.text = strText;
            _textItem.Update();
            term_cursor();
            if(_onEditEndCallback != null) _onEditEndCallback(this);
            break;

        case syvelinSystem.EKeybordAction.Cancel:
            _textItem.text = strText;
            _textItem.Update();
            // Hides the cursor directly, which has the same effect as term_cursor.
            _cursor.item.gameObject.SetActive(false);
            if(_onEditCancelCallback != null) _onEditCancelCallback(this);
            break;
        }
    }

    /// <summary>
    /// Clicks on non-editable fields are ignored. The cursor is shown and placed after the keyboard
    /// opens and before the begin callback, so listeners see it already positioned.
    /// </summary>
    private void onClicked(syvelinSelectionManager.SelectionData oData) {
        if(_textItem.editable) {
            _currentCursorTextObject = this;
            _lastValue = _textItem.text;
            syvelinSystem.OpenTouchScreenKeyboard(onOpenTouchScreenKeyboard, _textItem.text, _textItem.textPlaceholder, _keyboadType, _textItem.password, _keyboadAlert, false, _keyboadAutoCorrection);

            init_cursor();
            update_cursor();
            if(_onEditBeginCallback != null) _onEditBeginCallback(this);
        }
    }

    /// <summary>
    /// Losing the click or the focus both close the keyboard and hide the shared cursor.
    /// </summary>
    private void onLostClick(syvelinSelectionManager.SelectionData oData) {
        syvelinSystem.CloseTouchScreenKeyboard(true);
        term_cursor();
    }

    private void onLostFocus(syvelinSelectionManager.SelectionData oData) {
        syvelinSystem.CloseTouchScreenKeyboard(true);
        term_cursor();
    }

    /// <summary>
    /// Keeps the text layout box equal to the base item's current size, so the text is laid out
    /// within it after every resize or screen change.
    /// </summary>
    private void update_presentation() {
        _textItem.containerSize = _baseItem.size;
        _textItem.Update();
    }

    private void init_cursor() {
        _cursor.item.gameObject.SetActive(true);
        _cursor.item.layer = _baseItem.layer;
        _cursor.item.mesh.color = _textItem.color;
    }

    private void term_cursor() {
        _cursor.item.gameObject.SetActive(false);
    }

    private void update_cursor() {
        // A hidden cursor means no edit is in progress, so nothing is moved.
        if(!_cursor.item.gameObject.activeSelf) return;

        int nIndexOffset = 0;
        // Trailing spaces are counted separately and added as space widths past the right edge of
        // the bounds. For "ab  ", length 4 minus trimmed length 2 gives an offset of 2.
        if(_textItem.text.EndsWith(" ")) nIndexOffset = _textItem.text.Length - _textItem.text.TrimEnd(' ').Length;

        Bounds _textBounds = _textItem.textBounds;

        Vector3 _cursorPosition = _textBounds.max;
        _cursorPosition.x += (nIndexOffset * _textItem.MeasureSpace());
        // The cursor starts at the right edge of the text bounds and takes the field's vertical
        // position rather than that of the text.
        _cursorPosition.y = _baseItem.transform.position.y;

        // With empty text the cursor takes the text object's x and z and the field's y.
        if(_textItem.text.Length == 0) {
            Vector3 _textPosition = _textItem.transform.position;
            _cursorPosition = _baseItem.transform.position;
            _cursorPosition.x = _textPosition.x;
            _cursorPosition.z = _textPosition.z;
        }

        // Width is the font size scaled by world x scale, and height is the field height scaled by
        // world y scale, so the cursor spans the field vertically.
        _cursor.item.size = new Vector3(_textItem.fontSize * _baseItem.transform.lossyScale.x, _baseItem.size.y * _baseItem.transform.lossyScale.y, 0.0f);
        _cursor.item.transform.position = _cursorPosition;
    }
}
