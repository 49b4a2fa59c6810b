/*
 * Shows a server-supplied list of choices in a drop-down row and sends back the chosen id. The
 * node's value does double duty. An Eve change that parses as a stringlist rebuilds _stringList
 * and the items, and a value of any other form is ignored for display. The chosen id is kept in
 * _selectedId, so a later rebuild selects the same entry again by id rather than by position. Node
 * changes tagged Model are dispatched and raise the feedback bar; Eve changes reset the bar and
 * parse the value again. Destroy removes the subscriptions made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fastJSON;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a Dynamic node to its drop-down row. The server sends the choices as JSON
/// {"type":"stringlist","data":[id, name, id, name, ...]}; each name becomes an item (with the
/// node's first icon), and picking one writes its id to the node, which dispatches it as a
/// CharString.
/// </summary>
public class dynamicMVController : IBaseMVController
{
    private Dynamic _dynamicNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveDynamicProController _dynamicGfx;
    /// <summary>
    /// Kept so icons can be looked up whenever a new server list rebuilds the items.
    /// </summary>
    private syvelin.Unity.ResourcesManager _m_resources;
    private msSceneController _msSceneController;
    /// <summary>
    /// Entries in row order, so row item k stands for _stringList[k]; replaced as a whole by each
    /// list that passes the checks in showValue.
    /// </summary>
    private List<StringListDataModel> _stringList = new List<StringListDataModel>();
    /// <summary>
    /// Set only from a user pick; showValue uses it to reselect that id after a rebuild.
    /// </summary>
    private string _selectedId = "";

    public syvelinIGui3dBaseController baseGfx { get { return _dynamicGfx; } }
    public string referenceID { get { return _dynamicNode != null ? _dynamicNode.reference : "-1"; } }
    public Base nodeBase { get { return _dynamicNode; } }

    public dynamicMVController(Dynamic dynamicNode, IEveClientController eve, syvelinIGui3dEveDynamicProController dynamicGfx, syvelin.Unity.ResourcesManager m_resources, msSceneController msSceneController = null)
    {
        _dynamicNode = dynamicNode;
        _eve = eve;
        _dynamicGfx = dynamicGfx;
        _m_resources = m_resources;
        _msSceneController = msSceneController;

        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_dynamicNode != null && _dynamicGfx != null)
        {
            _dynamicGfx.baseItemRow.boldText = _dynamicNode.boldText;
            _dynamicGfx.isFeedbackBarVisible = _dynamicNode.isWaitingResponse;
            // The first value may already hold a list, and then the items appear at once.
            showValue();

            _dynamicGfx.onSelectionChangedCallback += (syvelinIGui3dEveDynamicProController sender) =>
            {
                if (sender.selectedItem >= 0 && sender.selectedItem < _stringList.Count)
                {
                    // Stored before SetValue, so showValue can reselect this id on any later
                    // rebuild.
                    _selectedId = _stringList[sender.selectedItem].id;
                    _dynamicNode.SetValue(_selectedId);
                }
            };
            _dynamicGfx.onClickComponentCallback += onBuildOptions;

            _dynamicNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _dynamicNode.onValueChangeCallback += onValueChangeCallback;
            _dynamicNode.ComputeGuiBehaviour();
        }
    }

    /// <summary>
    /// Rebuilds the items from a string list; any other value (such as the echo of a sent id)
    /// leaves the items as they are.
    /// </summary>
    private void showValue()
    {
        Dictionary<string, object> data = null;
        try
        {
            // Parse errors are swallowed and leave data null; the as-cast also gives null when the
            // JSON is an array or a scalar rather than an object.
            data = JSON.Parse(_dynamicNode.value) as Dictionary<string, object>;
        }
        catch (Exception)
        {
        }
        // type must equal the string "stringlist"; when the type key is missing, null is compared
        // and the check fails.
        if (data == null || !data.ContainsKey("data") || !"stringlist".Equals(data.ContainsKey("type") ? data["type"] : null))
        {
            return;
        }
        // If data is not a JSON array, values is null; the list is still replaced by an empty one
        // and the row ends up cleared.
        List<object> values = data["data"] as List<object>;
        _stringList = new List<StringListDataModel>();
        // Reads pairs of elements and drops an odd trailing one. Example:
        // ["a1","Kitchen","b2","Hall","c3"] gives ids "a1" and "b2" with names "Kitchen" and
        // "Hall".
        for (int i = 0; values != null && i + 1 < values.Count; i += 2)
        {
            _stringList.Add(new StringListDataModel() { id = values[i].ToString(), name = values[i + 1].ToString() });
        }

        _dynamicGfx.ClearAllItems();
        foreach (StringListDataModel item in _stringList)
        {
            // Every item gets the node's first icon when there is one and resources were given.
            if (_m_resources != null && _dynamicNode.icons.Count > 0)
            {
                Icon icon = _dynamicNode.icons[0];
                Color32 color = icon.enableColors ? new Color32(icon.color.r, icon.color.g, icon.color.b, icon.color.a) : (Color32)Color.white;
                _dynamicGfx.AddItem(item.name, color, _m_resources.GetTexture2D(icon.srcId), msUtility.textureTransform(icon.textureTransform.size, icon.textureTransform.offset));
            }
            else
            {
                _dynamicGfx.AddItem(item.name);
            }
        }
        // Reselects by id, so the pick survives a reordered list; when the id is no longer
        // present, selectedItem is not set.
        int selected = _stringList.FindIndex(x => x.id == _selectedId);
        if (selected >= 0)
        {
            _dynamicGfx.selectedItem = selected;
        }
        // Called whether or not an entry was selected, so the cleared and re-added items are
        // drawn.
        _dynamicGfx.Update();
    }

    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_dynamicNode != null)
        {
            _dynamicNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _dynamicNode.onValueChangeCallback -= onValueChangeCallback;
        }
        _eve = null;
        _dynamicNode = null;
        _dynamicGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_dynamicGfx != null)
        {
            _dynamicGfx.Update();
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _dynamicGfx.IsHide = sender.isHide;
        _dynamicGfx.IsDisable = sender.isDisable;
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
                // Eve changes set the bar from isWaitingResponse and then parse the new value.
                _dynamicGfx.isFeedbackBarVisible = _dynamicNode.isWaitingResponse;
                showValue();
                break;
            case EChanger.Model:
                // Model changes carry a picked id; it is sent, and the bar stays shown until the
                // next Eve change.
                _eve.DispatchNodeValue(sender);
                _dynamicGfx.isFeedbackBarVisible = true;
                break;
        }
    }

    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                editUIMVController controller = new editUIMVController(_dynamicNode, _dynamicGfx, true);
                controller.onRemoveClicked = (editUIMVController sender) =>
                {
                    _dynamicNode.parent.RemoveChild(_dynamicNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
            case EEditMode.Favorites:
                _msSceneController.AddFavoriteToCurrentNode(_dynamicNode);
                _dynamicGfx.baseItemRow.isConfirmActionBarVisible = true;
                break;
        }
    }

    private void onChangeEditMode(EEditMode mode)
    {
        if (_dynamicGfx == null)
        {
            return;
        }
        _dynamicGfx.baseItemRow.isConfirmActionBarVisible = false;
        // Option modes send clicks to onBuildOptions instead of the row.
        _dynamicGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
        if (mode == EEditMode.Favorites && _msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
        {
            // Matched by reference string against every entry of the current favorite list.
            _dynamicGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Any(x => x.reference == _dynamicNode.reference);
        }
    }

    private bool isValid()
    {
        return _dynamicGfx != null && _eve != null && _dynamicNode != null;
    }
}
