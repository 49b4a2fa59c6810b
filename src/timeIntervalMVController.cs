/*
 * Keeps a time interval row and its node in step. The constructor applies the edit mode, the bold
 * text and the stored interval, then subscribes to row edits and node events. Server (Eve) updates
 * parse the JSON into the row again, while local (Model) changes are only dispatched, with no
 * feedback bar. Destroy unsubscribes from the node and the edit-mode event and clears the
 * references, after which isValid makes late node events do nothing.
 */
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a TimeInterval node to a time interval row. The node's value is the interval as JSON
/// (years, months, days, hours, minutes, seconds); an edited interval is written back as that JSON
/// and dispatched to the server as a CharString.
/// </summary>
public class timeIntervalMVController : IBaseMVController
{
    private TimeInterval _timeIntervalNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveRowTimeIntervalProController _timeIntervalGfx;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _timeIntervalGfx; } }
    public string referenceID { get { return _timeIntervalNode != null ? _timeIntervalNode.reference : "-1"; } }
    public Base nodeBase { get { return _timeIntervalNode; } }

    public timeIntervalMVController(TimeInterval timeIntervalNode, IEveClientController eve, syvelinIGui3dEveRowTimeIntervalProController timeIntervalGfx, msSceneController msSceneController = null)
    {
        _timeIntervalNode = timeIntervalNode;
        _eve = eve;
        _timeIntervalGfx = timeIntervalGfx;
        _msSceneController = msSceneController;

        // Applies the current edit mode at once; later changes arrive through the event, which
        // Destroy must remove.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_timeIntervalNode != null && _timeIntervalGfx != null)
        {
            _timeIntervalGfx.baseItemRow.boldText = _timeIntervalNode.boldText;
            showValue();

            _timeIntervalGfx.onValueChange += (syvelinIGui3dEveRowTimeIntervalProController sender) =>
            {
                // An empty row value is not written, so the node keeps its last interval.
                if (sender.Value != null)
                {
                    _timeIntervalNode.SetValue(sender.Value.ToJson());
                }
            };

            _timeIntervalNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _timeIntervalNode.onValueChangeCallback += onValueChangeCallback;
            // Called after subscribing, so any hide or disable state it reports reaches
            // onGuiBehaviourChangeCallback.
            _timeIntervalNode.ComputeGuiBehaviour();
        }
    }

    private void showValue()
    {
        TimeIntervalModel interval = new TimeIntervalModel();
        // A value that is not an interval leaves the row as it is.
        if (interval.FromJson(_timeIntervalNode.value))
        {
            _timeIntervalGfx.Value = interval;
        }
    }

    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_timeIntervalNode != null)
        {
            _timeIntervalNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _timeIntervalNode.onValueChangeCallback -= onValueChangeCallback;
        }
        _eve = null;
        _timeIntervalNode = null;
        _timeIntervalGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_timeIntervalGfx != null)
        {
            _timeIntervalGfx.Update();
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        // There is no null check here because Destroy removes the node handlers before it clears
        // the row.
        _timeIntervalGfx.IsHide = sender.isHide;
        _timeIntervalGfx.IsDisable = sender.isDisable;
    }

    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }
        switch (eChanger)
        {
            case EChanger.Eve:
                // Server updates parse the JSON into the row again.
                showValue();
                break;
            case EChanger.Model:
                // Local edits are sent to the server; any other change source is ignored.
                _eve.DispatchNodeValue(sender);
                break;
        }
    }

    private void onChangeEditMode(EEditMode mode)
    {
        if (_timeIntervalGfx == null)
        {
            return;
        }
        // Edit modes give the row its option (timer) look.
        _timeIntervalGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
    }

    private bool isValid()
    {
        // Returns false once Destroy has nulled the references.
        return _timeIntervalGfx != null && _eve != null && _timeIntervalNode != null;
    }
}
