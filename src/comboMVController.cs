/*
 * Mirrors a combo node's byte value in a drop-down row and sends the user's picks back. The
 * constructor fills the row once from descriptions, descriptionsEnabled and icons. For each item
 * it adds, it records the description index in _values, and that list is then the only translation
 * between row item indexes and node values, in both directions. Picks go from the row to the node
 * through SetValue. The node's change callback then acts by changer: Model changes are dispatched
 * and show the feedback bar, and Eve changes redraw the selection. Destroy removes the
 * subscriptions made in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a Combo node to its drop-down row. Each shown description is one item (with the icon of
/// the same index when there is one); picking an item writes its index to the node, which is then
/// dispatched to the server as a UChar.
/// </summary>
public class comboMVController : IBaseMVController
{
    private Combo _comboNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveRowDropDownProController _comboGfx;
    private msSceneController _msSceneController;
    // Row item index -> combo value; descriptions hidden in the app get no item.
    private List<byte> _values = new List<byte>();

    public syvelinIGui3dBaseController baseGfx { get { return _comboGfx; } }
    public string referenceID { get { return _comboNode != null ? _comboNode.reference : "-1"; } }
    public Base nodeBase { get { return _comboNode; } }

    public comboMVController(Combo comboNode, IEveClientController eve, syvelinIGui3dEveRowDropDownProController comboGfx, syvelin.Unity.ResourcesManager m_resources, msSceneController msSceneController = null, bool isInListView = false)
    {
        _comboNode = comboNode;
        _eve = eve;
        _comboGfx = comboGfx;
        _msSceneController = msSceneController;

        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_comboNode != null && _comboGfx != null)
        {
            _comboGfx.baseItemRow.boldText = _comboNode.boldText;
            // onlyView makes the row read-only; its items are still built below.
            _comboGfx.isReadOnly = _comboNode.onlyView;
            // The row starts with the feedback bar shown if the node is still waiting for a server
            // answer.
            _comboGfx.isFeedbackBarVisible = _comboNode.isWaitingResponse;

            // Items are added only here, in the constructor; no later callback rebuilds them.
            _comboGfx.ClearAllItems();
            for (int i = 0; i < _comboNode.descriptions.Count; i++)
            {
                // A description with no enabled flag (its index is past descriptionsEnabled)
                // counts as enabled; only an explicit false skips it. Example: descriptions A, B,
                // C with flags [true, false] give items A and C, with _values [0, 2].
                if (i < _comboNode.descriptionsEnabled.Count && !_comboNode.descriptionsEnabled[i])
                {
                    continue;
                }
                // The icon of the same index is used only when resources were given; a description
                // past the end of icons gets a text-only item.
                if (m_resources != null && i < _comboNode.icons.Count)
                {
                    Icon icon = _comboNode.icons[i];
                    // Icon colours are copied channel by channel when enabled; otherwise the icon
                    // is drawn white.
                    Color32 color = icon.enableColors ? new Color32(icon.color.r, icon.color.g, icon.color.b, icon.color.a) : (Color32)Color.white;
                    _comboGfx.AddItem(_comboNode.descriptions[i], color, m_resources.GetTexture2D(icon.srcId), msUtility.textureTransform(icon.textureTransform.size, icon.textureTransform.offset));
                }
                else
                {
                    _comboGfx.AddItem(_comboNode.descriptions[i]);
                }
                // Added right after the item, so _values[k] holds the description index of row
                // item k.
                _values.Add((byte)i);
            }
            // Selects the item for the current value before the selection callback is attached, so
            // this first selection is not written back to the node.
            showValue();

            _comboGfx.onSelectionChangedCallback += (syvelinIGui3dEveRowDropDownProController sender) =>
            {
                // Rejects -1 and any index past the item list, which would otherwise read outside
                // _values.
                if (sender.selectedItem >= 0 && sender.selectedItem < _values.Count)
                {
                    _comboNode.SetValue(_values[sender.selectedItem]);
                }
            };
            _comboGfx.onClickComponentCallback += onBuildOptions;

            _comboNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _comboNode.onValueChangeCallback += onValueChangeCallback;
            _comboNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_comboNode != null)
        {
            _comboNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _comboNode.onValueChangeCallback -= onValueChangeCallback;
        }
        _eve = null;
        _comboNode = null;
        _comboGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_comboGfx != null)
        {
            _comboGfx.Update();
        }
    }

    private void showValue()
    {
        // Finds the row item whose recorded value equals the node's. A value that is disabled or
        // past the descriptions gives -1, and the previous selection stays. Example: _values [0,
        // 2] with value 2 selects item 1.
        int index = _values.IndexOf(_comboNode.value);
        if (index >= 0)
        {
            _comboGfx.selectedItem = index;
            _comboGfx.Update();
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _comboGfx.IsHide = sender.isHide;
        _comboGfx.IsDisable = sender.isDisable;
    }

    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }
        // Changer values other than Eve and Model are ignored.
        switch (eChanger)
        {
            case EChanger.Eve:
                // For Eve changes the bar follows isWaitingResponse, and then the selection is
                // redrawn from the new value.
                _comboGfx.isFeedbackBarVisible = _comboNode.isWaitingResponse;
                showValue();
                break;
            case EChanger.Model:
                // Model changes are sent to the server, and the feedback bar stays shown until an
                // Eve change resets it from isWaitingResponse.
                _eve.DispatchNodeValue(sender);
                _comboGfx.isFeedbackBarVisible = true;
                break;
        }
    }

    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                editUIMVController controller = new editUIMVController(_comboNode, _comboGfx, true);
                controller.onRemoveClicked = (editUIMVController sender) =>
                {
                    _comboNode.parent.RemoveChild(_comboNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
            case EEditMode.Favorites:
                if (_msSceneController != null)
                {
                    // The confirm bar marks the row as a favorite once it is added; without a
                    // scene controller nothing happens.
                    _msSceneController.AddFavoriteToCurrentNode(_comboNode);
                    _comboGfx.baseItemRow.isConfirmActionBarVisible = true;
                }
                break;
        }
    }

    private void onChangeEditMode(EEditMode mode)
    {
        if (_comboGfx == null)
        {
            return;
        }
        // Reset on every mode change; only Favorites mode can turn it back on below.
        _comboGfx.baseItemRow.isConfirmActionBarVisible = false;
        // Option modes send clicks to onBuildOptions instead of the drop-down.
        _comboGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
        if (mode == EEditMode.Favorites && _msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
        {
            // Matched by reference string against every entry of the current favorite list.
            _comboGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Any(x => x.reference == _comboNode.reference);
        }
    }

    private bool isValid()
    {
        return _comboGfx != null && _eve != null && _comboNode != null;
    }
}
