/*
 * Builds and drives the on-screen view of a MapTemplate scene-graph node: a canvas whose child
 * components each become a graphic row paired with a per-type controller. The constructor sizes
 * and colours the canvas from the node, wires close, overlay and screen-change events, and calls
 * CreateGfxComponent for every component, placing each relative to the container's position.
 * Controllers built for the inline canvas go into mvcList and are destroyed by Clean. Controllers
 * built for the centered popup that OpenCenterMode opens go into mvcPopupList and are destroyed
 * when that popup closes. In map-style scenes the canvas starts hidden unless the node is a
 * trigger, and the node's show component or open-selected event reveals it. Destroy has to run
 * before an instance is dropped, because the static scene-reload event holds a lambda that
 * captures this controller.
 */
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using syvelin.Unity.Gui;
using System;
using System.Collections.Generic;
using UnityEngine;

internal class mapTemplateMVController : IBaseMVController
{

    /// <summary>
    /// The scene-graph node this controller presents; its Components, container geometry, colours
    /// and flags drive everything built here. Destroy sets it to null, after which isValid reports
    /// false and the show-component handler returns early.
    /// </summary>
    private MapTemplate _node = null;
    /// <summary>
    /// Client controller handed to every child controller; onShowComponentValueChangeCallback also
    /// uses it to dispatch model-side value changes of the show component.
    /// </summary>
    private syvelin.Eden.IEveClientController _eve;
    /// <summary>
    /// Inline canvas graphic. Most of the constructor and every text-scaling callback dereference
    /// it, and those callbacks check it for null, so they stop acting once Destroy clears it.
    /// </summary>
    private syvelinIGui3dEveMapTemplateProController _baseGfx;
    /// <summary>
    /// Row-style graphic. It stands in for _baseGfx when the template is shown as a single row
    /// whose popup button opens the centered view.
    /// </summary>
    private syvelinIGui3dEveRowMapTemplateProController _baseRowGfx;
    /// <summary>
    /// Popup created lazily by OpenCenterMode. A non-null value means a centered view is already
    /// open, so a second open request builds nothing. It is cleared when the popup closes or when
    /// the scene-reload handler runs.
    /// </summary>
    private syvelinIGui3dEvePopUpProController _popupGfx;
    /// <summary>
    /// Optional scene controller that may be null. It is passed to the Combo and Web child
    /// controllers and refreshed after an edit-mode removal.
    /// </summary>
    private msSceneController _msSceneController;
    /// <summary>
    /// Child controllers of the inline canvas. CreateGfxComponent fills it when usePopup is false,
    /// and Clean destroys them as a batch.
    /// </summary>
    List<IBaseMVController> mvcList = new List<IBaseMVController>();
    /// <summary>
    /// Child controllers of the popup canvas. CreateGfxComponent fills it when usePopup is true,
    /// and they are destroyed only when OpenCenterMode(false) closes the popup.
    /// </summary>
    List<IBaseMVController> mvcPopupList = new List<IBaseMVController>();
    /// <summary>
    /// Texture source for every component icon, passed to CreateGfxComponent and to the child
    /// controllers that take one.
    /// </summary>
    private ResourcesManager m_resourcesManager;
    /// <summary>
    /// The template's first icon, captured at construction and forwarded to the RGBLight and
    /// TimedThermostat controllers.
    /// </summary>
    Icon tmpIcon;
    /// <summary>
    /// Keeps the exact delegate instance added to the static reload event, because removing it in
    /// Destroy needs the same reference; a freshly written lambda would not match.
    /// </summary>
    mSceneControllerEvent _onReloadScene;

    public syvelin.Eden.IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveMapTemplateProController BaseGfx {get { return _baseGfx; } }
    /// <summary>
    /// Returns the inline canvas when present and the row graphic otherwise, so a null check on
    /// this property sees a graphic if either was supplied. For example, _baseGfx null and
    /// _baseRowGfx set returns the row.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx
    {
        get
        {
            return _baseGfx == null ? (syvelinIGui3dBaseController)_baseRowGfx : (syvelinIGui3dBaseController)_baseGfx;
        }
    }
    /// <summary>
    /// Returns the node's reference, or "-1" once the node is null, which is the state after
    /// Destroy.
    /// </summary>
    public string referenceID { get { return _node != null ? _node.reference : "-1"; } }

    /// <summary>
    /// Exposes the node through its base scene-graph type; this is null after Destroy.
    /// </summary>
    public syvelin.Eden.SceneGraph.Base nodeBase { get { return _node; } }

    /// <summary>
    /// Stores the collaborators and subscribes to scene reload, then builds the whole inline view
    /// in one pass: canvas geometry and colours, event wiring, one graphic per component, and the
    /// map-style or bordered appearance. The last step updates _baseGfx once, after every child is
    /// added, so the canvas lays them out together. msSceneController is optional.
    /// </summary>
    public mapTemplateMVController(MapTemplate node, syvelin.Eden.IEveClientController eve, syvelinIGui3dEveMapTemplateProController baseGfx, syvelinIGui3dEveRowMapTemplateProController rowBaseGfx, ResourcesManager resourcesManager, msSceneController msSceneController = null)
    {
        _node = node;
        _eve = eve;
        _baseGfx = baseGfx;
        _baseRowGfx = rowBaseGfx;
        _msSceneController = msSceneController;
        m_resourcesManager = resourcesManager;

        // This is read before any null check, so node must be non-null and carry at least one
        // icon. The value is later handed to the RGBLight and TimedThermostat controllers.
        tmpIcon = node.icons[0];

        // Subscribes to a static event with a lambda that captures this instance. Destroy()
        // unsubscribes it and runs it once, since a reload destroys the controllers first.
        global::msSceneController.onReloadScene += _onReloadScene = () =>
        {
            if (_popupGfx != null)
            {
                GameObject.Destroy(_popupGfx.item.gameObject);
            }

            // The field is cleared even when no popup existed, so OpenCenterMode builds a new
            // popup on the next open request after a reload.
            _popupGfx = null;
        };

        // The inline canvas is built only when the node exists and the baseGfx property yields a
        // graphic.
        if (_node != null && baseGfx != null)
        {
            // Subscribing before ComputeGuiBehaviour means any callback raised during that
            // computation already reaches this controller.
            _node.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _node.ComputeGuiBehaviour();

            // A missing ContainerSize falls back to a 100x100 canvas, and the height updates below
            // are skipped.
            if (node.ContainerSize != null)
                _baseGfx.CanvasSize = new Vector2(node.ContainerSize.w, node.ContainerSize.h);
            else
                _baseGfx.CanvasSize = new Vector2(100, 100);

            // A missing position defaults to the origin, for the per-component offsets below too.
            if (node.ContainerPosition != null)
                _baseGfx.CanvasPosition = new Vector2(node.ContainerPosition.x, node.ContainerPosition.y);
            else
                _baseGfx.CanvasPosition = new Vector2(0, 0);

            // The background colour is applied only when the node defines one; otherwise the
            // canvas keeps the colour the factory gave it.
            if (node.BackgroundColor != null)
                _baseGfx.CanvasColor = new Color32(node.BackgroundColor.r, node.BackgroundColor.g, node.BackgroundColor.b, node.BackgroundColor.a);

            // The border colour set here on the canvas is reused below as the mesh colour outside
            // map-style scenes.
            if (node.BorderColor != null)
                _baseGfx.BorderColor = new Color32(node.BorderColor.r, node.BorderColor.g, node.BorderColor.b, node.BorderColor.a);

            // Close hides the canvas only in map-style scenes and only for non-trigger templates;
            // a trigger template or a non-map scene ignores the click. The object is deactivated,
            // not destroyed, so the show component or the open event can reactivate it.
            _baseGfx.onCloseClicked += delegate (syvelinIGui3dEveMapTemplateProController sender)
            {
                if (_node.scene.isGuiMapStyle && !node.IsTrigger)
                {
                    sender.item.gameObject.SetActive(false);
                }
            };
            // Clicking the overlay forwards to the node's own OpenMapTemplate, and the scene graph
            // decides what follows.
            _baseGfx.onOverlayClicked += delegate (syvelinIGui3dEveMapTemplateProController sender)
            {
                node.OpenMapTemplate();
            };

            // On a screen change the canvas height is rescaled to the node's height times the
            // camera's pixel height, keeping the width. For example, ContainerSize.h of 0.5 on a
            // 1080-pixel-tall camera gives a height of 540. The step is skipped when ContainerSize
            // is missing.
            _baseGfx.item.onScreenChangedCallback += delegate (float a, float b)
            {
                if (node.ContainerSize != null)
                    _baseGfx.item.size = new Vector3(_baseGfx.item.size.x, node.ContainerSize.h * syvelin.Unity.Gui.System.mainCamera.pixelSize.y, 0);
            };

            // Each component of the node becomes a graphic plus a controller. A null return, from
            // an unhandled type or from a case that fails without substituting an error row, is
            // skipped.
            for (int i = 0; i < node.Components.Count; i++)
            {
                var gfxComp = CreateGfxComponent(node.Components[i], m_resourcesManager);
                if (gfxComp != null)
                {
                    gfxComp.Update();
                    // Children are placed relative to the container's origin, and depth drops by
                    // 0.005 per index so no two children share a z. For example, a container at
                    // (10, 20) and a component at (15, 30) with index 2 give (5, 10, -0.015). The
                    // size comes from the component's first icon, so every component needs at
                    // least one icon.
                    _baseGfx.addItemToList(gfxComp, new Vector3(node.Components[i].position.x - (node.ContainerPosition != null ? node.ContainerPosition.x : 0), node.Components[i].position.y - (node.ContainerPosition != null ? node.ContainerPosition.y : 0), -0.005f * (i + 1)), new Vector2(node.Components[i].icons[0].size.w, node.Components[i].icons[0].size.h));
                }
            }

            // Map-style scenes draw only the children: the canvas mesh is made transparent and
            // empty, and visibility is then driven by the show component and the open event.
            if (node.scene.isGuiMapStyle)
            {
                _baseGfx.item.mesh.color = Color.clear;
                _baseGfx.item.mesh.isEmpty = true;
                // The mesh is refreshed right after its colour and empty flag change, so the
                // change shows without waiting for the final canvas Update.
                _baseGfx.item.mesh.Update();

                // A show component lets the scene open this template; its value changes are routed
                // to onShowComponentValueChangeCallback.
                if (node.ShowComponent != null)
                {
                    node.ShowComponent.onValueChangeCallback += onShowComponentValueChangeCallback;

                    // Only non-trigger templates listen for the node's open-selected event.
                    // Trigger templates are never hidden, either by this constructor or by close,
                    // so they have nothing to reopen.
                    if (!node.IsTrigger)
                        node.onOpenSelected += OpenMapTemplateFromDelegate;
                }

                // Non-trigger templates start hidden and appear only when opened; trigger
                // templates stay active and are marked read-only below.
                if (!node.IsTrigger)
                    _baseGfx.item.gameObject.SetActive(false);
                // Read-only follows IsTrigger exactly: true for triggers and false otherwise.
                _baseGfx.isReadOnly = node.IsTrigger;
            }
            else
            {
                // Non-map scenes draw a square-cornered, filled frame in the border colour, or in
                // black when no border colour is given.
                _baseGfx.roundedCorner = false;
                if (node.BorderColor != null)
                    _baseGfx.item.mesh.color = new Color32(node.BorderColor.r, node.BorderColor.g, node.BorderColor.b, node.BorderColor.a);
                else
                    _baseGfx.item.mesh.color = Color.black;
                _baseGfx.item.mesh.isEmpty = false;
                _baseGfx.item.mesh.Update();

                // The height is set once here with the same formula the screen-change handler
                // uses, so both paths agree; later resizes come through that handler.
                if (node.ContainerSize != null)
                    _baseGfx.item.size = new Vector3(_baseGfx.item.size.x, node.ContainerSize.h * syvelin.Unity.Gui.System.mainCamera.pixelSize.y, 0);
            }
        }
        else if (_node != null && _baseRowGfx != null)
        {
            // The row graphic's popup button opens the centered popup. This handler never closes
            // it; closing is left to the popup canvas's own close button.
            _baseRowGfx.onMapTemplatePopUpClick += delegate (syvelinIGui3dEveRowMapTemplateProController a)
            {
                OpenCenterMode(true);
            };
        }
        // A single Update after all children and styling lays the canvas out once with its final
        // content.
        if (_baseGfx != null)
            _baseGfx.Update();
    }

