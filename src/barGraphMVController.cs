/*
 * Keeps one bar graph row in step with its scene node. The constructor copies the node's range,
 * style, bar count and colours to the row and shows the current value. It then subscribes to the
 * node, its linked Info and the global edit mode. Destroy removes those same subscriptions and
 * clears the references, after which the callbacks do nothing. Row clicks go to onBuildOptions,
 * which acts only in edit UI and favourites modes.
 */
using System.Linq;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a BarGraph node to a bar graph row: range, number of bars, style (mode 1..4), direction
/// and the four bar colours come from the project; the bar follows the node's value, and the text
/// shows the linked Info value with its text formats unless the project hides it.
/// </summary>
public class barGraphMVController : IBaseMVController
{
    private BarGraph _barGraphNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveRowBarGraphProController _barGraphGfx;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _barGraphGfx; } }
    /// <summary>
    /// Reports "-1" when there is no node, including after Destroy.
    /// </summary>
    public string referenceID { get { return _barGraphNode != null ? _barGraphNode.reference : "-1"; } }
    public Base nodeBase { get { return _barGraphNode; } }

    /// <summary>
    /// msSceneController may be null; removal then skips the refresh, and favourites mode does
    /// nothing.
    /// </summary>
    public barGraphMVController(BarGraph barGraphNode, IEveClientController eve, syvelinIGui3dEveRowBarGraphProController barGraphGfx, msSceneController msSceneController = null)
    {
        _barGraphNode = barGraphNode;
        _eve = eve;
        _barGraphGfx = barGraphGfx;
        _msSceneController = msSceneController;

        // The current mode is applied before subscribing, so the row starts in the right state;
        // the handler returns at once when the row is null.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_barGraphNode != null && _barGraphGfx != null)
        {
            _barGraphGfx.baseItemRow.boldText = _barGraphNode.boldText;
            _barGraphGfx.min = _barGraphNode.min;
            _barGraphGfx.max = _barGraphNode.max;
            _barGraphGfx.hideText = _barGraphNode.HideText;
            // The node's mode number is cast straight to the visual style; direction 0 is
            // horizontal and any other value is vertical.
            _barGraphGfx.SetMeshBarGraph((EBarGraphVisual)_barGraphNode.mode,
                _barGraphNode.direction == 0 ? EBarGraphOrientation.Horizontal : EBarGraphOrientation.Vertical,
                _barGraphNode.bars, toColor32(_barGraphNode.color1), toColor32(_barGraphNode.color2), toColor32(_barGraphNode.color3), toColor32(_barGraphNode.color4));
            showValue();

            _barGraphGfx.onClickComponentCallback += onBuildOptions;
            _barGraphNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            // Each handler added here is removed in Destroy; one added without its removal there
            // would keep the node calling into a destroyed row.
            _barGraphNode.onValueChangeCallback += onValueChangeCallback;
            if (_barGraphNode.data != null)
            {
                // The text follows the linked Info even when the bar value stays the same.
                _barGraphNode.data.onValueChangeCallback += onValueChangeCallback;
            }
            _barGraphNode.ComputeGuiBehaviour();
            _barGraphGfx.Update();
        }
    }

    private static Color32 toColor32(ColorByte color)
    {
        return new Color32(color.r, color.g, color.b, color.a);
    }

    /// <summary>
    /// The bar shows the node's own value, while the text shows the linked Info's value in that
    /// Info's text format. Without an Info the text is left as it is.
    /// </summary>
    private void showValue()
    {
        _barGraphGfx.value = _barGraphNode.value;
        if (_barGraphNode.data != null)
        {
            _barGraphGfx.SetTextValue(msUtility.AsTextFormatString(_barGraphNode.data.value, msUtility.AsMSTextFormat(_barGraphNode.data.TextFormat)));
        }
        _barGraphGfx.Update();
    }

    /// <summary>
    /// Can run twice: the second call finds the node null and only removes the edit-mode handler
    /// again, which does nothing once it is gone.
    /// </summary>
    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_barGraphNode != null)
        {
            _barGraphNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _barGraphNode.onValueChangeCallback -= onValueChangeCallback;
            if (_barGraphNode.data != null)
            {
                _barGraphNode.data.onValueChangeCallback -= onValueChangeCallback;
            }
        }
        _eve = null;
        _barGraphNode = null;
        _barGraphGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_barGraphGfx != null)
        {
            _barGraphGfx.Update();
        }
    }

    /// <summary>
    /// Copies the node's hide and disable state onto the row.
    /// </summary>
    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _barGraphGfx.isHide = sender.isHide;
        _barGraphGfx.isDisable = sender.isDisable;
    }

    /// <summary>
    /// The value is only shown: a bar graph sends nothing, whoever changed it.
    /// </summary>
    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (isValid())
        {
            showValue();
        }
    }

    /// <summary>
    /// In edit UI mode this opens the row's editor, whose remove action detaches the node from its
    /// parent and refreshes the current scene node. In favourites mode it adds the node to the
    /// favourites and shows the confirm bar. Other modes do nothing.
    /// </summary>
    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                editUIMVController controller = new editUIMVController(_barGraphNode, _barGraphGfx, true);
                controller.onRemoveClicked = (editUIMVController sender) =>
                {
                    _barGraphNode.parent.RemoveChild(_barGraphNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
            case EEditMode.Favorites:
                if (_msSceneController != null)
                {
                    _msSceneController.AddFavoriteToCurrentNode(_barGraphNode);
                    _barGraphGfx.baseItemRow.isConfirmActionBarVisible = true;
                }
                break;
        }
    }

    private void onChangeEditMode(EEditMode mode)
    {
        if (_barGraphGfx == null)
        {
            return;
        }
        // The confirm bar is cleared on every mode change. In favourites mode it is shown again
        // only if the current favourite list already holds this node's reference.
        _barGraphGfx.baseItemRow.isConfirmActionBarVisible = false;
        // Option modes send clicks to onBuildOptions instead of the row.
        _barGraphGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
        if (mode == EEditMode.Favorites && _msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
        {
            _barGraphGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Any(x => x.reference == _barGraphNode.reference);
        }
    }

    /// <summary>
    /// Fails once Destroy has cleared the references.
    /// </summary>
    private bool isValid()
    {
        return _barGraphGfx != null && _eve != null && _barGraphNode != null;
    }
}
