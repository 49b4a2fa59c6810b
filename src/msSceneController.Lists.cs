/*
 * Builds, refreshes and tears down the controller's three menu lists (main bar, tab bar and rows),
 * plus a full-screen safe button overlay, from scene-graph nodes. RefreshCurrentNode picks which
 * list to rebuild from the uiLevel of the first child of _glnode. It destroys the matching MVC
 * controllers, empties the list, rebuilds it with a build method that creates one graphics
 * component per child and calls Update once, then removes the safe button. Clean releases every
 * list, popup and navigator, resets the shared fields and fires the reload callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using syvelin;
using syvelin.Unity;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using SceneNode = syvelin.Eden.SceneGraph.Base;
using System.Linq;

public partial class msSceneController
{
    #region Properties
    bool animationIsDone = true;

    /// <summary>
    /// Controllers for row and tab items, matched to their graphics by reference on baseGfx; their
    /// referenceIDs feed RefreshParameters.
    /// </summary>
    List<IBaseMVController> mvcListRowList = new List<IBaseMVController>();
    /// <summary>
    /// Main-bar counterpart of mvcListRowList, emptied through RemoveItemFromMVCListMainBar and
    /// Clean.
    /// </summary>
    List<IBaseMVController> mvcListMainBar = new List<IBaseMVController>();

    /// <summary>
    /// Set back to true before each row-list rebuild, so every rebuild starts from the same value.
    /// </summary>
    bool rowBkgColorA = true;
    #endregion
    /// <summary>
    /// Tears everything down in order: it sets home state to Normal, destroys all controllers and
    /// replaces both lists, then hides any popup and destroys the menu lists and navigator. It
    /// nulls the fields, cleans media streams, and fires the reload callback last. Calling it twice
    /// is harmless, because every step is null-guarded.
    /// </summary>
    public void Clean()
    {    
        msUtility.SetHomeState (EEditMode.Normal);
        foreach(IBaseMVController mvc in mvcListRowList)
        {
            mvc.Destroy();
        }
        mvcListRowList = new List<IBaseMVController>();
        
        foreach(IBaseMVController mvc in mvcListMainBar)
        {
            mvc.Destroy();
        }
        mvcListMainBar = new List<IBaseMVController>();


        InitDictionary();
        if( popup != null )
        {
    
            // Hides the popup layer before its GameObject is destroyed.
            syvelin.Unity.Gui.System.HideLayerPopUp();
            GameObject.Destroy(popup.item.gameObject);
            popup = null;

        }
        if( mainList != null )
        {
            // Each list is emptied of its items before its own GameObject is destroyed.
            mainList.RemoveAllItems();
            GameObject.Destroy( mainList.item.gameObject );
        }
        if( tabList != null )
        {
            tabList.RemoveAllItems();
            GameObject.Destroy( tabList.item.gameObject );
        }
        if( rowList != null )
        {
            rowList.RemoveAllItems();
            GameObject.Destroy( rowList.item.gameObject );
        }
        if( _mapNavigator != null )
        {
            // The navigator's items are removed by component type: drag area, main list and tab
            // list.
            _mapNavigator.removeAllItem( EComponentType.DragArea );
            _mapNavigator.removeAllItem( EComponentType.MainList );
            _mapNavigator.removeAllItem( EComponentType.TabList );
            GameObject.Destroy( _mapNavigator.item.gameObject );
        }

        // Nulling these makes the null-guarded methods (UpdateAllComponent, SetMode) skip the
        // destroyed objects.
        mainList = null;
        tabList = null;
        rowList = null;
        prevModel = null;
        _mapNavigator = null;
        iconIDMainList = 0;
        iconIDMainList = 0;

        MediaStreamManager.Clean();

        // The reload callback runs only after all state has been reset, so a handler that rebuilds
        // the scene starts from empty lists.
        if( _onReloadScene != null)
        {
            _onReloadScene();
        }
    }

    /// <summary>
    /// Creates a component for every child of model, but adds it to mainList only when the child is
    /// a MainBar or Scenario. The caller is expected to have emptied mainList first.
    /// </summary>
    private void buildMainList( syvelin.Eden.SceneGraph.Base model, syvelin.Unity.ResourcesManager m_resources )
    {
        for( int i = 0; i < model.children.Count; ++i )
        {
            syvelin.Eden.SceneGraph.Base m = model.children[ i ] as syvelin.Eden.SceneGraph.Base;
            syvelinIGui3dBaseController mainBarItem = CreateGfxComponent( m, m_resources );
            if( mainBarItem != null )
            {
                if( m.eType == EType.MainBar || m.eType == EType.Scenario )
                {
                    mainList.AddItem( mainBarItem );
                }
            }
        }
        // Layout runs once, after all items have been added.
        mainList.Update();
    }

    /// <summary>
    /// Clears the tab list itself, destroying matching row controllers first. When
    /// RefreshCurrentNode has already cleared it, this loop finds nothing.
    /// </summary>
    private void buildTabList( syvelin.Eden.SceneGraph.Base model, syvelin.Unity.ResourcesManager m_resources )
    {
        foreach(syvelinIGui3dBaseController obj in tabList.list.children)
        {
            RemoveItemFromMVCRowList(obj);
        }
        if( tabList.list.children.Count > 0 )
        {
            tabList.list.RemoveAllItems();
        }
        
        for( int i = 0; i < model.children.Count; ++i )
        {
            syvelin.Eden.SceneGraph.Base t = model.children[ i ] as syvelin.Eden.SceneGraph.Base;
            syvelinIGui3dBaseController tabbarItem = CreateGfxComponent( t, m_resources );
            if( tabbarItem != null )
            {
                // TabBar and Scenario children are added as they are, Web and Browser children are
                // added in icon style, and any other type is not added.
                if( t.eType == EType.TabBar || t.eType == EType.Scenario )
                {
                    tabList.AddItem( tabbarItem );
                }
                else if( t.eType == EType.Web || t.eType == EType.Browser )
                {
                    // The style is applied and the item is updated before it is added, so the list
                    // lays it out as an icon.
                    tabbarItem.item.eVisualStyle           = syvelinGui3dItem.EVisualStyle.IconStyle;
                    tabbarItem.Update();
                    tabList.AddItem( tabbarItem );
                }
            }
        }
        tabList.Update();
    }

    /// <summary>
    /// Ensures a Normal-mode safe button exists, detaches old color-preset callbacks, then adds
    /// every child that is not a TabBar or MainBar.
    /// </summary>
    private void buildRowList( syvelin.Eden.SceneGraph.Base model, syvelin.Unity.ResourcesManager m_resources )
    {
        CreateSafeButton( ESafeButtonMode.Normal );

        System.Collections.Generic.List< syvelin.Eden.SceneGraph.ColorPreset > tmpColorPresets = model.scene.colorPresets;
        if( tmpColorPresets != null )
        {
            // Clears every color preset's onValueChangeCallback, so no callback from an earlier
            // build stays attached.
            for (int i = 0; i < tmpColorPresets.Count; i++)
            {
                tmpColorPresets[ i ].onValueChangeCallback = null;
            }            
        }

        for( int i = 0; i < model.children.Count; ++i )
        {
            syvelin.Eden.SceneGraph.Base m = model.children[ i ] as syvelin.Eden.SceneGraph.Base;
            if( m.eType != EType.TabBar && m.eType != EType.MainBar )
            {
                syvelinIGui3dBaseController rowItem = CreateGfxComponent( m, m_resources );
                if( rowItem != null )
                {
                    rowList.AddItem( rowItem );
                }
            }
        }
        rowList.Update();
    }

    /// <summary>
    /// Does nothing if a button already exists, so the mode of an existing button is kept. For
    /// example, ShowConnectingUI while a Normal button is showing leaves it in Normal mode.
    /// </summary>
    private void CreateSafeButton( ESafeButtonMode eMode )
    {
        if( _safeButton == null )
        {
            _safeButton = msFactory.CreateSafeButton( "safeButton" );
            // Covers the whole app area and is placed at local z -90, keeping the current x and y.
            _safeButton.item.size = new Vector3( msScreen.AppWidth, msScreen.AppHeight );
            _safeButton.item.AlignToScreen( msScreen.AlignmentMode );
            _safeButton.item.transform.localPosition = new Vector3( _safeButton.item.transform.localPosition.x,
                                                                    _safeButton.item.transform.localPosition.y, -90 );
            _safeButton.text.text = "";
            _safeButton.text.Update();
            _safeButton.mode = eMode;
            if( eMode == ESafeButtonMode.Normal )
            {
                _safeButton.haveBlur = false;
                // On logout, the button is destroyed before Logout is called, and nothing happens
                // if eve_model is null.
                _safeButton.onLogoutCallback += ( sender ) =>
                {
                    if( eve_model != null )
                    {
                        DestroySafeButton();
                        eve_model.Logout();
                    }
                };
            }
            _safeButton.Update();
            // Reapplies size, alignment and z on each screen change. The null check covers the
            // callback firing after the field was cleared.
            _safeButton.item.onScreenChangedCallback = ( w, h ) =>
            {
                if( _safeButton != null )
                {
                    _safeButton.item.size = new Vector3( msScreen.AppWidth, msScreen.AppHeight );
                    _safeButton.item.AlignToScreen( msScreen.AlignmentMode );
                    _safeButton.item.transform.localPosition = new Vector3( _safeButton.item.transform.localPosition.x,
                                                                            _safeButton.item.transform.localPosition.y, -90 );
                }
            };
        }
    }
    /// <summary>
    /// Safe to call repeatedly, because the field is nulled after destruction.
    /// </summary>
    private void DestroySafeButton()
    {
        if( _safeButton != null )
        {
            GameObject.Destroy( _safeButton.item.gameObject );
            _safeButton = null;
        }
    }

    /// <summary>
    /// Forces a relayout at the current app size by invoking each live component's screen-change
    /// callback and then Update, and refreshes every controller's presentation.
    /// </summary>
    public void UpdateAllComponent()
    {
        if( mainList != null )
        {
            mainList.item.onScreenChangedCallback( msScreen.AppWidth, msScreen.AppHeight );
            mainList.Update();
        }
        if( rowList != null )
        {
            rowList.item.onScreenChangedCallback( msScreen.AppWidth, msScreen.AppHeight );
            rowList.Update();
        }
        if( tabList != null )
        {
            tabList.item.onScreenChangedCallback( msScreen.AppWidth, msScreen.AppHeight );
            tabList.Update();
        }
        if( _mapNavigator != null )
        {
            _mapNavigator.item.onScreenChangedCallback( msScreen.AppWidth, msScreen.AppHeight );
            _mapNavigator.Update();
        }

        foreach(IBaseMVController mvc in mvcListRowList)
        {
            if(mvc != null)
            {
                mvc.UpdatePresentation();
            }
        }
        
        foreach(IBaseMVController mvc in mvcListMainBar)
        {
            if(mvc != null)
            {
                mvc.UpdatePresentation();
            }
        }
    }
    
    /// <summary>
    /// Collects referenceIDs from row controllers, skipping null entries and the string "-1". It
    /// then calls both queries, even when the ID list is empty.
    /// </summary>
    public void RefreshParameters( )
    {
        List< string > ids = new List<string>();
        foreach(IBaseMVController mvc in mvcListRowList)
        {
            if( mvc != null && mvc.referenceID != "-1" )
            {
                ids.Add( mvc.referenceID );
            }
        }
        m_eve.QueryParametesValue( ids );
        m_eve.QueryAllParametersValue();
    }

    public void ShowConnectingUI()
    {
        CreateSafeButton( ESafeButtonMode.Reload );
    }
    public void HideConnectingUI()
    {
        DestroySafeButton();
    }
    
    /// <summary>
    /// Compares baseGfx by reference. Every match is destroyed, but only the last match is removed
    /// from the list. Removal happens after the loop, because a List cannot be modified during
    /// foreach.
    /// </summary>
    private void RemoveItemFromMVCRowList(syvelinIGui3dBaseController itemToRemove)
    {
        IBaseMVController mvcToRemove = null;
        foreach(IBaseMVController mvc in mvcListRowList)
        {
            if(itemToRemove == mvc.baseGfx)
            {
                mvcToRemove = mvc;
                mvc.Destroy();
            }
        }
        if (mvcToRemove != null)
        {
            mvcListRowList.Remove(mvcToRemove);
        }
    }
    
    private void RemoveItemFromMVCListMainBar(syvelinIGui3dBaseController itemToRemove)
    {
        IBaseMVController mvcToRemove = null;
        foreach(IBaseMVController mvc in mvcListMainBar)
        {
            if(itemToRemove == mvc.baseGfx)
            {
                mvcToRemove = mvc;
                mvc.Destroy();
            }
        }         
        if (mvcToRemove != null)
        {
            mvcListMainBar.Remove(mvcToRemove);
        }
    }
    
    /// <summary>
    /// Only Normal mode is handled: row options are hidden and the main and tab lists are made
    /// non-editable. Other modes change nothing.
    /// </summary>
    public void SetMode(EEditMode mode)
    {
        if( mode == EEditMode.Normal )
        {
            if( rowList != null )
            {
                rowList.showOption = false;
            }
            if( mainList != null )
            {
                mainList.isEditable = false;
            }
            if( tabList != null )
            {
                tabList.isEditable = false;
            }
        }
    }

    /// <summary>
    /// Does nothing without both CurrentNode and resourceManager. Example: if the first child of
    /// _glnode has uiLevel TabBar, only the tab list is cleared and rebuilt.
    /// </summary>
    public void RefreshCurrentNode()
    {
        if( CurrentNode != null && resourceManager != null )
        {
            // Map-style scenes skip the per-list rebuild and repopulate through PopulateList
            // instead.
            if( !CurrentNode.scene.isGuiMapStyle )
            {
                if( _glnode.children.Count > 0 && (_glnode.children[ 0 ] as syvelin.Eden.SceneGraph.Base).uiLevel == UILevel.MainBar )
                {
                    foreach(syvelinIGui3dBaseController obj in mainList.list.children)
                    {
                        RemoveItemFromMVCListMainBar(obj);
                    }
                    if( mainList.list.children.Count > 0 )
                    {
                        mainList.list.RemoveAllItems();
                    }
                    // The main list is built from CurrentNode.scene, while the tab and row lists
                    // are built from CurrentNode itself.
                    buildMainList( CurrentNode.scene, resourceManager );
                    DestroySafeButton();
                }
                else if( _glnode.children.Count > 0 && (_glnode.children[ 0 ] as syvelin.Eden.SceneGraph.Base).uiLevel == UILevel.TabBar )
                {
                    foreach(syvelinIGui3dBaseController obj in tabList.list.children)
                    {
                        RemoveItemFromMVCRowList(obj);
                    }
                    if( tabList.list.children.Count > 0 )
                    {
                        tabList.list.RemoveAllItems();
                    }
                    buildTabList( CurrentNode, resourceManager );
                    DestroySafeButton();
                }
                else
                {
                    rowBkgColorA = true;
                    foreach(syvelinIGui3dBaseController obj in rowList.list.children)
                    {
                        RemoveItemFromMVCRowList(obj);
                    }
                    if( rowList.list.children.Count > 0 )
                    {
                        rowList.list.RemoveAllItems();
                    }
                    buildRowList(CurrentNode, resourceManager);
                    DestroySafeButton();
                }
            }
            else
            {
                PopulateList( CurrentNode, resourceManager, true , false);
            }
        }
    }

    private void LoadResources( string id )
    {
    }

    private void DestroyResources( string id )
    {
    }

    /// <summary>
    /// Does nothing when either the component or the current favorite node is null. The Contains
    /// check keeps the favorite list free of duplicates.
    /// </summary>
    public void AddFavoriteToCurrentNode(SceneNode component)
    {
        if( component != null && _currentFavoriteNode != null)
        {
            if( !_currentFavoriteNode.favoriteList.Contains( component))
            {
                _currentFavoriteNode.favoriteList.Add(component);
            }
        }
    }
}