    /// <summary>
    /// Unsubscribes from the reload and node events, destroys the inline child controllers, then
    /// drops references. The reload handler runs once, so an open popup's object is destroyed, but
    /// not mvcPopupList.
    /// </summary>
    public void Destroy()
    {
        global::msSceneController.onReloadScene -= _onReloadScene;
        _onReloadScene();
        if (_node != null)
        {
            _node.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            // Removing a handler that was never added has no effect on a C# event. This line
            // therefore also covers trigger templates and templates without a show component,
            // which never subscribed.
            _node.onOpenSelected -= OpenMapTemplateFromDelegate;
        }

        Clean();

        // Clearing these fields makes isValid false and makes the text-scaling callbacks return
        // early, so events arriving after Destroy change nothing.
        _eve = null;
        _node = null;
        _baseGfx = null;
        _baseRowGfx = null;
    }

    /// <summary>
    /// Refreshes whichever of the two container graphics exists; child graphics are not updated
    /// here.
    /// </summary>
    public void UpdatePresentation()
    {
        if (_baseGfx != null)
            _baseGfx.Update();

        if (_baseRowGfx != null)
            _baseRowGfx.Update();
    }

    #region Private functions

    void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender)
    {

    }

    /// <summary>
    /// True only while the canvas, client controller and node are all set. Destroy clears all
    /// three, so it is false afterwards, and it is false from the start for a row-only template.
    /// </summary>
    private bool isValid()
    {
        return _baseGfx != null && _eve != null && _node != null;
    }

    /// <summary>
    /// In EditUI mode, wraps this template's graphic in an edit controller whose remove action
    /// detaches the node from its parent; any other edit mode does nothing. The canvas graphic is
    /// chosen when both graphics exist.
    /// </summary>
    void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                if (_baseGfx != null)
                {
                    editUIMVController ctr = new editUIMVController(_node, _baseGfx);
                    ctr.onRemoveClicked = delegate (editUIMVController sender)
                    {
                        // The scene graph changes first, then the scene controller, when present,
                        // is asked to refresh its current node. Without a scene controller the
                        // node is still removed, but no refresh is requested.
                        _node.parent.RemoveChild(_node);
                        if (_msSceneController != null)
                        {
                            _msSceneController.RefreshCurrentNode();
                        }

                    };
                }
                else if (_baseRowGfx != null)
                {
                    // Same remove behaviour, applied to the row graphic.
                    editUIMVController ctr = new editUIMVController(_node, _baseRowGfx);
                    ctr.onRemoveClicked = delegate (editUIMVController sender)
                    {
                        _node.parent.RemoveChild(_node);
                        if (_msSceneController != null)
                        {
                            _msSceneController.RefreshCurrentNode();
                        }

                    };
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Destroys every inline child controller, then replaces the list with a fresh empty one, so a
    /// second call finds nothing to destroy. The popup list is not touched.
    /// </summary>
    void Clean()
    {
        if (mvcList != null)
        {
            foreach (IBaseMVController mvc in mvcList)
            {
                mvc.Destroy();
            }
        }

        mvcList = new List<IBaseMVController>();
    }
    #endregion
    #region Auxiliar Functions

    /// <summary>
    /// Builds the graphic for one component according to its type, creates its controller, and
    /// files the controller in mvcList, or in mvcPopupList when usePopup is true. Each case runs in
    /// the same order: factory graphic, icon and style set-up, result, controller. Most cases catch
    /// their own exception, destroy the partly built graphic, log, and return an error row in its
    /// place; a few only log. Unhandled types return null. Any non-null result is switched to icon
    /// style and updated before it is returned.
    /// </summary>
    syvelinIGui3dBaseController CreateGfxComponent(syvelin.Eden.SceneGraph.Base node, ResourcesManager m_resources, bool usePopup = false)
    {
        // Stays null for unhandled types, so the callers' null check drops those components.
        syvelinIGui3dBaseController result = null;
        try
        {
            // Each case casts the node to its concrete type with as. A node whose eType does not
            // match its class yields null and throws on the first member access, landing in that
            // case's catch; only Dimmer checks the cast for null.
            switch (node.eType)
            {
                // Combo rows ignore options, use the skin's secondary background colour and show
                // the node name. Their controller also receives the resource manager and the scene
                // controller.
                case EType.Combo:
                    syvelinIGui3dEveRowDropDownProController c_dpd_gfx = null;
                    try
                    {
                        c_dpd_gfx = msFactory.CreateDropDown(node.name);

                        Combo c_dpd = node as Combo;

                        c_dpd_gfx.baseItemRow.ignoreOptions = true;
                        c_dpd_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_dpd_gfx.baseItemRow.isMapStyle = true;
                        c_dpd_gfx.baseItemRow.withoutBackground = node.disableCircle;
                        c_dpd_gfx.text.text = node.name;
                        c_dpd_gfx.text.Update();

                        result = c_dpd_gfx;

                        // The controller is created after result is set. If its constructor
                        // throws, the catch destroys the graphic and replaces result with an error
                        // row.
                        comboMVController c_dpd_ctrl = new comboMVController(c_dpd, _eve, c_dpd_gfx, m_resources, _msSceneController, false);
                        if (!usePopup)
                        {
                            mvcList.Add(c_dpd_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_dpd_ctrl);
                        }
                    }
                    catch (Exception ex)
                    {
                        // On failure, the partly built graphic's game object is destroyed and an
                        // error row stands in for it, so one bad component shows as an error row
                        // without aborting the rest of the canvas.
                        if (c_dpd_gfx != null)
                        {
                            GameObject.Destroy(c_dpd_gfx.item.gameObject);
                            c_dpd_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Combo]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // InfoColor uses its first icon for both the normal and the selected state.
                // Colours default to white and the skin selection colour, and enableColors
                // replaces both with the icon's own colour.
                case EType.InfoColor:
                    syvelinIGui3dEveRowInfoColorProController c_ic_gfx = null;
                    try
                    {
                        c_ic_gfx = msFactory.CreateInfoColor(node.name);

                        InfoColor c_ic = node as InfoColor;

                        c_ic_gfx.baseItemRow.ignoreOptions = true;

                        IconModel c_ic_icon = new IconModel();

                        // Reading icons[0] requires at least one icon; an empty list throws, falls
                        // into the catch and produces an error row.
                        Texture2D c_ic_icol_Normal = m_resources.GetTexture2D(c_ic.icons[0].srcId);
                        Texture2D c_ic_icol_Selected = m_resources.GetTexture2D(c_ic.icons[0].srcId);
                        Vector3 c_ic_iColSize_Normal = new Vector3(c_ic.icons[0].textureTransform.size[0], c_ic.icons[0].textureTransform.size[1]);
                        Vector3 c_ic_iColOffset_Normal = new Vector3(c_ic.icons[0].textureTransform.offset[0], c_ic.icons[0].textureTransform.offset[1]);
                        Vector3 c_ic_iColSize_Selected = new Vector3(c_ic.icons[0].textureTransform.size[0], c_ic.icons[0].textureTransform.size[1]);
                        Vector3 c_ic_iColOffset_Selected = new Vector3(c_ic.icons[0].textureTransform.offset[0], c_ic.icons[0].textureTransform.offset[1]);
                        Color32 c_ic_color_Icon_Normal = Color.white;
                        Color32 c_ic_color_Icon_Selected = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (c_ic.icons[0].enableColors)
                        {
                            c_ic_color_Icon_Normal = new Color32(c_ic.icons[0].color.r, c_ic.icons[0].color.g, c_ic.icons[0].color.b, c_ic.icons[0].color.a);
                            c_ic_color_Icon_Selected = new Color32(c_ic.icons[0].color.r, c_ic.icons[0].color.g, c_ic.icons[0].color.b, c_ic.icons[0].color.a);

                        }

                        // IconModel.Init takes the normal texture, size, offset and colour,
                        // followed by the same four values for the selected state.
                        c_ic_icon.Init(c_ic_icol_Normal, c_ic_iColSize_Normal, c_ic_iColOffset_Normal, c_ic_color_Icon_Normal, c_ic_icol_Selected, c_ic_iColSize_Selected, c_ic_iColOffset_Selected, c_ic_color_Icon_Selected);


                        c_ic_gfx.SetIcon(c_ic_icon, 0.75f);
                        c_ic_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_ic_gfx.baseItemRow.isMapStyle = true;
                        c_ic_gfx.text.text = node.name;
                        // mapHSize follows the template's container height and is left unset when
                        // the node has no ContainerSize.
                        if (_node.ContainerSize != null)
                            c_ic_gfx.mapHSize = _node.ContainerSize.h;
                        c_ic_gfx.textScaleFactor = node.scaleFactor;
                        c_ic_gfx.text.Update();

                        result = c_ic_gfx;

                        infoColorMVController c_ic_ctrl = new infoColorMVController(c_ic, _eve, c_ic_gfx, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_ic_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_ic_ctrl);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (c_ic_gfx != null)
                        {
                            GameObject.Destroy(c_ic_gfx.item.gameObject);
                            c_ic_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [InfoColor]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // InfoText rows are flagged as living inside a map template and scale their text
                // to it. In map-style scenes the scale is fixed once; in other scenes it is
                // recomputed on every size change.
                case EType.InfoText:
                    syvelinIGui3dEveRowInfoColorTextProController c_itxt_cnt = null;
                    try
                    {
                            c_itxt_cnt = msFactory.CreateInfoColorText(node.name);

                        c_itxt_cnt.isInMapTemplate = true;
                        
                        InfoText c_itxt = node as InfoText;

                        c_itxt_cnt.baseItemRow.ignoreOptions = true;

                        c_itxt_cnt.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_itxt_cnt.baseItemRow.isMapStyle = true;
                        if (_node.ContainerSize != null)
                            c_itxt_cnt.mapHSize = _node.ContainerSize.h;
                        if (_node.scene.isGuiMapStyle)
                        {
                            // Fixed scale is the component scale times the template scale times
                            // 1500, divided by the scene canvas height. For example, scales of 1
                            // and 1 on a canvas height of 1000 give 1.5, and doubling the canvas
                            // height halves the result.
                            c_itxt_cnt.textScaleFactor = node.scaleFactor * _node.scaleFactor *1500 / _node.scene.canvas.h;
                        }
                        else
                        {
                            // Outside map-style scenes the factor tracks the canvas's on-screen
                            // height against its design height: canvas item height over camera
                            // pixel height over CanvasSize.y, times the component scale. For
                            // example, 540 over 1080 is 0.5, over a CanvasSize.y of 100 gives
                            // 0.005, and times a scale of 2 gives 0.01.
                            c_itxt_cnt.item.onSizeChangedCallback += (a, b, c) =>
                            {
                                // _baseGfx is null after Destroy, and this handler stays attached
                                // to the row, so at that point it returns early instead of
                                // dereferencing the cleared field.
                                if (_baseGfx == null)
                                    return;
                                c_itxt_cnt.textScaleFactor = node.scaleFactor * (_baseGfx.canvas.item.size.y/syvelin.Unity.Gui.System.mainCamera.pixelSize.y / _baseGfx.CanvasSize.y);
                                c_itxt_cnt.Update();
                            };
                            // An initial Update applies the graphic's state before any size change
                            // has fired.
                            c_itxt_cnt.Update();
                        }
                        c_itxt_cnt.baseItemRow.withoutBackground = node.disableCircle;
                        c_itxt_cnt.text.text = node.name;
                        c_itxt_cnt.text.Update();

                        result = c_itxt_cnt;

                        infoTextMVController c_itxt_ctrl = new infoTextMVController(c_itxt, _eve, c_itxt_cnt, null, true);
                        if (!usePopup)
                            mvcList.Add(c_itxt_ctrl);
                        else
                            mvcPopupList.Add(c_itxt_ctrl);
                    }
                    catch (Exception ex)
                    {
                        if (c_itxt_cnt != null)
                        {
                            GameObject.Destroy(c_itxt_cnt.item.gameObject);
                            c_itxt_cnt = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [InfoText]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // Info rows follow the same text-scaling rules as InfoText, with the
                // disable-circle flag applied before scaling.
                case EType.Info:
                    syvelinIGui3dEveRowInfoProController c_i_cnt = null;
                    try
                    {
                        c_i_cnt = msFactory.CreateInfo(node.name);

                        c_i_cnt.isInMapTemplate = true;

                        Info c_i = node as Info;

                        c_i_cnt.baseItemRow.ignoreOptions = true;

                        c_i_cnt.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_i_cnt.baseItemRow.isMapStyle = true;
                        if (_node.ContainerSize != null)
                            c_i_cnt.mapHSize = _node.ContainerSize.h;
                        c_i_cnt.baseItemRow.withoutBackground = node.disableCircle;
                        if (_node.scene.isGuiMapStyle)
                        {
                            // Same fixed formula as InfoText. For example, a component scale of
                            // 0.5, a template scale of 2 and a canvas height of 750 give 0.5 × 2 ×
                            // 1500 / 750 = 2.
                            c_i_cnt.textScaleFactor = node.scaleFactor * _node.scaleFactor * 1500 / _node.scene.canvas.h;
                        }
                        else
                        {
                            c_i_cnt.item.onSizeChangedCallback += (a, b, c) =>
                            {
                                if (_baseGfx == null)
                                    return;
                                c_i_cnt.textScaleFactor = node.scaleFactor * (_baseGfx.canvas.item.size.y/syvelin.Unity.Gui.System.mainCamera.pixelSize.y / _baseGfx.CanvasSize.y);
                                c_i_cnt.Update();
                            };
                            c_i_cnt.Update();
                        }
                        c_i_cnt.text.text = node.name;
                        c_i_cnt.text.Update();

                        result = c_i_cnt;

                        infoMVController c_itxt_ctrl = new infoMVController(c_i, _eve, c_i_cnt, null, true);
                        if (!usePopup)
                        {
                            mvcList.Add(c_itxt_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_itxt_ctrl);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (c_i_cnt != null)
                        {
                            GameObject.Destroy(c_i_cnt.item.gameObject);
                            c_i_cnt = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Info]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // Lock uses two icons: icons[0] for the normal state and icons[1] for the selected
                // state. Each enableColors flag overrides only its own default colour, and fewer
                // than two icons throws and yields an error row.
                case EType.Lock:
                    syvelinIGui3dEveRowLockProController c_lck_gfx = null;
                    try
                    {
                        c_lck_gfx = msFactory.CreateLock(node.name);

                        Lock c_lck = node as Lock;

                        c_lck_gfx.baseItemRow.ignoreOptions = true;

                        IconModel c_lck_icon = new IconModel();

                        Texture2D c_lck_icol_Normal = m_resources.GetTexture2D(c_lck.icons[0].srcId);
                        Texture2D c_lck_icol_Selected = m_resources.GetTexture2D(c_lck.icons[1].srcId);
                        Vector3 c_lck_iColSize_Normal = new Vector3(c_lck.icons[0].textureTransform.size[0], c_lck.icons[0].textureTransform.size[1]);
                        Vector3 c_lck_iColOffset_Normal = new Vector3(c_lck.icons[0].textureTransform.offset[0], c_lck.icons[0].textureTransform.offset[1]);
                        Vector3 c_lck_iColSize_Selected = new Vector3(c_lck.icons[1].textureTransform.size[0], c_lck.icons[1].textureTransform.size[1]);
                        Vector3 c_lck_iColOffset_Selected = new Vector3(c_lck.icons[1].textureTransform.offset[0], c_lck.icons[1].textureTransform.offset[1]);
                        Color32 c_lck_color_Icon_Normal = Color.white;
                        Color32 c_lck_color_Icon_Selected = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (c_lck.icons[0].enableColors)
                        {
                            c_lck_color_Icon_Normal = new Color32(c_lck.icons[0].color.r, c_lck.icons[0].color.g, c_lck.icons[0].color.b, c_lck.icons[0].color.a);
                        }

                        if (c_lck.icons[1].enableColors)
                        {
                            c_lck_color_Icon_Selected = new Color32(c_lck.icons[1].color.r, c_lck.icons[1].color.g, c_lck.icons[1].color.b, c_lck.icons[1].color.a);
                        }
                        c_lck_icon.Init(c_lck_icol_Normal, c_lck_iColSize_Normal, c_lck_iColOffset_Normal, c_lck_color_Icon_Normal, c_lck_icol_Selected, c_lck_iColSize_Selected, c_lck_iColOffset_Selected, c_lck_color_Icon_Selected);

                        c_lck_gfx.SetIcon(c_lck_icon);
                        c_lck_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_lck_gfx.baseItemRow.isMapStyle = true;
                        c_lck_gfx.baseItemRow.withoutBackground = node.disableCircle;
                        c_lck_gfx.text.Update();

                        result = c_lck_gfx;

                        lockMVController c_lck_ctrl = new lockMVController(c_lck, _eve, c_lck_gfx, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_lck_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_lck_ctrl);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (c_lck_gfx != null)
                        {
                            GameObject.Destroy(c_lck_gfx.item.gameObject);
                            c_lck_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Lock]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // Pulse uses the same two-icon normal and selected pattern as Lock and also writes
                // the node name into the row.
                case EType.Pulse:
                    syvelinIGui3dEveRowPulseProController c_pls_gfx = null;
                    try
                    {

                        c_pls_gfx = msFactory.CreatePulse(node.name);

                        c_pls_gfx.baseItemRow.ignoreOptions = true;

                        Pulse c_pls = node as Pulse;

                        IconModel c_pls_icon = new IconModel();

                        Texture2D c_pls_icol_Normal = m_resources.GetTexture2D(c_pls.icons[0].srcId);
                        Texture2D c_pls_icol_Selected = m_resources.GetTexture2D(c_pls.icons[1].srcId);
                        Vector3 c_pls_iColSize_Normal = new Vector3(c_pls.icons[0].textureTransform.size[0], c_pls.icons[0].textureTransform.size[1]);
                        Vector3 c_pls_iColOffset_Normal = new Vector3(c_pls.icons[0].textureTransform.offset[0], c_pls.icons[0].textureTransform.offset[1]);
                        Vector3 c_pls_iColSize_Selected = new Vector3(c_pls.icons[1].textureTransform.size[0], c_pls.icons[1].textureTransform.size[1]);
                        Vector3 c_pls_iColOffset_Selected = new Vector3(c_pls.icons[1].textureTransform.offset[0], c_pls.icons[1].textureTransform.offset[1]);
                        Color32 c_pls_color_Icon_Normal = Color.white;
                        Color32 c_pls_color_Icon_Selected = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (c_pls.icons[0].enableColors)
                        {
                            c_pls_color_Icon_Normal = new Color32(c_pls.icons[0].color.r, c_pls.icons[0].color.g, c_pls.icons[0].color.b, c_pls.icons[0].color.a);
                        }

                        if (c_pls.icons[1].enableColors)
                        {
                            c_pls_color_Icon_Selected = new Color32(c_pls.icons[1].color.r, c_pls.icons[1].color.g, c_pls.icons[1].color.b, c_pls.icons[1].color.a);
                        }

                        c_pls_icon.Init(c_pls_icol_Normal, c_pls_iColSize_Normal, c_pls_iColOffset_Normal, c_pls_color_Icon_Normal, c_pls_icol_Selected, c_pls_iColSize_Selected, c_pls_iColOffset_Selected, c_pls_color_Icon_Selected);

                        c_pls_gfx.SetIcon(c_pls_icon);
                        c_pls_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_pls_gfx.baseItemRow.isMapStyle = true;
                        c_pls_gfx.baseItemRow.withoutBackground = node.disableCircle;
                        c_pls_gfx.text.text = node.name;
                        c_pls_gfx.text.Update();

                        result = c_pls_gfx;

                        pulseMVController c_pls_ctrl = new pulseMVController(c_pls, _eve, c_pls_gfx, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_pls_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_pls_ctrl);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (c_pls_gfx != null)
                        {
                            GameObject.Destroy(c_pls_gfx.item.gameObject);
                            c_pls_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Pulse]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // Scenario uses one icon for both states, as InfoColor does, and passes two nulls
                // to its controller.
                case EType.Scenario:
                    syvelinIGui3dEveRowScenarioProController c_scn_gfx = null;
                    try
                    {
                        c_scn_gfx = msFactory.CreateScenario(node.name);

                        c_scn_gfx.baseItemRow.ignoreOptions = true;

                        Scenario c_scn = node as Scenario;

                        IconModel c_scn_icon = new IconModel();

                        Texture2D c_scn_icol_Normal = m_resources.GetTexture2D(c_scn.icons[0].srcId);
                        Texture2D c_scn_icol_Selected = m_resources.GetTexture2D(c_scn.icons[0].srcId);
                        Vector3 c_scn_iColSize_Normal = new Vector3(c_scn.icons[0].textureTransform.size[0], c_scn.icons[0].textureTransform.size[1]);
                        Vector3 c_scn_iColOffset_Normal = new Vector3(c_scn.icons[0].textureTransform.offset[0], c_scn.icons[0].textureTransform.offset[1]);
                        Vector3 c_scn_iColSize_Selected = new Vector3(c_scn.icons[0].textureTransform.size[0], c_scn.icons[0].textureTransform.size[1]);
                        Vector3 c_scn_iColOffset_Selected = new Vector3(c_scn.icons[0].textureTransform.offset[0], c_scn.icons[0].textureTransform.offset[1]);
                        Color32 c_scn_color_Icon_Normal = Color.white;
                        Color32 c_scn_color_Icon_Selected = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (c_scn.icons[0].enableColors)
                        {
                            c_scn_color_Icon_Normal = new Color32(c_scn.icons[0].color.r, c_scn.icons[0].color.g, c_scn.icons[0].color.b, c_scn.icons[0].color.a);
                            c_scn_color_Icon_Selected = new Color32(c_scn.icons[0].color.r, c_scn.icons[0].color.g, c_scn.icons[0].color.b, c_scn.icons[0].color.a);
                        }

                        c_scn_icon.Init(c_scn_icol_Normal, c_scn_iColSize_Normal, c_scn_iColOffset_Normal, c_scn_color_Icon_Normal, c_scn_icol_Selected, c_scn_iColSize_Selected, c_scn_iColOffset_Selected, c_scn_color_Icon_Selected);

                        c_scn_gfx.SetIcon(c_scn_icon);
                        c_scn_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_scn_gfx.baseItemRow.isMapStyle = true;
                        c_scn_gfx.baseItemRow.withoutBackground = node.disableCircle;
                        c_scn_gfx.text.text = node.name;
                        c_scn_gfx.text.Update();

                        result = c_scn_gfx;

                        scenarioMVController c_scn_ctrl = new scenarioMVController(c_scn, _eve, c_scn_gfx, null, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_scn_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_scn_ctrl);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (c_scn_gfx != null)
                        {
                            GameObject.Destroy(c_scn_gfx.item.gameObject);
                            c_scn_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Scenario]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // Seeker builds two independent icon models, one from icons[0] and one from
                // icons[1]. Each model uses its texture for both states, and enableColors sets
                // both of that model's colours.
                case EType.Seeker:
                    syvelinIGui3dEveRowSeekerProController c_skr_gfx = null;
                    try
                    {
                        c_skr_gfx = msFactory.CreateSeeker(node.name);

                        c_skr_gfx.baseItemRow.ignoreOptions = true;

                        Seeker c_skr = node as Seeker;

                        IconModel c_skr_icon = new IconModel();
                        IconModel c_skr_iconR = new IconModel();

                        Texture2D c_skr_icol_NormalB = m_resources.GetTexture2D(c_skr.icons[0].srcId);
                        Texture2D c_skr_icol_SelectedB = m_resources.GetTexture2D(c_skr.icons[0].srcId);
                        Vector3 c_skr_iColSize_NormalB = new Vector3(c_skr.icons[0].textureTransform.size[0], c_skr.icons[0].textureTransform.size[1]);
                        Vector3 c_skr_iColOffset_NormalB = new Vector3(c_skr.icons[0].textureTransform.offset[0], c_skr.icons[0].textureTransform.offset[1]);
                        Vector3 c_skr_iColSize_SelectedB = new Vector3(c_skr.icons[0].textureTransform.size[0], c_skr.icons[0].textureTransform.size[1]);
                        Vector3 c_skr_iColOffset_SelectedB = new Vector3(c_skr.icons[0].textureTransform.offset[0], c_skr.icons[0].textureTransform.offset[1]);
                        Color32 c_skr_color_IconB_Normal = Color.white;
                        Color32 c_skr_color_IconB_Selected = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (c_skr.icons[0].enableColors)
                        {
                            c_skr_color_IconB_Normal = new Color32(c_skr.icons[0].color.r, c_skr.icons[0].color.g, c_skr.icons[0].color.b, c_skr.icons[0].color.a);
                            c_skr_color_IconB_Selected = new Color32(c_skr.icons[0].color.r, c_skr.icons[0].color.g, c_skr.icons[0].color.b, c_skr.icons[0].color.a);
                        }
                        c_skr_icon.Init(c_skr_icol_NormalB, c_skr_iColSize_NormalB, c_skr_iColOffset_NormalB, c_skr_color_IconB_Normal, c_skr_icol_SelectedB, c_skr_iColSize_SelectedB, c_skr_iColOffset_SelectedB, c_skr_color_IconB_Selected);


                        Texture2D c_skr_icol_NormalA = m_resources.GetTexture2D(c_skr.icons[1].srcId);
                        Texture2D c_skr_icol_SelectedA = m_resources.GetTexture2D(c_skr.icons[1].srcId);
                        Vector3 c_skr_iColSize_NormalA = new Vector3(c_skr.icons[1].textureTransform.size[0], c_skr.icons[1].textureTransform.size[1]);
                        Vector3 c_skr_iColOffset_NormalA = new Vector3(c_skr.icons[1].textureTransform.offset[0], c_skr.icons[1].textureTransform.offset[1]);
                        Vector3 c_skr_iColSize_SelectedA = new Vector3(c_skr.icons[1].textureTransform.size[0], c_skr.icons[1].textureTransform.size[1]);
                        Vector3 c_skr_iColOffset_SelectedA = new Vector3(c_skr.icons[1].textureTransform.offset[0], c_skr.icons[1].textureTransform.offset[1]);
                        Color32 c_skr_color_IconA_Normal = Color.white;
                        Color32 c_skr_color_IconA_Selected = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (c_skr.icons[1].enableColors)
                        {
                            c_skr_color_IconA_Normal = new Color32(c_skr.icons[1].color.r, c_skr.icons[1].color.g, c_skr.icons[1].color.b, c_skr.icons[1].color.a);
                            c_skr_color_IconA_Selected = new Color32(c_skr.icons[1].color.r, c_skr.icons[1].color.g, c_skr.icons[1].color.b, c_skr.icons[1].color.a);
                        }
                        c_skr_iconR.Init(c_skr_icol_NormalA, c_skr_iColSize_NormalA, c_skr_iColOffset_NormalA, c_skr_color_IconA_Normal, c_skr_icol_SelectedA, c_skr_iColSize_SelectedA, c_skr_iColOffset_SelectedA, c_skr_color_IconA_Selected);

                        // The model built from icons[0] is passed first and the one built from
                        // icons[1] second.
                        c_skr_gfx.SetIcon(c_skr_icon, c_skr_iconR);
                        c_skr_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_skr_gfx.baseItemRow.isMapStyle = true;
                        c_skr_gfx.baseItemRow.withoutBackground = node.disableCircle;
                        c_skr_gfx.text.text = node.name;
                        c_skr_gfx.text.Update();

                        result = c_skr_gfx;

                        seekerMVController c_skr_ctrl = new seekerMVController(c_skr, _eve, c_skr_gfx, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_skr_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_skr_ctrl);
                        }

                    }
                    catch (Exception ex)
                    {
                        if (c_skr_gfx != null)
                        {
                            GameObject.Destroy(c_skr_gfx.item.gameObject);
                            c_skr_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Seeker]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // Shutter builds up to three icons by position: index 0 is left, 1 is center and 2
                // is right. Extra icons are ignored, and missing ones stay null, which is what
                // SetIcons then receives.
                case EType.Shutter:
                    syvelinIGui3dEveRowShutterProController c_sht_gfx = null;
                    try
                    {
                        c_sht_gfx = msFactory.CreateShutter(node.name);

                        c_sht_gfx.baseItemRow.ignoreOptions = true;

                        IconModel c_sht_icon_left = null;
                        IconModel c_sht_icon_right = null;
                        IconModel c_sht_icon_center = null;

                        Shutter c_sht = node as Shutter;
                        for (int iconIndex = 0; iconIndex < c_sht.icons.Count; iconIndex++)
                        {
                            var icon = c_sht.icons[iconIndex];
                            if (iconIndex == 1)
                            {
                                c_sht_icon_center = new IconModel();

                                if (icon.enableColors)
                                {

                                    // The selected texture is looked up under the icon's id plus
                                    // "_selected". The normal colour is always white; the selected
                                    // colour is the icon's own when enableColors is set, and the
                                    // skin's eve selection colour otherwise.
                                    c_sht_icon_center.Init(m_resources.GetTexture2D(icon.srcId), new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]),
                                    new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]), Color.white,
                                    m_resources.GetTexture2D(icon.srcId + "_selected"), new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]),
                                    new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]),
                                    new Color32(icon.color.r, icon.color.g, icon.color.b, icon.color.a));
                                }
                                else
                                {
                                    c_sht_icon_center.Init(m_resources.GetTexture2D(icon.srcId), new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]),
                                    new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]), Color.white,
                                    m_resources.GetTexture2D(icon.srcId + "_selected"), new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]),
                                    new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]),
                                    syvelin.Unity.Gui.System.skin.eveSelectionColor);
                                }
                            }
                            else if (iconIndex == 2)
                            {
                                c_sht_icon_right = new IconModel();

                                if (icon.enableColors)
                                {

                                    c_sht_icon_right.Init(m_resources.GetTexture2D(icon.srcId), new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]),
                                    new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]), Color.white,
                                    m_resources.GetTexture2D(icon.srcId + "_selected"), new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]),
                                    new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]),
                                    new Color32(icon.color.r, icon.color.g, icon.color.b, icon.color.a));
                                }
                                else
                                {
                                    c_sht_icon_right.Init(m_resources.GetTexture2D(icon.srcId), new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]),
                                    new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]), Color.white,
                                    m_resources.GetTexture2D(icon.srcId + "_selected"), new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]),
                                    new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]), syvelin.Unity.Gui.System.skin.eveSelectionColor);

                                }
                            }
                            else if (iconIndex == 0)
                            {
                                c_sht_icon_left = new IconModel();

                                if (icon.enableColors)
                                {

                                    c_sht_icon_left.Init(m_resources.GetTexture2D(icon.srcId), new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]),
                                    new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]), Color.white,
                                    m_resources.GetTexture2D(icon.srcId + "_selected"), new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]),
                                    new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]),
                                    new Color32(icon.color.r, icon.color.g, icon.color.b, icon.color.a));
                                }
                                else
                                {
                                    c_sht_icon_left.Init(m_resources.GetTexture2D(icon.srcId), new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]),
                                    new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]), Color.white,
                                    m_resources.GetTexture2D(icon.srcId + "_selected"), new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]),
                                    new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]), syvelin.Unity.Gui.System.skin.eveSelectionColor);
                                }
                            }
                        }



                        // The shutter's current value picks the initial state: Close shows left,
                        // Open shows right, and Stop or any unlisted value shows center.
                        if (c_sht.value == EShutterValue.Stop)
                        {
                            c_sht_gfx.SetIcons(c_sht_icon_left, c_sht_icon_center, c_sht_icon_right, EShutterState.center);
                        }
                        else if (c_sht.value == EShutterValue.Close)
                        {
                            c_sht_gfx.SetIcons(c_sht_icon_left, c_sht_icon_center, c_sht_icon_right, EShutterState.left);
                        }
                        else if (c_sht.value == EShutterValue.Open)
                        {
                            c_sht_gfx.SetIcons(c_sht_icon_left, c_sht_icon_center, c_sht_icon_right, EShutterState.right);
                        }
                        else
                        {
                            c_sht_gfx.SetIcons(c_sht_icon_left, c_sht_icon_center, c_sht_icon_right, EShutterState.center);
                        }

                        c_sht_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_sht_gfx.baseItemRow.isMapStyle = true;
                        c_sht_gfx.baseItemRow.withoutBackground = node.disableCircle;
                        c_sht_gfx.text.text = node.name;
                        c_sht_gfx.text.Update();

                        result = c_sht_gfx;

                        shutterMVController c_sht_ctrl = new shutterMVController(c_sht, _eve, c_sht_gfx, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_sht_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_sht_ctrl);
                        }

                    }
                    catch (Exception ex)
                    {
                        if (c_sht_gfx != null)
                        {
                            GameObject.Destroy(c_sht_gfx.item.gameObject);
                            c_sht_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Shutter]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // Slider rows set a numeric pad depth of -1.5, the same value Thermostat and Tuner
                // use, and give their controller the resource manager.
                case EType.Slider:
                    syvelinIGui3dEveRowSliderProController c_sld_gfx = null;
                    try
                    {
                        c_sld_gfx = msFactory.CreateSlider(node.name);

                        Slider c_sld = node as Slider;

                        c_sld_gfx.baseItemRow.ignoreOptions = true;

                        c_sld_gfx.zHeigthNumericPad = -1.5f;
                        c_sld_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_sld_gfx.baseItemRow.isMapStyle = true;
                        c_sld_gfx.baseItemRow.withoutBackground = node.disableCircle;
                        c_sld_gfx.text.text = node.name;
                        c_sld_gfx.text.Update();

                        result = c_sld_gfx;

                        sliderMVController c_sld_ctrl = new sliderMVController(c_sld, _eve, c_sld_gfx, m_resources, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_sld_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_sld_ctrl);
                        }

                    }
                    catch (Exception ex)
                    {
                        if (c_sld_gfx != null)
                        {
                            GameObject.Destroy(c_sld_gfx.item.gameObject);
                            c_sld_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Slider]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // Switch pairs an off icon from icons[0], white by default, with an on icon from
                // icons[1], the skin selection colour by default. Neither icon has a selected
                // state: the second half of each Init is a null texture, unit size, zero offset
                // and a clear colour.
                case EType.Switch:
                    syvelinIGui3dEveRowSwitchProController c_swt_gfx = null;
                    try
                    {
                        c_swt_gfx = msFactory.CreateSwitch(node.name);

                        c_swt_gfx.baseItemRow.ignoreOptions = true;

                        Switch c_swt = node as Switch;

                        IconModel c_swt_iconFalse = new IconModel();
                        IconModel c_swt_iconTrue = new IconModel();

                        Texture2D c_swt_icol_NormalFalse = m_resources.GetTexture2D(c_swt.icons[0].srcId);
                        Texture2D c_swt_icol_NormalTrue = m_resources.GetTexture2D(c_swt.icons[1].srcId);
                        Vector3 c_swt_iColSize_NormalFalse = new Vector3(c_swt.icons[0].textureTransform.size[0], c_swt.icons[0].textureTransform.size[1]);
                        Vector3 c_swt_iColOffset_NormalFalse = new Vector3(c_swt.icons[0].textureTransform.offset[0], c_swt.icons[0].textureTransform.offset[1]);
                        Vector3 c_swt_iColSize_NormalTrue = new Vector3(c_swt.icons[1].textureTransform.size[0], c_swt.icons[1].textureTransform.size[1]);
                        Vector3 c_swt_iColOffset_NormalTrue = new Vector3(c_swt.icons[1].textureTransform.offset[0], c_swt.icons[1].textureTransform.offset[1]);
                        Color32 c_swt_color_IconFalse_Normal = Color.white;
                        Color32 c_swt_color_IconTrue_Normal = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (c_swt.icons[0].enableColors)
                        {
                            c_swt_color_IconFalse_Normal = new Color32(c_swt.icons[0].color.r, c_swt.icons[0].color.g, c_swt.icons[0].color.b, c_swt.icons[0].color.a);
                        }

                        if (c_swt.icons[1].enableColors)
                        {
                            c_swt_color_IconTrue_Normal = new Color32(c_swt.icons[1].color.r, c_swt.icons[1].color.g, c_swt.icons[1].color.b, c_swt.icons[1].color.a);
                        }

                        c_swt_iconFalse.Init(c_swt_icol_NormalFalse, c_swt_iColSize_NormalFalse, c_swt_iColOffset_NormalFalse, c_swt_color_IconFalse_Normal, null, Vector3.one, Vector3.zero, Color.clear);
                        c_swt_iconTrue.Init(c_swt_icol_NormalTrue, c_swt_iColSize_NormalTrue, c_swt_iColOffset_NormalTrue, c_swt_color_IconTrue_Normal, null, Vector3.one, Vector3.zero, Color.clear);


                        c_swt_gfx.SetIcon(c_swt_iconFalse, c_swt_iconTrue);
                        c_swt_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_swt_gfx.baseItemRow.isMapStyle = true;
                        c_swt_gfx.baseItemRow.withoutBackground = node.disableCircle;
                        c_swt_gfx.text.text = node.name;
                        c_swt_gfx.text.Update();

                        result = c_swt_gfx;

                        switchMVController c_swt_ctrl = new switchMVController(c_swt, _eve, c_swt_gfx, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_swt_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_swt_ctrl);
                        }

                    }
                    catch (Exception ex)
                    {
                        if (c_swt_gfx != null)
                        {
                            GameObject.Destroy(c_swt_gfx.item.gameObject);
                            c_swt_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Switch]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // RemoteScenario is the only case that explicitly sets isMapStyle to false. It has
                // a normal-state icon only, with a null selected texture and zero size and offset.
                case EType.RemoteScenario:
                    syvelinIGui3dEveRowRemoteScenarioProController c_rsc_gfx = null;
                    try
                    {
                        c_rsc_gfx = msFactory.CreateRemoteScenario(node.name);

                        c_rsc_gfx.baseItemRow.ignoreOptions = true;

                        RemoteScenario c_rsc = node as RemoteScenario;

                        IconModel c_rsc_icon = new IconModel();

                        Texture2D c_rsc_icol_Normal = m_resources.GetTexture2D(c_rsc.icons[0].srcId);
                        Vector3 c_rsc_iColSize_Normal = new Vector3(c_rsc.icons[0].textureTransform.size[0], c_rsc.icons[0].textureTransform.size[1]);
                        Vector3 c_rsc_iColOffset_Normal = new Vector3(c_rsc.icons[0].textureTransform.offset[0], c_rsc.icons[0].textureTransform.offset[1]);
                        Color32 c_rsc_color_Icon_Normal = Color.white;

                        if (c_rsc.icons[0].enableColors)
                        {
                            c_rsc_color_Icon_Normal = new Color32(c_rsc.icons[0].color.r, c_rsc.icons[0].color.g, c_rsc.icons[0].color.b, c_rsc.icons[0].color.a);
                        }

                        c_rsc_icon.Init(c_rsc_icol_Normal, c_rsc_iColSize_Normal, c_rsc_iColOffset_Normal, c_rsc_color_Icon_Normal, null, Vector2.zero, Vector2.zero, new Color(0, 0, 0, 0));


                        c_rsc_gfx.SetIcon(c_rsc_icon);
                        c_rsc_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_rsc_gfx.baseItemRow.isMapStyle = false;
                        c_rsc_gfx.baseItemRow.withoutBackground = node.disableCircle;
                        c_rsc_gfx.text.text = node.name;
                        c_rsc_gfx.text.Update();

                        result = c_rsc_gfx;

                        remoteScenarioMVController c_rsc_ctrl = new remoteScenarioMVController(c_rsc, _eve, c_rsc_gfx, m_resources, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_rsc_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_rsc_ctrl);
                        }

                    }
                    catch (Exception ex)
                    {
                        if (c_rsc_gfx != null)
                        {
                            GameObject.Destroy(c_rsc_gfx.item.gameObject);
                            c_rsc_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [RemoteScenario]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // Browser rows show one normal-state icon, and their controller receives no scene
                // controller.
                case EType.Browser:
                    syvelinIGui3dEveRowBrowserProController c_brs_gfx = null;
                    try
                    {
                        c_brs_gfx = msFactory.CreateBrowser(node.name);

                        c_brs_gfx.baseItemRow.ignoreOptions = true;

                        Browser c_brs = node as Browser;

                        IconModel c_brs_icon = new IconModel();

                        Texture2D c_brs_icol_Normal = m_resources.GetTexture2D(c_brs.icons[0].srcId);
                        Vector3 c_brs_iColSize_Normal = new Vector3(c_brs.icons[0].textureTransform.size[0], c_brs.icons[0].textureTransform.size[1]);
                        Vector3 c_brs_iColOffset_Normal = new Vector3(c_brs.icons[0].textureTransform.offset[0], c_brs.icons[0].textureTransform.offset[1]);
                        Color32 c_brs_color_Icon_Normal = Color.white;

                        if (c_brs.icons[0].enableColors)
                        {
                            c_brs_color_Icon_Normal = new Color32(c_brs.icons[0].color.r, c_brs.icons[0].color.g, c_brs.icons[0].color.b, c_brs.icons[0].color.a);
                        }

                        c_brs_icon.Init(c_brs_icol_Normal, c_brs_iColSize_Normal, c_brs_iColOffset_Normal, c_brs_color_Icon_Normal, null, Vector2.zero, Vector2.zero, Color.clear);


                        c_brs_gfx.SetIcon(c_brs_icon);
                        c_brs_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_brs_gfx.baseItemRow.isMapStyle = true;
                        c_brs_gfx.baseItemRow.withoutBackground = node.disableCircle;
                        c_brs_gfx.text.text = node.name;
                        c_brs_gfx.text.Update();

                        result = c_brs_gfx;

                        browserMVController c_brs_ctrl = new browserMVController(c_brs, _eve, c_brs_gfx, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_brs_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_brs_ctrl);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (c_brs_gfx != null)
                        {
                            GameObject.Destroy(c_brs_gfx.item.gameObject);
                            c_brs_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Browser]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // Web nodes reuse the browser row graphic but get a web controller that receives
                // the scene controller. This catch logs without substituting an error row.
                case syvelin.Eden.SceneGraph.EType.Web:
                    syvelinIGui3dEveRowBrowserProController c_web_gfx = null;
                    try
                    {
                        c_web_gfx = msFactory.CreateBrowser(node.name);

                        c_web_gfx.baseItemRow.ignoreOptions = true;

                        Web c_web = node as Web;

                        IconModel c_web_icon = new IconModel();

                        Texture2D c_web_icol_Normal = m_resources.GetTexture2D(c_web.icons[0].srcId);
                        Vector3 c_web_iColSize_Normal = new Vector3(c_web.icons[0].textureTransform.size[0], c_web.icons[0].textureTransform.size[1]);
                        Vector3 c_web_iColOffset_Normal = new Vector3(c_web.icons[0].textureTransform.offset[0], c_web.icons[0].textureTransform.offset[1]);
                        Color32 c_web_color_Icon_Normal = Color.white;

                        if (c_web.icons[0].enableColors)
                        {
                            c_web_color_Icon_Normal = new Color32(c_web.icons[0].color.r, c_web.icons[0].color.g, c_web.icons[0].color.b, c_web.icons[0].color.a);
                        }

                        c_web_icon.Init(c_web_icol_Normal, c_web_iColSize_Normal, c_web_iColOffset_Normal, c_web_color_Icon_Normal, null, Vector2.zero, Vector2.zero, Color.clear);


                        c_web_gfx.SetIcon(c_web_icon);
                        c_web_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_web_gfx.baseItemRow.isMapStyle = true;
                        c_web_gfx.baseItemRow.withoutBackground = node.disableCircle;
                        c_web_gfx.text.text = node.name;
                        c_web_gfx.text.Update();

                        result = c_web_gfx;

                        webMVController c_web_ctrl = new webMVController(c_web, _eve, c_web_gfx, _msSceneController);

                        if (!usePopup)
                        {
                            mvcList.Add(c_web_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_web_ctrl);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (c_web_gfx != null)
                        {
                            GameObject.Destroy(c_web_gfx.item.gameObject);
                            c_web_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Web]: " + ex.Message);
                    }
                    finally { }
                    break;
                // Thermostat builds a tuner row fixed to one digit and a "°C" suffix, taking range
                // and step from the node. It reads icons 0, 1 and 3, so the node needs at least
                // four icons; index 2 is not read.
                case EType.Thermostat:
                    syvelinIGui3dEveRowTunerProController c_th_gfx = null;
                    try
                    {
                        Thermostat c_th = node as Thermostat;

                        // The factory runs after the cast, so a node that is not a Thermostat
                        // fails on c_th.min before any graphic exists; the catch then has nothing
                        // to destroy and returns an error row.
                        c_th_gfx = msFactory.CreateTuner(node.name, c_th.min, c_th.max, c_th.step, 1, "°C");

                        c_th_gfx.zHeigthNumericPad = -1.5f;
                        c_th_gfx.baseItemRow.ignoreOptions = true;
                        IconModel c_th_icon_1 = new IconModel();
                        Texture2D icol_Normal_th_1 = m_resources.GetTexture2D(node.icons[0].srcId);
                        Vector3 iColSize_Normal_th_1 = new Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
                        Vector3 iColOffset_Normal_th_1 = new Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);

                        Color32 color_Icon_Normal_th_1 = Color.white;
                        Color32 color_Icon_Selected_th_1 = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (node.icons[1].enableColors)
                        {
                            color_Icon_Normal_th_1 = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                            color_Icon_Selected_th_1 = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                        }


                        c_th_icon_1.Init(icol_Normal_th_1, iColSize_Normal_th_1, iColOffset_Normal_th_1, color_Icon_Normal_th_1, null, Vector3.zero, Vector3.zero, color_Icon_Selected_th_1);

                        IconModel c_th_icon_2 = new IconModel();
                        Texture2D icol_Normal_th_2 = m_resources.GetTexture2D(node.icons[1].srcId);
                        Vector3 iColSize_Normal_th_2 = new Vector3(node.icons[1].textureTransform.size[0], node.icons[1].textureTransform.size[1]);
                        Vector3 iColOffset_Normal_th_2 = new Vector3(node.icons[1].textureTransform.offset[0], node.icons[1].textureTransform.offset[1]);

                        Color32 color_Icon_Normal_th_2 = Color.white;
                        Color32 color_Icon_Selected_th_2 = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (node.icons[1].enableColors)
                        {
                            color_Icon_Normal_th_2 = new Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a);
                        }

                        c_th_icon_2.Init(icol_Normal_th_2, iColSize_Normal_th_2, iColOffset_Normal_th_2, color_Icon_Normal_th_2, null, Vector3.zero, Vector3.zero, color_Icon_Selected_th_2);

                        IconModel c_th_icon_3 = new IconModel();
                        Texture2D icol_Normal_th_3 = m_resources.GetTexture2D(node.icons[3].srcId);
                        Vector3 iColSize_Normal_th_3 = new Vector3(node.icons[3].textureTransform.size[0], node.icons[3].textureTransform.size[1]);
                        Vector3 iColOffset_Normal_th_3 = new Vector3(node.icons[3].textureTransform.offset[0], node.icons[3].textureTransform.offset[1]);

                        Color32 color_Icon_Normal_th_3 = Color.white;
                        Color32 color_Icon_Selected_th_3 = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (node.icons[3].enableColors)
                        {
                            color_Icon_Normal_th_3 = new Color32(node.icons[3].color.r, node.icons[3].color.g, node.icons[3].color.b, node.icons[3].color.a);
                        }

                        c_th_icon_3.Init(icol_Normal_th_3, iColSize_Normal_th_3, iColOffset_Normal_th_3, color_Icon_Normal_th_3, null, Vector3.zero, Vector3.zero, color_Icon_Selected_th_3);

                        c_th_gfx.baseItemRow.isMapStyle = true;
                        c_th_gfx.text.text = node.name;
                        c_th_gfx.text.Update();

                        // setIcons receives the models in the order icons[0], icons[3], icons[1].
                        c_th_gfx.setIcons(c_th_icon_1, c_th_icon_3, c_th_icon_2);

                        result = c_th_gfx;

                        thermostatMVController c_th_ctrl = new thermostatMVController(c_th, _eve, c_th_gfx, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_th_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_th_ctrl);
                        }

                    }
                    catch (Exception ex)
                    {
                        if (c_th_gfx != null)
                        {
                            GameObject.Destroy(c_th_gfx.item.gameObject);
                            c_th_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Thermostat]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // Tuner follows the Thermostat icon layout but takes digits and suffix from the
                // node. Here result is assigned last, after the controller and SetValue, so a
                // failure at any earlier point leaves the catch's error row as the result.
                case EType.Tuner:
                    syvelinIGui3dEveRowTunerProController c_tn_gfx = null;
                    try
                    {
                        Tuner c_tn = node as Tuner;

                        c_tn_gfx = msFactory.CreateTuner(node.name, c_tn.min, c_tn.max, c_tn.step, c_tn.digits, c_tn.suffix);
                        c_tn_gfx.baseItemRow.ignoreOptions = true;
                        c_tn_gfx.zHeigthNumericPad = -1.5f;
                        IconModel c_tn_icon_1 = new IconModel();
                        Texture2D icol_Normal_tn_1 = m_resources.GetTexture2D(node.icons[0].srcId);
                        Vector3 iColSize_Normal_tn_1 = new Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
                        Vector3 iColOffset_Normal_tn_1 = new Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);

                        Color32 color_Icon_Normal_tn_1 = Color.white;
                        Color32 color_Icon_Selected_tn_1 = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (node.icons[1].enableColors)
                        {
                            color_Icon_Normal_tn_1 = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                            color_Icon_Selected_tn_1 = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                        }


                        c_tn_icon_1.Init(icol_Normal_tn_1, iColSize_Normal_tn_1, iColOffset_Normal_tn_1, color_Icon_Normal_tn_1, null, Vector3.zero, Vector3.zero, color_Icon_Selected_tn_1);

                        IconModel c_tn_icon_2 = new IconModel();
                        Texture2D icol_Normal_tn_2 = m_resources.GetTexture2D(node.icons[1].srcId);
                        Vector3 iColSize_Normal_tn_2 = new Vector3(node.icons[1].textureTransform.size[0], node.icons[1].textureTransform.size[1]);
                        Vector3 iColOffset_Normal_tn_2 = new Vector3(node.icons[1].textureTransform.offset[0], node.icons[1].textureTransform.offset[1]);

                        Color32 color_Icon_Normal_tn_2 = Color.white;
                        Color32 color_Icon_Selected_tn_2 = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (node.icons[0].enableColors)
                        {
                            color_Icon_Normal_tn_2 = new Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a);
                        }

                        c_tn_icon_2.Init(icol_Normal_tn_2, iColSize_Normal_tn_2, iColOffset_Normal_tn_2, color_Icon_Normal_tn_2, null, Vector3.zero, Vector3.zero, color_Icon_Selected_tn_2);

                        IconModel c_tn_icon_3 = new IconModel();
                        Texture2D icol_Normal_tn_3 = m_resources.GetTexture2D(node.icons[3].srcId);
                        Vector3 iColSize_Normal_tn_3 = new Vector3(node.icons[3].textureTransform.size[0], node.icons[3].textureTransform.size[1]);
                        Vector3 iColOffset_Normal_tn_3 = new Vector3(node.icons[3].textureTransform.offset[0], node.icons[3].textureTransform.offset[1]);

                        Color32 color_Icon_Normal_tn_3 = Color.white;
                        Color32 color_Icon_Selected_tn_3 = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (node.icons[3].enableColors)
                        {
                            color_Icon_Normal_tn_3 = new Color32(node.icons[3].color.r, node.icons[3].color.g, node.icons[3].color.b, node.icons[3].color.a);
                        }

                        c_tn_icon_3.Init(icol_Normal_tn_3, iColSize_Normal_tn_3, iColOffset_Normal_tn_3, color_Icon_Normal_tn_3, null, Vector3.zero, Vector3.zero, color_Icon_Selected_tn_3);

                        c_tn_gfx.baseItemRow.isMapStyle = true;
                        c_tn_gfx.text.text = node.name;
                        c_tn_gfx.text.Update();

                        c_tn_gfx.setIcons(c_tn_icon_1, c_tn_icon_3, c_tn_icon_2);

                        tunerMVController c_tn_ctrl = new tunerMVController(c_tn, _eve, c_tn_gfx, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_tn_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_tn_ctrl);
                        }
                        c_tn_gfx.SetValue(20f);
                        result = c_tn_gfx;

                    }
                    catch (Exception ex)
                    {
                        if (c_tn_gfx != null)
                        {
                            GameObject.Destroy(c_tn_gfx.item.gameObject);
                            c_tn_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Tuner]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // RGBLight uses icons[0] and icons[1] as the normal and selected states. It passes
                // the template's first icon and true to its controller.
                case EType.RGBLight:
                    syvelinIGui3dEveRowRGBProController c_rgbL_gfx = null;
                    try
                    {
                        c_rgbL_gfx = msFactory.CreateRGBRow(node.name);
                        c_rgbL_gfx.baseItemRow.ignoreOptions = true;
                        RGBLight c_rgbL = node as RGBLight;

                        IconModel c_rgbL_icon = new IconModel();
                        Texture2D icol_Normal_rgbL = m_resources.GetTexture2D(c_rgbL.icons[0].srcId);
                        Texture2D icol_Selected_rgbL = m_resources.GetTexture2D(c_rgbL.icons[1].srcId);
                        Vector3 iColSize_Normal_rgbL = new Vector3(c_rgbL.icons[0].textureTransform.size[0], c_rgbL.icons[0].textureTransform.size[1]);
                        Vector3 iColOffset_Normal_rgbL = new Vector3(c_rgbL.icons[0].textureTransform.offset[0], c_rgbL.icons[0].textureTransform.offset[1]);
                        Vector3 iColSize_Selected_rgbL = new Vector3(c_rgbL.icons[1].textureTransform.size[0], c_rgbL.icons[1].textureTransform.size[1]);
                        Vector3 iColOffset_Selected_rgbL = new Vector3(c_rgbL.icons[1].textureTransform.offset[0], c_rgbL.icons[1].textureTransform.offset[1]);

                        Color32 color_Icon_Normal_rgbL = Color.white;
                        Color32 color_Icon_Selected_rgbL = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (c_rgbL.icons[0].enableColors)
                        {
                            color_Icon_Normal_rgbL = new Color32(c_rgbL.icons[0].color.r, c_rgbL.icons[0].color.g, c_rgbL.icons[0].color.b, c_rgbL.icons[0].color.a);
                        }
                        if (c_rgbL.icons[1].enableColors)
                        {
                            color_Icon_Selected_rgbL = new Color32(c_rgbL.icons[1].color.r, c_rgbL.icons[1].color.g, c_rgbL.icons[1].color.b, c_rgbL.icons[1].color.a);
                        }

                        c_rgbL_icon.Init(icol_Normal_rgbL, iColSize_Normal_rgbL, iColOffset_Normal_rgbL, color_Icon_Normal_rgbL, icol_Selected_rgbL, iColSize_Selected_rgbL, iColOffset_Selected_rgbL, color_Icon_Selected_rgbL);

                        c_rgbL_gfx.SetIcon(c_rgbL_icon);
                        c_rgbL_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_rgbL_gfx.baseItemRow.isMapStyle = true;
                        c_rgbL_gfx.baseItemRow.withoutBackground = node.disableCircle;

                        // The controller is created before result is assigned; if it throws, the
                        // catch destroys the row and returns an error row.
                        rgbLightMVController c_rgbL_ctrl = new rgbLightMVController(c_rgbL, _eve, c_rgbL_gfx, m_resources, tmpIcon, true,  null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_rgbL_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_rgbL_ctrl);
                        }

                        result = c_rgbL_gfx;
                    }
                    catch (Exception ex)
                    {
                        if (c_rgbL_gfx != null)
                        {
                            GameObject.Destroy(c_rgbL_gfx.item.gameObject);
                            c_rgbL_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [RGBLight]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // A Dimmer gets the widget row only when the cast succeeds and both the power and
                // intensity parts exist. Otherwise a plain named row with an unknown-type
                // controller stands in, so the component still appears.
                case EType.Dimmer:
                    syvelinIGui3dEveRowWidgetDimmerProController c_dmmr_gfx = null;
                    try
                    {

                        syvelin.Eden.SceneGraph.Dimmer c_dmmr = node as syvelin.Eden.SceneGraph.Dimmer;
                        if (c_dmmr != null && c_dmmr.power != null && c_dmmr.intensity != null)
                        {
                            c_dmmr_gfx = msFactory.CreateRowWidgetDimmer(node.name);
                            IconModel c_dmmr_icon = new IconModel();
                            IconModel c_dmmr_iconR = new IconModel();
                            // Both dimmer icons come from the power part. The first uses icons[0]
                            // as normal and icons[1] as selected; the second shows the selected
                            // set as its only state.
                            Texture2D c_dmmr_icol_NormalB = m_resources.GetTexture2D(c_dmmr.power.icons[0].srcId);
                            Texture2D c_dmmr_icol_SelectedB = m_resources.GetTexture2D(c_dmmr.power.icons[1].srcId);
                            Vector3 c_dmmr_iColSize_NormalB = new Vector3(c_dmmr.power.icons[0].textureTransform.size[0], c_dmmr.power.icons[0].textureTransform.size[1]);
                            Vector3 c_dmmr_iColOffset_NormalB = new Vector3(c_dmmr.power.icons[0].textureTransform.offset[0], c_dmmr.power.icons[0].textureTransform.offset[1]);
                            Vector3 c_dmmr_iColSize_SelectedB = new Vector3(c_dmmr.power.icons[1].textureTransform.size[0], c_dmmr.power.icons[1].textureTransform.size[1]);
                            Vector3 c_dmmr_iColOffset_SelectedB = new Vector3(c_dmmr.power.icons[1].textureTransform.offset[0], c_dmmr.power.icons[1].textureTransform.offset[1]);
                            Color32 c_dmmr_color_IconB_Normal = Color.white;
                            Color32 c_dmmr_color_IconB_Selected = syvelin.Unity.Gui.System.skin.selectionColor;

                            if (c_dmmr.power.icons[0].enableColors)
                            {
                                c_dmmr_color_IconB_Normal = new Color32(c_dmmr.power.icons[0].color.r, c_dmmr.power.icons[0].color.g, c_dmmr.power.icons[0].color.b, c_dmmr.power.icons[0].color.a);
                            }

                            if (c_dmmr.power.icons[1].enableColors)
                            {
                                c_dmmr_color_IconB_Selected = new Color32(c_dmmr.power.icons[1].color.r, c_dmmr.power.icons[1].color.g, c_dmmr.power.icons[1].color.b, c_dmmr.power.icons[1].color.a);
                            }
                            c_dmmr_icon.Init(c_dmmr_icol_NormalB, c_dmmr_iColSize_NormalB, c_dmmr_iColOffset_NormalB, c_dmmr_color_IconB_Normal, c_dmmr_icol_SelectedB, c_dmmr_iColSize_SelectedB, c_dmmr_iColOffset_SelectedB, c_dmmr_color_IconB_Selected);

                            c_dmmr_iconR.Init(c_dmmr_icol_SelectedB, c_dmmr_iColSize_SelectedB, c_dmmr_iColOffset_SelectedB, c_dmmr_color_IconB_Selected, null, Vector3.one, Vector3.zero, Color.clear);

                            c_dmmr_gfx.SetIcon(c_dmmr_icon, c_dmmr_iconR);
                            c_dmmr_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            c_dmmr_gfx.baseItemRow.isMapStyle = true;
                            c_dmmr_gfx.baseItemRow.withoutBackground = node.disableCircle;
                            c_dmmr_gfx.text.text = node.name;
                            c_dmmr_gfx.text.Update();

                            widgetDimmerMVController c_dmmr_ctrl = new widgetDimmerMVController(c_dmmr, _eve, c_dmmr_gfx, null);

                            if (!usePopup)
                            {
                                mvcList.Add(c_dmmr_ctrl);
                            }
                            else
                            {
                                mvcPopupList.Add(c_dmmr_ctrl);
                            }

                            result = c_dmmr_gfx;
                        }
                        else
                        {
                            // The fallback row gets the same background colour, map styling,
                            // circle flag and name as the other rows.
                            var row = msFactory.CreateRow(node.name);
                            row.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            row.isMapStyle = true;
                            row.withoutBackground = node.disableCircle;
                            row.text.text = node.name;
                            row.text.Update();

                            unknownMVController c_unkwn_ctrl = new unknownMVController(node, _eve, row, null);

                            if (!usePopup)
                            {
                                mvcList.Add(c_unkwn_ctrl);
                            }
                            else
                            {
                                mvcPopupList.Add(c_unkwn_ctrl);
                            }

                            result = row;
                        }
                    }
                    catch (Exception ex)
                    {
                        if (c_dmmr_gfx != null)
                        {
                            GameObject.Destroy(c_dmmr_gfx.item.gameObject);
                            c_dmmr_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [WidgetDimmer]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // Image components get a transparent, non-interactive frame with a white image
                // tint. The GameObject is named after the node, and the image controller receives
                // the resource manager.
                case EType.Image:
                    syvelinIGui3dEveImageProController img_gfx = null;
                    try
                    {
                        img_gfx = msFactory.CreateImage();
                        img_gfx.item.mesh.color = Color.clear;
                        img_gfx.imageColor = Color.white;
                        img_gfx.item.isInteractive = false;

                        syvelin.Eden.SceneGraph.Image image = node as syvelin.Eden.SceneGraph.Image;
                        img_gfx.item.name = image.name;

                        imageMVController c_img_ctrl = new imageMVController(image, _eve, img_gfx, m_resources, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_img_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_img_ctrl);
                        }

                        result = img_gfx;
                    }
                    catch (Exception ex)
                    {
                        if (img_gfx != null)
                        {
                            GameObject.Destroy(img_gfx.item.gameObject);
                            img_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Image]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // Label creates no controller, so nothing for it enters mvcList or mvcPopupList,
                // and Clean has nothing to destroy for it; its graphic is styled entirely here.
                case EType.Label:
                    syvelinIGui3dEveLabelProController _labelGfx = null;
                    try
                    {
                        Label label = node as Label;
                        _labelGfx = msFactory.CreateLabel(label.name);
                        _labelGfx.isInMapTemplate = true;
                        _labelGfx.text.text = label.name;
                        if (_node.scene.isGuiMapStyle)
                        {
                            // Same fixed formula as InfoText; scales of 1 and 1 on a canvas height
                            // of 1500 give exactly 1.
                            _labelGfx.textScaleFactor = node.scaleFactor * _node.scaleFactor *1500 / _node.scene.canvas.h;
                        }
                        else
                        {
                            
                            _labelGfx.item.onSizeChangedCallback += (a, b, c) =>
                            {
                                if (_baseGfx == null)
                                    return;
                                _labelGfx.textScaleFactor = node.scaleFactor * (_baseGfx.canvas.item.size.y/syvelin.Unity.Gui.System.mainCamera.pixelSize.y / _baseGfx.CanvasSize.y);
                                _labelGfx.Update();
                            };
                            _labelGfx.Update();
                        }
                        if (_node.ContainerSize != null)
                            _labelGfx.mapHSize = _node.ContainerSize.h;
                        _labelGfx.Update();

                        // Converts byte channels to Unity's 0–1 floats: 255 becomes 1.0 and 128
                        // becomes about 0.502.
                        if (label.icons != null && label.icons.Count > 0 && label.icons[0].enableColors && label.icons[0].color != null)
                        {
                            _labelGfx.text.color = new Color((float)label.icons[0].color.r/255, (float)label.icons[0].color.g / 255, (float)label.icons[0].color.b / 255, (float)label.icons[0].color.a / 255);
                            _labelGfx.text.Update();
                        }

                        // The text colour ends as the label's GetColor value, which is written
                        // after any icon colour.
                        ColorByte curx = label.GetColor();
                        _labelGfx.text.color = new Color32(curx.r, curx.g, curx.b, curx.a);
                        _labelGfx.text.Update();

                        // Bold follows boldText; otherwise the style is explicitly reset to
                        // Normal.
                        if (label.boldText)
                        {
                            _labelGfx.text.fontStyle = FontStyle.Bold;
                        }
                        else
                        {
                            _labelGfx.text.fontStyle = FontStyle.Normal;

                        }

                        result = _labelGfx;
                        _labelGfx.Update();
                    }
                    catch (Exception ex)
                    {
                        if (_labelGfx != null)
                        {
                            GameObject.Destroy(_labelGfx.item.gameObject);
                            _labelGfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Label]: " + ex.Message);
                        result = msFactory.CreateErrorRow();
                    }
                    finally { }
                    break;
                // TextEntry switches the node's viewMode to KeepOpened, which changes the model
                // node itself and not only its graphic. The icon has a normal state only, with the
                // skin selection colour in the selected slot. This catch logs without an error
                // row.
                case EType.TextEntry:
                    syvelinIGui3dEveInputTextProController c_inpt_gfx = null;
                    try
                    {

                        c_inpt_gfx = msFactory.CreateInputText(node.name);

                        TextEntry c_inpt = node as TextEntry;
                        c_inpt.viewMode = EComponentGuiViewMode.KeepOpened;
                        IconModel c_inpt_icon = new IconModel();

                        Texture2D c_inpt_icol_Normal = m_resources.GetTexture2D(c_inpt.icons[0].srcId);
                        Vector3 c_inpt_iColSize_Normal = new Vector3(c_inpt.icons[0].textureTransform.size[0], c_inpt.icons[0].textureTransform.size[1]);
                        Vector3 c_inpt_iColOffset_Normal = new Vector3(c_inpt.icons[0].textureTransform.offset[0], c_inpt.icons[0].textureTransform.offset[1]);
                        Color32 c_inpt_color_Icon_Normal = Color.white;
                        Color32 c_inpt_color_Icon_Selected = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (c_inpt.icons[0].enableColors)
                        {
                            c_inpt_color_Icon_Normal = new Color32(c_inpt.icons[0].color.r, c_inpt.icons[0].color.g, c_inpt.icons[0].color.b, c_inpt.icons[0].color.a);
                        }

                        c_inpt_icon.Init(c_inpt_icol_Normal, c_inpt_iColSize_Normal, c_inpt_iColOffset_Normal, c_inpt_color_Icon_Normal, null, Vector3.zero, Vector3.zero, c_inpt_color_Icon_Selected);

                        c_inpt_gfx.SetIcon(c_inpt_icon);
                        c_inpt_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_inpt_gfx.baseItemRow.isMapStyle = true;
                        c_inpt_gfx.baseItemRow.withoutBackground = node.disableCircle;
                        c_inpt_gfx.text.text = node.name;
                        c_inpt_gfx.text.Update();

                        result = c_inpt_gfx;

                        inputMVController c_inpt_ctrl = new inputMVController(c_inpt, _eve, c_inpt_gfx, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_inpt_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_inpt_ctrl);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (c_inpt_gfx != null)
                        {
                            GameObject.Destroy(c_inpt_gfx.item.gameObject);
                            c_inpt_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Input]: " + ex.Message);
                    }
                    finally { }
                    break;
                // DatePicker rows set the name and the shared map-row styling. Their controller
                // receives no scene controller, and the catch logs without an error row.
                case EType.DatePicker:
                    syvelinIGui3dEveRowDatePickerProController c_dtpckr_gfx = null;
                     try
                    {

                        c_dtpckr_gfx = msFactory.CreateDatePickerRow(node.name);

                        DatePicker c_dtpckr = node as DatePicker;

                        IconModel c_dtpckr_icon = new IconModel();

                        Texture2D c_dtpckr_icol_Normal = m_resources.GetTexture2D(c_dtpckr.icons[0].srcId);
                        Vector3 c_dtpckr_iColSize_Normal = new Vector3(c_dtpckr.icons[0].textureTransform.size[0], c_dtpckr.icons[0].textureTransform.size[1]);
                        Vector3 c_dtpckr_iColOffset_Normal = new Vector3(c_dtpckr.icons[0].textureTransform.offset[0], c_dtpckr.icons[0].textureTransform.offset[1]);
                        Color32 c_dtpckr_color_Icon_Normal = Color.white;
                        Color32 c_dtpckr_color_Icon_Selected = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (c_dtpckr.icons[0].enableColors)
                        {
                            c_dtpckr_color_Icon_Normal = new Color32(c_dtpckr.icons[0].color.r, c_dtpckr.icons[0].color.g, c_dtpckr.icons[0].color.b, c_dtpckr.icons[0].color.a);
                        }

                        c_dtpckr_icon.Init(c_dtpckr_icol_Normal, c_dtpckr_iColSize_Normal, c_dtpckr_iColOffset_Normal, c_dtpckr_color_Icon_Normal, null, Vector3.zero, Vector3.zero, c_dtpckr_color_Icon_Selected);

                        c_dtpckr_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_dtpckr_gfx.baseItemRow.isMapStyle = true;
                        c_dtpckr_gfx.baseItemRow.withoutBackground = node.disableCircle;

                        c_dtpckr_gfx.text.text = node.name;
                        c_dtpckr_gfx.text.Update();

                        result = c_dtpckr_gfx;

                        datePickerMVController c_dtpckr_ctrl = new datePickerMVController(c_dtpckr, _eve, c_dtpckr_gfx, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_dtpckr_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_dtpckr_ctrl);
                        }

                    }
                    catch (Exception ex)
                    {
                        if (c_dtpckr_gfx != null)
                        {
                            GameObject.Destroy(c_dtpckr_gfx.item.gameObject);
                            c_dtpckr_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [DatePicker]: " + ex.Message);
                    }
                    finally { }
                    break;
                // TimeInterval is built like DatePicker: name, map styling, a controller without a
                // scene controller, and a catch that only logs.
                case EType.TimeInterval:
                    syvelinIGui3dEveRowTimeIntervalProController c_tmint_gfx = null;
                     try
                    {
                        c_tmint_gfx = msFactory.CreateTimeIntervalRow(node.name);

                        TimeInterval tmInt = node as TimeInterval;

                        IconModel c_tmint_icon = new IconModel();

                        Texture2D c_tmint_icol_Normal = m_resources.GetTexture2D(tmInt.icons[0].srcId);
                        Vector3 c_tmint_iColSize_Normal = new Vector3(tmInt.icons[0].textureTransform.size[0], tmInt.icons[0].textureTransform.size[1]);
                        Vector3 c_tmint_iColOffset_Normal = new Vector3(tmInt.icons[0].textureTransform.offset[0], tmInt.icons[0].textureTransform.offset[1]);
                        Color32 c_tmint_color_Icon_Normal = Color.white;
                        Color32 c_tmint_color_Icon_Selected = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (tmInt.icons[0].enableColors)
                        {
                            c_tmint_color_Icon_Normal = new Color32(tmInt.icons[0].color.r, tmInt.icons[0].color.g, tmInt.icons[0].color.b, tmInt.icons[0].color.a);
                        }

                        c_tmint_icon.Init(c_tmint_icol_Normal, c_tmint_iColSize_Normal, c_tmint_iColOffset_Normal, c_tmint_color_Icon_Normal, null, Vector3.zero, Vector3.zero, c_tmint_color_Icon_Selected);

                        c_tmint_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_tmint_gfx.baseItemRow.isMapStyle = true;
                        c_tmint_gfx.baseItemRow.withoutBackground = node.disableCircle;

                        c_tmint_gfx.text.text = node.name;
                        c_tmint_gfx.text.Update();

                        result = c_tmint_gfx;

                        timeIntervalMVController c_tmint_ctrl = new timeIntervalMVController(tmInt, _eve, c_tmint_gfx, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_tmint_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_tmint_ctrl);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (c_tmint_gfx != null)
                        {
                            GameObject.Destroy(c_tmint_gfx.item.gameObject);
                            c_tmint_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [TimeInterval]: " + ex.Message);
                    }
                    finally { }
                    break;
                // BarGraph rows carry no icon. The node name goes into the text, the controller
                // receives no scene controller, and the catch only logs.
                case EType.BarGraph:
                    syvelinIGui3dEveRowBarGraphProController c_bgraph_gfx = null;
                    try
                    {
                        BarGraph c_bgraph = node as BarGraph;

                        c_bgraph_gfx = msFactory.CreateBarGraphRow(node.name);
                        c_bgraph_gfx.baseItemRow.isMapStyle = c_bgraph.scene.isGuiMapStyle;
                        c_bgraph_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_bgraph_gfx.baseItemRow.isMapStyle = true;
                        c_bgraph_gfx.baseItemRow.withoutBackground = node.disableCircle;
                        result = c_bgraph_gfx;
                        c_bgraph_gfx.text.text = c_bgraph.name;
                        
                        barGraphMVController c_bgraph_ctrl = new barGraphMVController(c_bgraph, _eve, c_bgraph_gfx, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_bgraph_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_bgraph_ctrl);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (c_bgraph_gfx != null)
                        {
                            GameObject.Destroy(c_bgraph_gfx.item.gameObject);
                            c_bgraph_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [BarGraph]: " + ex.Message);
                    }
                    break;
                // TimedThermostat uses icons[0] as normal and icons[1] as selected. It passes the
                // resource manager, the template's first icon, the built icon model and false to
                // its controller.
                case EType.TimedThermostat:
                    syvelinIGui3dEveRowChronothermostatProController c_ctermostat_gfx = null;
                    try
                    {
                        c_ctermostat_gfx = msFactory.CreateChronotermostatRow(node.name);

                        TimedThermostat c_ctermostat = node as TimedThermostat;

                        c_ctermostat_gfx.text.text = c_ctermostat.name;
                        IconModel c_ctermostat_icon = new IconModel();



                        Texture2D c_ctermostat_icol_Normal = m_resources.GetTexture2D(c_ctermostat.icons[0].srcId);
                        Texture2D c_ctermostat_icol_Selected = m_resources.GetTexture2D(c_ctermostat.icons[1].srcId);
                        Vector3 c_ctermostat_iColSize_Normal = new Vector3(c_ctermostat.icons[0].textureTransform.size[0], c_ctermostat.icons[0].textureTransform.size[1]);
                        Vector3 c_ctermostat_iColOffset_Normal = new Vector3(c_ctermostat.icons[0].textureTransform.offset[0], c_ctermostat.icons[0].textureTransform.offset[1]);
                        Vector3 c_ctermostat_iColSize_Selected = new Vector3(c_ctermostat.icons[1].textureTransform.size[0], c_ctermostat.icons[1].textureTransform.size[1]);
                        Vector3 c_ctermostat_iColOffset_Selected = new Vector3(c_ctermostat.icons[1].textureTransform.offset[0], c_ctermostat.icons[1].textureTransform.offset[1]);
                        Color32 c_ctermostat_color_Icon_Normal = Color.white;
                        Color32 c_ctermostat_color_Icon_Selected = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (c_ctermostat.icons[0].enableColors)
                        {
                            c_ctermostat_color_Icon_Normal = new Color32(c_ctermostat.icons[0].color.r, c_ctermostat.icons[0].color.g, c_ctermostat.icons[0].color.b, c_ctermostat.icons[0].color.a);
                        }
                        if (c_ctermostat.icons[1].enableColors)
                        {
                            c_ctermostat_color_Icon_Selected = new Color32(c_ctermostat.icons[1].color.r, c_ctermostat.icons[1].color.g, c_ctermostat.icons[1].color.b, c_ctermostat.icons[1].color.a);
                        }

                        c_ctermostat_icon.Init(c_ctermostat_icol_Normal, c_ctermostat_iColSize_Normal, c_ctermostat_iColOffset_Normal, c_ctermostat_color_Icon_Normal, c_ctermostat_icol_Selected, c_ctermostat_iColSize_Selected, c_ctermostat_iColOffset_Selected, c_ctermostat_color_Icon_Selected);

                        c_ctermostat_gfx.SetIcon(c_ctermostat_icon);
                        c_ctermostat_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_ctermostat_gfx.baseItemRow.isMapStyle = true;
                        c_ctermostat_gfx.baseItemRow.withoutBackground = node.disableCircle;
                        chronothermostatMVController c_ctermostat_ctrl = new chronothermostatMVController(c_ctermostat, _eve, c_ctermostat_gfx, m_resources, tmpIcon, c_ctermostat_icon,false, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_ctermostat_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_ctermostat_ctrl);
                        }

                        result = c_ctermostat_gfx;

                    }
                    catch (Exception ex)
                    {
                        if (c_ctermostat_gfx != null)
                        {
                            GameObject.Destroy(c_ctermostat_gfx.item.gameObject);
                            c_ctermostat_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [TimedThermostat]: " + ex.Message);
                    }
                    finally { }
                    break;
                // TimerEditor uses its first icon for both states, as Scenario does, and gives its
                // controller the resource manager.
                case EType.TimerEditor:
                    syvelinIGui3dEveRowTimerEditorProController c_tmd_gfx = null;
                    try
                    {
                        c_tmd_gfx = msFactory.CreateTimerEditorRow(node.name);

                        TimerEditor c_timerEditor = node as TimerEditor;

                        c_tmd_gfx.text.text = node.name;
                        c_tmd_gfx.text.Update();
                        IconModel c_tmd_icon = new IconModel();

                        Texture2D c_tmd_icol_Normal = m_resources.GetTexture2D(c_timerEditor.icons[0].srcId);
                        Texture2D c_tmd_icol_Selected = m_resources.GetTexture2D(c_timerEditor.icons[0].srcId);

                        Vector3 c_tmd_iColSize_Normal = new Vector3(c_timerEditor.icons[0].textureTransform.size[0], c_timerEditor.icons[0].textureTransform.size[1]);
                        Vector3 c_tmd_iColOffset_Normal = new Vector3(c_timerEditor.icons[0].textureTransform.offset[0], c_timerEditor.icons[0].textureTransform.offset[1]);
                        Vector3 c_tmd_iColSize_Selected = new Vector3(c_timerEditor.icons[0].textureTransform.size[0], c_timerEditor.icons[0].textureTransform.size[1]);
                        Vector3 c_tmd_iColOffset_Selected = new Vector3(c_timerEditor.icons[0].textureTransform.offset[0], c_timerEditor.icons[0].textureTransform.offset[1]);
                        Color32 c_tmd_color_Icon_Normal = Color.white;
                        Color32 c_tmd_color_Icon_Selected = syvelin.Unity.Gui.System.skin.selectionColor;

                        if (c_timerEditor.icons[0].enableColors)
                        {
                            c_tmd_color_Icon_Normal = new Color32(c_timerEditor.icons[0].color.r, c_timerEditor.icons[0].color.g, c_timerEditor.icons[0].color.b, c_timerEditor.icons[0].color.a);
                            c_tmd_color_Icon_Selected = new Color32(c_timerEditor.icons[0].color.r, c_timerEditor.icons[0].color.g, c_timerEditor.icons[0].color.b, c_timerEditor.icons[0].color.a);
                        }

                        c_tmd_icon.Init(c_tmd_icol_Normal, c_tmd_iColSize_Normal, c_tmd_iColOffset_Normal, c_tmd_color_Icon_Normal, c_tmd_icol_Selected, c_tmd_iColSize_Selected, c_tmd_iColOffset_Selected, c_tmd_color_Icon_Selected);

                        c_tmd_gfx.SetIcon(c_tmd_icon);
                        c_tmd_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_tmd_gfx.baseItemRow.isMapStyle = true;
                        c_tmd_gfx.baseItemRow.withoutBackground = node.disableCircle;

                        timerEditorMVController c_tmd_ctrl = new timerEditorMVController(c_timerEditor, _eve, c_tmd_gfx, m_resources, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_tmd_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_tmd_ctrl);
                        }

                        result = c_tmd_gfx;

                    }
                    catch (Exception ex)
                    {
                        if (c_tmd_gfx != null)
                        {
                            GameObject.Destroy(c_tmd_gfx.item.gameObject);
                            c_tmd_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [TimerEditor]: " + ex.Message);
                    }
                    finally { }
                    break;
                // EventList shows one normal-state icon and gives its controller the resource
                // manager; its catch only logs.
                case EType.EventList:
                    syvelinIGui3dEveEventListViewProController c_evn_gfx = null;
                    try
                    {
                        c_evn_gfx = msFactory.CreateEventListViewRow(node.name);

                        EventList c_eventList = node as EventList;

                        c_evn_gfx.text.text = node.name;
                        IconModel c_evn_icon = new IconModel();

                        Texture2D c_evn_icol_Normal = m_resources.GetTexture2D(c_eventList.icons[0].srcId);

                        Vector3 c_evn_iColSize_Normal = new Vector3(c_eventList.icons[0].textureTransform.size[0], c_eventList.icons[0].textureTransform.size[1]);
                        Vector3 c_evn_iColOffset_Normal = new Vector3(c_eventList.icons[0].textureTransform.offset[0], c_eventList.icons[0].textureTransform.offset[1]);
                        Color32 c_evn_color_Icon_Normal = Color.white;

                        if (c_eventList.icons[0].enableColors)
                        {
                            c_evn_color_Icon_Normal = new Color32(c_eventList.icons[0].color.r, c_eventList.icons[0].color.g, c_eventList.icons[0].color.b, c_eventList.icons[0].color.a);
                        }

                        c_evn_icon.Init(c_evn_icol_Normal, c_evn_iColSize_Normal, c_evn_iColOffset_Normal, c_evn_color_Icon_Normal, null, Vector2.zero, Vector2.zero, Color.clear);

                        c_evn_gfx.SetIcon(c_evn_icon);
                        c_evn_gfx.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        c_evn_gfx.baseItemRow.isMapStyle = true;
                        c_evn_gfx.baseItemRow.withoutBackground = node.disableCircle;

                        eventListViewMVController c_evn_ctrl = new eventListViewMVController(c_eventList, _eve, c_evn_gfx, m_resources, null);

                        if (!usePopup)
                        {
                            mvcList.Add(c_evn_ctrl);
                        }
                        else
                        {
                            mvcPopupList.Add(c_evn_ctrl);
                        }

                        result = c_evn_gfx;

                    }
                    catch (Exception ex)
                    {
                        if (c_evn_gfx != null)
                        {
                            GameObject.Destroy(c_evn_gfx.item.gameObject);
                            c_evn_gfx = null;
                        }
                        syvelin.Console.WriteLine("exception on CreateGfxComponent [EventList]: " + ex.Message);
                    }
                    finally { }
                    break;
                default:
                    break;
            }
            // Every non-null result, error rows included, is switched to icon style and updated,
            // so callers receive a graphic ready for placement.
            if (result != null)
            {
                result.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                result.Update();
            }
        }
        catch (Exception e)
        {

            // Anything thrown outside a case's own try, such as in the final styling step, is only
            // logged, and whatever result holds is still returned.
            Debug.Log(e);
        }

        return result;
    }
    /// <summary>
    /// Reacts to changes of the template's show component. A GUI-side change to value 1 opens the
    /// template, inline or as a centered popup depending on viewMode; other values do nothing here.
    /// A model-side change is forwarded to the client controller. The handler returns early once
    /// Destroy has run.
    /// </summary>
    private void onShowComponentValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger)
    {
        if (!isValid())
            return;

        // The sender is read as a Pulse, and its value is compared against 1 below.
        syvelin.Eden.SceneGraph.Pulse pns = sender as syvelin.Eden.SceneGraph.Pulse;

        switch (eChanger)
        {
            case syvelin.Eden.SceneGraph.EChanger.Gui:
                if (_baseGfx != null && pns.value == 1)
                {

                    // Any view mode other than Center reactivates the inline canvas hidden at
                    // construction; Center builds the popup instead.
                    if (_node.viewMode != EComponentGuiViewMode.Center)
                    {
                        _baseGfx.item.gameObject.SetActive(true);
                    }
                    else
                    {
                        OpenCenterMode(true);
                    }
                }
                break;
            // Model-driven changes are passed on through the client controller.
            case syvelin.Eden.SceneGraph.EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Handler for the node's open-selected event. It is subscribed only for non-trigger templates
    /// in map-style scenes that have a show component, and it makes the same inline-or-popup choice
    /// as a GUI change of the show component.
    /// </summary>
    void OpenMapTemplateFromDelegate()
    {
        if (_baseGfx != null)
        {
            if (_node.viewMode != EComponentGuiViewMode.Center)
            {
                _baseGfx.item.gameObject.SetActive(true);
            }
            else
            {
                OpenCenterMode(true);
            }
        }
    }
    /// <summary>
    /// Opens or closes the centered popup. Opening builds a fresh popup and a second map-template
    /// canvas with its own child controllers, kept in mvcPopupList. Closing destroys those
    /// controllers and the popup.
    /// </summary>
    private void OpenCenterMode(bool open)
    {
        if (open)
        {
            // An open request while a popup already exists does nothing, so repeated clicks
            // neither stack popups nor duplicate controllers.
            if (_popupGfx == null)
            {
                _popupGfx = msFactory.CreatePopUp();
                _popupGfx.title = _node.name;
                // Only z changes, to -1; the factory's x and y are kept.
                _popupGfx.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x, _popupGfx.item.transform.localPosition.y, -1);

                _popupGfx.centerMode = true;

                syvelinIGui3dEveMapTemplateProController c_mt_gfx = null;

                // The popup's canvas is a new graphic, separate from _baseGfx. It is sized and
                // coloured from the same node fields with the same fallbacks of 100 by 100 and the
                // origin, but the border colour is not applied here.
                c_mt_gfx = msFactory.CreateMapTemplate(_node.name);

                if (_node.ContainerSize != null)
                    c_mt_gfx.CanvasSize = new Vector2(_node.ContainerSize.w, _node.ContainerSize.h);
                else
                    c_mt_gfx.CanvasSize = new Vector2(100, 100);

                if (_node.ContainerPosition != null)
                    c_mt_gfx.CanvasPosition = new Vector2(_node.ContainerPosition.x, _node.ContainerPosition.y);
                else
                    c_mt_gfx.CanvasPosition = new Vector2(0, 0);

                if (_node.BackgroundColor != null)
                    c_mt_gfx.CanvasColor = new Color32(_node.BackgroundColor.r, _node.BackgroundColor.g, _node.BackgroundColor.b, _node.BackgroundColor.a);

                // Closing the inner canvas closes the whole popup through OpenCenterMode(false).
                c_mt_gfx.onCloseClicked += delegate (syvelinIGui3dEveMapTemplateProController sender)
                {

                    OpenCenterMode(false);
                };
                for (int i = 0; i < _node.Components.Count; i++)
                {
                    // usePopup true files every created controller under mvcPopupList, keeping
                    // them apart from the inline controllers that Clean destroys.
                    var gfxComp = CreateGfxComponent(_node.Components[i], m_resourcesManager, true);
                    if (gfxComp != null)
                    {
                        gfxComp.Update();
                        // Placement uses the same offset and depth formula as the constructor, so
                        // each component sits at the same spot in both views.
                        c_mt_gfx.addItemToList(gfxComp, new Vector3(_node.Components[i].position.x - (_node.ContainerPosition != null ? _node.ContainerPosition.x : 0), _node.Components[i].position.y - (_node.ContainerPosition != null ? _node.ContainerPosition.y : 0), -0.005f * (i + 1)), new Vector2(_node.Components[i].icons[0].size.w, _node.Components[i].icons[0].size.h));
                    }
                }
                // The canvas is added to the popup list before either is updated, and the popup is
                // updated first.
                _popupGfx.list.AddItem(c_mt_gfx);
                _popupGfx.Update();
                c_mt_gfx.Update();
            }
        }
        else
        {
            // Closing destroys the popup controllers before closing the popup graphic, then starts
            // a fresh list so the next open begins empty.
            if (mvcPopupList != null)
            {
                foreach (IBaseMVController mvc in mvcPopupList)
                {
                    mvc.Destroy();
                }
            }
            mvcPopupList = new List<IBaseMVController>();
            // After the popup closes, the field is cleared so the next open request builds a new
            // popup.
            _popupGfx.ClosePopUp(false);
            _popupGfx = null;
        }
    }

    #endregion
}
