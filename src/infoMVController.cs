/*
 * Keeps one info row in step with its Info node for as long as the controller lives. The
 * constructor applies the current edit mode, copies the node's bold flag, colour and waiting state
 * into the row, and shows the formatted value. It then subscribes to the node's behaviour and
 * value events and to the row's click, and calls ComputeGuiBehaviour last so the row gets its
 * first hide, disable and blink state through the handler just added. Server values redraw the
 * row, local changes go out through the client controller, and clicks in option modes edit or
 * favourite the node.
 */
using System.Linq;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds an Info node (a server string, formatted by the node's text formats) to its info row.
/// The row only shows the value; a local change of the node is dispatched like the other nodes.
/// </summary>
public class infoMVController : IBaseMVController
{
    private Info _infoNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveRowInfoProController _infoGfx;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _infoGfx; } }
    /// <summary>
    /// Falls back to "-1" when no node is bound, including after Destroy has cleared it.
    /// </summary>
    public string referenceID { get { return _infoNode != null ? _infoNode.reference : "-1"; } }
    public Base nodeBase { get { return _infoNode; } }

    public infoMVController(Info infoNode, IEveClientController eve, syvelinIGui3dEveRowInfoProController infoGfx, msSceneController msSceneController = null, bool isInMapTemplate = false)
    {
        _infoNode = infoNode;
        _eve = eve;
        _infoGfx = infoGfx;
        _msSceneController = msSceneController;

        // Runs before the null check, so the mode flags are set whenever a row exists even with a
        // null node; the handler returns at once for a null row.
        onChangeEditMode(msUtility.editMode);
        // The static event keeps a reference to this controller until Destroy removes the handler.
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_infoNode != null && _infoGfx != null)
        {
            _infoGfx.isInMapTemplate = isInMapTemplate;
            _infoGfx.baseItemRow.boldText = _infoNode.boldText;
            // The node's ColorByte is copied channel by channel into a Unity Color32.
            ColorByte color = _infoNode.GetColor();
            _infoGfx.textColor = new Color32(color.r, color.g, color.b, color.a);
            // A request still pending at creation keeps the feedback bar on until a server value
            // arrives.
            _infoGfx.isFeedbackBarVisible = _infoNode.isWaitingResponse;
            showValue();

            _infoNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _infoNode.onValueChangeCallback += onValueChangeCallback;
            _infoGfx.onClickComponentCallback += onBuildOptions;
            _infoNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_infoNode != null)
        {
            _infoNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _infoNode.onValueChangeCallback -= onValueChangeCallback;
        }
        _eve = null;
        _infoNode = null;
        _infoGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_infoGfx != null)
        {
            _infoGfx.Update();
        }
    }

    private void showValue()
    {
        // The node's TextFormat is first mapped to the row's format type, then the raw server
        // string is formatted with it before it reaches the row.
        _infoGfx.SetValue(msUtility.AsTextFormatString(_infoNode.value, msUtility.AsMSTextFormat(_infoNode.TextFormat)));
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _infoGfx.IsHide = sender.isHide;
        _infoGfx.IsDisable = sender.isDisable;
        _infoGfx.isBlinking = sender.isBlinking;
    }

    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        // Events after Destroy, or for a controller built without a row, client or node, are
        // ignored.
        if (!isValid())
        {
            return;
        }
        switch (eChanger)
        {
            // Eve marks a server value: the bar follows the node's waiting flag and the row is
            // redrawn.
            case EChanger.Eve:
                _infoGfx.isFeedbackBarVisible = _infoNode.isWaitingResponse;
                showValue();
                break;
            // Model marks a local change: it is sent to the server and the bar stays on until a
            // later Eve value sets it from the waiting flag; the row is not redrawn here.
            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                _infoGfx.isFeedbackBarVisible = true;
                break;
        }
    }

    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                // The edit controller is not kept; its remove callback detaches the node from its
                // parent and asks the scene to redraw the current node.
                editUIMVController controller = new editUIMVController(_infoNode, _infoGfx, true);
                controller.onRemoveClicked = (editUIMVController sender) =>
                {
                    _infoNode.parent.RemoveChild(_infoNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
            case EEditMode.Favorites:
                if (_msSceneController != null)
                {
                    _msSceneController.AddFavoriteToCurrentNode(_infoNode);
                    // The confirm bar marks the row as a favourite right after it is added.
                    _infoGfx.baseItemRow.isConfirmActionBarVisible = true;
                }
                break;
        }
    }

    private void onChangeEditMode(EEditMode mode)
    {
        if (_infoGfx == null)
        {
            return;
        }
        // Cleared on every mode change and turned back on below only in Favorites mode.
        _infoGfx.baseItemRow.isConfirmActionBarVisible = false;
        // Option modes send clicks to onBuildOptions instead of the row.
        _infoGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
        if (mode == EEditMode.Favorites && _msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
        {
            // Shows the bar when any entry of the current favourite list has this node's
            // reference; an empty list leaves it hidden.
            _infoGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Any(x => x.reference == _infoNode.reference);
        }
    }

    private bool isValid()
    {
        return _infoGfx != null && _eve != null && _infoNode != null;
    }
}
