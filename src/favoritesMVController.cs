/*
 * Binds a Favorites node to its favourites row and popup. The constructor pushes the node's state
 * to the row and subscribes to node, row and global edit-mode events; after that, those events
 * drive everything. When the popup opens, CreateGfxComponent turns each entry of the node's
 * favoriteList into a summary item. Each item holds a type-specific row view and its own row
 * controller, and the controllers are kept in mvcList. When the popup closes or recording ends,
 * SaveData serialises the shown ids plus those that could not be shown into a JSON array and
 * writes it back with SetValue. Destroy must be called to leave the static edit-mode event and
 * tear down the row controllers.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using syvelin.Unity.Gui;

/// <summary>
/// The row controllers this class creates for popup items implement the same interface. It owns
/// them through mvcList until Clean or a delete click on an item destroys them, so each one's
/// Destroy is called exactly once on the paths shown here.
/// </summary>
public class favoritesMVController : IBaseMVController
{
    /// <summary>
    /// The model node that every node subscription hangs off. Destroy sets it to null, after which
    /// isValid fails and value-change events are ignored.
    /// </summary>
    Favorites           _favoritesNode = null;
    /// <summary>
    /// Client that the Model-change path dispatches node values through. It is also passed to every
    /// row controller built for a popup item, so those rows talk to the same client.
    /// </summary>
    IEveClientController _eve = null;
    /// <summary>
    /// Row and popup view. Its popup events drive building and saving the list, and its children
    /// are the summary items whose ids SaveData writes back.
    /// </summary>
    syvelinIGui3dEveFavoritesRowProController   _favoritesGfx = null;
    /// <summary>
    /// Optional. When it is null, recording-mode clicks do nothing, the Favorites edit-mode case
    /// never turns timer mode on, and a removal from the edit UI skips the refresh.
    /// </summary>
    msSceneController _msSceneController = null;
    /// <summary>
    /// Source of textures for every icon model built in CreateGfxComponent. It is also handed to
    /// the combo, slider, timed-thermostat and RGB row controllers.
    /// </summary>
    ResourcesManager _resource_manager = null;
    Icon _tmpIcon = null;

    public Favorites FavoritesNode { get { return _favoritesNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveFavoritesRowProController FavoritesGfx { get { return _favoritesGfx; } }

    /// <summary>
    /// Exposes the favourites row through the base view type that IBaseMVController asks for; it is
    /// the same object as FavoritesGfx.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx { get { return _favoritesGfx; } }
    /// <summary>
    /// Falls back to "-1" when no node is bound, for instance after Destroy has cleared it, so
    /// callers always get a string.
    /// </summary>
    public string                  referenceID { get { if (_favoritesNode != null) return _favoritesNode.reference; return "-1"; } }
    public Base                    nodeBase { get { return _favoritesNode; } }

    //Internal MVC for rows
    List<IBaseMVController> mvcList = new List<IBaseMVController>();

    // Favourites the popup could not show; SaveData keeps them.
    List<Base> _notShown = new List<Base>();

    /// <summary>
    /// Only the node and the view are checked for null. With either missing, the controller still
    /// follows edit-mode changes but wires no row or popup behaviour. msSceneController may be
    /// omitted and then gates off recording and the edit-UI refresh.
    /// </summary>
    public favoritesMVController(Favorites infoNode, IEveClientController eve, syvelinIGui3dEveFavoritesRowProController favoritesGfx, ResourcesManager resourcesManager, Icon tmpIcon, msSceneController msSceneController = null)
    {
        _favoritesNode = infoNode;
        _eve = eve;
        _favoritesGfx = favoritesGfx;
        _msSceneController = msSceneController;
        _resource_manager = resourcesManager;
        _tmpIcon = tmpIcon;

        // Applies the current global edit mode once before subscribing, so the row's timer mode is
        // right from the start and not only after the next mode change.
        onChangeEditMode(msUtility.editMode);
        // The event lives on msUtility, not on this instance. The subscription therefore keeps
        // this controller reachable and its handler running until Destroy removes it.
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_favoritesNode != null && _favoritesGfx != null)
        {
            // Copies bold text once; neither node callback below touches it again, so later
            // changes to the node's boldText are not mirrored on the row.
            _favoritesGfx.baseItemRow.boldText = _favoritesNode.boldText;
            // Both node handlers are attached before ComputeGuiBehaviour runs, so any hide or
            // disable change that call reports is already handled by onGuiBehaviourChangeCallback.
            _favoritesNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _favoritesNode.onValueChangeCallback += onValueChangeCallback;

            _favoritesNode.ComputeGuiBehaviour();
            // A click on the row component goes to onBuildOptions, which only acts while the
            // global edit mode is EditUI.
            _favoritesGfx.onClickComponentCallback += onBuildOptions;

            // On close, the ids are saved first, while the popup's children are still there to be
            // read. Clean then destroys the row controllers and starts a new mvcList for the next
            // opening, so controllers from one opening never outlive it.
            _favoritesGfx.onFavoritesPopUpClose += delegate (syvelinIGui3dEveFavoritesRowProController sender)
            {
                _favoritesNode.SetValue(SaveData());

                Clean();
            };

            // Runs every time the popup opens. _notShown is rebuilt from scratch so entries from
            // an earlier opening are not saved twice. One summary item is then created per
            // non-null favourite, in favoriteList order.
            _favoritesGfx.onFavoritesPopUpClick += delegate (syvelinIGui3dEveFavoritesRowProController sender)
            {
                _notShown.Clear();
                foreach (Base node in _favoritesNode.favoriteList)
                {
                    // Null entries are neither shown nor put in _notShown, so a save from a
                    // populated popup leaves them out of the written list.
                    if (node != null)
                    {
                        // Building may fail for an unsupported type, a node whose cast fails, or
                        // missing icons; each of those yields null here.
                        syvelinIGui3dFavoriteEventSummaryProController item = CreateGfxComponent(node, _resource_manager);
                        // CreateGfxComponent returns null when it could not build the item, and
                        // that item is left out of the popup but not out of the saved list.
                        if (item != null)
                        {
                            // CreateGfxComponent already set this id; it is the value SaveData
                            // writes back for the item, taken from the node's reference.
                            item.id = node.reference;
                            sender.addItemToList(item);
                        }
                        else
                            _notShown.Add(node);
                    }
                }
            };

            // Enters recording: records this node as the scene controller's current favourite,
            // then switches home state and global edit mode to Favorites. The current favourite is
            // set first, so it is already in place when the Favorites mode case compares
            // references.
            _favoritesGfx.onStartRecordingModeClick += delegate (syvelinIGui3dEveFavoritesRowProController sender)
            {
                if (_msSceneController != null)
                {
                    _msSceneController.currentFavoriteNode = _favoritesNode;
                    msUtility.SetHomeState(EEditMode.Favorites);
                    msUtility.editMode = EEditMode.Favorites;
                }
            };

            // Leaves recording: sets Normal home state and edit mode, then clears the current
            // favourite, then writes the id list to the node with SetValue. Without a scene
            // controller, neither start nor end has any effect, including the save.
            _favoritesGfx.onEndRecordingModeClick += delegate (syvelinIGui3dEveFavoritesRowProController sender)
            {
                if (_msSceneController != null)
                {
                    msUtility.SetHomeState(EEditMode.Normal);
                    msUtility.editMode = EEditMode.Normal;
                    _msSceneController.currentFavoriteNode = null;

                    _favoritesNode.SetValue(SaveData());
                }
            };

            // Initial state: the row is disabled while a response is pending or while the node
            // itself is disabled. For example, isWaitingResponse false and isDisable true gives a
            // disabled row with no feedback bar.
            _favoritesGfx.isDisable = _favoritesNode.isWaitingResponse || _favoritesNode.isDisable;
            // The feedback bar shows only while a response is pending; the two node callbacks
            // below keep it in step afterwards.
            _favoritesGfx.baseItemRow.isFeedbackBarVisible = _favoritesNode.isWaitingResponse;
        }
    }

    /// <summary>
    /// Order matters here. It first detaches from the static event so no mode change reaches a
    /// controller being torn down, then destroys the row controllers and unhooks from the node, and
    /// finally drops the references.
    /// </summary>
    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        // Clean runs while _favoritesNode is still set, so the row controllers are destroyed
        // before the node handlers are removed.
        Clean();

        if (_favoritesNode != null)
        {
            _favoritesNode.onValueChangeCallback     -= onValueChangeCallback;
            _favoritesNode.onGuiBehaviourChangeCallback   -= onGuiBehaviourChangeCallback;
        }

        // Once these three are null, isValid returns false and onValueChangeCallback ignores any
        // late event.
        _eve = null;
        _favoritesNode         = null;
        _favoritesGfx        = null;
    }

    /// <summary>
    /// Destroys every row controller created for popup items and replaces the list with a new empty
    /// one. The popup's visual items are not removed here, only their controllers.
    /// </summary>
    private void Clean()
    {
        if (mvcList != null)
        {
            foreach (IBaseMVController mvc in mvcList)
            {
                mvc.Destroy();
            }
        }
        // A new list is assigned rather than clearing the old one, so nothing that still refers to
        // the old list sees it emptied during the loop above.
        mvcList = new List<IBaseMVController>();
    }

    /// <summary>
    /// Forwards the update call to the row view; does nothing once Destroy has cleared the view.
    /// </summary>
    public void UpdatePresentation()
    {
        if (_favoritesGfx != null)
            _favoritesGfx.Update();
    }

    /// <summary>
    /// Mirrors the sender's hide and disable flags, except that a pending response on this node
    /// forces the row disabled. Example: sender.isDisable false with isWaitingResponse true gives
    /// isDisable true; with isWaitingResponse false it gives false.
    /// </summary>
    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _favoritesGfx.isHide = sender.isHide;
        if (!_favoritesNode.isWaitingResponse)
            _favoritesGfx.isDisable = sender.isDisable;
        else
            _favoritesGfx.isDisable = true;
    }

    /// <summary>
    /// Reacts to a value change by its origin. Main only refreshes the feedback bar, while Model
    /// first passes the node to _eve.DispatchNodeValue and then refreshes the bar. Any other
    /// EChanger skips the switch and only reaches the final disable step.
    /// </summary>
    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        // Stops events that arrive after Destroy, or on a controller built without view, client or
        // node, before any of them is dereferenced.
        if (!isValid()) return;

        Favorites infoNode = sender as Favorites;
        switch (eChanger)
        {

            case EChanger.Main:
                {
                    // Only the feedback bar is updated for Main changes; nothing is dispatched.
                    _favoritesGfx.baseItemRow.isFeedbackBarVisible = infoNode.isWaitingResponse;
                }
                break;

            case EChanger.Model:
                {
                    // Only changes tagged Model are handed to the client, before the bar is
                    // updated.
                    _eve.DispatchNodeValue(sender);
                    _favoritesGfx.baseItemRow.isFeedbackBarVisible = infoNode.isWaitingResponse;
                }
                break;
        }
        // When the node is not disabled, the row's enabled state follows the pending response. A
        // disabled node leaves isDisable as it was, for example as set by
        // onGuiBehaviourChangeCallback.
        if (!_favoritesNode.isDisable)
            _favoritesGfx.isDisable = _favoritesNode.isWaitingResponse;
    }

    /// <summary>
    /// Maps the global edit mode to the row's timer mode: Info, Normal and Recording clear it,
    /// while Timer, EditUI, ForceTimer and TimerCalendar set it. Modes not listed leave it
    /// unchanged. Every branch checks the view, because the constructor calls this even when no
    /// view was given.
    /// </summary>
    private void onChangeEditMode(EEditMode mode)
    {
        switch (mode)
        {
            case EEditMode.Info:
                {
                    if (_favoritesGfx != null)
                        _favoritesGfx.isTimerMode = false;
                    break;
                }
            case EEditMode.Normal:
                {
                    if (_favoritesGfx != null)
                        _favoritesGfx.isTimerMode = false;
                    break;
                }
            case EEditMode.Recording:
                {
                    if (_favoritesGfx != null)
                        _favoritesGfx.isTimerMode = false;
                    break;
                }
            case EEditMode.Timer:
            case EEditMode.EditUI:
            case EEditMode.ForceTimer:
            case EEditMode.TimerCalendar:
                {
                    if (_favoritesGfx != null)
                        _favoritesGfx.isTimerMode = true;
                    break;
                }
            // Sets timer mode only on rows other than the one being recorded, that is, when the
            // scene controller's current favourite has a different reference. For the recorded row
            // itself, or with no scene controller or current favourite, isTimerMode keeps its
            // previous value.
            case EEditMode.Favorites:
                {
                    if (_favoritesGfx != null && _msSceneController != null && _msSceneController.currentFavoriteNode != null && _msSceneController.currentFavoriteNode.reference != _favoritesNode.reference)
                        _favoritesGfx.isTimerMode = true;
                    break;
                }
        }
    }

    /// <summary>
    /// True only while view, client and node are all set; Destroy clears all three.
    /// </summary>
    private bool isValid()
    {
        return (_favoritesGfx != null && _eve != null && _favoritesNode != null);
    }

    /// <summary>
    /// Acts only in EditUI mode; in every other mode a click on the row does nothing here.
    /// </summary>
    void onBuildOptions()
    {
        switch (msUtility.editMode)
        {

            case EEditMode.EditUI:
                {
                    // Builds an edit-UI controller over this node and row with the flag set to
                    // true; its remove callback is the only hook attached here.
                    editUIMVController editUiMVC = new editUIMVController(_favoritesNode, _favoritesGfx, true);

                    editUiMVC.onRemoveClicked = delegate (editUIMVController sender)
                    {
                        // Removes this node from its parent's children. When a scene controller is
                        // present, it is then asked to refresh its current node.
                        _favoritesNode.parent.RemoveChild(_favoritesNode);

                        if (_msSceneController != null)
                            _msSceneController.RefreshCurrentNode();
                    };
                }
                break;
        }
    }

    /// <summary>
    /// Builds one popup entry for a favourite: a summary container with a delete option, holding a
    /// row view chosen by eType and a row controller kept in mvcList. Returns the container on
    /// success. For an unsupported type, a failed cast or any exception while building, it destroys
    /// the container's GameObject and returns null, and the caller then keeps the node in
    /// _notShown.
    /// </summary>
    private syvelinIGui3dFavoriteEventSummaryProController CreateGfxComponent(Base node, ResourcesManager m_resources)
    {
        // Set only at the end of a successful case; it alone decides below whether the container
        // is kept or destroyed.
        bool nodeHanled = false;

        // The container is created before the type is known, so every failure path has to destroy
        // its GameObject at the end of this method.
        syvelinIGui3dFavoriteEventSummaryProController supportObject = msFactory.CreateFavoriteEventSummary("");

        // The GameObject name is "event_summary_" plus the node name; for example, a node named
        // Lamp gives event_summary_Lamp.
        supportObject.item.name = "event_summary_" + node.name;
        supportObject.id = node.reference;

        // The container itself carries a delete option icon, separate from the delete option each
        // row view gets below.
        supportObject.setOptionIcon(IconModel.DeleteIcon);

        // RGB rows need two row heights: the container keeps its width and gets a height of twice
        // CalculateHeightRow(0).
        if (node.eType == EType.RGBLight)
            supportObject.item.size = new Vector3(supportObject.item.size.x, msUtility.CalculateHeightRow(0) * 2f);

        // Each case has its own try, which logs the type and leaves nodeHanled false. This outer
        // try drops anything else silently with the same result.
        try
        {
            //*************************************************
            switch (node.eType)
            {
                //*************************************************
                case syvelin.Eden.SceneGraph.EType.Switch:
                    {
                        try
                        {
                            // The as cast gives null for a node whose class does not match its
                            // eType; the case is then skipped and the item is not shown.
                            syvelin.Eden.SceneGraph.Switch item = (node as syvelin.Eden.SceneGraph.Switch);

                            if (item != null)
                            {
                                IconModel on = new IconModel();
                                IconModel off = new IconModel();

                                // Icon layout shared by most cases: icons[0] is the first state
                                // and icons[1] the second. A node with fewer than two icons throws
                                // here, so its item ends up in _notShown.
                                Texture2D OnTexture = m_resources.GetTexture2D(item.icons[0].srcId);
                                Texture2D OffTexture = m_resources.GetTexture2D(item.icons[1].srcId);

                                Vector3 OnSize = new Vector3(item.icons[0].textureTransform.size[0], item.icons[0].textureTransform.size[1]);
                                Vector3 OnOffset = new Vector3(item.icons[0].textureTransform.offset[0], item.icons[0].textureTransform.offset[1]);
                                Vector3 OnExtra = new Vector3(item.icons[1].textureTransform.size[0], item.icons[1].textureTransform.size[1]);
                                Vector3 OnExtraOffset = new Vector3(item.icons[1].textureTransform.offset[0], item.icons[1].textureTransform.offset[1]);

                                Vector3 OffExtra = new Vector3(item.icons[1].textureTransform.size[0], item.icons[1].textureTransform.size[1]);
                                Vector3 OffExtraOffset = new Vector3(item.icons[1].textureTransform.offset[0], item.icons[1].textureTransform.offset[1]);

                                // Colour defaults: white for the first state and the skin's
                                // selection colour for the second. An icon with enableColors
                                // replaces the colour of its own state with its RGBA.
                                Color32 colorOn = Color.white;
                                Color32 colorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (item.icons[0].enableColors)
                                    colorOn = new Color32(item.icons[0].color.r, item.icons[0].color.g, item.icons[0].color.b, item.icons[0].color.a);
                                if (item.icons[1].enableColors)
                                    colorOff = new Color32(item.icons[1].color.r, item.icons[1].color.g, item.icons[1].color.b, item.icons[1].color.a);


                                // The on model shows icons[0] with icons[1] as its second texture.
                                // The off model shows icons[1] alone, with no second texture, unit
                                // size, zero offset and a clear colour.
                                on.Init(OnTexture, OnSize, OnOffset, colorOn, OffTexture, OnExtra, OnExtraOffset, colorOff);
                                off.Init(OffTexture, OffExtra, OffExtraOffset, colorOff, null, Vector3.one, Vector3.zero, Color.clear);

                                syvelinIGui3dEveRowSwitchProController switchGfx = msFactory.CreateSwitch(item.name);
                                switchGfx.SetIcon(on, off);
                                // Only a value of exactly 1 counts as on; 0, 2 or any other value
                                // shows off.
                                switchGfx.SetValue(item.value == 1 ? true : false);
                                switchGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
                                switchGfx.baseItemRow.label = item.name;

                                // Every row gets a single white delete option, and ignoreOptions
                                // is cleared so that clicks on the option are delivered to
                                // onOptionElementClicked.
                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                switchGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                switchGfx.baseItemRow.ignoreOptions = false;

                                // The row becomes the container's component before its controller
                                // is created.
                                supportObject.AddComponent(switchGfx);

                                // Row controller binding this switch node, the client and the row.
                                // Adding it to mvcList lets Clean destroy it when the popup
                                // closes.
                                switchMVController mvcNode = new switchMVController(item, _eve, switchGfx);
                                mvcList.Add(mvcNode);
                                // Delete click: destroys the row controller, drops it from mvcList
                                // and removes the whole container from the favourites view. Both
                                // arguments are ignored, and the same pattern repeats in every
                                // case below.
                                switchGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                // Marks success only after every step above has run, so an
                                // exception part way through still leads to the container being
                                // destroyed.
                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Switch]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case EType.Pulse:
                    {
                        try
                        {
                            // Pulse rows use one icon model: icons[0] as the normal state and
                            // icons[1] as the pressed texture, with the same colour defaults as
                            // the switch.
                            Pulse item = (node as Pulse);

                            if (item != null)
                            {
                                IconModel on = new IconModel();

                                Texture2D OnTexture = m_resources.GetTexture2D(item.icons[0].srcId);
                                Texture2D OnPressedTexture = m_resources.GetTexture2D(item.icons[1].srcId);

                                Vector3 nSize = new Vector3(item.icons[0].textureTransform.size[0], item.icons[0].textureTransform.size[1]);
                                Vector3 nOffset = new Vector3(item.icons[0].textureTransform.offset[0], item.icons[0].textureTransform.offset[1]);
                                Vector3 nExtra = new Vector3(item.icons[1].textureTransform.size[0], item.icons[1].textureTransform.size[1]);
                                Vector3 nExtraOffset = new Vector3(item.icons[1].textureTransform.offset[0], item.icons[1].textureTransform.offset[1]);

                                Color32 colorOn = Color.white;
                                Color32 colorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (item.icons[0].enableColors)
                                    colorOn = new Color32(item.icons[0].color.r, item.icons[0].color.g, item.icons[0].color.b, item.icons[0].color.a);
                                if (item.icons[1].enableColors)
                                    colorOff = new Color32(item.icons[1].color.r, item.icons[1].color.g, item.icons[1].color.b, item.icons[1].color.a);

                                on.Init(OnTexture, nSize, nOffset, colorOn, OnPressedTexture, nExtra, nExtraOffset, colorOff);

                                syvelinIGui3dEveRowPulseProController pulseGfx = msFactory.CreatePulse(item.name);
                                pulseGfx.SetIcon(on);
                                // As for the switch, only a value of 1 shows the pulse as active.
                                pulseGfx.SetValue(item.value == 1 ? true : false);
                                pulseGfx.baseItemRow.withoutBackground = true;
                                pulseGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
                                pulseGfx.baseItemRow.label = item.name;

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                pulseGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                pulseGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(pulseGfx);

                                // The pulse controller takes the same three arguments as the
                                // switch controller.
                                pulseMVController mvcNode = new pulseMVController(item, _eve, pulseGfx);
                                mvcList.Add(mvcNode);
                                pulseGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Pulse]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case EType.Lock:
                    {
                        try
                        {
                            syvelin.Eden.SceneGraph.Lock item = (node as syvelin.Eden.SceneGraph.Lock);

                            if (item != null)
                            {
                                // Lock rows build their icon exactly as pulse rows do, from
                                // icons[0] and icons[1].
                                IconModel on = new IconModel();

                                Texture2D OnTexture = m_resources.GetTexture2D(item.icons[0].srcId);
                                Texture2D OnPressedTexture = m_resources.GetTexture2D(item.icons[1].srcId);

                                Vector3 nSize = new Vector3(item.icons[0].textureTransform.size[0], item.icons[0].textureTransform.size[1]);
                                Vector3 nOffset = new Vector3(item.icons[0].textureTransform.offset[0], item.icons[0].textureTransform.offset[1]);
                                Vector3 nExtra = new Vector3(item.icons[1].textureTransform.size[0], item.icons[1].textureTransform.size[1]);
                                Vector3 nExtraOffset = new Vector3(item.icons[1].textureTransform.offset[0], item.icons[1].textureTransform.offset[1]);

                                Color32 colorOn = Color.white;
                                Color32 colorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (item.icons[0].enableColors)
                                    colorOn = new Color32(item.icons[0].color.r, item.icons[0].color.g, item.icons[0].color.b, item.icons[0].color.a);
                                if (item.icons[1].enableColors)
                                    colorOff = new Color32(item.icons[1].color.r, item.icons[1].color.g, item.icons[1].color.b, item.icons[1].color.a);

                                on.Init(OnTexture, nSize, nOffset, colorOn, OnPressedTexture, nExtra, nExtraOffset, colorOff);

                                syvelinIGui3dEveRowLockProController lockGfx = msFactory.CreateLock(item.name);

                                lockGfx.SetIcon(on);
                                // A value of 1 shows the lock as active; anything else shows it
                                // inactive.
                                lockGfx.SetValue(item.value == 1 ? true : false);
                                lockGfx.baseItemRow.withoutBackground = true;
                                // The row receives the result of msUtility.CalculateMD5Hash on the
                                // node's password, not the password itself.
                                lockGfx.password = msUtility.CalculateMD5Hash(item.password);
                                lockGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
                                lockGfx.baseItemRow.label = item.name;

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                lockGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                lockGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(lockGfx);

                                // The lock controller is bound to the lock node; like the others,
                                // it is destroyed by Clean or by the delete click.
                                lockMVController mvcNode = new lockMVController(item, _eve, lockGfx);
                                mvcList.Add(mvcNode);
                                lockGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Lock]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case EType.Shutter:
                    {
                        try
                        {
                            Shutter item = (node as syvelin.Eden.SceneGraph.Shutter);

                            if (item != null)
                            {
                                IconModel center = null;
                                IconModel left = null;
                                IconModel right = null;

                                // Icons are taken by position: index 0 becomes center, index 1
                                // right and index 2 left. Further icons are ignored, and missing
                                // ones stay null, so a node with one icon gets only a center icon.
                                List<Icon> iconsSource = item.icons;

                                for (int i = 0; i < iconsSource.Count; i++)
                                {
                                    if (i == 0)
                                    {
                                        center = new IconModel();
                                        // Both branches use the icon texture and its "_selected"
                                        // variant as the second texture; for example, srcId up
                                        // gives up_selected. enableColors only decides whether the
                                        // second colour is the icon's own RGBA or the skin's
                                        // eveSelectionColor; the first is white either way.
                                        if (iconsSource[i].enableColors)
                                        {
                                            center.Init(m_resources.GetTexture2D(iconsSource[i].srcId),
                                                new Vector3(iconsSource[i].textureTransform.size[0], iconsSource[i].textureTransform.size[1]),
                                                new Vector3(iconsSource[i].textureTransform.offset[0], iconsSource[i].textureTransform.offset[1]),
                                                Color.white,
                                                m_resources.GetTexture2D(iconsSource[i].srcId + "_selected"),
                                                new Vector3(iconsSource[i].textureTransform.size[0], iconsSource[i].textureTransform.size[1]),
                                                new Vector3(iconsSource[i].textureTransform.offset[0], iconsSource[i].textureTransform.offset[1]),
                                                new Color32(iconsSource[i].color.r, iconsSource[i].color.g, iconsSource[i].color.b, iconsSource[i].color.a));
                                        }
                                        else
                                        {
                                            center.Init(m_resources.GetTexture2D(iconsSource[i].srcId),
                                            new Vector3(iconsSource[i].textureTransform.size[0], iconsSource[i].textureTransform.size[1]),
                                            new Vector3(iconsSource[i].textureTransform.offset[0], iconsSource[i].textureTransform.offset[1]),
                                            Color.white,
                                            m_resources.GetTexture2D(iconsSource[i].srcId + "_selected"),
                                            new Vector3(iconsSource[i].textureTransform.size[0], iconsSource[i].textureTransform.size[1]),
                                            new Vector3(iconsSource[i].textureTransform.offset[0], iconsSource[i].textureTransform.offset[1]),
                                            syvelin.Unity.Gui.System.skin.eveSelectionColor);
                                        }
                                    }
                                    else if (i == 2)
                                    {
                                        left = new IconModel();
                                        if (iconsSource[i].enableColors)
                                        {
                                            left.Init(m_resources.GetTexture2D(iconsSource[i].srcId),
                                            new Vector3(iconsSource[i].textureTransform.size[0], iconsSource[i].textureTransform.size[1]),
                                            new Vector3(iconsSource[i].textureTransform.offset[0], iconsSource[i].textureTransform.offset[1]),
                                            Color.white,
                                            m_resources.GetTexture2D(iconsSource[i].srcId + "_selected"),
                                            new Vector3(iconsSource[i].textureTransform.size[0], iconsSource[i].textureTransform.size[1]),
                                            new Vector3(iconsSource[i].textureTransform.offset[0], iconsSource[i].textureTransform.offset[1]),
                                            new Color32(iconsSource[i].color.r, iconsSource[i].color.g, iconsSource[i].color.b, iconsSource[i].color.a));
                                        }
                                        else
                                        {
                                            left.Init(m_resources.GetTexture2D(iconsSource[i].srcId),
                                            new Vector3(iconsSource[i].textureTransform.size[0], iconsSource[i].textureTransform.size[1]),
                                            new Vector3(iconsSource[i].textureTransform.offset[0], iconsSource[i].textureTransform.offset[1]),
                                            Color.white,
                                            m_resources.GetTexture2D(iconsSource[i].srcId + "_selected"),
                                            new Vector3(iconsSource[i].textureTransform.size[0], iconsSource[i].textureTransform.size[1]),
                                            new Vector3(iconsSource[i].textureTransform.offset[0], iconsSource[i].textureTransform.offset[1]),
                                            syvelin.Unity.Gui.System.skin.eveSelectionColor);
                                        }
                                    }
                                    else if (i == 1)
                                    {
                                        right = new IconModel();
                                        if (iconsSource[i].enableColors)
                                        {
                                            right.Init(m_resources.GetTexture2D(iconsSource[i].srcId),
                                            new Vector3(iconsSource[i].textureTransform.size[0], iconsSource[i].textureTransform.size[1]),
                                            new Vector3(iconsSource[i].textureTransform.offset[0], iconsSource[i].textureTransform.offset[1]),
                                            Color.white,
                                            m_resources.GetTexture2D(iconsSource[i].srcId + "_selected"),
                                            new Vector3(iconsSource[i].textureTransform.size[0], iconsSource[i].textureTransform.size[1]),
                                            new Vector3(iconsSource[i].textureTransform.offset[0], iconsSource[i].textureTransform.offset[1]),
                                            new Color32(iconsSource[i].color.r, iconsSource[i].color.g, iconsSource[i].color.b, iconsSource[i].color.a));
                                        }
                                        else
                                        {
                                            right.Init(m_resources.GetTexture2D(iconsSource[i].srcId),
                                            new Vector3(iconsSource[i].textureTransform.size[0], iconsSource[i].textureTransform.size[1]),
                                            new Vector3(iconsSource[i].textureTransform.offset[0], iconsSource[i].textureTransform.offset[1]),
                                            Color.white,
                                            m_resources.GetTexture2D(iconsSource[i].srcId + "_selected"),
                                            new Vector3(iconsSource[i].textureTransform.size[0], iconsSource[i].textureTransform.size[1]),
                                            new Vector3(iconsSource[i].textureTransform.offset[0], iconsSource[i].textureTransform.offset[1]),
                                            syvelin.Unity.Gui.System.skin.eveSelectionColor);
                                        }
                                    }
                                }

                                syvelinIGui3dEveRowShutterProController shutterGfx = msFactory.CreateShutter(item.name);

                                // Maps the node value to the row's state and number: Stop gives
                                // center and 2, Close gives left and 1, and Open gives right and
                                // 3. Any other value shows center but keeps -1.
                                int interfaceValue = -1;
                                if (item.value == EShutterValue.Stop)
                                {
                                    // Icons are always passed as center, right, left; only the
                                    // highlighted state differs between branches.
                                    shutterGfx.SetIcons(center, right, left, EShutterState.center);
                                    interfaceValue = 2;
                                }
                                else if (item.value == EShutterValue.Close)
                                {
                                    shutterGfx.SetIcons(center, right, left, EShutterState.left);
                                    interfaceValue = 1;
                                }
                                else if (item.value == EShutterValue.Open)
                                {
                                    shutterGfx.SetIcons(center, right, left, EShutterState.right);
                                    interfaceValue = 3;
                                }
                                else
                                    shutterGfx.SetIcons(center, right, left, EShutterState.center);

                                // The number chosen above is set after the icons, so the row
                                // already has its icons when it receives the value.
                                shutterGfx.SetValue(interfaceValue);
                                shutterGfx.baseItemRow.withoutBackground = true;
                                // Shutter, tuner and thermostat rows are the ones marked as timer
                                // rows here.
                                shutterGfx.isTimerRow = true;
                                shutterGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
                                shutterGfx.baseItemRow.label = item.name;

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                shutterGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                shutterGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(shutterGfx);

                                // The shutter controller gets the node and the row; the value
                                // mapping above only sets the starting state.
                                shutterMVController mvcNode = new shutterMVController(item, _eve, shutterGfx);
                                mvcList.Add(mvcNode);
                                shutterGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Shutter]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case EType.Combo:
                    {
                        try
                        {
                            Combo item = (node as syvelin.Eden.SceneGraph.Combo);

                            if (item != null)
                            {
                                // Combo rows have no icons, so a node without icons is still
                                // shown.
                                syvelinIGui3dEveRowDropDownProController comboGfx = msFactory.CreateDropDown(item.name);
                                comboGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
                                // Update runs once after the row style is applied and again after
                                // selectedItem is set from the node's value, so the row is
                                // refreshed in both states.
                                comboGfx.Update();
                                comboGfx.baseItemRow.withoutBackground = true;
                                comboGfx.selectedItem = item.value;
                                comboGfx.Update();
                                comboGfx.baseItemRow.label = item.name;

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                comboGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                comboGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(comboGfx);

                                // Combo, slider, timed-thermostat and RGB rows also pass the
                                // resources manager on to their controllers.
                                comboMVController mvcNode = new comboMVController(item, _eve, comboGfx, _resource_manager);
                                mvcList.Add(mvcNode);
                                comboGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [DropDown]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case EType.Slider:
                    {
                        try
                        {
                            syvelin.Eden.SceneGraph.Slider item = (node as syvelin.Eden.SceneGraph.Slider);

                            if (item != null)
                            {
                                syvelinIGui3dEveRowSliderProController sliderGfx = msFactory.CreateSlider(item.name);
                                // Digits, suffix, range and step are copied before the value is
                                // set, so the row can apply them to that value.
                                sliderGfx.digits = item.digits;
                                sliderGfx.suffix = item.suffix;
                                sliderGfx.max = item.max;
                                sliderGfx.min = item.min;
                                sliderGfx.step = item.step;
                                sliderGfx.zHeigthNumericPad = -2;
                                sliderGfx.baseItemRow.withoutBackground = true;
                                sliderGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;

                                // The node value is read as a fraction of the range, and
                                // Mathf.Lerp clamps it to 0..1. With min 10 and max 30, a value of
                                // 0.5 shows 20 and a value of 1.5 shows 30.
                                sliderGfx.SetValue(Mathf.Lerp(item.min, item.max, item.value));
                                sliderGfx.Update();
                                sliderGfx.baseItemRow.label = item.name;

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                sliderGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                sliderGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(sliderGfx);

                                // The slider controller gets the resources manager as well as
                                // node, client and row.
                                sliderMVController mvcNode = new sliderMVController(item, _eve, sliderGfx, _resource_manager);
                                mvcList.Add(mvcNode);
                                sliderGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Slider]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case EType.Tuner:
                    {
                        try
                        {
                            syvelin.Eden.SceneGraph.Tuner item = (node as syvelin.Eden.SceneGraph.Tuner);

                            if (item != null)
                            {
                                syvelinIGui3dEveRowTunerProController tunerGfx = msFactory.CreateTuner(item.name);
                                // Step, range and digits are copied from the node before any value
                                // is set.
                                tunerGfx.increment = item.step;
                                tunerGfx.maxValue = item.max;
                                tunerGfx.minValue = item.min;
                                tunerGfx.numberOfDigit = item.digits;
                                // With a text format, the row uses it and no unit; otherwise the
                                // node suffix becomes the unit. Both branches set the same value,
                                // rounded by msUtility.RoundWithStep with the node's step and
                                // digits.
                                if (item.TextFormat.Count > 0)
                                {
                                    tunerGfx.TextFormat = msUtility.AsMSTextFormat(item.TextFormat);
                                    tunerGfx.SetValue(msUtility.RoundWithStep(item.value, item.step, item.digits));
                                }
                                else
                                {
                                    tunerGfx.measurementUnit = item.suffix;
                                    tunerGfx.SetValue(msUtility.RoundWithStep(item.value, item.step, item.digits));
                                }
                                tunerGfx.zHeigthNumericPad = -2;
                                tunerGfx.baseItemRow.withoutBackground = true;
                                tunerGfx.isTimerRow = true;
                                tunerGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
                                tunerGfx.baseItemRow.label = item.name;

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                tunerGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                tunerGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(tunerGfx);

                                // The tuner controller is bound to the tuner node and row.
                                tunerMVController mvcNode = new tunerMVController(item, _eve, tunerGfx);
                                mvcList.Add(mvcNode);
                                tunerGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Tuner]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case syvelin.Eden.SceneGraph.EType.Thermostat:
                    {
                        try
                        {
                            syvelin.Eden.SceneGraph.Thermostat item = (node as syvelin.Eden.SceneGraph.Thermostat);

                            if (item != null)
                            {
                                // Uses the tuner row as well, but with the digits fixed at 1, a °C
                                // unit when there is no text format, and a thermostat controller.
                                syvelinIGui3dEveRowTunerProController tunerGfx = msFactory.CreateTuner(item.name);
                                tunerGfx.increment = item.step;
                                tunerGfx.maxValue = item.max;
                                tunerGfx.minValue = item.min;
                                tunerGfx.numberOfDigit = 1;

                                if (item.TextFormat.Count > 0)
                                {
                                    tunerGfx.TextFormat = msUtility.AsMSTextFormat(item.TextFormat);
                                    // Rounds with one digit whatever the node's own settings are,
                                    // matching numberOfDigit above.
                                    tunerGfx.SetValue(msUtility.RoundWithStep(item.value, item.step, 1));
                                }
                                else
                                {
                                    // A char plus a string concatenates in C#, so the unit is the
                                    // two-character string °C.
                                    tunerGfx.measurementUnit = '°' + ("C");
                                    tunerGfx.SetValue(msUtility.RoundWithStep(item.value, item.step, 1));
                                }

                                tunerGfx.zHeigthNumericPad = -2;
                                tunerGfx.baseItemRow.withoutBackground = true;
                                tunerGfx.isTimerRow = true;
                                tunerGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;

                                tunerGfx.baseItemRow.label = item.name;

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                tunerGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                tunerGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(tunerGfx);

                                // The thermostat node gets its own controller type over the same
                                // tuner row.
                                thermostatMVController mvcNode = new thermostatMVController(item, _eve, tunerGfx);
                                mvcList.Add(mvcNode);
                                tunerGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Thermostat]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case EType.TimedThermostat:
                    {
                        try
                        {
                            TimedThermostat item = (node as TimedThermostat);

                            if (item != null)
                            {
                                // Builds its icon the same way as pulse rows, from icons[0] and
                                // icons[1].
                                IconModel on = new IconModel();

                                Texture2D OnTexture = m_resources.GetTexture2D(item.icons[0].srcId);
                                Texture2D OnPressedTexture = m_resources.GetTexture2D(item.icons[1].srcId);

                                Vector3 nSize = new Vector3(item.icons[0].textureTransform.size[0], item.icons[0].textureTransform.size[1]);
                                Vector3 nOffset = new Vector3(item.icons[0].textureTransform.offset[0], item.icons[0].textureTransform.offset[1]);
                                Vector3 nExtra = new Vector3(item.icons[1].textureTransform.size[0], item.icons[1].textureTransform.size[1]);
                                Vector3 nExtraOffset = new Vector3(item.icons[1].textureTransform.offset[0], item.icons[1].textureTransform.offset[1]);

                                Color32 colorOn = Color.white;
                                Color32 colorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (item.icons[0].enableColors)
                                    colorOn = new Color32(item.icons[0].color.r, item.icons[0].color.g, item.icons[0].color.b, item.icons[0].color.a);
                                if (item.icons[1].enableColors)
                                    colorOff = new Color32(item.icons[1].color.r, item.icons[1].color.g, item.icons[1].color.b, item.icons[1].color.a);

                                on.Init(OnTexture, nSize, nOffset, colorOn, OnPressedTexture, nExtra, nExtraOffset, colorOff);

                                syvelinIGui3dEveRowChronothermostatProController timedThermostatGfx = msFactory.CreateChronotermostatRow(item.name);

                                timedThermostatGfx.SetIcon(on);
                                // The row is on when mode is 1, not when value is; any other mode
                                // shows off.
                                timedThermostatGfx.SetValue((item.mode == 1 ? true : false));
                                timedThermostatGfx.baseItemRow.withoutBackground = true;
                                timedThermostatGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
                                timedThermostatGfx.baseItemRow.label = item.name;

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                timedThermostatGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                timedThermostatGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(timedThermostatGfx);

                                // Besides node, client, row and resources, the controller gets
                                // icons[0], the icon model built above and a false flag.
                                chronothermostatMVController mvcNode = new chronothermostatMVController(item, _eve, timedThermostatGfx, _resource_manager, item.icons[0], on, false);
                                mvcList.Add(mvcNode);
                                timedThermostatGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [TimedThermostat]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case EType.Scenario:
                    {
                        try
                        {
                            Scenario item = (node as Scenario);

                            if (item != null)
                            {
                                IconModel on = new IconModel();

                                // Scenario rows take both textures, sizes, offsets and colours
                                // from icons[0], so one icon is enough. With enableColors, both
                                // states take that icon's colour; otherwise white and the
                                // selection colour.
                                Texture2D OnTexture = m_resources.GetTexture2D(item.icons[0].srcId);
                                Texture2D OnPressedTexture = m_resources.GetTexture2D(item.icons[0].srcId);

                                Vector3 nSize = new Vector3(item.icons[0].textureTransform.size[0], item.icons[0].textureTransform.size[1]);
                                Vector3 nOffset = new Vector3(item.icons[0].textureTransform.offset[0], item.icons[0].textureTransform.offset[1]);
                                Vector3 nExtra = new Vector3(item.icons[0].textureTransform.size[0], item.icons[0].textureTransform.size[1]);
                                Vector3 nExtraOffset = new Vector3(item.icons[0].textureTransform.offset[0], item.icons[0].textureTransform.offset[1]);

                                Color32 colorOn = Color.white;
                                Color32 colorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (item.icons[0].enableColors)
                                {
                                    colorOn = new Color32(item.icons[0].color.r, item.icons[0].color.g, item.icons[0].color.b, item.icons[0].color.a);
                                    colorOff = new Color32(item.icons[0].color.r, item.icons[0].color.g, item.icons[0].color.b, item.icons[0].color.a);
                                }


                                on.Init(OnTexture, nSize, nOffset, colorOn, OnPressedTexture, nExtra, nExtraOffset, colorOff);

                                syvelinIGui3dEveRowScenarioProController scenarioGfx = msFactory.CreateScenario(item.name);
                                scenarioGfx.SetIcon(on);
                                // Always starts unpressed; the node's value is not shown on the
                                // row.
                                scenarioGfx.SetValue(false);
                                scenarioGfx.baseItemRow.withoutBackground = true;
                                scenarioGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
                                scenarioGfx.baseItemRow.label = item.name;

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                scenarioGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                scenarioGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(scenarioGfx);

                                // The scenario controller is bound to the node and row like the
                                // others.
                                scenarioMVController mvcNode = new scenarioMVController(item, _eve, scenarioGfx);
                                mvcList.Add(mvcNode);
                                scenarioGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Scenario]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case EType.RGBLight:
                    {
                        try
                        {
                            RGBLight item = (node as RGBLight);
                            if (item != null)
                            {
                                IconModel on = new IconModel();

                                // RGB rows build their icon from icons[0] and icons[1], as pulse
                                // rows do.
                                Texture2D OnTexture = m_resources.GetTexture2D(item.icons[0].srcId);
                                Texture2D OnPressedTexture = m_resources.GetTexture2D(item.icons[1].srcId);

                                Vector3 nSize = new Vector3(item.icons[0].textureTransform.size[0], item.icons[0].textureTransform.size[1]);
                                Vector3 nOffset = new Vector3(item.icons[0].textureTransform.offset[0], item.icons[0].textureTransform.offset[1]);

                                Vector3 nExtraSize = new Vector3(item.icons[1].textureTransform.size[0], item.icons[1].textureTransform.size[1]);
                                Vector3 nExtraOffset = new Vector3(item.icons[1].textureTransform.offset[0], item.icons[1].textureTransform.offset[1]);

                                Color32 colorOn = Color.white;
                                Color32 colorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (item.icons[0].enableColors)
                                    colorOn = new Color32(item.icons[0].color.r, item.icons[0].color.g, item.icons[0].color.b, item.icons[0].color.a);
                                if (item.icons[1].enableColors)
                                    colorOff = new Color32(item.icons[1].color.r, item.icons[1].color.g, item.icons[1].color.b, item.icons[1].color.a);

                                on.Init(OnTexture, nSize, nOffset, colorOn, OnPressedTexture, nExtraSize, nExtraOffset, colorOff);

                                syvelinIGui3dEveRowRGBProController rgbGfx = msFactory.CreateRGBRow(item.name);

                                rgbGfx.SetIcon(on);
                                // The node value is a packed 32-bit colour: ColorFromUint32 turns
                                // it into a Color and colorToColor32 into the Color32 the row
                                // takes.
                                rgbGfx.setColor(msUtility.colorToColor32(syvelinMathUtility.ColorFromUint32(item.value)), true);
                                rgbGfx.baseItemRow.withoutBackground = true;
                                rgbGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
                                rgbGfx.baseItemRow.label = item.name;

                                List<Color32> colors = new List<Color32>();
                                foreach (ColorPreset color in item.scene.colorPresets)
                                {
                                    colors.Add(msUtility.colorToColor32(syvelinMathUtility.ColorFromUint32(color.value)));
                                }

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                rgbGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                rgbGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(rgbGfx);

                                // The controller gets icons[0] and a false flag in addition to the
                                // resources manager.
                                rgbLightMVController mvcNode = new rgbLightMVController(item, _eve, rgbGfx, _resource_manager, item.icons[0], false);
                                mvcList.Add(mvcNode);
                                rgbGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [RGBLight]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case EType.Seeker:
                    {
                        try
                        {
                            Seeker item = (node as Seeker);

                            if (item != null)
                            {
                                IconModel on = new IconModel();
                                IconModel off = new IconModel();

                                // The on model is built from icons[0] alone and the off model from
                                // icons[1] alone; each model shows the same texture, size and
                                // offset in both of its slots.
                                Texture2D OnTexture = m_resources.GetTexture2D(item.icons[0].srcId);
                                Texture2D OffTexture = m_resources.GetTexture2D(item.icons[0].srcId);

                                Vector3 OnSize = new Vector3(item.icons[0].textureTransform.size[0], item.icons[0].textureTransform.size[1]);
                                Vector3 OnOffset = new Vector3(item.icons[0].textureTransform.offset[0], item.icons[0].textureTransform.offset[1]);
                                Vector3 OffSize = new Vector3(item.icons[0].textureTransform.size[0], item.icons[0].textureTransform.size[1]);
                                Vector3 OffOffset = new Vector3(item.icons[0].textureTransform.offset[0], item.icons[0].textureTransform.offset[1]);

                                Color32 colorOn = Color.white;
                                Color32 colorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (item.icons[0].enableColors)
                                {
                                    colorOn = new Color32(item.icons[0].color.r, item.icons[0].color.g, item.icons[0].color.b, item.icons[0].color.a);
                                    colorOff = new Color32(item.icons[0].color.r, item.icons[0].color.g, item.icons[0].color.b, item.icons[0].color.a);
                                }


                                on.Init(OnTexture, OnSize, OnOffset, colorOn, OffTexture, OffSize, OffOffset, colorOff);
                            
                                Texture2D OnTexture1 = m_resources.GetTexture2D(item.icons[1].srcId);
                                Texture2D OffTexture1 = m_resources.GetTexture2D(item.icons[1].srcId);

                                Vector3 OnSize1 = new Vector3(item.icons[1].textureTransform.size[0], item.icons[1].textureTransform.size[1]);
                                Vector3 OnOffset1 = new Vector3(item.icons[1].textureTransform.offset[0], item.icons[1].textureTransform.offset[1]);
                                Vector3 OffSize1 = new Vector3(item.icons[1].textureTransform.size[0], item.icons[1].textureTransform.size[1]);
                                Vector3 OffOffset1 = new Vector3(item.icons[1].textureTransform.offset[0], item.icons[1].textureTransform.offset[1]);
                                 
                                // Colours are reset before the second icon, so the first icon's
                                // colour cannot carry over into the off model when icons[1] has
                                // enableColors off.
                                colorOn = Color.white;
                                colorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (item.icons[1].enableColors)
                                {
                                    colorOn = new Color32(item.icons[1].color.r, item.icons[1].color.g, item.icons[1].color.b, item.icons[1].color.a);
                                    colorOff = new Color32(item.icons[1].color.r, item.icons[1].color.g, item.icons[1].color.b, item.icons[1].color.a);
                                }

                                off.Init(OnTexture1, OnSize1, OnOffset1, colorOn, OffTexture1, OffSize1, OffOffset1, colorOff);

                                syvelinIGui3dEveRowSeekerProController seekerGfx = msFactory.CreateSeeker(item.name);
                                seekerGfx.SetIcon(on, off);
                                // Selection interaction mode is set before the value, and the node
                                // value is passed unchanged.
                                seekerGfx.interactionMode = ESeekerInteractionMode.Selection;
                                seekerGfx.SetValue(item.value);
                                seekerGfx.baseItemRow.withoutBackground = true;
                                seekerGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
                                seekerGfx.baseItemRow.label = item.name;

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                seekerGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                seekerGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(seekerGfx);

                                // The seeker controller is bound to the node and row.
                                seekerMVController mvcNode = new seekerMVController(item, _eve, seekerGfx);
                                mvcList.Add(mvcNode);
                                seekerGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Seeker]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case EType.InfoColor:
                    {
                        try
                        {
                            syvelin.Eden.SceneGraph.InfoColor item = (node as syvelin.Eden.SceneGraph.InfoColor);

                            if (item != null)
                            {
                                IconModel on = new IconModel();

                                // Builds its icon like pulse rows; the 0.75f passed to SetIcon
                                // below is given as it stands.
                                Texture2D OnTexture = m_resources.GetTexture2D(item.icons[0].srcId);
                                Texture2D OnPressedTexture = m_resources.GetTexture2D(item.icons[1].srcId);

                                Vector3 nSize = new Vector3(item.icons[0].textureTransform.size[0], item.icons[0].textureTransform.size[1]);
                                Vector3 nOffset = new Vector3(item.icons[0].textureTransform.offset[0], item.icons[0].textureTransform.offset[1]);
                                Vector3 nExtra = new Vector3(item.icons[1].textureTransform.size[0], item.icons[1].textureTransform.size[1]);
                                Vector3 nExtraOffset = new Vector3(item.icons[1].textureTransform.offset[0], item.icons[1].textureTransform.offset[1]);

                                Color32 colorOn = Color.white;
                                Color32 colorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (item.icons[0].enableColors)
                                    colorOn = new Color32(item.icons[0].color.r, item.icons[0].color.g, item.icons[0].color.b, item.icons[0].color.a);
                                if (item.icons[1].enableColors)
                                    colorOff = new Color32(item.icons[1].color.r, item.icons[1].color.g, item.icons[1].color.b, item.icons[1].color.a);

                                on.Init(OnTexture, nSize, nOffset, colorOn, OnPressedTexture, nExtra, nExtraOffset, colorOff);

                                syvelinIGui3dEveRowInfoColorProController infoColorGfx = msFactory.CreateInfoColor(item.name);
                                infoColorGfx.SetIcon(on, 0.75f);
                                // The node value goes to the row unchanged.
                                infoColorGfx.SetValue(item.value);
                                infoColorGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
                                infoColorGfx.baseItemRow.label = item.name;

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                infoColorGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                infoColorGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(infoColorGfx);

                                // Info-style rows, meaning InfoColor, InfoText, Info and Web, pass
                                // null and false as their controllers' last two arguments.
                                infoColorMVController mvcNode = new infoColorMVController(item, _eve, infoColorGfx,null, false);
                                mvcList.Add(mvcNode);
                                infoColorGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [InfoColor]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case EType.InfoText:
                    {
                        try
                        {
                            syvelin.Eden.SceneGraph.InfoText item = (node as syvelin.Eden.SceneGraph.InfoText);

                            if (item != null)
                            {
                                IconModel on = new IconModel();
                                IconModel off = new IconModel();

                                // Texture, size, offset and colour setup matches the switch case.
                                Texture2D OnTexture = m_resources.GetTexture2D(item.icons[0].srcId);
                                Texture2D OffTexture = m_resources.GetTexture2D(item.icons[1].srcId);

                                Vector3 OnSize = new Vector3(item.icons[0].textureTransform.size[0], item.icons[0].textureTransform.size[1]);
                                Vector3 OnOffset = new Vector3(item.icons[0].textureTransform.offset[0], item.icons[0].textureTransform.offset[1]);
                                Vector3 OnExtra = new Vector3(item.icons[1].textureTransform.size[0], item.icons[1].textureTransform.size[1]);
                                Vector3 OnExtraOffset = new Vector3(item.icons[1].textureTransform.offset[0], item.icons[1].textureTransform.offset[1]);

                                Vector3 OffExtra = new Vector3(item.icons[1].textureTransform.size[0], item.icons[1].textureTransform.size[1]);
                                Vector3 OffExtraOffset = new Vector3(item.icons[1].textureTransform.offset[0], item.icons[1].textureTransform.offset[1]);

                                Color32 colorOn = Color.white;
                                Color32 colorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                                if (item.icons[0].enableColors)
                                    colorOn = new Color32(item.icons[0].color.r, item.icons[0].color.g, item.icons[0].color.b, item.icons[0].color.a);
                                if (item.icons[1].enableColors)
                                    colorOff = new Color32(item.icons[1].color.r, item.icons[1].color.g, item.icons[1].color.b, item.icons[1].color.a);


                                on.Init(OnTexture, OnSize, OnOffset, colorOn, OffTexture, OnExtra, OnExtraOffset, colorOff);
                                off.Init(OffTexture, OffExtra, OffExtraOffset, colorOff, null, Vector3.one, Vector3.zero, Color.clear);

                                syvelinIGui3dEveRowInfoColorTextProController infoTextGfx = msFactory.CreateInfoColorText(item.name);
                                // Value 0 shows text0 and value 1 shows text1. Each uses its
                                // icon's colour when that icon has enableColors, else the node's
                                // color0 or color1. Any other value sets neither colour nor text,
                                // leaving the row as msFactory created it.
                                if (item.value == 0)
                                {
                                    if (item.icons[0].enableColors)
                                    {
                                        infoTextGfx.SetColor(new Color32(item.icons[0].color.r, item.icons[0].color.g, item.icons[0].color.b, item.icons[0].color.a));
                                        infoTextGfx.SetText(item.text0);
                                    }
                                    else
                                    {
                                        infoTextGfx.SetColor(new Color32(item.color0.r, item.color0.g, item.color0.b, item.color0.a));
                                        infoTextGfx.SetText(item.text0);
                                    }


                                }
                                else if (item.value == 1)
                                {
                                    if (item.icons[1].enableColors)
                                    {
                                        infoTextGfx.SetColor(new Color32(item.icons[1].color.r, item.icons[1].color.g, item.icons[1].color.b, item.icons[1].color.a));
                                        infoTextGfx.SetText(item.text1);
                                    }
                                    else
                                    {
                                        infoTextGfx.SetColor(new Color32(item.color1.r, item.color1.g, item.color1.b, item.color1.a));
                                        infoTextGfx.SetText(item.text1);
                                    }
                                }
                                infoTextGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
                                infoTextGfx.baseItemRow.label = item.name;

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                infoTextGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                infoTextGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(infoTextGfx);

                                // The info-text controller is bound to the node and the text row.
                                infoTextMVController mvcNode = new infoTextMVController(item, _eve, infoTextGfx, null, false);
                                mvcList.Add(mvcNode);
                                infoTextGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [InfoText]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case EType.Info:
                    {
                        try
                        {
                            syvelin.Eden.SceneGraph.Info item = (node as syvelin.Eden.SceneGraph.Info);

                            if (item != null)
                            {
                                // A plain value row without icons, so an Info node is shown even
                                // when it has none.
                                syvelinIGui3dEveRowInfoProController infoGfx = msFactory.CreateInfo(item.name);
                                infoGfx.SetValue(item.value);
                                infoGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
                                infoGfx.baseItemRow.label = item.name;

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                infoGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                infoGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(infoGfx);

                                // The info controller gets the node, client and row with null and
                                // false.
                                infoMVController mvcNode = new infoMVController(item, _eve, infoGfx, null, false);
                                mvcList.Add(mvcNode);
                                infoGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Info]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case EType.Browser:
                    {
                        try
                        {
                            syvelin.Eden.SceneGraph.Browser browserNode = (node as syvelin.Eden.SceneGraph.Browser);

                            if (browserNode != null)
                            {
                                // Browser and Web rows need only icons[0]. The icon model's second
                                // slot is empty: null texture, zero size and offset, and a clear
                                // colour.
                                IconModel on = new IconModel();

                                Texture2D OnTexture = m_resources.GetTexture2D(browserNode.icons[0].srcId);

                                Vector3 nSize = new Vector3(browserNode.icons[0].textureTransform.size[0], browserNode.icons[0].textureTransform.size[1]);
                                Vector3 nOffset = new Vector3(browserNode.icons[0].textureTransform.offset[0], browserNode.icons[0].textureTransform.offset[1]);

                                Color32 colorOn = Color.white;
                                if (browserNode.icons[0].enableColors)
                                    colorOn = new Color32(browserNode.icons[0].color.r, browserNode.icons[0].color.g, browserNode.icons[0].color.b, browserNode.icons[0].color.a);

                                on.Init(OnTexture, nSize, nOffset, colorOn, null, Vector2.zero, Vector2.zero, Color.clear);

                                syvelinIGui3dEveRowBrowserProController syvelinBrowserGfx = msFactory.CreateBrowser(browserNode.name);
                                syvelinBrowserGfx.SetIcon(on);
                                syvelinBrowserGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
                                syvelinBrowserGfx.baseItemRow.label = browserNode.name;

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                syvelinBrowserGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                syvelinBrowserGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(syvelinBrowserGfx);

                                // The browser controller is bound to the browser node and row.
                                browserMVController mvcNode = new browserMVController(browserNode, _eve, syvelinBrowserGfx);
                                mvcList.Add(mvcNode);
                                syvelinBrowserGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Browser]: " + e.Message); }
                    }
                    break;
                //*************************************************
                case EType.Web:
                    {
                        try
                        {
                            syvelin.Eden.SceneGraph.Web webNode = (node as syvelin.Eden.SceneGraph.Web);

                            if (webNode != null)
                            {
                                IconModel on = new IconModel();

                                Texture2D OnTexture = m_resources.GetTexture2D(webNode.icons[0].srcId);

                                Vector3 nSize = new Vector3(webNode.icons[0].textureTransform.size[0], webNode.icons[0].textureTransform.size[1]);
                                Vector3 nOffset = new Vector3(webNode.icons[0].textureTransform.offset[0], webNode.icons[0].textureTransform.offset[1]);

                                Color32 colorOn = Color.white;
                                if (webNode.icons[0].enableColors)
                                    colorOn = new Color32(webNode.icons[0].color.r, webNode.icons[0].color.g, webNode.icons[0].color.b, webNode.icons[0].color.a);

                                on.Init(OnTexture, nSize, nOffset, colorOn, null, Vector2.zero, Vector2.zero, Color.clear);

                                // Web nodes reuse the browser row view but get a webMVController
                                // with null and false.
                                syvelinIGui3dEveRowBrowserProController syvelinBrowserGfx = msFactory.CreateBrowser(webNode.name);
                                syvelinBrowserGfx.SetIcon(on);
                                syvelinBrowserGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
                                syvelinBrowserGfx.baseItemRow.label = webNode.name;

                                IconModel deleteButton = IconModel.DeleteIcon;
                                deleteButton.IconTextureColor = Color.white;
                                syvelinBrowserGfx.baseItemRow.SetOptions(new List<IconModel> { deleteButton });
                                syvelinBrowserGfx.baseItemRow.ignoreOptions = false;

                                supportObject.AddComponent(syvelinBrowserGfx);

                                webMVController mvcNode = new webMVController(webNode, _eve, syvelinBrowserGfx, null, false);
                                mvcList.Add(mvcNode);
                                syvelinBrowserGfx.baseItemRow.onOptionElementClicked += delegate (syvelinIGui3dEveRowProController a, EEditMode b) {
                                    mvcNode.Destroy();
                                    mvcList.Remove(mvcNode);
                                    _favoritesGfx.removeItemToList(supportObject);
                                };

                                nodeHanled = true;
                            }
                        }
                        catch (Exception e) { syvelin.Console.WriteLine("exception on CreateGfxComponent in RemoteScenarioMVC [Web]: " + e.Message); }
                    }
                    break;

            }
        }
        catch (Exception) { }

        // Reached on an unsupported eType, a failed cast or an exception in a case. The half-built
        // container's GameObject is destroyed so nothing is left in the scene.
        if (!nodeHanled)
        {
            UnityEngine.Object.Destroy(supportObject.item.gameObject);
            supportObject = null;
        }

        // Null only on the failure path above; otherwise the container with its row component.
        return supportObject;
    }

    /// <summary>
    /// Serialises the favourites into a JSON array with one id object per entry. For example, ids
    /// 12 and 15 give [{"id":"12"},{"id":"15"}]. With no view, or when building fails, the result
    /// is "[]".
    /// </summary>
    private string SaveData()
    {
        string ret = "[";
        if (_favoritesGfx != null)
        {
            // When the popup has children, the list comes from the shown items, in their order,
            // followed by those kept in _notShown. Otherwise, the node's own favoriteList is
            // written as it stands.
            if (_favoritesGfx.children != null)
            {
                try
                {
                    // The loop variable's type casts each child; a child of another type throws,
                    // and the catch below returns "[]".
                    foreach (syvelinIGui3dFavoriteEventSummaryProController child in _favoritesGfx.children)
                    {
                        if (child != null)
                            ret += "{\"id\":\"" + child.id + "\"},";
                    }
                    // Favourites that could not be shown are appended after the shown ones, so
                    // they stay in the saved list.
                    foreach (Base node in _notShown)
                        ret += "{\"id\":\"" + node.reference + "\"},";
                    // Each entry ends with a comma. When at least one was written, the last
                    // character is cut, so [{"id":"12"}, becomes [{"id":"12"}.
                    if (ret != "[")
                        ret = ret.Substring(0, ret.Length - 1);
                }
                catch (Exception e)
                {
                    // Logs the error and returns an empty array instead of the partial text.
                    syvelin.Console.WriteLine("Error in onFavoritesPopUpClose: " + e.Message);
                    return "[]";
                }
            }
            else
            {
                try
                {
                    // Ids come from each node's reference, and null entries are skipped.
                    foreach (Base node in _favoritesNode.favoriteList)
                    {
                        if (node != null)
                            ret += "{\"id\":\"" + node.reference + "\"},";
                    }
                    // Same trailing-comma trim as in the branch above.
                    if (ret != "[")
                        ret = ret.Substring(0, ret.Length - 1);
                }
                catch (Exception e)
                {
                    // Same handling as above: the error is logged and the result is "[]".
                    syvelin.Console.WriteLine("Error in onFavoritesPopUpClose: " + e.Message);
                    return "[]";
                }
            }
        }

        // Logs the finished array; only the paths that did not fail reach this line.
        syvelin.Console.WriteLine("Saved: " + ret + "]");
        // Closes the array; with nothing written, "[" becomes "[]".
        return ret += "]";
    }
}
