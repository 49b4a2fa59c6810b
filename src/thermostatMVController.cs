/*
 * Keeps a thermostat row and its node in step in both directions. The constructor copies the
 * range, step, style and first value from the node to the row, then subscribes to the row and the
 * node. Destroy removes the node and edit-mode subscriptions and nulls the references. Server
 * (Eve) values refresh the row, while local (Model) changes are dispatched through the client and
 * raise the feedback bar. Clicks in option modes go to onBuildOptions, which opens layout editing
 * or adds the node to favourites.
 */
using System.Linq;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a Thermostat node (a Float set-point) to a tuner row that always shows one decimal and
/// degrees Celsius unless the node has text formats. A change on the tuner writes the node, which
/// is then dispatched to the server.
/// </summary>
public class thermostatMVController : IBaseMVController
{
    private Thermostat _thermostatNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveRowTunerProController _thermostatGfx;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _thermostatGfx; } }
    public string referenceID { get { return _thermostatNode != null ? _thermostatNode.reference : "-1"; } }
    public Base nodeBase { get { return _thermostatNode; } }

    public thermostatMVController(Thermostat thermostatNode, IEveClientController eve, syvelinIGui3dEveRowTunerProController thermostatGfx, msSceneController msSceneController = null)
    {
        _thermostatNode = thermostatNode;
        _eve = eve;
        _thermostatGfx = thermostatGfx;
        _msSceneController = msSceneController;

        // Applies the current edit mode at once; later changes arrive through the event, which
        // Destroy must remove.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_thermostatNode != null && _thermostatGfx != null)
        {
            if (_thermostatNode.viewMode == EComponentGuiViewMode.KeepOpened)
            {
                _thermostatGfx.keepOpen = true;
            }
            _thermostatGfx.baseItemRow.boldText = _thermostatNode.boldText;
            _thermostatGfx.isFeedbackBarVisible = _thermostatNode.isWaitingResponse;
            _thermostatGfx.minValue = _thermostatNode.min;
            _thermostatGfx.maxValue = _thermostatNode.max;
            _thermostatGfx.increment = _thermostatNode.step;
            // One decimal, matching the 1 passed to RoundWithStep in showValue.
            _thermostatGfx.numberOfDigit = 1;
            if (_thermostatNode.TextFormat.Count > 0)
            {
                _thermostatGfx.TextFormat = msUtility.AsMSTextFormat(_thermostatNode.TextFormat);
            }
            else
            {
                _thermostatGfx.measurementUnit = "°C";
            }
            showValue();

            _thermostatGfx.onValueChangeCallback += (syvelinIGui3dEveRowTunerProController sender) =>
            {
                // The row's value is narrowed to float before it is written to the node.
                _thermostatNode.SetValue((float)sender.GetValue());
            };
            _thermostatGfx.onClickComponentCallback += onBuildOptions;

            _thermostatNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _thermostatNode.onValueChangeCallback += onValueChangeCallback;
            // Called after the subscriptions, so any hide or disable state it reports reaches
            // onGuiBehaviourChangeCallback.
            _thermostatNode.ComputeGuiBehaviour();
            _thermostatGfx.Update();
        }
    }

    private void showValue()
    {
        _thermostatGfx.SetValue(msUtility.RoundWithStep(_thermostatNode.value, _thermostatNode.step, 1));
    }

    public void Destroy()
    {
        // Without this, msUtility's event would keep this controller referenced and keep calling
        // it after destruction.
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_thermostatNode != null)
        {
            _thermostatNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _thermostatNode.onValueChangeCallback -= onValueChangeCallback;
        }
        _eve = null;
        _thermostatNode = null;
        _thermostatGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_thermostatGfx != null)
        {
            _thermostatGfx.Update();
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        // There is no null check here because Destroy removes the node handlers before it clears
        // the row.
        _thermostatGfx.IsHide = sender.isHide;
        _thermostatGfx.IsDisable = sender.isDisable;
    }

    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        // Ignores events that arrive after Destroy has cleared the references.
        if (!isValid())
        {
            return;
        }
        switch (eChanger)
        {
            case EChanger.Eve:
                // A server update shows the bar only while the node still waits for a response.
                _thermostatGfx.isFeedbackBarVisible = _thermostatNode.isWaitingResponse;
                showValue();
                break;
            case EChanger.Model:
                // A local change is sent to the server, and the bar stays up until an Eve update
                // sets it from isWaitingResponse.
                _eve.DispatchNodeValue(sender);
                _thermostatGfx.isFeedbackBarVisible = true;
                break;
        }
    }

    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                // The remove action takes the node out of its parent and, when a scene controller
                // is given, redraws the current node.
                editUIMVController controller = new editUIMVController(_thermostatNode, _thermostatGfx, true);
                controller.onRemoveClicked = (editUIMVController sender) =>
                {
                    _thermostatNode.parent.RemoveChild(_thermostatNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
            case EEditMode.Favorites:
                // Without a scene controller, a favourites click does nothing.
                if (_msSceneController != null)
                {
                    _msSceneController.AddFavoriteToCurrentNode(_thermostatNode);
                    _thermostatGfx.baseItemRow.isConfirmActionBarVisible = true;
                }
                break;
        }
    }

    private void onChangeEditMode(EEditMode mode)
    {
        if (_thermostatGfx == null)
        {
            return;
        }
        // The confirm bar is reset on every mode change and set again only in Favorites mode,
        // where it shows whether this node's reference is already in the current favourite list.
        _thermostatGfx.baseItemRow.isConfirmActionBarVisible = false;
        // Option modes send clicks to onBuildOptions instead of the row.
        _thermostatGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
        if (mode == EEditMode.Favorites && _msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
        {
            _thermostatGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Any(x => x.reference == _thermostatNode.reference);
        }
    }

    private bool isValid()
    {
        // All three references are required; Destroy nulls them, so this returns false afterwards.
        return _thermostatGfx != null && _eve != null && _thermostatNode != null;
    }
}
