/*
 * Fills and switches the app's navigation UI for one scene-graph node. It uses either the classic
 * layout, with a main bar at the bottom, a tab bar at the top and a row list on the right, or a
 * single map navigator. PopulateList first checks the node against the current user's levels. It
 * then creates each list, or the navigator, the first time it is needed and wires callbacks that
 * later rebuild content through buildMainList, buildTabList, buildRowList and CreateGfxComponent.
 * Fields such as _glnode, tmpIcon, prevModel, editUIPopUp and editUISubPopUp carry state between
 * calls and into those callbacks, so a later call or animation event reads what an earlier call
 * left. In map mode a TabBar node can call PopulateList again on its main bar before it finishes
 * its own setup.
 */
using System.Collections.Generic;
using System.Linq;
using System;

using UnityEngine;


using syvelin;
using syvelin.Unity;
using syvelin.Unity.Gui;

using Eden = syvelin.Eden;
using Gui = syvelin.Unity.Gui;

    public partial class msSceneController
    {

        /// <summary>
        /// Shows the navigation level for model. isMapStyle chooses the map navigator over the
        /// classic lists. isGoToCallback is read only for TabBar nodes in map mode, where it makes
        /// the tab list refill from the node's siblings. pos_x and pos_y are 1-based main-bar and
        /// tab indices; -1 or 0 means no position. After the first assignment, nothing happens for
        /// a null model or for one the user's levels do not allow.
        /// </summary>
        public void PopulateList (Eden.SceneGraph.Base model, ResourcesManager m_resources, bool isMapStyle, bool isGoToCallback, int pos_x = -1, int pos_y = -1) 
        {
            // This is stored before any check, so even a null or rejected model replaces the
            // shared resource manager.
            resourceManager = m_resources;

            if (model != null) {
                // Access rule: the node is shown when any of these holds: the scene has no user,
                // the node lists no levels, the user lists no levels, the node is the Scene
                // itself, or the two level lists share at least one value. For example, user
                // levels {2, 3} and node levels {3} pass, because Intersect has a count of 1. Node
                // levels {1} fail, and the call ends without any UI change.
                if (model.scene.user == null || model.userlevel.Count() == 0 ||
                (model.scene.user != null && (model.scene.user.userlevel.Count == 0 || 
                    model.eType == Eden.SceneGraph.EType.Scene || model.userlevel.Intersect(model.scene.user.userlevel).Count() > 0)))
                {
                    // Classic layout: three separate lists instead of the map navigator.
                    if (!isMapStyle) 
                    {
                        
                        // rowList's onStartShow is replaced on every call, so the next showing
                        // builds rows from this call's model. The creation block further down
                        // captures only the model of the first call. On the very first call
                        // rowList is still null and this step is skipped.
                        if (rowList != null) {
                            rowList.onStartShow = 
                                ()=>{
                                    buildRowList(model, m_resources);
                                };
                        }
                        // The lists are rebuilt when the main list does not exist yet, or when it
                        // has children (ChildCount not zero) and this model's first child is not
                        // at MainBar level. An existing main list that is empty, or a model whose
                        // first child is at MainBar level, goes to the else branch instead. That
                        // branch only shows the main list again and returns.
                        if (mainList == null ||  (mainList.ChildCount != 0 && (model.children[0] as Eden.SceneGraph.Base).uiLevel != Eden.SceneGraph.UILevel.MainBar)) 
                        {
                            // tmpIcon later becomes the row list's header icon. It is taken from
                            // this model only once an earlier call has set prevModel. It is also
                            // taken only when the first child of model's parent is at MainBar or
                            // TabBar level. Deeper nodes therefore keep the icon of the bar they
                            // were reached from.
                            if (prevModel != null) {
                                if ((model.parent.children[0] as Eden.SceneGraph.Base).uiLevel == Eden.SceneGraph.UILevel.MainBar || (model.parent.children[0] as Eden.SceneGraph.Base).uiLevel == Eden.SceneGraph.UILevel.TabBar)
                                {
                                    tmpIcon = model.icons[0];
                                }
                            }
                            // _glnode is the node that later code and the Add icon handlers work
                            // from. rowBkgColorA returns the shared alternating-colour flag to its
                            // A state before new rows are built.
                            _glnode = model;
                            rowBkgColorA = true;
                
                            // Any exception inside this block is written to the syvelin console
                            // and not rethrown, and the lists stay in whatever state they had
                            // reached. This includes a model with no children: it skips the
                            // creation block, but the first-child reads that follow still run.
                            try 
                            {
                                

                                // The three lists are created only when the model has children.
                                // Each list is created once and reused by later calls. The
                                // callbacks wired here capture this call's model and m_resources.
                                if (model.children.Count > 0)
                                {
                                    // MAIN LIST (HORIZONTAL AT BOTTOM)
                                    if (mainList == null) 
                                    {

                                        mainList = msFactory.CreateMainList();
                                        // The main list keeps its x, is moved down by the
                                        // safe-area height, and gets a z of -0.001.
                                        mainList.item.transform.localPosition = new Vector3(mainList.item.transform.localPosition.x, mainList.item.transform.localPosition.y - msScreen.SafeAreaDeltaHeight, -0.001f);
                                        // A safe button exists only while the main list animates:
                                        // it is created when an animation starts and destroyed
                                        // when it ends.
                                        mainList.onStartAnimation = ()=>{
                                            CreateSafeButton(ESafeButtonMode.Normal);
                                        };
                                        mainList.onEndAnimation = ()=>{
                                            DestroySafeButton();
                                        };
                                        // Edit menu for the main bar. It builds a full-screen
                                        // popup with an Add component row and an Add icon row. A
                                        // new popup is created on each click and stored in
                                        // editUIPopUp, so the nested handlers can close it and
                                        // clear the field.
                                        mainList.onOptionClickedCallback = (sender) => {
                                            editUIPopUp = msFactory.CreatePopUp();
                                            editUIPopUp.item.name = "editUIPopUp";
                                            editUIPopUp.iconTexture = null;
                                            editUIPopUp.iconColor = new Color32(0, 0, 0, 0);
                                            editUIPopUp.title = msUtility.Translate("Edit");
                                            // Size, screen alignment and a z of -0.005 are applied
                                            // now. The screen-change handler below applies them
                                            // again whenever the screen changes.
                                            editUIPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                            editUIPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                            editUIPopUp.item.transform.localPosition = new Vector3(editUIPopUp.item.transform.localPosition.x, editUIPopUp.item.transform.localPosition.y, -0.005f);
                                            editUIPopUp.item.onScreenChangedCallback += (float width, float height) => {
                                                editUIPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                                editUIPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                                editUIPopUp.item.transform.localPosition = new Vector3(editUIPopUp.item.transform.localPosition.x, editUIPopUp.item.transform.localPosition.y, -0.005f);
                                            };
                                            editUIPopUp.oneItem = false;
                                            // Rows are built in this array's order. isBkgA flips
                                            // after each row, so the first row gets skin colour A
                                            // and the second colour B.
                                            EEditLoginRow[] componentsArray = { EEditLoginRow.AddComponent, EEditLoginRow.AddIcon};
                                            bool isBkgA = true;
                                            foreach (var srcitem in componentsArray)
                                            {
                                                // The row is named after the enum value. Its height
                                                // is one standard row height from
                                                // CalculateHeightRow(0), and its width is the
                                                // popup's width.
                                                syvelinIGui3dEveCustomRowProController customRow = msFactory.CreateCustomRow(srcitem.ToString());
                                                customRow.rowType = srcitem;
                                                customRow.item.size = new Vector3(editUIPopUp.item.size.x, msUtility.CalculateHeightRow(0));
                                                if (isBkgA) {
                                                    customRow.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
                                                } else {
                                                    customRow.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
                                                }
    
                                                switch (srcitem)
                                                {
                                                    case EEditLoginRow.AddComponent:
                                                        {
                                                            customRow.text.text = msUtility.Translate("Add component");
                                                            // Both rows are plain labels: not editable, not
                                                            // password fields, with a submenu arrow shown, and
                                                            // with their component icon not reacting to clicks.
                                                            customRow.isTextEditable = false;
                                                            customRow.isPassword = false;
                                                            customRow.isArrowSubMenuVisible = true;
                                                            customRow.isComponentClickable = false;
                                                            // Opens a second popup holding a tree navigator over
                                                            // the scene's components folder, filtered to entries
                                                            // drawable in the MainBar layer. It sits at z -0.02
                                                            // instead of the edit popup's -0.005. closeOnClick
                                                            // is off, so browsing inside the tree does not close
                                                            // it.
                                                            customRow.onClickedRow += senders => {
    
                                                                // Add NAVIGATOR POPUP CLICK AND DISPLAY CONTENT INSIDE
                                                                editUISubPopUp = msFactory.CreatePopUp();
                                                                editUISubPopUp.item.name = "editUISubPopUp";
                                                                editUISubPopUp.iconTexture = null;
                                                                editUISubPopUp.iconColor = new Color32(0, 0, 0, 0);
                                                                editUISubPopUp.title = msUtility.Translate("Add component");
                                                                editUISubPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                                                editUISubPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                                                editUISubPopUp.item.transform.localPosition = new Vector3(editUISubPopUp.item.transform.localPosition.x, editUISubPopUp.item.transform.localPosition.y, -0.02f);
                                                                editUISubPopUp.item.onScreenChangedCallback += (float width, float height) => {
                                                                    editUISubPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                                                    editUISubPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                                                    editUISubPopUp.item.transform.localPosition = new Vector3(editUISubPopUp.item.transform.localPosition.x, editUISubPopUp.item.transform.localPosition.y, -0.02f);
                                                                };
                                                                editUISubPopUp.oneItem = true;
                                                                editUISubPopUp.Update();
                                                                editUISubPopUp.closeOnClick = false;
    
                                                                syvelinIGui3dEveTreeNavigatorProController _navigator = msFactory.CreateTreeNavigator();
                                                                _navigator.item.name = "_navigator";
                                                                // The navigator gets a tree and a click handler only
                                                                // when m_eve and its scene both exist. Otherwise the
                                                                // popup opens with an empty navigator.
                                                                if (m_eve != null && m_eve.scene != null)
                                                                {
                                                                    _navigator.setTree(m_eve.scene.componentsFolder, m_resources, msUtility.EInterfaceLayer.MainBar);
                                                                    _navigator.onElementClicked = (senderTreeNavi, node) =>
                                                                    {
                                                                        // A drawable choice replaces the whole main bar
                                                                        // content. Each current item is first unregistered
                                                                        // through RemoveItemFromMVCListMainBar and only then
                                                                        // removed from the list, since both steps walk the
                                                                        // same children collection. The node is then
                                                                        // restyled as an icon at MainBar level, appended to
                                                                        // the current scene, and the main list is rebuilt
                                                                        // from that scene.
                                                                        if (msUtility.IsDrawable(node.eType, msUtility.EInterfaceType.List, msUtility.EInterfaceLayer.MainBar))
                                                                        {
                                                                            foreach (var tmp_item in mainList.list.children)
                                                                            {
                                                                                RemoveItemFromMVCListMainBar(tmp_item);
                                                                            }
                                                                            // Delete all items for the mainlist
                                                                            if (mainList.list.children.Count > 0)
                                                                                mainList.list.RemoveAllItems(true);
    
                                                                            node.eGfxStyle = Eden.SceneGraph.EGfxStyle.Icon;
                                                                            node.uiLevel = Eden.SceneGraph.UILevel.MainBar;
                                                                            CurrentNode.scene.AddChild(node);
                                                                            buildMainList(CurrentNode.scene, m_resources);
                                                                        }
                                                                        // Close the navigator popup
                                                                        editUISubPopUp.ClosePopUp(false);
                                                                        // Close the edit popup
                                                                        editUIPopUp.ClosePopUp(false);
                                                                        // Both popups close whether or not the chosen node
                                                                        // was drawable. The fields are cleared and the safe
                                                                        // button is destroyed, so the next Edit click starts
                                                                        // with new popups.
                                                                        editUISubPopUp = null;
                                                                        editUIPopUp = null;
                                                                        DestroySafeButton();
                                                                    };
                                                                }
    
                                                                editUISubPopUp.onClickBack += senderTreePopUp => {
                                                                    // Back moves the navigator one level up its tree. At
                                                                    // the root it detaches itself and closes only the
                                                                    // sub popup, leaving the edit popup open.
                                                                    if (_navigator.currentNode.parent == null)
                                                                    {
                                                                        editUISubPopUp.onClickBack = null;
                                                                        // Close the navigator popup
                                                                        editUISubPopUp.ClosePopUp(false);
                                                                    }
                                                                    else
                                                                        _navigator.setTree(_navigator.currentNode.parent, m_resources, msUtility.EInterfaceLayer.MainBar);
                                                                };
    
                                                                // The navigator is updated and added as the popup's
                                                                // single item, matching oneItem set above, before
                                                                // the popup is shown on the popup layer.
                                                                _navigator.Update();
                                                                editUISubPopUp.list.AddItem(_navigator,null, false);
                                                                editUISubPopUp.Update();
    
                                                                Gui.System.ShowLayerPopUp(editUISubPopUp);
    
                                                                // The main list is marked editable as soon as the
                                                                // component browser opens, whether or not a
                                                                // component is later chosen.
                                                                mainList.isEditable = true;
                                            
                                                            };
                                                            // An IconModel with no texture, a clear colour, unit
                                                            // texture size and zero offset fills the row's
                                                            // component icon slot at scale 0.75, so the slot is
                                                            // transparent.
                                                            IconModel emptyIcon = new IconModel();
                                                            emptyIcon.Icon = null;
                                                            emptyIcon.IconTextureColor = Color.clear;
                                                            emptyIcon.IconTextureSize = Vector2.one;
                                                            emptyIcon.IconTextureOffset = Vector2.zero;
                                                            customRow.setComponentIcon (emptyIcon, 0.75f);
                                                            break;
                                                        }
                                                    case EEditLoginRow.AddIcon :
                                                        {
                                                            customRow.text.text = msUtility.Translate("Add icon");
                                                            customRow.isTextEditable = false;
                                                            customRow.isPassword = false;
                                                            customRow.isArrowSubMenuVisible = true;
                                                            customRow.isComponentClickable = false;
                                                            customRow.onClickedRow += senders => {
                                                                // ADD MAINBAR
                                                                Eden.SceneGraph.MainBar newNode = new Eden.SceneGraph.MainBar(model.scene);
                                                                // Add icon on the main bar builds a new MainBar for
                                                                // model.scene, the scene of the model this list was
                                                                // created for. It gets the name Untitled, the
                                                                // default icon, and a reference string from
                                                                // CreateRandom(1000, 5000). The new node is appended
                                                                // to _glnode's scene.
                                                                newNode.name = "Untitled";
                                                                newNode.reference = syvelinMathUtility.CreateRandom(1000, 5000).ToString();

                                                                newNode.icons.Add(IconModel.defaultIcon);

                                                                _glnode.scene.AddChild(newNode);

                                                                // _glnode is switched to the scene before
                                                                // RefreshCurrentNode is called, so afterwards it
                                                                // points at the scene instead of the node the list
                                                                // was showing.
                                                                _glnode = _glnode.scene;
                                                                RefreshCurrentNode();
    
                                                                // Close the edit popup
                                                                editUIPopUp.ClosePopUp(false);
                                                                editUIPopUp = null;
                                                                DestroySafeButton();
                                                            };
                                                            IconModel emptyIcon = new IconModel();
                                                            emptyIcon.Icon = null;
                                                            emptyIcon.IconTextureColor = Color.clear;
                                                            emptyIcon.IconTextureSize = Vector2.one;
                                                            emptyIcon.IconTextureOffset = Vector2.zero;
                                                            customRow.setComponentIcon (emptyIcon, 0.75f);
                                                            break;
                                                        }
                                                }
                                                // The flag flips after the row is coloured, so the
                                                // change only affects the next row.
                                                isBkgA = !isBkgA;
                                                customRow.text.Update ();
                                                customRow.Update ();
                
                                                editUIPopUp.list.AddItem(customRow,null, false);
                                            }
                                            // Rows are added before the popup is shown.
                                            // onClosePopUp hides the popup layer again when the
                                            // popup closes.
                                            Gui.System.ShowLayerPopUp(editUIPopUp);
                                            editUIPopUp.onClosePopUp = (s) => {
                                                Gui.System.HideLayerPopUp();
                                            };
                
                                        };
                
                                        // Both flags are the inverse of the scene's classic-menu
                                        // settings: hideTextOnShow follows the main-menu flag and
                                        // hideTextOnHide the bar-menu flag.
                                        mainList.hideTextOnShow = !model.scene.isClassicMainMenuTextVisible;
                                        mainList.hideTextOnHide = !model.scene.isClassicBarMenuTextVisible;

                                    }
                
                                    // TAB LIST (HORIZONTAL AT TOP)
                                    if (tabList == null) 
                                    {
    
                                        tabList = msFactory.CreateTabList();
                                        // The tab list is resized and moved on screen changes only
                                        // while no animation is running. Its width leaves one row
                                        // height free, and its x is one row height right of the
                                        // view's left edge. When hidden its y is a fixed 5 minus
                                        // the safe-area height. When shown its y is the view's
                                        // bottom plus the list height minus the safe-area height.
                                        tabList.item.onScreenChangedCallback += (float w, float h) => {
                                            if (!tabList.isOnAnimation)
                                            {
                                                if (tabList.isHide)
                                                {
                                                    tabList.item.size = new Vector3 (msScreen.AppWidth - msUtility.CalculateHeightRow (0), msScreen.AppHeight);
                                                    tabList.item.transform.localPosition = new Vector3(Gui.System.mainCamera.worldViewMin.x + msUtility.CalculateHeightRow (0), 5f - msScreen.SafeAreaDeltaHeight, tabList.item.transform.localPosition.z); 

                                                }
                                                else
                                                {
                                                    tabList.item.size = new Vector3 (msScreen.AppWidth - msUtility.CalculateHeightRow (0), msScreen.AppHeight);
                                                    tabList.item.transform.localPosition = new Vector3(Gui.System.mainCamera.worldViewMin.x + msUtility.CalculateHeightRow (0), Gui.System.mainCamera.worldViewMin.y + tabList.item.size.y - msScreen.SafeAreaDeltaHeight, tabList.item.transform.localPosition.z); 

                                                }
                                            }
                                        };
                                        tabList.onStartAnimation = ()=>{
                                            CreateSafeButton(ESafeButtonMode.Normal);
                                        };
                                        tabList.onEndAnimation = ()=>{
                                            DestroySafeButton();
                                        };
                                        // Tab bar edit menu with the same two rows as the main
                                        // bar's menu. The component browser filters on the TabBar
                                        // layer, and new entries go under CurrentNode instead of
                                        // its scene.
                                        tabList.onOptionClickedCallback = (sender) => {
                                            editUIPopUp = msFactory.CreatePopUp();
                                            editUIPopUp.item.name = "editUIPopUp";
                                            editUIPopUp.iconTexture = null;
                                            editUIPopUp.iconColor = new Color32(0, 0, 0, 0);
                                            editUIPopUp.title = msUtility.Translate("Edit");
                                            editUIPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                            editUIPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                            editUIPopUp.item.transform.localPosition = new Vector3(editUIPopUp.item.transform.localPosition.x, editUIPopUp.item.transform.localPosition.y, -0.005f);
                                            editUIPopUp.item.onScreenChangedCallback += (float width, float height) => {
                                                editUIPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                                editUIPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                                editUIPopUp.item.transform.localPosition = new Vector3(editUIPopUp.item.transform.localPosition.x, editUIPopUp.item.transform.localPosition.y, -0.005f);
                                            };
                                            editUIPopUp.oneItem = false;
                                            EEditLoginRow[] componentsArray = { EEditLoginRow.AddComponent, EEditLoginRow.AddIcon};
                                            bool isBkgA = true;
                                            foreach (var srcitem in componentsArray)
                                            {
                                                syvelinIGui3dEveCustomRowProController customRow = msFactory.CreateCustomRow(srcitem.ToString());
                                                customRow.rowType = srcitem;
                                                customRow.item.size = new Vector3(editUIPopUp.item.size.x, msUtility.CalculateHeightRow(0));
                                                if (isBkgA) {
                                                    customRow.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
                                                } else {
                                                    customRow.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
                                                }
    
                                                switch (srcitem)
                                                {
                                                    case EEditLoginRow.AddComponent:
                                                        {
                                                            customRow.text.text = msUtility.Translate("Add component");
                                                            customRow.isTextEditable = false;
                                                            customRow.isPassword = false;
                                                            customRow.isArrowSubMenuVisible = true;
                                                            customRow.isComponentClickable = false;
                                                            customRow.onClickedRow += senders => {
    
                                                                // Add NAVIGATOR POPUP CLICK AND DISPLAY CONTENT INSIDE
                                                                editUISubPopUp = msFactory.CreatePopUp();
                                                                editUISubPopUp.item.name = "editUISubPopUp";
                                                                editUISubPopUp.iconTexture = null;
                                                                editUISubPopUp.iconColor = new Color32(0, 0, 0, 0);
                                                                editUISubPopUp.title = msUtility.Translate("Add component");
                                                                editUISubPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                                                editUISubPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                                                editUISubPopUp.item.transform.localPosition = new Vector3(editUISubPopUp.item.transform.localPosition.x, editUISubPopUp.item.transform.localPosition.y, -0.02f);
                                                                editUISubPopUp.item.onScreenChangedCallback += (float width, float height) => {
                                                                    editUISubPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                                                    editUISubPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                                                    editUISubPopUp.item.transform.localPosition = new Vector3(editUISubPopUp.item.transform.localPosition.x, editUISubPopUp.item.transform.localPosition.y, -0.02f);
                                                                };
                                                                editUISubPopUp.oneItem = true;
                                                                editUISubPopUp.Update();
                                                                editUISubPopUp.closeOnClick = false;
    
                                                                syvelinIGui3dEveTreeNavigatorProController _navigator = msFactory.CreateTreeNavigator();
                                                                _navigator.item.name = "_navigator";
                                                                if (m_eve != null && m_eve.scene != null)
                                                                {
                                                                    _navigator.setTree(m_eve.scene.componentsFolder, m_resources, msUtility.EInterfaceLayer.TabBar);
                                                                    _navigator.onElementClicked = (senderTreeNavi, node) =>
                                                                    {
                                                                        // A drawable choice clears the tab list,
                                                                        // unregistering each item through
                                                                        // RemoveItemFromMVCRowList before removing them. The
                                                                        // node is then marked as an icon at TabBar level,
                                                                        // appended to CurrentNode, and the tab list is
                                                                        // rebuilt from CurrentNode.
                                                                        if (msUtility.IsDrawable(node.eType, msUtility.EInterfaceType.List, msUtility.EInterfaceLayer.TabBar))
                                                                        {
                                                                            foreach (var tmp_item in tabList.list.children)
                                                                            {
                                                                                RemoveItemFromMVCRowList(tmp_item);
                                                                            }
                                                                            // Delete all items for the tablist
                                                                            if (tabList.list.children.Count > 0)
                                                                                tabList.list.RemoveAllItems(true);
    
                                                                            node.eGfxStyle = Eden.SceneGraph.EGfxStyle.Icon;
                                                                            node.uiLevel = Eden.SceneGraph.UILevel.TabBar;
                                                                            CurrentNode.AddChild(node);
                                                                            buildTabList(CurrentNode, m_resources);
                
                                                                        }
                                                                        // Close the navigator popup
                                                                        editUISubPopUp.ClosePopUp(false);
                                                                        // Close the edit popup
                                                                        editUIPopUp.ClosePopUp(false);
                                                                        editUISubPopUp = null;
                                                                        editUIPopUp = null;
                                                                        DestroySafeButton();
                                                                    };
                                                                }
    
                                                                editUISubPopUp.onClickBack += senderTreePopUp => {
                                                                    if (_navigator.currentNode.parent == null)
                                                                    {
                                                                        editUISubPopUp.onClickBack = null;
                                                                        // Close the navigator popup
                                                                        editUISubPopUp.ClosePopUp(false);
                                                                    }
                                                                    else
                                                                        _navigator.setTree(_navigator.currentNode.parent, m_resources, msUtility.EInterfaceLayer.TabBar);
                                                                };
    
                                                                _navigator.Update();
                                                                editUISubPopUp.list.AddItem(_navigator,null, false);
                                                                editUISubPopUp.Update();
    
                                                                Gui.System.ShowLayerPopUp(editUISubPopUp);
    
                                                                // Like the main bar, the tab list becomes editable
                                                                // as soon as the browser is shown.
                                                                tabList.isEditable = true;
                                            
                                                            };
                                                            IconModel emptyIcon = new IconModel();
                                                            emptyIcon.Icon = null;
                                                            emptyIcon.IconTextureColor = Color.clear;
                                                            emptyIcon.IconTextureSize = Vector2.one;
                                                            emptyIcon.IconTextureOffset = Vector2.zero;
                                                            customRow.setComponentIcon (emptyIcon, 0.75f);
                                                            break;
                                                        }
                                                    case EEditLoginRow.AddIcon :
                                                        {
                                                            customRow.text.text = msUtility.Translate("Add icon");
                                                            customRow.isTextEditable = false;
                                                            customRow.isPassword = false;
                                                            customRow.isArrowSubMenuVisible = true;
                                                            customRow.isComponentClickable = false;
                                                            customRow.onClickedRow += senders => {
                                                                // ADD TABBAR
                                                                Eden.SceneGraph.TabBar newNode = new Eden.SceneGraph.TabBar(model.scene);
                                                                newNode.name = "Untitled";

                                                                newNode.icons.Add(IconModel.defaultIcon);

                                                                _glnode.AddChild(newNode);

                                                                RefreshCurrentNode();
    
                                                                // Close the edit popup
                                                                editUIPopUp.ClosePopUp(false);
                                                                editUIPopUp = null;
                                                                DestroySafeButton();
                                                            };
                                                            // The same transparent placeholder icon as in the
                                                            // other rows.
                                                            IconModel newoo = new IconModel();
                                                            newoo.Icon = null;
                                                            newoo.IconTextureColor = Color.clear;
                                                            newoo.IconTextureSize = Vector2.one;
                                                            newoo.IconTextureOffset = Vector2.zero;
                                                            customRow.setComponentIcon (newoo, 0.75f);
                                                            break;
                                                        }
                                                }
                                                isBkgA = !isBkgA;
                                                customRow.text.Update ();
                                                customRow.Update ();
                
                                                editUIPopUp.list.AddItem(customRow,null, false);
                                            }
                                            Gui.System.ShowLayerPopUp(editUIPopUp);
                                            editUIPopUp.onClosePopUp = (s) => {
                                                Gui.System.HideLayerPopUp();
                                            };
                
                                        };
                
                                        // A single flag controls the tab list's text in every
                                        // state; it is the inverse of the scene's classic sub-menu
                                        // flag.
                                        tabList.hideText = !model.scene.isClassicSubMenuTextVisible;

                                    }


                                    // ROW LIST (VERTICAL AT RIGHT)
                                    if (rowList == null) 
                                    {
                                
                                        // ROW LIST
                                        rowList = msFactory.CreateRowList();
                                        // The row list runs vertically and is one row height
                                        // narrower than the app. It starts at the view's right
                                        // edge (x = worldViewMax.x), at y 1 minus the safe-area
                                        // height and z 0.5.
                                        rowList.list.horizontal = false;
                                        rowList.item.size = new Vector3(msScreen.AppWidth - msUtility.CalculateHeightRow(0), msScreen.AppHeight, 0);
                                        rowList.item.transform.localPosition =  new Vector3(Gui.System.mainCamera.worldViewMax.x, 1f - msScreen.SafeAreaDeltaHeight, 0.5f);
                                        // On a screen change the size is reapplied every time. A
                                        // shown list moves to one row height right of the view's
                                        // left edge; a hidden one goes back to the right edge.
                                        rowList.item.onScreenChangedCallback += (float w, float h) => {
                                            rowList.item.size = new Vector3(msScreen.AppWidth - msUtility.CalculateHeightRow(0), msScreen.AppHeight, 0);
                                            if (!rowList.isHide)
                                            {
                                                rowList.item.transform.localPosition = new Vector3(Gui.System.mainCamera.worldViewMin.x + msUtility.CalculateHeightRow(0), 1f - msScreen.SafeAreaDeltaHeight, rowList.item.transform.localPosition.z); 
                                            }
                                            else
                                            {
                                                rowList.item.transform.localPosition = new Vector3(Gui.System.mainCamera.worldViewMax.x, 1f - msScreen.SafeAreaDeltaHeight, rowList.item.transform.localPosition.z); 
                                            }
                                        };
                                        // The row list has no scrollbar and no outline.
                                        rowList.list.scrollBar.item.isActive = false;
                                        rowList.list.outline = false;

                                        rowList.item.name = "rowList";
                                        // This first onStartShow captures the model of the call
                                        // that created the list. The assignment near the top of
                                        // the classic branch replaces it on every later call.
                                        rowList.onStartShow = ()=>{
                                            buildRowList(model, m_resources);
                                        };
                                        // Unlike the bar lists, the row list never creates the
                                        // safe button here; it only destroys it when an animation
                                        // ends.
                                        rowList.onEndAnimation = ()=>{
                                            DestroySafeButton();
                                        };
                                        // When the hide animation ends, every row is unregistered
                                        // and removed, and then MediaStreamManager.OnHideRow is
                                        // called. The list is therefore empty each time it starts
                                        // showing again, and onStartShow rebuilds it.
                                        rowList.onEndHide = ()=>{
                                            foreach (var tmp_item in rowList.list.children)
                                            {
                                                RemoveItemFromMVCRowList(tmp_item);
                                            }
                                            // Delete all items for the rowlist
                                            if (rowList.list.children.Count > 0)
                                                rowList.list.RemoveAllItems(true);

                                            MediaStreamManager.OnHideRow();
                                        };
                
                                        rowList.onOptionClickedCallback = (sender) => {
                
                                            editUIPopUp = msFactory.CreatePopUp();
                                            editUIPopUp.item.name = "editUIPopUp";
                                            editUIPopUp.iconTexture = null;
                                            editUIPopUp.iconColor = new Color32(0, 0, 0, 0);
                                            editUIPopUp.title = msUtility.Translate("Edit");
                                            editUIPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                            editUIPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                            editUIPopUp.item.transform.localPosition = new Vector3(editUIPopUp.item.transform.localPosition.x, editUIPopUp.item.transform.localPosition.y, -0.005f);
                                            editUIPopUp.item.onScreenChangedCallback += (float width, float height) => {
                                                editUIPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                                editUIPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                                editUIPopUp.item.transform.localPosition = new Vector3(editUIPopUp.item.transform.localPosition.x, editUIPopUp.item.transform.localPosition.y, -0.005f);
                                            };
                                            editUIPopUp.oneItem = false;
                                            // The row list's Edit menu offers only Add component,
                                            // so the loop runs once and that row always gets
                                            // colour A.
                                            EEditLoginRow[] componentsArray = { EEditLoginRow.AddComponent};
                                            bool isBkgA = true;
                                            foreach (var srcitem in componentsArray)
                                            {
                                                syvelinIGui3dEveCustomRowProController customRow = msFactory.CreateCustomRow(srcitem.ToString());
                                                customRow.rowType = srcitem;
                                                customRow.item.size = new Vector3(editUIPopUp.item.size.x, msUtility.CalculateHeightRow(0));
                                                if (isBkgA) {
                                                    customRow.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
                                                } else {
                                                    customRow.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
                                                }
    
                                                if (srcitem == EEditLoginRow.AddComponent) {
                                                    customRow.text.text = msUtility.Translate("Add component");
                                                    customRow.isTextEditable = false;
                                                    customRow.isPassword = false;
                                                    customRow.isArrowSubMenuVisible = true;
                                                    customRow.isComponentClickable = false;
                                                    customRow.onClickedRow += senders => {
    
                                                        // Add NAVIGATOR POPUP CLICK AND DISPLAY CONTENT INSIDE
                                                        editUISubPopUp = msFactory.CreatePopUp();
                                                        editUISubPopUp.item.name = "editUISubPopUp";
                                                        editUISubPopUp.iconTexture = null;
                                                        editUISubPopUp.iconColor = new Color32(0, 0, 0, 0);
                                                        editUISubPopUp.title = msUtility.Translate("Add component");
                                                        editUISubPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                                        editUISubPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                                        editUISubPopUp.item.transform.localPosition = new Vector3(editUISubPopUp.item.transform.localPosition.x, editUISubPopUp.item.transform.localPosition.y, -0.02f);
                                                        editUISubPopUp.item.onScreenChangedCallback += (float width, float height) => {
                                                            editUISubPopUp.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                                            editUISubPopUp.item.AlignToScreen(msScreen.AlignmentMode);
                                                            editUISubPopUp.item.transform.localPosition = new Vector3(editUISubPopUp.item.transform.localPosition.x, editUISubPopUp.item.transform.localPosition.y, -0.02f);
                                                        };
                                                        editUISubPopUp.oneItem = true;
                                                        editUISubPopUp.Update();
                                                        editUISubPopUp.closeOnClick = false;
    
                                                        syvelinIGui3dEveTreeNavigatorProController _navigator = msFactory.CreateTreeNavigator();
                                                        _navigator.item.name = "_navigator";
                                                        if (m_eve != null && m_eve.scene != null)
                                                        {
                                                            _navigator.setTree(m_eve.scene.componentsFolder, m_resources, msUtility.EInterfaceLayer.Row);
                                                            _navigator.onElementClicked = (senderTreeNavi, node) =>
                                                            {
                                                                if (msUtility.IsDrawable(node.eType, msUtility.EInterfaceType.List, msUtility.EInterfaceLayer.Row))
                                                                {
                                                                    // A drawable choice resets rowBkgColorA so the
                                                                    // rebuilt rows start on colour A, then clears the
                                                                    // row list. The node is appended to CurrentNode
                                                                    // without any change to its style or level, and the
                                                                    // rows are rebuilt from CurrentNode. This menu does
                                                                    // not mark the list editable.
                                                                    rowBkgColorA = true;
                                                                    foreach (var tmp_item in rowList.list.children)
                                                                    {
                                                                        RemoveItemFromMVCRowList(tmp_item);
                                                                    }
                                                                    // Delete all items for the rowlist
                                                                    if (rowList.list.children.Count > 0)
                                                                        rowList.list.RemoveAllItems(true);
                                                                    
                                                                    CurrentNode.AddChild(node);
                                                                    buildRowList(CurrentNode, m_resources);
                                                                }
                                                                // Close the navigator popup
                                                                editUISubPopUp.ClosePopUp(false);
                                                                // Close the edit popup
                                                                editUIPopUp.ClosePopUp(false);
                                                                editUISubPopUp = null;
                                                                editUIPopUp = null;
                                                                DestroySafeButton();
                                                            };
                                                        }
    
                                                        editUISubPopUp.onClickBack += senderTreePopUp => {
                                                            if (_navigator.currentNode.parent == null)
                                                            {
                                                                editUISubPopUp.onClickBack = null;
                                                                // Close the navigator popup
                                                                editUISubPopUp.ClosePopUp(false);
                                                            }
                                                            else
                                                                _navigator.setTree(_navigator.currentNode.parent, m_resources, msUtility.EInterfaceLayer.Row);
                                                        };
    
                                                        _navigator.Update();
                                                        editUISubPopUp.list.AddItem(_navigator,null, false);
                                                        editUISubPopUp.Update();
    
                                                        Gui.System.ShowLayerPopUp(editUISubPopUp);
                                            
                                                    };
                                                    IconModel emptyIcon = new IconModel();
                                                    emptyIcon.Icon = null;
                                                    emptyIcon.IconTextureColor = Color.clear;
                                                    emptyIcon.IconTextureSize = Vector2.one;
                                                    emptyIcon.IconTextureOffset = Vector2.zero;
                                                    customRow.setComponentIcon (emptyIcon, 0.75f);
                                                }
                                                isBkgA = !isBkgA;
                                                customRow.text.Update ();
                                                customRow.Update ();
                
                                                editUIPopUp.list.AddItem(customRow, null, false);
                                            }
                                            Gui.System.ShowLayerPopUp(editUIPopUp);
                                            editUIPopUp.onClosePopUp = (s) => {
                                                Gui.System.HideLayerPopUp();
                                            };
                
                                        };
                                    }
                
                                    // Clears or hides lists depending on the level of the model's
                                    // first child. A MainBar level empties both the main and tab
                                    // lists. A TabBar level runs the tab list's Animate(false).
                                    // Any other level runs the row list's Animate(false) and hides
                                    // the tab list.
                                    switch ((model.children[0] as Eden.SceneGraph.Base).uiLevel) {
                                        case Eden.SceneGraph.UILevel.MainBar:
                                            {
                                                mainList.RemoveAllItems(true);
                                                tabList.RemoveAllItems(true);
                                                break;
                                            }
                                        case Eden.SceneGraph.UILevel.TabBar:
                                            {
                                                tabList.Animate(false);
                                                break;
                                            }
                                        default:
                                            {
                                                rowList.Animate(false);
                                                tabList.Hide();
                                                break;
                                            }
                                    }
                
                                }
                                // From here on prevModel is non-null, which lets the tmpIcon step
                                // near the top run on later calls.
                                prevModel = model;
                
                                // Levels that come after TabBar in the UILevel enum are treated as
                                // row levels: the row list animates in and the main list hides. A
                                // TabBar level hides the rows, animates the tab list in and hides
                                // the main list. A MainBar level changes no visibility at this
                                // point.
                                if ((model.children[0] as Eden.SceneGraph.Base).uiLevel > Eden.SceneGraph.UILevel.TabBar) {
                                    rowList.Animate(true);
                                    mainList.Hide();
                                } else if ((model.children[0] as Eden.SceneGraph.Base).uiLevel == Eden.SceneGraph.UILevel.TabBar) {
                                    rowList.Hide();
                                    tabList.Animate(true);
                                    mainList.Hide();
                                }
                
                                if ((model.children[0] as Eden.SceneGraph.Base).uiLevel > Eden.SceneGraph.UILevel.TabBar) {
                
                                    // For row levels the row list header takes tmpIcon's texture,
                                    // offset and size. It uses tmpIcon's colour only when
                                    // enableColors is set and white otherwise, and it takes the
                                    // model's name as its title.
                                    rowList.icon.texture = m_resources.GetTexture2D (tmpIcon.srcId);
                                    rowList.icon.textureOffset = new Vector2 (tmpIcon.textureTransform.offset[0], tmpIcon.textureTransform.offset[1]);
                                    rowList.icon.textureSize = new Vector2 (tmpIcon.textureTransform.size[0], tmpIcon.textureTransform.size[1]);
                                    if (tmpIcon.enableColors) {
                                        rowList.icon.color = new Color32(tmpIcon.color.r, tmpIcon.color.g, tmpIcon.color.b, tmpIcon.color.a);
                                    } else {
                                        rowList.icon.color = Color.white;
                                    }
                                    rowList.titleList = model.name;
                                }
                                // Only bar levels are built here; row content is built through
                                // rowList.onStartShow.
                                if ((model.children[0] as Eden.SceneGraph.Base).uiLevel == Eden.SceneGraph.UILevel.MainBar) {
                
                                    buildMainList(model, m_resources);
                
                                } else if ((model.children[0] as Eden.SceneGraph.Base).uiLevel == Eden.SceneGraph.UILevel.TabBar) {
                
                                    buildTabList(model, m_resources);
                
                                }
                            } 
                            catch (Exception e)
                            {
                                syvelin.Console.WriteLine(e);
                            }
                        }
                        else {
                            // Reached when the lists are not rebuilt: the existing main list is
                            // shown and nothing else changes.
                            mainList.Show();
                            return;
                        }
                
                    } 
                    else {
                        // MAP NAVIGATOR
                        if (_mapNavigator == null) 
                        {
                            // The map navigator is created once. Its settings and callbacks
                            // capture the model of the first map call, while later calls only
                            // refill its items and set its view.
                            _mapNavigator = msFactory.CreateMapNavigator ("_mapNavigator");

                            // With a home icon, the home button shows the scene's first one, using
                            // that icon's texture size and offset. Without one it shows the skin's
                            // home background over the whole texture. Both cases letterbox into a
                            // 100 by 100 content size.
                            if (model.scene.homeIcon.icons.Count > 0)
                            {
                                _mapNavigator.homeButton.image = m_resources.GetTexture2D (model.scene.homeIcon.icons [0].srcId);
                                _mapNavigator.homeButton.imageTextureSize = new Vector2 (model.scene.homeIcon.icons [0].textureTransform.size[0], model.scene.homeIcon.icons [0].textureTransform.size[1]);
                                _mapNavigator.homeButton.imageTextureOffset = new Vector2 (model.scene.homeIcon.icons [0].textureTransform.offset[0], model.scene.homeIcon.icons [0].textureTransform.offset[1]);
                                _mapNavigator.homeButton.letterBox = true;
                                _mapNavigator.homeButton.letterBoxContentSize = new Vector2 (100, 100);
                                _mapNavigator.homeButton.Update ();
                            }
                            else
                            {
                                _mapNavigator.homeButton.image = Gui.System.skin.eveHomeBackground;
                                _mapNavigator.homeButton.imageTextureSize = new Vector2(1f, 1f);
                                _mapNavigator.homeButton.imageTextureOffset = new Vector2(0f, 0f);
                                _mapNavigator.homeButton.letterBox = true;
                                _mapNavigator.homeButton.letterBoxContentSize = new Vector2 (100, 100);
                                _mapNavigator.homeButton.Update ();
                            }

                            // Home returns the navigator to its main view.
                            _mapNavigator.onClickHome = (sender) => {

                                _mapNavigator.SetMainView(true);

                            };

                            // Bar sizes become fractions of the canvas: a mainBarWidth of 200 on a
                            // canvas 1000 wide gives 0.2. The font scales the system size by the
                            // scene size over 18, so a scene size of 27 gives 1.5 times the system
                            // font.
                            _mapNavigator.mainBarWidth = (float)model.scene.mainBarWidth / (float)model.scene.canvas.w;
                            _mapNavigator.tabBarHeight = (float)model.scene.tabBarHeight / (float)model.scene.canvas.h;
                            _mapNavigator.mainBarFontSize = syvelinGui3dSystem.fontSize * (model.scene.mainBarFontSize / 18f);

                            // When an animation ends with show false, the navigator is set up for
                            // the current _glnode, which this handler treats as a TabBar. The
                            // field is read at event time, so it reflects whatever the latest call
                            // stored. With show true, the handler only destroys the safe button.
                            _mapNavigator.onEndAnimation = (sender, show) => {
                                if (!show) {

                                    MediaStreamManager.OnHideRow();

                                    // tmpIcon follows _glnode's first icon when it has one,
                                    // keeping the classic row header in step with the map.
                                    if (_glnode.icons != null && _glnode.icons.Count > 0)
                                    {
                                        tmpIcon = _glnode.icons [0];
                                    }

                                    var _node = (_glnode as Eden.SceneGraph.TabBar);

                                    // A transparent tab gives a clear background. Otherwise the
                                    // tab's colour is used with alpha forced to 255.
                                    if (!_node.isTransparent)
                                    {
                                        Eden.SceneGraph.ColorByte bkgColor = _node.color;
                                        _mapNavigator.backgroundColor = new Color32 (bkgColor.r, bkgColor.g, bkgColor.b, 255);
                                    }
                                    else
                                    {
                                        _mapNavigator.backgroundColor = Color.clear;
                                    }

                                    // Any previous tab image is released through the resource
                                    // manager by its key before it is replaced.
                                    if (_mapNavigator.tabImage != null)
                                        m_resources.DestoryTexture2D (m_resources.GetTexture2DKey (_mapNavigator.tabImage));

                                    Texture2D background = null;
                                    // A texture is loaded or reused through GetOrCreateTexture2D
                                    // only when the tab's background has an id. Otherwise tabImage
                                    // becomes null.
                                    if (_node.background.id != "")
                                        background = m_resources.GetOrCreateTexture2D (_node.background.id, _node.background.data);
                                    _mapNavigator.tabImage = background;

                                    _mapNavigator.Update();

                                    // Drag-area items are removed before the tab's children are
                                    // added again, so repeated hides do not stack copies.
                                    _mapNavigator.removeAllItem(EComponentType.DragArea);

                                    float z = -0.002f;
                                    Vector3 zoomAreaSize = Vector3.one;
                                    // The zoomable area keeps the canvas shape with the short side
                                    // at 1. A 1920 by 1080 canvas gives about (1.78, 1, 0), and a
                                    // 1080 by 1920 canvas gives (1, 1.78, 0). A square canvas
                                    // takes the else branch and gives (1, 1, 0).
                                    if (model.scene.canvas.w > model.scene.canvas.h)
                                        zoomAreaSize = new Vector3((float)model.scene.canvas.w / (float)model.scene.canvas.h, 1, 0);
                                    else
                                       zoomAreaSize = new Vector3(1, (float)model.scene.canvas.h / (float)model.scene.canvas.w, 0);

                                    _mapNavigator.SetZoomableAreaSize(zoomAreaSize);
                                    foreach (Eden.SceneGraph.Base item in _glnode.children)
                                    {
                                        // Each child's z is 0.09 lower than the previous one,
                                        // starting from -0.002. The first child gets -0.092 and
                                        // the second -0.182, so the children sit at distinct
                                        // depths in child order.
                                        z -= 0.09f;
                                        // Position is the child's canvas position divided by the
                                        // canvas size, so (500, 250) on a 1000 by 500 canvas
                                        // becomes (0.5, 0.5).
                                        Vector3 poss = new Vector3((float)item.position.x / (float)item.scene.canvas.w, (float)item.position.y / (float)item.scene.canvas.h, z);
                                        // Size is the first icon's size as a fraction of the
                                        // canvas, multiplied by scaleSize on each axis and then by
                                        // scaleFactor. An icon 100 wide on a canvas 1000 wide,
                                        // with scaleSize 1 and scaleFactor 2, gives a width of
                                        // 0.2.
                                        Vector2 ssize = new Vector2((float)item.icons [0].size.w / (float)item.scene.canvas.w * item.scaleSize.w, (float)item.icons [0].size.h / (float)item.scene.canvas.h * item.scaleSize.h) * item.scaleFactor;
                                        var comp = CreateGfxComponent (item, m_resources);
                                        // Children for which CreateGfxComponent returns null are
                                        // skipped. Show(true) runs once the loop ends.
                                        if (comp != null)
                                            sender.addItem (comp, EComponentType.DragArea, poss, ssize);
                                    }
                                    _mapNavigator.Show(true);
                                }
                                else
                                {
                                    DestroySafeButton();
                                }
                            };

                            _mapNavigator.onLongDownHome = (sender) => {

                                // A long press on home toggles edit mode. From Normal it calls
                                // eve_model.CreateEditMode when _eve_model is set, or otherwise
                                // invokes _onCreateEditMode if it exists. From any other mode it
                                // returns to Normal and sets the home state to match.
                                if (msUtility.editMode == EEditMode.Normal)
                                {

                                    if (_eve_model != null)
                                    {
                                        eve_model.CreateEditMode();
                                    }
                                    else
                                    {
                                        if (_onCreateEditMode != null)
                                        {
                                            _onCreateEditMode.Invoke();
                                        }
                                    }

                                }
                                else
                                {
                                    msUtility.editMode = EEditMode.Normal;

                                    msUtility.SetHomeState(EEditMode.Normal);
                                }

                            };

                            _mapNavigator.onHideLogoutIcon = (sender, show) => {

                                // Logout icon visibility is passed on to _eve_model, and nothing
                                // happens when there is none.
                                if (_eve_model != null)
                                {
                                    if (show)
                                        _eve_model.ShowLogoutIcon();
                                    else
                                        _eve_model.HideLogoutIcon();
                                }
                            };

                            _mapNavigator.onClean = (sender, eType) => {

                                // onClean only unregisters the navigator's components of the given
                                // type. MainList components go through the main-bar remover, and
                                // every other type goes through the row-list remover.
                                var items = _mapNavigator.getComponents(eType);

                                switch (eType)
                                {
                                    case EComponentType.MainList:
                                        foreach (var tmp_item in items)
                                        {
                                            RemoveItemFromMVCListMainBar(tmp_item);
                                        }
                                        break;

                                    default:
                                        foreach (var tmp_item in items)
                                        {
                                            RemoveItemFromMVCRowList(tmp_item);
                                        }
                                        break;
                                }

                            };

                            // Text flags and bar placement come from the scene. A flipped main bar
                            // sits right instead of left, and a flipped tab bar sits down instead
                            // of up. The bars colour keeps the scene's own alpha.
                            _mapNavigator.isMainMenuTextVisible = model.scene.isMapMainMenuTextVisible;
                            _mapNavigator.isSubMenuTextVisible = model.scene.isMapSubMenuTextVisible;
                            _mapNavigator.isBarMenuTextVisible = model.scene.isMapBarMenuTextVisible;
                            if (model.scene.isMainBarFlipped)
                                _mapNavigator.mainBarPosition = EMainBarPosition.Right;
                            else 
                                _mapNavigator.mainBarPosition = EMainBarPosition.Left;

                            if (model.scene.isTabBarFlipped)
                                _mapNavigator.tabBarPosition = ETabBarPosition.Down;
                            else 
                                _mapNavigator.tabBarPosition = ETabBarPosition.Up;
                            
                            Eden.SceneGraph.ColorByte barsColor = model.scene.barsColors;
                            _mapNavigator.barsColor = new Color32(barsColor.r, barsColor.g, barsColor.b, barsColor.a);

                            _mapNavigator.Update();
                            // zoomableAreaSize is set here to the raw canvas size. The
                            // end-animation handler instead passes the normalised shape vector to
                            // SetZoomableAreaSize.
                            _mapNavigator.zoomableAreaSize = new Vector2 ((float)model.scene.canvas.w, (float)model.scene.canvas.h);
                            _mapNavigator.aspectRatio = model.scene.aspectRatio;
                            _mapNavigator.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                            _mapNavigator.item.AlignToScreen(msScreen.AlignmentMode);
                            // The navigator fills the app area and is placed at the negated camera
                            // z. The screen-change handler repeats the size, alignment and depth,
                            // and recomputes the bar font from the current system font size.
                            _mapNavigator.item.transform.localPosition = new Vector3(_mapNavigator.item.transform.localPosition.x, _mapNavigator.item.transform.localPosition.y, -Gui.System.mainCamera.camera.transform.localPosition.z);
                            _mapNavigator.item.onScreenChangedCallback += (float w, float h) => {
                                _mapNavigator.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                                _mapNavigator.item.AlignToScreen(msScreen.AlignmentMode);
                                _mapNavigator.item.transform.localPosition = new Vector3(_mapNavigator.item.transform.localPosition.x, _mapNavigator.item.transform.localPosition.y, -Gui.System.mainCamera.camera.transform.localPosition.z);
                                _mapNavigator.mainBarFontSize = syvelinGui3dSystem.fontSize * (model.scene.mainBarFontSize / 18f);
                            };
                
                        }
                
                        // Scene node: both bars are refilled from scratch, and the view opens on
                        // the default location when one is set.
                        if (model.eType == Eden.SceneGraph.EType.Scene)
                        {
                            // The icon ID counters for both lists restart at zero before the lists
                            // are refilled.
                            iconIDTabList = 0;
                            iconIDMainList = 0;
                            Eden.SceneGraph.Base _tmpScene = null;
                
                            // LOAD BACKGROUND
                            if (model.scene.sceneBackgroundImage != null && model.scene.sceneBackgroundImage.id != "") {
                                // The camera background is replaced only when the scene has a
                                // background image with an id. Its colour uses the scene colour
                                // with full alpha.
                                Gui.System.mainCamera.background.image = m_resources.GetOrCreateTexture2D (model.scene.sceneBackgroundImage.id, model.scene.sceneBackgroundImage.data);
                                Gui.System.mainCamera.background.imageColor = Color.white;
                                Gui.System.mainCamera.background.letterBox = model.scene.sceneBackgroundImageLetterBox;
                                Gui.System.mainCamera.background.backgroundColor = new Color32(model.scene.sceneBackgroundColor.r, model.scene.sceneBackgroundColor.g, model.scene.sceneBackgroundColor.b, 255);
                                Gui.System.mainCamera.background.Update ();
                            }
                
                            // CREATE SCENE
                            _mapNavigator.removeAllItem(EComponentType.MainList);
                            // All three item groups are cleared. The main bar then gets one
                            // component per scene child, and the first child is remembered as the
                            // main bar whose tabs fill the tab list.
                            _mapNavigator.removeAllItem(EComponentType.TabList);
                            _mapNavigator.removeAllItem(EComponentType.DragArea);
                            for (int i = 0; i < model.children.Count; i++) {
                                if (i == 0)
                                {
                                    _tmpScene = model.children[i] as Eden.SceneGraph.Base;
                                }
                                var comp = CreateGfxComponent (model.children[i] as Eden.SceneGraph.Base, m_resources);
                                if (comp != null)
                                    _mapNavigator.addItem (comp, EComponentType.MainList);
                            }
                
                            // defaultLocaltion is 1-based and used only when both x and y are
                            // positive; x picks the main bar and y picks its tab. For (2, 3), the
                            // second main bar's tabs are listed and _glnode becomes its third tab.
                            // (2, 0) counts as no default and falls back to the first main bar.
                            if (model.scene.defaultLocaltion.x > 0 && model.scene.defaultLocaltion.y > 0)
                            {
                                _tmpScene = model.GetChildByIndex(model.scene.defaultLocaltion.x - 1) as Eden.SceneGraph.Base;
                            }

                            if (_tmpScene != null && _tmpScene.children.Count > 0){
                                // Gesturability follows the first tab of the chosen main bar.
                                _mapNavigator.isZoomableAreaGesturable = (_tmpScene.children[0] as Eden.SceneGraph.TabBar).isGesturable;
                            }

                            for (int i = 0; i < _tmpScene.children.Count; i++) {
                                var comp = CreateGfxComponent (_tmpScene.children[i] as Eden.SceneGraph.Base, m_resources);
                                if (comp != null)
                                    _mapNavigator.addItem (comp, EComponentType.TabList);
                            }
                
                            // lastTabIconClicked starts at 0 and is overwritten further down when
                            // a default location exists.
                            _mapNavigator.lastTabIconClicked = 0;
                            
                            if (model.scene.defaultLocaltion.x > 0 && model.scene.defaultLocaltion.y > 0)
                            {
                                _glnode = _tmpScene.children[model.scene.defaultLocaltion.y - 1] as Eden.SceneGraph.Base;
                            }
                            else
                            {
                                _glnode = _tmpScene.children[0] as Eden.SceneGraph.Base;
                            }

                            _mapNavigator.Update();
                            // _glnode is set before Update and Hide(true), because the
                            // onEndAnimation handler reads it when it runs with show false.
                            _mapNavigator.Hide (true);

                            if (model.scene.defaultLocaltion.x > 0 && model.scene.defaultLocaltion.y > 0)
                            {
                                // With (2, 3), lastMainIconClicked becomes 1 and
                                // lastTabIconClicked 2, and the navigator leaves main view.
                                // Without a default location, lastMainIconClicked is -1 and the
                                // main view is shown.
                                _mapNavigator.lastMainIconClicked = model.scene.defaultLocaltion.x - 1;
                                _mapNavigator.lastTabIconClicked = model.scene.defaultLocaltion.y - 1;
                                _mapNavigator.SetMainView(false);
                            }
                            else
                            {
                                _mapNavigator.lastMainIconClicked = -1;
                                _mapNavigator.SetMainView(true);
                            }
                        } 
                        else 
                        {

                            // Every non-scene node leaves main view first. Node types other than
                            // MainBar and TabBar get nothing more than this step and the final
                            // Update.
                            _mapNavigator.SetMainView(false);

                            if (model.eType == Eden.SceneGraph.EType.MainBar)
                            {
                                // MainBar node: the tab list is refilled with the node's children.
                                // The background and gesturability follow its first child, which
                                // becomes _glnode. A safe button is created before Hide(true).
                                iconIDTabList = 0;
                                _mapNavigator.removeAllItem(EComponentType.TabList);

                                if (model.children.Count > 0) {
                                    _mapNavigator.isZoomableAreaGesturable = (model.children[0] as Eden.SceneGraph.TabBar).isGesturable;
                                }
                
                                Eden.SceneGraph.TabBar _node = model.children[0] as Eden.SceneGraph.TabBar;
                                if (!_node.isTransparent)
                                {
                                    Eden.SceneGraph.ColorByte bkgColor = _node.color;
                                    _mapNavigator.backgroundColor = new Color32 (bkgColor.r, bkgColor.g, bkgColor.b, 255);
                                }
                                else
                                {
                                    _mapNavigator.backgroundColor = Color.clear;
                                }

                                for (int i = 0; i < model.children.Count; i++) {
                                    var comp = CreateGfxComponent (model.children[i] as Eden.SceneGraph.Base, m_resources);
                                    if (comp != null)
                                        _mapNavigator.addItem (comp, EComponentType.TabList);
                                        
                                }
                
                                _mapNavigator.lastTabIconClicked = 0;

                                _glnode = model.children[0] as Eden.SceneGraph.Base;
                                CreateSafeButton(ESafeButtonMode.Normal);
                                _mapNavigator.Update();
                                _mapNavigator.Hide (true);
                            } 
                            else if (model.eType == Eden.SceneGraph.EType.TabBar) {

                                // A TabBar node reached while in main view loads its main bar
                                // first. It calls PopulateList on the grandparent's child at pos_x
                                // - 1, or on the first child when no position is given. That call
                                // takes the MainBar branch, so it does not recurse again.
                                if (_mapNavigator.isInMainView) 
                                {
                                    _mapNavigator.SetMainView(false);
                                
                                    if (model.parent.children.Count > 0) {

                                        if (pos_x > 0)
                                        {
                                            PopulateList(model.parent.parent.children[pos_x - 1] as Eden.SceneGraph.Base, m_resources, isMapStyle, isGoToCallback, pos_x, pos_y);
                                        }
                                        else
                                        {
                                            PopulateList(model.parent.parent.children[0] as Eden.SceneGraph.Base, m_resources, isMapStyle, isGoToCallback, pos_x, pos_y);
                                        }

                                    }
                                }

                                // When a position names a main bar other than the last one
                                // clicked, that main bar is loaded as well, again through the
                                // MainBar branch. With pos_x 2 and lastMainIconClicked 0,
                                // grandparent child 1 is loaded.
                                if (pos_x > 0 && _mapNavigator.lastMainIconClicked != pos_x - 1)
                                {
                                    PopulateList(model.parent.parent.children[pos_x - 1] as Eden.SceneGraph.Base, m_resources, isMapStyle, isGoToCallback, pos_x, pos_y);
                                }

                                // isGoToCallback refills the tab list from this tab's siblings,
                                // resetting the tab icon counter first.
                                if (isGoToCallback) 
                                {
                                    iconIDTabList = 0;
                                    _mapNavigator.removeAllItem(EComponentType.TabList);
                                    for (int i = 0; i < model.parent.children.Count; i++) {
                                        var comp = CreateGfxComponent (model.parent.children[i] as Eden.SceneGraph.Base, m_resources);
                                        if (comp != null)
                                            _mapNavigator.addItem (comp, EComponentType.TabList);
                                        
                                    }
                                }

                                // Positions become 0-based selection indices only when both are
                                // positive, so (2, 3) gives main 1 and tab 2.
                                if (pos_x > 0 && pos_y > 0)
                                {
                                    _mapNavigator.lastMainIconClicked = pos_x - 1;
                                    _mapNavigator.lastTabIconClicked = pos_y - 1;
                                }
                                _mapNavigator.isZoomableAreaGesturable = (model as Eden.SceneGraph.TabBar).isGesturable;

                                // _glnode is set to this tab after any recursive call, replacing
                                // the first tab that the MainBar branch chose.
                                _glnode = model;
                                CreateSafeButton(ESafeButtonMode.Normal);
                                _mapNavigator.Update();
                                _mapNavigator.Hide (true);
                
                            }
                        }
                
                        // Every map call that passes the access check ends with one more Update of
                        // the navigator.
                        _mapNavigator.Update ();
                    }
                }
                
            }
        }
    }
