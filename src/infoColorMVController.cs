/*
 * Connects an InfoColor scene node to a colour info row that shows the node's value with the
 * colour chosen for it. The constructor brings the row into the current edit mode, draws the
 * value, and subscribes to behaviour, value and component-click events. Destroy removes the
 * edit-mode and node subscriptions. Value changes tagged Eve redraw the row, and those tagged
 * Model are dispatched to the client controller with the feedback bar shown.
 */
using System.Linq;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds an InfoColor node (a server UChar, 0 or 1) to its colour info row: the row shows the icon
/// of the value, tinted with the node's colour for that value.
/// </summary>
public class infoColorMVController : IBaseMVController
{
    private InfoColor _infoColorNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveRowInfoColorProController _infoColorGfx;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _infoColorGfx; } }
    public string referenceID { get { return _infoColorNode != null ? _infoColorNode.reference : "-1"; } }
    public Base nodeBase { get { return _infoColorNode; } }

    public infoColorMVController(InfoColor infoColorNode, IEveClientController eve, syvelinIGui3dEveRowInfoColorProController infoColorGfx, msSceneController msSceneController = null, bool isInMapTemplate = false)
    {
        _infoColorNode = infoColorNode;
        _eve = eve;
        _infoColorGfx = infoColorGfx;
        _msSceneController = msSceneController;

        // Applied before subscribing so the row starts in the current mode. It returns at once
        // when the row is null.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_infoColorNode != null && _infoColorGfx != null)
        {
            _infoColorGfx.baseItemRow.boldText = _infoColorNode.boldText;
            // The feedback bar starts from the node's pending-response state.
            _infoColorGfx.isFeedbackBarVisible = _infoColorNode.isWaitingResponse;
            showValue();

            _infoColorNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _infoColorNode.onValueChangeCallback += onValueChangeCallback;
            _infoColorGfx.onClickComponentCallback += onBuildOptions;
            _infoColorNode.ComputeGuiBehaviour();
        }
    }

    private void showValue()
    {
        // A value of 0 picks color0, and any other value, not only 1, picks color1. For example, a
        // value of 2 is drawn with color1.
        ColorByte color = _infoColorNode.value == 0 ? _infoColorNode.color0 : _infoColorNode.color1;
        _infoColorGfx.SetValue(_infoColorNode.value);
        _infoColorGfx.SetColor(new Color32(color.r, color.g, color.b, color.a));
        _infoColorGfx.Update();
    }

    /// <summary>
    /// Removes the edit-mode and node subscriptions, then drops the references so later callbacks
    /// find the controller invalid.
    /// </summary>
    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_infoColorNode != null)
        {
            _infoColorNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _infoColorNode.onValueChangeCallback -= onValueChangeCallback;
        }
        _eve = null;
        _infoColorNode = null;
        _infoColorGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_infoColorGfx != null)
        {
            _infoColorGfx.Update();
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _infoColorGfx.IsHide = sender.isHide;
        _infoColorGfx.IsDisable = sender.isDisable;
        // Blinking is forwarded as well as hide and disable.
        _infoColorGfx.isBlinking = sender.isBlinking;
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
                // The feedback bar tracks whether the node is still waiting for a response, and
                // then the row is redrawn.
                _infoColorGfx.isFeedbackBarVisible = _infoColorNode.isWaitingResponse;
                showValue();
                break;
            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                // Shown after a local change is dispatched. The next Eve update resets it from
                // isWaitingResponse.
                _infoColorGfx.isFeedbackBarVisible = true;
                break;
        }
    }

    /// <summary>
    /// In EditUI mode a click opens an edit controller whose remove action detaches the node and
    /// refreshes the current node. In Favorites mode, when a scene controller is present, it adds
    /// the node to the current favourite and shows the confirm bar.
    /// </summary>
    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                editUIMVController controller = new editUIMVController(_infoColorNode, _infoColorGfx, true);
                controller.onRemoveClicked = (editUIMVController sender) =>
                {
                    _infoColorNode.parent.RemoveChild(_infoColorNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
            case EEditMode.Favorites:
                if (_msSceneController != null)
                {
                    _msSceneController.AddFavoriteToCurrentNode(_infoColorNode);
                    _infoColorGfx.baseItemRow.isConfirmActionBarVisible = true;
                }
                break;
        }
    }

    /// <summary>
    /// Hides the confirm bar. In Favorites mode it shows the bar again only when the current
    /// favourite list already holds this node's reference.
    /// </summary>
    private void onChangeEditMode(EEditMode mode)
    {
        if (_infoColorGfx == null)
        {
            return;
        }
        _infoColorGfx.baseItemRow.isConfirmActionBarVisible = false;
        // Option modes send clicks to onBuildOptions instead of the row.
        _infoColorGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
        if (mode == EEditMode.Favorites && _msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
        {
            _infoColorGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Any(x => x.reference == _infoColorNode.reference);
        }
    }

    /// <summary>
    /// False when any of the three is null, as is the case after Destroy.
    /// </summary>
    private bool isValid()
    {
        return _infoColorGfx != null && _eve != null && _infoColorNode != null;
    }
}
