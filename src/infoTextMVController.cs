/*
 * Mirrors one InfoText node in a coloured text row. The constructor applies the edit mode, copies
 * the bold flag and waiting state, and shows the text and colour for the current value. It
 * registers for the node's behaviour and value events and the row's click before calling
 * ComputeGuiBehaviour, which pushes the first visibility flags through the handler just added.
 * Server values recolour and retext the row, local changes are dispatched through the client
 * controller with the feedback bar on, and clicks in option modes edit or favourite the node.
 */
using System.Linq;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds an InfoText node (a server UChar, 0 or 1) to its coloured text row: the row shows the
/// node's text and colour for that value.
/// </summary>
public class infoTextMVController : IBaseMVController
{
    private InfoText _infoTextNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveRowInfoColorTextProController _infoTextGfx;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _infoTextGfx; } }
    public string referenceID { get { return _infoTextNode != null ? _infoTextNode.reference : "-1"; } }
    public Base nodeBase { get { return _infoTextNode; } }

    public infoTextMVController(InfoText infoTextNode, IEveClientController eve, syvelinIGui3dEveRowInfoColorTextProController infoTextGfx, msSceneController msSceneController = null, bool isInMapTemplate = false)
    {
        _infoTextNode = infoTextNode;
        _eve = eve;
        _infoTextGfx = infoTextGfx;
        _msSceneController = msSceneController;

        // Called while the row may still be null; the handler then returns without touching
        // anything.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_infoTextNode != null && _infoTextGfx != null)
        {
            _infoTextGfx.isInMapTemplate = isInMapTemplate;
            _infoTextGfx.baseItemRow.boldText = _infoTextNode.boldText;
            // A request pending at creation shows the feedback bar until a server value clears or
            // keeps it.
            _infoTextGfx.isFeedbackBarVisible = _infoTextNode.isWaitingResponse;
            showValue();

            _infoTextNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _infoTextNode.onValueChangeCallback += onValueChangeCallback;
            _infoTextGfx.onClickComponentCallback += onBuildOptions;
            _infoTextNode.ComputeGuiBehaviour();
        }
    }

    private void showValue()
    {
        // Only 0 selects the first colour; any other byte, such as 1 or 2, falls to color1.
        ColorByte color = _infoTextNode.value == 0 ? _infoTextNode.color0 : _infoTextNode.color1;
        _infoTextGfx.SetColor(new Color32(color.r, color.g, color.b, color.a));
        // Uses the same test as the colour, so text and colour always come from the same pair.
        _infoTextGfx.SetText(_infoTextNode.value == 0 ? _infoTextNode.text0 : _infoTextNode.text1);
    }

    public void Destroy()
    {
        // Without this, the static edit-mode event would keep calling into a discarded controller.
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_infoTextNode != null)
        {
            _infoTextNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _infoTextNode.onValueChangeCallback -= onValueChangeCallback;
        }
        _eve = null;
        _infoTextNode = null;
        _infoTextGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_infoTextGfx != null)
        {
            _infoTextGfx.Update();
        }
    }

    /// <summary>
    /// Copies the node's computed hide, disable and blink state straight onto the row.
    /// </summary>
    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _infoTextGfx.IsHide = sender.isHide;
        _infoTextGfx.IsDisable = sender.isDisable;
        _infoTextGfx.isBlinking = sender.isBlinking;
    }

    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        // Ignores events after Destroy or for a controller built without row, client or node.
        if (!isValid())
        {
            return;
        }
        switch (eChanger)
        {
            // A server value: the bar follows the node's waiting flag and text and colour are
            // redrawn.
            case EChanger.Eve:
                _infoTextGfx.isFeedbackBarVisible = _infoTextNode.isWaitingResponse;
                showValue();
                break;
            // A local change is sent to the server; the bar stays on until an Eve value sets it
            // again, and the row is not redrawn here.
            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                _infoTextGfx.isFeedbackBarVisible = true;
                break;
        }
    }

    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                // The edit controller is not stored; its remove callback detaches the node and
                // refreshes the current node of the scene.
                editUIMVController controller = new editUIMVController(_infoTextNode, _infoTextGfx, true);
                controller.onRemoveClicked = (editUIMVController sender) =>
                {
                    _infoTextNode.parent.RemoveChild(_infoTextNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
            case EEditMode.Favorites:
                if (_msSceneController != null)
                {
                    _msSceneController.AddFavoriteToCurrentNode(_infoTextNode);
                    // Marks the row as a favourite as soon as it has been added.
                    _infoTextGfx.baseItemRow.isConfirmActionBarVisible = true;
                }
                break;
        }
    }

    private void onChangeEditMode(EEditMode mode)
    {
        if (_infoTextGfx == null)
        {
            return;
        }
        // The confirm bar is reset on each mode change and only restored in Favorites mode.
        _infoTextGfx.baseItemRow.isConfirmActionBarVisible = false;
        // Option modes send clicks to onBuildOptions instead of the row.
        _infoTextGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
        if (mode == EEditMode.Favorites && _msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
        {
            // For example, a favourite list holding an entry with this node's reference shows the
            // bar; a list without it leaves the bar hidden.
            _infoTextGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Any(x => x.reference == _infoTextNode.reference);
        }
    }

    private bool isValid()
    {
        return _infoTextGfx != null && _eve != null && _infoTextNode != null;
    }
}
