/*
 * Connects one EventList scene node to its list-view row and to a pop-up that lists the node's
 * events. The constructor brings the row into the current edit mode and subscribes to edit-mode
 * changes. It then hooks the row's pop-up and component clicks and the node's behaviour and value
 * callbacks; Destroy removes the edit-mode and node subscriptions. The pop-up is built only when
 * clicked and is held in _popupGfx until its close callback clears it, so showValue does nothing
 * while no pop-up exists. Value changes tagged Eve redraw the pop-up, and those tagged Model are
 * passed to the client controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fastJSON;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds an EventList node to its row. The node's value is the event log as a JSON array of
/// events {"description", "date", "user", "icon" (Base64 image), "blink"}; the row's pop-up shows
/// one event row each and follows new values while it is open.
/// </summary>
public class eventListViewMVController : IBaseMVController
{
    /// <summary>
    /// The node being shown. Destroy sets it to null, after which isValid fails and the value
    /// callback returns early.
    /// </summary>
    private EventList _eventListNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveEventListViewProController _eventListGfx;
    /// <summary>
    /// The pop-up that is open for this row, or null. Its non-null state also stops a second pop-up
    /// from being opened.
    /// </summary>
    private syvelinIGui3dEvePopUpProController _popupGfx;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _eventListGfx; } }
    /// <summary>
    /// Returns "-1" whenever no node is set, for instance after Destroy.
    /// </summary>
    public string referenceID { get { return _eventListNode != null ? _eventListNode.reference : "-1"; } }
    public Base nodeBase { get { return _eventListNode; } }

    public eventListViewMVController(EventList eventListNode, IEveClientController eve, syvelinIGui3dEveEventListViewProController eventListGfx, syvelin.Unity.ResourcesManager m_resources, msSceneController msSceneController = null)
    {
        _eventListNode = eventListNode;
        _eve = eve;
        _eventListGfx = eventListGfx;
        _msSceneController = msSceneController;

        // Applied once before subscribing, so the row starts in the current mode. onChangeEditMode
        // returns at once when the graphics object is null.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_eventListNode != null && _eventListGfx != null)
        {
            _eventListGfx.baseItemRow.boldText = _eventListNode.boldText;
            _eventListGfx.onListViewPopUpClick += (syvelinIGui3dEveEventListViewProController sender) =>
            {
                // A click while the pop-up is already open is ignored.
                if (_popupGfx != null)
                {
                    return;
                }
                _popupGfx = msFactory.CreatePopUp();
                // Only the node's first icon is used. Its colour tints the icon only when
                // enableColors is set; otherwise the tint is white.
                if (_eventListNode.icons.Count > 0 && m_resources != null)
                {
                    Icon icon = _eventListNode.icons[0];
                    _popupGfx.iconTexture = m_resources.GetTexture2D(icon.srcId);
                    _popupGfx.iconColor = icon.enableColors ? new Color32(icon.color.r, icon.color.g, icon.color.b, icon.color.a) : (Color32)Color.white;
                    _popupGfx.iconTextureOffset = new Vector2(icon.textureTransform.offset[0], icon.textureTransform.offset[1]);
                    _popupGfx.iconTextureSize = new Vector2(icon.textureTransform.size[0], icon.textureTransform.size[1]);
                }
                _popupGfx.title = _eventListNode.name;
                // Keeps x and y and sets the pop-up's z to -1.
                _popupGfx.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x, _popupGfx.item.transform.localPosition.y, -1f);
                // Closing clears _popupGfx, so the next click builds a fresh pop-up and showValue
                // stops refilling the closed one.
                _popupGfx.onClosePopUp = (syvelinIGui3dEvePopUpProController popup) =>
                {
                    syvelin.Unity.Gui.System.HideLayerPopUp();
                    _popupGfx = null;
                };
                // The rows are filled before the pop-up layer is shown.
                showValue();
                syvelin.Unity.Gui.System.ShowLayerPopUp(_popupGfx);
            };
            // onBuildOptions acts only in EditUI and Favorites modes.
            _eventListGfx.onClickComponentCallback += onBuildOptions;

            _eventListNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _eventListNode.onValueChangeCallback += onValueChangeCallback;
            // Called after the callbacks are attached, so any behaviour change it raises reaches
            // onGuiBehaviourChangeCallback.
            _eventListNode.ComputeGuiBehaviour();
        }
    }

    /// <summary>
    /// Reads one event property as text. A missing key or a null value gives "", and any other
    /// value goes through ToString, so a JSON true becomes "True".
    /// </summary>
    private static string field(Dictionary<string, object> ev, string key)
    {
        return ev.ContainsKey(key) && ev[key] != null ? ev[key].ToString() : "";
    }

    /// <summary>
    /// Refills the open pop-up from the node's event log; a value that is not a list of events
    /// leaves it empty.
    /// </summary>
    private void showValue()
    {
        if (_popupGfx == null)
        {
            return;
        }
        // Existing rows are removed first, so repeated refreshes from server updates do not append
        // duplicates.
        _popupGfx.list.RemoveAllItems(true);
        List<object> events = null;
        try
        {
            // An empty value means there are no events. JSON that is not an array becomes null
            // through the as cast, and a parse exception is logged; both leave the list empty.
            events = string.IsNullOrEmpty(_eventListNode.value) ? null : JSON.Parse(_eventListNode.value) as List<object>;
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine("event list: " + ex.Message);
        }
        // OfType skips array entries that are not JSON objects. For example,
        // [{"description":"Door"}, 5] yields one row.
        foreach (Dictionary<string, object> ev in (events ?? new List<object>()).OfType<Dictionary<string, object>>())
        {
            syvelinIGui3dRowEventListProController row = msFactory.CreateRowEventList("_event_" + _eventListNode.name);
            // Each row takes the pop-up's width and keeps its own height and depth.
            row.item.size = new Vector3(_popupGfx.item.size.x, row.item.size.y, row.item.size.z);
            row.Description = field(ev, "description");
            row.DateTimeLog = field(ev, "date");
            row.User = field(ev, "user");
            // SetIcon is called only for a non-empty icon string, which is passed to it unchanged.
            if (!string.IsNullOrEmpty(field(ev, "icon")))
            {
                row.SetIcon(field(ev, "icon"));
            }
            bool blink;
            // Blink is true only for text that bool.TryParse reads as true, such as "true" or
            // "True". A missing value, "1" or "yes" all give false.
            row.Blink = bool.TryParse(field(ev, "blink"), out blink) && blink;
            row.Update();
            _popupGfx.list.AddItem(row);
        }
        _popupGfx.Update();
    }

    /// <summary>
    /// The close callback is cleared before ClosePopUp so it cannot run; the layer is hidden and
    /// the field cleared here instead. Then the edit-mode and node callbacks are removed and the
    /// references dropped.
    /// </summary>
    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_popupGfx != null)
        {
            _popupGfx.onClosePopUp = null;
            _popupGfx.ClosePopUp(false);
            syvelin.Unity.Gui.System.HideLayerPopUp();
            _popupGfx = null;
        }
        if (_eventListNode != null)
        {
            _eventListNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _eventListNode.onValueChangeCallback -= onValueChangeCallback;
        }
        _eve = null;
        _eventListNode = null;
        _eventListGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_eventListGfx != null)
        {
            _eventListGfx.Update();
        }
        if (_popupGfx != null)
        {
            _popupGfx.Update();
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _eventListGfx.IsHide = sender.isHide;
        _eventListGfx.IsDisable = sender.isDisable;
    }

    /// <summary>
    /// Eve changes refresh the pop-up, which does nothing when it is closed. Model changes are
    /// handed to the client controller.
    /// </summary>
    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }
        switch (eChanger)
        {
            case EChanger.Eve:
                showValue();
                break;
            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
        }
    }

    /// <summary>
    /// In EditUI mode a click opens an edit controller whose remove action detaches the node from
    /// its parent and refreshes the current scene node. In Favorites mode it adds the node to the
    /// current favourite and shows the confirm bar. Other modes do nothing.
    /// </summary>
    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                editUIMVController controller = new editUIMVController(_eventListNode, _eventListGfx, true);
                controller.onRemoveClicked = (editUIMVController sender) =>
                {
                    _eventListNode.parent.RemoveChild(_eventListNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
            case EEditMode.Favorites:
                if (_msSceneController != null)
                {
                    _msSceneController.AddFavoriteToCurrentNode(_eventListNode);
                    _eventListGfx.baseItemRow.isConfirmActionBarVisible = true;
                }
                break;
        }
    }

    /// <summary>
    /// Hides the confirm bar. In Favorites mode it shows the bar again only if the current
    /// favourite list already holds a node with the same reference.
    /// </summary>
    private void onChangeEditMode(EEditMode mode)
    {
        if (_eventListGfx == null)
        {
            return;
        }
        _eventListGfx.baseItemRow.isConfirmActionBarVisible = false;
        // Option modes send clicks to onBuildOptions instead of the row.
        _eventListGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
        if (mode == EEditMode.Favorites && _msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.favoriteList != null)
        {
            _eventListGfx.baseItemRow.isConfirmActionBarVisible = _msSceneController.currentFavoriteNode.favoriteList.Any(x => x.reference == _eventListNode.reference);
        }
    }

    /// <summary>
    /// False when any of the three is null, as is the case after Destroy.
    /// </summary>
    private bool isValid()
    {
        return _eventListGfx != null && _eve != null && _eventListNode != null;
    }
}
