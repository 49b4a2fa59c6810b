/*
 * Connects a TextEntry node, whose text lives in a linked Info node, to an input row. The
 * constructor applies the edit mode, turns the row into a password field for an MD5 entry, and
 * wires the row's edit event to write into the linked Info. When that Info exists, the row also
 * shows its value and listens to its value events; behaviour changes always come from the entry
 * itself. Info values marked Model are dispatched and light the feedback bar, server values
 * refresh the row, and Destroy detaches from the entry and the Info before clearing the
 * references.
 */
using System.Linq;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a TextEntry node to a text input row. The text lives in the entry's linked Info node:
/// confirmed input is written there (as its MD5 hash for a password entry) and dispatched to the
/// server as a CharString; server values of the Info are shown in the row.
/// </summary>
public class inputMVController : IBaseMVController
{
    private TextEntry _inputNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveInputTextProController _inputGfx;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _inputGfx; } }
    public string referenceID { get { return _inputNode != null ? _inputNode.reference : "-1"; } }
    public Base nodeBase { get { return _inputNode; } }

    public inputMVController(TextEntry inputNode, IEveClientController eve, syvelinIGui3dEveInputTextProController inputGfx, msSceneController msSceneController = null)
    {
        _inputNode = inputNode;
        _eve = eve;
        _inputGfx = inputGfx;
        _msSceneController = msSceneController;

        // Applied before the null check; the handler skips a null row.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_inputNode != null && _inputGfx != null)
        {
            _inputGfx.baseItemRow.boldText = _inputNode.boldText;
            // An MD5 entry makes the row a password field.
            _inputGfx.isPassword = _inputNode.isMd5Entry;

            // Each edit is written to the linked Info as the typed text, or as its MD5 hash for a
            // password entry; with no linked Info the edit is dropped.
            _inputGfx.onValueChange += (syvelinIGui3dEveInputTextProController sender) =>
            {
                if (_inputNode.infoValue != null)
                {
                    string text = sender.GetValue();
                    _inputNode.infoValue.SetValue(_inputNode.isMd5Entry ? msUtility.CalculateMD5Hash(text) : text);
                }
            };
            _inputGfx.onClickComponentCallback += onBuildOptions;

            // Only an entry with a linked Info gets a feedback state, a first value and value
            // events; without one the row stays empty and reacts only to behaviour and mode
            // changes.
            if (_inputNode.infoValue != null)
            {
                _inputGfx.isFeedbackBarVisible = _inputNode.infoValue.isWaitingResponse;
                showValue();
                _inputNode.infoValue.onValueChangeCallback += onValueChangeCallback;
            }
            // Behaviour events are taken from the entry, not from its Info.
            _inputNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _inputNode.ComputeGuiBehaviour();
        }
    }

    private void showValue()
    {
        // A password entry only ever holds a hash, which is not shown back.
        if (!_inputNode.isMd5Entry)
        {
            // Writes the Info's string into the row.
            _inputGfx.SetValue(_inputNode.infoValue.value);
        }
    }

    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_inputNode != null)
        {
            _inputNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            // The Info handler is removed under the same condition it was added.
            if (_inputNode.infoValue != null)
            {
                _inputNode.infoValue.onValueChangeCallback -= onValueChangeCallback;
            }
        }
        _eve = null;
        _inputNode = null;
        _inputGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_inputGfx != null)
        {
            _inputGfx.Update();
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        // This row takes hide and disable only, no blink state.
        _inputGfx.IsHide = sender.isHide;
        _inputGfx.IsDisable = sender.isDisable;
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
            case EChanger.Eve:
                // The sender is the linked Info, so the waiting flag is read from the Info rather
                // than the entry.
                _inputGfx.isFeedbackBarVisible = _inputNode.infoValue.isWaitingResponse;
                showValue();
                break;
            case EChanger.Model:
                // Dispatches the Info itself, which holds the text or its hash.
                _eve.DispatchNodeValue(sender);
                _inputGfx.isFeedbackBarVisible = true;
                break;
        }
    }

    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                // Removing through the edit controller detaches the entry, not its Info, and
                // refreshes the scene's current node.
                editUIMVController controller = new editUIMVController(_inputNode, _inputGfx, true);
                controller.onRemoveClicked = (editUIMVController sender) =>
                {
                    _inputNode.parent.RemoveChild(_inputNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
            case EEditMode.Favorites:
                if (_msSceneController != null)
                {
                    _msSceneController.AddFavoriteToCurrentNode(_inputNode);
                    // Marks the row as a favourite right after adding it.
                    _inputGfx.baseItemRow.isConfirmActionBarVisible = true;
                }
                break;
        }
    }

    private void onChangeEditMode(EEditMode mode)
    {
        if (_inputGfx == null)
        {
            return;
        }
        // Reset on each mode change; only Favorites mode can turn it back on below.
        _inputGfx.baseItemRow.isConfirmActionBarVisible = false;
        // Option modes send clicks to onBuildOptions instead of the row.
        _inputGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
        if (mode == EEditMode.Favorites && _msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
        {
            // True when any favourite in the current list has this entry's reference.
            _inputGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Any(x => x.reference == _inputNode.reference);
        }
    }

    private bool isValid()
    {
        return _inputGfx != null && _eve != null && _inputNode != null;
    }
}
