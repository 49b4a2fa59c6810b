/*
 * Keeps a date picker row and its node in step in both directions. Row edits go straight to the
 * node with SetValue. The node's value callback then either dispatches the value (Model changes)
 * or copies it back into the row (Eve changes). dateOnly is read once in the constructor and not
 * read again later. The edit-mode subscription only switches the row's option look; no options
 * menu is built for this control.
 */
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a DatePicker node to a date picker row: the row shows the node's date (date only, or date
/// and time), and a picked date is written to the node and dispatched as "dd/MM/yyyy[ HH:mm:ss]".
/// </summary>
public class datePickerMVController : IBaseMVController
{
    private DatePicker _datePickerNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveRowDatePickerProController _datePickerGfx;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _datePickerGfx; } }
    public string referenceID { get { return _datePickerNode != null ? _datePickerNode.reference : "-1"; } }
    public Base nodeBase { get { return _datePickerNode; } }

    public datePickerMVController(DatePicker datePickerNode, IEveClientController eve, syvelinIGui3dEveRowDatePickerProController datePickerGfx, msSceneController msSceneController = null)
    {
        _datePickerNode = datePickerNode;
        _eve = eve;
        _datePickerGfx = datePickerGfx;
        _msSceneController = msSceneController;

        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_datePickerNode != null && _datePickerGfx != null)
        {
            _datePickerGfx.baseItemRow.boldText = _datePickerNode.boldText;
            // Set before the first value is written to the row, and never updated afterwards.
            _datePickerGfx.dateOnly = _datePickerNode.dateOnly;
            showValue();

            _datePickerGfx.onValueChange += (syvelinIGui3dEveRowDatePickerProController sender) =>
            {
                // The row's Value is written to the node as it is; dispatching happens in
                // onValueChangeCallback.
                _datePickerNode.SetValue(sender.Value);
            };

            _datePickerNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _datePickerNode.onValueChangeCallback += onValueChangeCallback;
            _datePickerNode.ComputeGuiBehaviour();
        }
    }

    private void showValue()
    {
        // Used at construction and again for each Eve change.
        _datePickerGfx.Value = _datePickerNode.value;
    }

    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_datePickerNode != null)
        {
            _datePickerNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _datePickerNode.onValueChangeCallback -= onValueChangeCallback;
        }
        _eve = null;
        _datePickerNode = null;
        _datePickerGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_datePickerGfx != null)
        {
            _datePickerGfx.Update();
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _datePickerGfx.IsHide = sender.isHide;
        _datePickerGfx.IsDisable = sender.isDisable;
    }

    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }
        // Model changes are not copied back into the row, which already holds the picked value.
        switch (eChanger)
        {
            case EChanger.Eve:
                showValue();
                break;
            case EChanger.Model:
                // Sends the node's value to the server.
                _eve.DispatchNodeValue(sender);
                break;
        }
    }

    private void onChangeEditMode(EEditMode mode)
    {
        // Unlike the other row controllers, this one has no confirm bar to reset.
        if (_datePickerGfx == null)
        {
            return;
        }
        // Edit modes give the row its option (timer) look.
        _datePickerGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
    }

    private bool isValid()
    {
        // All three are required; they are null after Destroy or when the constructor was given
        // nulls.
        return _datePickerGfx != null && _eve != null && _datePickerNode != null;
    }
}
