/*
 * Connects a ListView scene node to its row and to a pop-up that lists the node's non-null
 * components. The constructor copies the node's bold flag onto the row, subscribes to the node's
 * component, behaviour and value events, and hooks the row's pop-up click. The pop-up is created
 * on the first click and held in _popupGfx, and every refresh path checks that field before doing
 * any work. While the pop-up is open, _shownComponents records each component whose value event is
 * subscribed, so that each refill, the close and Destroy unsubscribe exactly those. Edit-mode
 * changes arrive through msUtility.onChangeEditMode and set the row's timer mode and its favorite
 * mark.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a ListView node to its row. The row's pop-up lists the view's components (only those
/// matching its filter, when it has one), one info row each with the component's name and current
/// value; the list follows the components while the pop-up is open.
/// </summary>
public class listViewMVController : IBaseMVController
{
    private ListView _listViewNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveRowListViewProController _listViewGfx;
    private syvelinIGui3dEvePopUpProController _popupGfx;
    /// <summary>
    /// Holds the components whose onValueChangeCallback currently points at onComponentValueChange.
    /// It is rebuilt on every refill and emptied on close, so no component keeps this handler after
    /// the pop-up goes away.
    /// </summary>
    private List<Base> _shownComponents = new List<Base>();
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _listViewGfx; } }
    /// <summary>
    /// Once Destroy has cleared the node, this falls back to "-1", so callers still get a string.
    /// </summary>
    public string referenceID { get { return _listViewNode != null ? _listViewNode.reference : "-1"; } }
    public Base nodeBase { get { return _listViewNode; } }

    public listViewMVController(ListView listViewNode, IEveClientController eve, syvelinIGui3dEveRowListViewProController listViewGfx, syvelin.Unity.ResourcesManager m_resources, Icon iconPopUp, msSceneController msSceneController = null)
    {
        _listViewNode = listViewNode;
        _eve = eve;
        _listViewGfx = listViewGfx;
        _msSceneController = msSceneController;

        // Applied once with the current mode before subscribing, so the row shows that mode
        // without waiting for the next change.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        // If either the node or the row is missing, no events are hooked and the controller stays
        // inert.
        if (_listViewNode != null && _listViewGfx != null)
        {
            _listViewGfx.baseItemRow.boldText = _listViewNode.boldText;
            _listViewGfx.onListViewPopUpClick += (syvelinIGui3dEveRowListViewProController sender) =>
            {
                // A second click while the pop-up is open is ignored, so only one pop-up and one
                // set of component subscriptions exist at a time.
                if (_popupGfx != null)
                {
                    return;
                }
                _popupGfx = msFactory.CreatePopUp();
                if (iconPopUp != null && m_resources != null)
                {
                    _popupGfx.iconTexture = m_resources.GetTexture2D(iconPopUp.srcId);
                    // The icon's own colour is used only when enableColors is set; otherwise the
                    // icon is white.
                    _popupGfx.iconColor = iconPopUp.enableColors ? new Color32(iconPopUp.color.r, iconPopUp.color.g, iconPopUp.color.b, iconPopUp.color.a) : (Color32)Color.white;
                    // Offset and size are read as two-element arrays: index 0 goes to x and index
                    // 1 goes to y.
                    _popupGfx.iconTextureOffset = new Vector2(iconPopUp.textureTransform.offset[0], iconPopUp.textureTransform.offset[1]);
                    _popupGfx.iconTextureSize = new Vector2(iconPopUp.textureTransform.size[0], iconPopUp.textureTransform.size[1]);
                }
                _popupGfx.title = _listViewNode.name;
                // Only z changes, to -1; the pop-up keeps its x and y.
                _popupGfx.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x, _popupGfx.item.transform.localPosition.y, -1f);
                // A user close goes through closePopUp, which hides the layer, drops the component
                // subscriptions and clears _popupGfx, so the next click builds a fresh pop-up.
                _popupGfx.onClosePopUp = (syvelinIGui3dEvePopUpProController popup) => closePopUp();
                // This must come after _popupGfx is assigned, because showValue returns early
                // while that field is null.
                showValue();
                syvelin.Unity.Gui.System.ShowLayerPopUp(_popupGfx);
            };
            _listViewGfx.onClickComponentCallback += onBuildOptions;

            _listViewNode.onComponentsChangeCallback += onComponentsChange;
            _listViewNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _listViewNode.onValueChangeCallback += onValueChangeCallback;
            // Runs after the subscriptions, so any behaviour change it raises reaches
            // onGuiBehaviourChangeCallback.
            _listViewNode.ComputeGuiBehaviour();
        }
    }

    private void onComponentsChange(ListView sender)
    {
        showValue();
    }

    private void onComponentValueChange(Base sender, EChanger eChanger)
    {
        showValue();
    }

    private void closePopUp()
    {
        syvelin.Unity.Gui.System.HideLayerPopUp();
        unsubscribeComponents();
        // Clearing the field lets the next click create a new pop-up, and it makes showValue do
        // nothing until then.
        _popupGfx = null;
    }

    private void unsubscribeComponents()
    {
        foreach (Base component in _shownComponents)
        {
            // Removes the same handler that showValue added. A component listed twice was
            // subscribed twice and is unsubscribed twice here.
            component.onValueChangeCallback -= onComponentValueChange;
        }
        _shownComponents.Clear();
    }

    /// <summary>
    /// Refills the open pop-up: one info row per listed component.
    /// </summary>
    private void showValue()
    {
        if (_popupGfx == null)
        {
            return;
        }
        // Old subscriptions are dropped before the rows are rebuilt, so repeated refills never
        // stack handlers on a component.
        unsubscribeComponents();
        _popupGfx.list.RemoveAllItems(true);
        // Null entries are skipped. With no components, the pop-up is left empty but is still
        // updated.
        foreach (Base component in _listViewNode.components.Where(x => x != null))
        {
            syvelinIGui3dEveRowInfoProController row = msFactory.CreateInfo(component.name);
            // Each row takes the pop-up's width and keeps its own height and depth.
            row.item.size = new Vector3(_popupGfx.item.size.x, row.item.size.y, row.item.size.z);
            row.baseItemRow.ignoreOptions = true;
            row.text.text = component.name;
            row.SetValue(component.ValueToString());
            row.Update();
            _popupGfx.list.AddItem(row);
            // A value change in any listed component triggers a full refill, not just an update of
            // its own row.
            component.onValueChangeCallback += onComponentValueChange;
            _shownComponents.Add(component);
        }
        _popupGfx.Update();
    }

    public void Destroy()
    {
        // Detached first, so a mode change during teardown cannot reach the row.
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_popupGfx != null)
        {
            // Cleared before ClosePopUp(false), so the close handler set at creation cannot run
            // from it; closePopUp below then hides the layer and unsubscribes once.
            _popupGfx.onClosePopUp = null;
            _popupGfx.ClosePopUp(false);
            closePopUp();
        }
        if (_listViewNode != null)
        {
            _listViewNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _listViewNode.onValueChangeCallback -= onValueChangeCallback;
            _listViewNode.onComponentsChangeCallback -= onComponentsChange;
        }
        // Clearing these makes isValid return false, so a late value frame no longer refreshes
        // anything.
        _eve = null;
        _listViewNode = null;
        _listViewGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_listViewGfx != null)
        {
            _listViewGfx.Update();
        }
        if (_popupGfx != null)
        {
            _popupGfx.Update();
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        // This reads _listViewGfx without a check. That holds while the handler is subscribed,
        // because Destroy removes it before clearing the row.
        _listViewGfx.IsHide = sender.isHide;
        _listViewGfx.IsDisable = sender.isDisable;
    }

    /// <summary>
    /// A list view has no value of its own; a server frame only refreshes the open pop-up.
    /// </summary>
    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (isValid())
        {
            showValue();
        }
    }

    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                // The edit controller takes over the row. Only its remove action is handled here:
                // the node is detached from its parent, and the current node is refreshed when a
                // scene controller was given.
                editUIMVController controller = new editUIMVController(_listViewNode, _listViewGfx, true);
                controller.onRemoveClicked = (editUIMVController sender) =>
                {
                    _listViewNode.parent.RemoveChild(_listViewNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
            case EEditMode.Favorites:
                // The node is added to the current favorite node, and the confirm bar is shown as
                // its mark.
                _msSceneController.AddFavoriteToCurrentNode(_listViewNode);
                _listViewGfx.baseItemRow.isConfirmActionBarVisible = true;
                break;
        }
    }

    private void onChangeEditMode(EEditMode mode)
    {
        if (_listViewGfx == null)
        {
            return;
        }
        // The confirm bar is reset on every mode change. It is turned back on below only for a
        // node already in the favorite list.
        _listViewGfx.baseItemRow.isConfirmActionBarVisible = false;
        // Option modes send clicks to onBuildOptions instead of the row.
        _listViewGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
        if (mode == EEditMode.Favorites && _msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
        {
            // Entries are matched by reference string. For example, a list holding an entry with
            // this node's reference lights the bar, and an empty list leaves it off.
            _listViewGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Any(x => x.reference == _listViewNode.reference);
        }
    }

    private bool isValid()
    {
        return _listViewGfx != null && _eve != null && _listViewNode != null;
    }
}
