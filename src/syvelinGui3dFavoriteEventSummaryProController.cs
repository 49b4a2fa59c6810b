/*
 * Turns an event-row base into a summary cell that can host one child component, which is sized to
 * fill the row. onAwake subscribes to the base item's screen, size, layer and transparency events.
 * Screen and size changes rerun update_presentation, while layer and transparency are copied to
 * the child and the date-time picker whenever they exist. update_presentation sizes the child to
 * the row and stretches the picker and edit button across the full app screen. Every child access
 * is guarded by a null check, so each step is skipped for a part that is absent.
 */
using UnityEngine;

public class syvelinGui3dFavoriteEventSummaryProController : syvelinIGui3dFavoriteEventSummaryProController {
    private syvelinGui3dEveRowProController _base = new syvelinGui3dEveRowProController();

    public syvelinIGui3dItem item {
        get {
            return _base.item;
        }
    }

    public syvelinIGui3dMeshText text {
        get {
            return _base.text;
        }
    }

    private syvelinIGui3dBaseController _componentChildren = null;

    private syvelinIGui3dEvePopUpProController _popUp = null;
    private syvelinIGui3dButtonProController _editButton = null;

    private float _zHeight = 0;

    public float zHeight {
        get {
            return _base.zHeight + _zHeight;
        }
    }

    private string _daysNames = "";
    private string _actualValue = "";
    private string _id = "";
    private syvelinIGui3dEveDateTimePickerProController _dateTimePicker;

    private System.TimeSpan _currentOffset = System.TimeSpan.MinValue;

    /// <summary>
    /// Holds one bit per weekday, with Monday as bit 0 and Sunday as bit 6.
    /// </summary>
    private int _currentDaysMask = 0;
    private syvelinGui3dFavoriteEventSummaryProControllerEvent _onOptionClicked;
    private syvelinGui3dFavoriteEventSummaryProControllerEvent _onEditValueCallback;

    public syvelinGui3dFavoriteEventSummaryProControllerEvent onOptionClicked {
        get {
            return _onOptionClicked;
        }

        set {
            _onOptionClicked = value;
        }
    }

    public syvelinGui3dFavoriteEventSummaryProControllerEvent onEditValueCallback {
        get {
            return _onEditValueCallback;
        }

        set {
            _onEditValueCallback = value;
        }
    }

    public string id {
        get {
            return _id;
        }

        set {
            _id = value;
        }
    }

    ///////////////////////////////////////////////////////////////
    #region INTERFACE IMPLEMENTATION syvelinIGui3dBaseController

    public void Update() {
        _base.Update();
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour) {

        // DayOfWeek numbers Sunday as 0, so adding 6 and taking mod 7 shifts Monday to 0. For
        // example, Wednesday (3) gives 9 % 7 = 2, which makes the mask 4.
        var weekDayIndex = (int)System.DateTime.Now.DayOfWeek + 6;
        _currentDaysMask = 1 << (weekDayIndex % 7);

        _base.onAwake(behaviour);

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        text.anchor = TextAnchor.MiddleLeft;
        text.text = "";
        text.Update();

        var oPosition = Vector3.zero;
        oPosition.z = -0.001f;

        // The cell reports itself 0.001 below the base depth.
        _zHeight = oPosition.z;
    }

    public void onDestroy() {
        _base.onDestroy();
    }

    #endregion
    ///////////////////////////////////////////////////////////////
    #region event OBSERVERS

    private void onScreenChanged(float w, float h) {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer) {

        if (_dateTimePicker != null) {
            _dateTimePicker.item.layer = oObj.layer;
        }

        if (_componentChildren != null) {
            _componentChildren.item.layer = oObj.layer;
        }
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency) {

        if (_dateTimePicker != null) {
            _dateTimePicker.item.transparency = transparency;
        }

        if (_componentChildren != null) {
            _componentChildren.item.transparency = transparency;
        }
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
    }
    #endregion

    private void update_presentation() {

        if (_componentChildren != null) {
            _componentChildren.item.size = _base.item.size;
            _componentChildren.item.transform.localPosition = new Vector3(0, 0, -0.001f);
            _componentChildren.Update();
        }

        if (_dateTimePicker != null) {
            // The picker covers the whole app screen and is pushed to local z -2, in front of the
            // row.
            _dateTimePicker.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _dateTimePicker.item.AlignToScreen(msScreen.AlignmentMode);
            _dateTimePicker.item.transform.localPosition = new Vector3(_dateTimePicker.item.transform.localPosition.x, _dateTimePicker.item.transform.localPosition.y, -2);
            _dateTimePicker.Update();
        }

        if (_editButton != null) {
            _editButton.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            _editButton.item.AlignToScreen(msScreen.AlignmentMode);
            // Sets the world z to 0.05 below the row's world z, while x and y come from the
            // button's local position.
            _editButton.item.transform.position = new Vector3(_editButton.item.transform.localPosition.x, _editButton.item.transform.localPosition.y, _base.item.transform.position.z  - 0.05f);
        }
    }

    /// <summary>
    /// The icon is not stored; a non-null icon only triggers a new layout.
    /// </summary>
    public void setOptionIcon(IconModel icon) {
        if (icon != null) {
            update_presentation();
        }
    }

    /// <summary>
    /// Parents the component to the row and matches its size, layer and transparency. It marks the
    /// component's mesh as empty and then replaces any previously held child reference without
    /// removing the old child.
    /// </summary>
    public void AddComponent(syvelinIGui3dBaseController item)
	{
		item.item.transform.parent = _base.item.transform;
		item.item.size = _base.item.size;
		item.item.transform.localPosition = new Vector3( 0, 0, -0.001f);
		item.item.layer = _base.item.layer;
		item.item.transparency = _base.item.transparency;
        item.item.mesh.isEmpty = true;

        _componentChildren = item;

    }
}
