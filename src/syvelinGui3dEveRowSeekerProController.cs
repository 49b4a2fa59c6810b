/*
 * Drives a seek control built on a row item. It wraps a base row controller, adds previous and
 * next buttons as children of the row, and lays them out for the row's visual style. onAwake must
 * run first, because it creates both buttons and wires the row's screen, layer, size and
 * transparency events to the refresh in update_presentation. Button clicks report a seek direction
 * through onValueChangeCallback and feed co_Manager, which blinks or highlights buttons. On an
 * icon-style row a click also widens the row into a summary overlay, the close delegate shrinks it
 * back, and the _editMode flag links these paths.
 */
using UnityEngine;
using System.Collections.Generic;

public class syvelinGui3dEveRowSeekerProController : syvelinIGui3dEveRowSeekerProController, syvelinIGui3dBaseController {

    /// <summary>
    /// The wrapped row. The item, text and visual style used throughout come from it, and
    /// update_presentation ends by refreshing it.
    /// </summary>
    syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

    /// <summary>
    /// Behaviour passed to onAwake. co_Manager starts and stops the blink coroutines on it by name,
    /// and does no blinking while it is null.
    /// </summary>
    MonoBehaviour _behaviour;
    syvelinIGui3dButtonProController _buttonPrev;
    syvelinIGui3dButtonProController _buttonNext;
    /// <summary>
    /// SetIcon replaces these with its arguments even when they are null, but only applies non-null
    /// ones to the meshes. Selection mode reads IconTextureColor from them to restore the
    /// unselected button.
    /// </summary>
    IconModel _prevIcon = new IconModel();
    IconModel _nextIcon = new IconModel();

    /// <summary>
    /// Last direction stored by SetValue; clicks do not change it. IconStyle layout uses it to
    /// choose which single button shows, and the interactionMode setter replays it through
    /// co_Manager.
    /// </summary>
    syvelin.Eden.SceneGraph.ESeekerValue _seekerValue;
    ESeekerInteractionMode _interactionMode;
    float _zHeight;
    syvelinGui3dEveRowSeekerProEvent _onValueChangeCallback;
    syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    syvelinGui3dEveRowProEvent _onClickedCallback;
    bool _disableAllInteraction;
    /// <summary>
    /// Set to true by DisableAllInteraction and never cleared in this class. Once it is true,
    /// update_presentation stops applying the hide and disable state to the buttons.
    /// </summary>
    bool _preserveInteraction;
    bool _isHide = false;
    bool _isDisable = false;    
    /// <summary>
    /// In timer mode a click only raises onClickComponentCallback, with no seek, no blink and no
    /// expansion to the summary overlay. Changing this flag does not trigger a relayout.
    /// </summary>
    bool _isTimerMode = false;

    /// <summary>
    /// True while the row is expanded into the summary overlay. It is set after the expand's own
    /// update_presentation call. While it is true, co_Manager skips its refresh, and any later
    /// update_presentation in SummaryStyle clears it and runs the close delegate, which collapses
    /// the row.
    /// </summary>
    bool _editMode = false;

    //Gestione SummaryMode
    OverlayLayerEvent _onCloseSeekerMode;

    /// <summary>
    /// The mesh getters dereference the buttons, which exist only after onAwake; reading them
    /// earlier throws NullReferenceException.
    /// </summary>
    public syvelinIGui3dMesh buttonPrevMesh {
        get {
            return _buttonPrev.item.mesh;
        }
    }

    public syvelinIGui3dMesh buttonNextMesh {
        get {
            return _buttonNext.item.mesh;
        }
    }    

    public bool isButtonPrevGfxActive {
        get {
            return _buttonPrev.item.isActive;
        }
    }

    public bool isButtonNextGfxActive {
        get {
            return _buttonNext.item.isActive;
        }
    }        

    public IconModel prevIcon {
        get {
            return _prevIcon;
        }
    }

    public IconModel nextIcon {
        get {
            return _nextIcon;
        }
    }

    public ESeekerInteractionMode interactionMode {
        get {
            return _interactionMode;
        }
        // Applies the new mode at once by replaying the stored seek value through co_Manager. For
        // example, switching to Blink while the value is NextPlay restarts the next button's
        // blink.
        set {
            _interactionMode = value;
            this.co_Manager(_seekerValue);
        }
    }

    public syvelinGui3dEveRowProController baseItemRow {
        get {
            return _baseItem;
        }
    }

    /// <summary>
    /// Same object as baseItemRow.item; update_presentation switches on its eVisualStyle.
    /// </summary>
    public syvelinIGui3dItem item {
        get {
            return _baseItem.item;
        }
    }

    public syvelinIGui3dMeshText text {
        get {
            return _baseItem.text;
        }
    }

    /// <summary>
    /// Local z offset given to both buttons in onAwake (-0.001); it stays 0 until onAwake runs.
    /// </summary>
    public float zHeight {
        get {
            return _zHeight;
        }
    }    

    public bool isFeedbackBarVisible {
        get {
            return _baseItem.isFeedbackBarVisible;
        }
        set {
            _baseItem.isFeedbackBarVisible = value;
        }
    }

    public bool isArrowSubMenuVisible {
        get {
            return _baseItem.isArrowSubMenuVisible;
        }
        set {
            _baseItem.isArrowSubMenuVisible = value;
        }
    }


    public syvelinGui3dEveRowSeekerProEvent onValueChangeCallback {
        get {
            return _onValueChangeCallback;
        }
        set {
            _onValueChangeCallback = value;
        }
    }

    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback {
        get {
            return _onClickComponentCallback;
        }
        set {
            _onClickComponentCallback = value;
        }
    }

    public syvelinGui3dEveRowProEvent onClickedCallback {
        get {
            return _onClickedCallback;
        }
        set {
            _onClickedCallback = value;
        }
    }

    //

    public void Update() {
        // Runs a full relayout on every call. If the row is expanded (edit mode in SummaryStyle),
        // this runs the close delegate, so calling Update then collapses the overlay.
        this.update_presentation();
    }

    public bool IsHide {
        get {
            return _isHide;
        }
        set {
            // Acts only on a change; an equal value neither touches the base row nor triggers a
            // relayout. The base row gets the flag first, so the layout and the closing
            // _baseItem.Update see the new value.
            if (_isHide != value) {
                _isHide = value;
                _baseItem.IsHide = value;
                this.update_presentation();
            }
        }
    }

    public bool IsDisable {
        get {
            return _isDisable;
        }
        set {
            if (_isDisable != value) {
                _isDisable = value;
                _baseItem.IsDisable = value;
                this.update_presentation();
            }
        }
    }

    public bool isTimerMode {
        get {
            return _isTimerMode;
        }
        set {
            _isTimerMode = value;
        }
    }

    //

    public void onAwake (MonoBehaviour behaviour) {
        // Must be called once before any other member that touches the buttons, because IsHide,
        // IsDisable, SetIcon, Update and the mesh getters all dereference them.
        _behaviour = behaviour;

        // The base row is woken first because its item is what the handlers below subscribe to and
        // what the buttons are parented to.
        _baseItem.onAwake(behaviour);

        // A screen or size change of the row triggers a full relayout. A layer change moves both
        // buttons to the row's layer, and transparency is mirrored onto them with the disable
        // factor.
        _baseItem.item.onScreenChangedCallback += this.onScreenChanged;
        _baseItem.item.onLayerChangedCallback += this.onLayerChanged;
        _baseItem.item.onSizeChangedCallback += this.onSizeChanged;
        _baseItem.item.onTransparencyCallback += this.onTransparencyChanged;

        // Only z is used: it pushes both buttons -0.001 along the row's local z and becomes
        // zHeight.
        Vector3 _middleButtonOffset = new Vector3(0f,0f,-0.001f);

        //OVERLAY
        _onCloseSeekerMode += delegate() {
            if(!this._isTimerMode)
            {
                if(this._baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.SummaryStyle)
                {                    
                    // editMode is cleared before the resize, whose layout would otherwise run this
                    // collapse a second time from the SummaryStyle branch.
                    this._editMode = false;
                    // The row moves back to the main layer and the overlay camera is hidden, which
                    // undoes the last steps of the expand path.
                    this._baseItem.item.layer = syvelin.Unity.Gui.System.mainLayerID;
                    syvelin.Unity.Gui.System.ShowOverlayCamera(false, false, null);
                    
#region ANIMAZIONE USCITA ICON
                    // Anchors on the bottom-right corner (position plus half the scaled width,
                    // minus half the scaled height), so shrinking keeps that corner fixed. Example
                    // with lossyScale 1: size (3,1) at (-1,0) gives corner (0.5,-0.5); the width
                    // becomes 1, so the position becomes (0.5-0.5, -0.5+0.5) = (0,0).
                    Vector3 cornerPosition = this._baseItem.item.transform.position;
                    cornerPosition = new Vector3(cornerPosition.x + (this._baseItem.item.size.x / 2 * this._baseItem.item.transform.lossyScale.x),
                                                cornerPosition.y - (this._baseItem.item.size.y / 2 * this._baseItem.item.transform.lossyScale.y));
                    
                    // Divides by 3, the reverse of the x3 widening applied when the icon-style item
                    // expands.
                    this._baseItem.item.size = new Vector3(this._baseItem.item.size.x / 3f, this._baseItem.item.size.y);
                    
                    // z gets +0.1 back, which cancels the -0.1 the expand path applied.
                    this._baseItem.item.transform.position = new Vector3(cornerPosition.x - (this._baseItem.item.size.x / 2 * this._baseItem.item.transform.lossyScale.x),
                                                                        cornerPosition.y + (this._baseItem.item.size.y / 2 * this._baseItem.item.transform.lossyScale.y),
                                                                        this._baseItem.item.transform.position.z + 0.1f);
#endregion               
                    
                    // The style changes last, after size and position, and update_presentation
                    // then lays the buttons out for the icon shape.
                    this._baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;

                    this.update_presentation();
                }
            }
        };

        //PREV BUTTON
		_buttonPrev = syvelin.Unity.Gui.System.CreateButton();
        _buttonPrev.item.name = "prev";
        // The buttons are parented to the row so they move and scale with it. localPosition keeps
        // x and y and only sets the z offset, because update_presentation sets x and y later.
        _buttonPrev.item.gameObject.transform.parent = _baseItem.item.transform;
        _buttonPrev.item.gameObject.transform.localPosition = new Vector3(_buttonPrev.item.gameObject.transform.localPosition.x, 
                                                                        _buttonPrev.item.gameObject.transform.localPosition.y,
                                                                        _middleButtonOffset.z);
        // No label text; SetIcon supplies the button's look.
        _buttonPrev.text.text = "";

        // This assignment replaces any gfx-state handler the new button had with one that does
        // nothing.
        _buttonPrev.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
            
        };

        // Outside timer mode, unless the row is already in SummaryStyle, the listener is told
        // PrevPlay and then co_Manager reacts. The stored seek value is not changed here; only
        // SetValue stores it.
        _buttonPrev.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
            if(!this._isTimerMode)
            {
                #region ANIMAZIONE STANDARD
                // While the row is expanded into SummaryStyle, a click neither seeks nor expands.
                // Selection highlighting there comes only from SetValue or the interactionMode
                // setter.
                if(this._baseItem.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.SummaryStyle)
                {
                    if(this._onValueChangeCallback != null) {
                        this._onValueChangeCallback(this, syvelin.Eden.SceneGraph.ESeekerValue.PrevPlay);
                    }

                    // co_Manager runs after the listener, so a listener that calls SetValue gets
                    // its own co_Manager pass first.
                    this.co_Manager(syvelin.Eden.SceneGraph.ESeekerValue.PrevPlay);               
                }
                #endregion
            }
            else
            {
                if(this._onClickComponentCallback != null) 
                {
                    this._onClickComponentCallback();
                }               
            }

            #region ANIMAZIONE USCITA MEDIUM
            // The expand path also runs after the seek above, so one tap on an icon-style item both
            // seeks and opens the overlay.
            if(!this._isTimerMode && this._editMode == false && this._baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle)
            {
                // Expand: the bottom-right corner stays put while the width triples, so the row
                // grows leftwards. With lossyScale 1, size (1,1) at (0,0) gives corner (0.5,-0.5);
                // the new size is (3,1), so the new position is (0.5-1.5, -0.5+0.5) = (-1,0).
                Vector3 cornerPosition = this._baseItem.item.transform.position;
                cornerPosition = new Vector3(cornerPosition.x + (this._baseItem.item.size.x / 2 * this._baseItem.item.transform.lossyScale.x),
                                            cornerPosition.y - (this._baseItem.item.size.y / 2 * this._baseItem.item.transform.lossyScale.y));

                this._baseItem.item.size = new Vector3(this._baseItem.item.size.x * 3, this._baseItem.item.size.y);
                
                // z moves by -0.1 here, and the close delegate adds the 0.1 back.
                this._baseItem.item.transform.position = new Vector3(cornerPosition.x - (this._baseItem.item.size.x / 2 * this._baseItem.item.transform.lossyScale.x),
                                                                    cornerPosition.y + (this._baseItem.item.size.y / 2 * this._baseItem.item.transform.lossyScale.y),
                                                                    this._baseItem.item.transform.position.z - 0.1f);

                this._baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;

                // This runs while _editMode is still false, so the SummaryStyle branch lays out
                // the two halves without calling the close delegate.
                this.update_presentation();
                
                // The overlay camera is shown, with _onCloseSeekerMode passed as its close event.
                syvelin.Unity.Gui.System.ShowOverlayCamera(true, true, this._onCloseSeekerMode);

                this._baseItem.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
                // Set last; from here on, a SummaryStyle relayout collapses the row.
                this._editMode = true;
            }
            #endregion
        };

        //NEXT BUTTON
        _buttonNext = syvelin.Unity.Gui.System.CreateButton();
        _buttonNext.item.gameObject.transform.parent = _baseItem.item.transform;
        _buttonNext.item.gameObject.transform.localPosition = new Vector3(_buttonNext.item.gameObject.transform.localPosition.x, 
                                                                        _buttonNext.item.gameObject.transform.localPosition.y,
                                                                        _middleButtonOffset.z);
        _buttonNext.text.text = "";
        _buttonNext.item.name = "next";

        _buttonNext.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
            
        };

        // Mirrors the prev handler with NextPlay: same timer-mode, SummaryStyle and IconStyle
        // branches and the same expand geometry.
        _buttonNext.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
            if(!this._isTimerMode)
            {
                #region ANIMAZIONE STANDARD
                if(this._baseItem.item.eVisualStyle != syvelinGui3dItem.EVisualStyle.SummaryStyle)
                {
                    if(this._onValueChangeCallback != null) {
                        this._onValueChangeCallback(this, syvelin.Eden.SceneGraph.ESeekerValue.NextPlay);
                    }

                    this.co_Manager(syvelin.Eden.SceneGraph.ESeekerValue.NextPlay);
                }
                #endregion
            }
            else
            {
                if(this._onClickComponentCallback != null) 
                {
                    this._onClickComponentCallback();
                }               
            }

            #region ANIMAZIONE USCITA MEDIUM
            if(!this._isTimerMode && this._editMode == false && this._baseItem.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle)
            {
                Vector3 cornerPosition = this._baseItem.item.transform.position;
                cornerPosition = new Vector3(cornerPosition.x + (this._baseItem.item.size.x / 2 * this._baseItem.item.transform.lossyScale.x),
                                            cornerPosition.y - (this._baseItem.item.size.y / 2 * this._baseItem.item.transform.lossyScale.y));

                this._baseItem.item.size = new Vector3(this._baseItem.item.size.x * 3, this._baseItem.item.size.y);
                
                this._baseItem.item.transform.position = new Vector3(cornerPosition.x - (this._baseItem.item.size.x / 2 * this._baseItem.item.transform.lossyScale.x),
                                                                    cornerPosition.y + (this._baseItem.item.size.y / 2 * this._baseItem.item.transform.lossyScale.y),
                                                                    this._baseItem.item.transform.position.z - 0.1f);

                this._baseItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.SummaryStyle;

                this.update_presentation();
                
                syvelin.Unity.Gui.System.ShowOverlayCamera(true, true, this._onCloseSeekerMode);

                this._baseItem.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
                this._editMode = true;


            }
            #endregion
        };

        // zHeight is fixed here and not changed afterwards.
        this._zHeight = _middleButtonOffset.z;
    }

    public void onDestroy() {
        // Only the base row is torn down here; the buttons and the handlers added to the row's
        // item are left as they are.
        _baseItem.onDestroy();
    }

    void onScreenChanged (float w, float h) {
        update_presentation();
    }

    void onLayerChanged (GameObject oObj, int previousLayer) {
        // Both buttons take the row's new layer, so moving the row between the main and overlay
        // layers carries the buttons with it.
        _buttonNext.item.layer = _buttonPrev.item.layer = oObj.layer;
    }

    void onSizeChanged (syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        update_presentation();
    }

    void onTransparencyChanged (float transparency) {
        // Disabled buttons fade further by the skin's disableFactor, using the same formula as
        // update_presentation. For example, transparency 0 with factor 0.5 gives 0.5, while 1
        // stays 1.
        if(_isDisable) {
            _buttonNext.item.transparency = _buttonPrev.item.transparency 
				= 1f - (1f - transparency) * (1f - syvelin.Unity.Gui.System.skin.disableFactor);
        }
        else {
            _buttonNext.item.transparency = _buttonPrev.item.transparency = transparency;
        }
    }

    void update_presentation() {

        // Lays both buttons out for the row's current visual style. Then, unless interaction is
        // preserved, it applies the hide and disable state, and it ends by refreshing the base
        // row.
        switch(this.item.eVisualStyle) {

            //______________________________________________________________________________  
            //ROW STLE
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                // RowStyle shows both buttons at the right end of the row, with next outermost.
                this._buttonPrev.item.isActive =  true;
                this._buttonNext.item.isActive =  true;

                //NEXT
                //SIZE
                Vector3 baseItemSize = this._baseItem.item.size;
                Vector3 middleButtonPosition = this._buttonNext.item.transform.localPosition;

                this._buttonNext.item.size = msUtility.CalculateComponentSize(this._baseItem.item.size.x, 2);

                // Next sits flush with the row's right edge at x = width - buttonWidth, and prev
                // sits one button width further left at width - 2*buttonWidth. y = -h/2 + bh/2, so
                // row height 1 and button height 0.4 give -0.3.
                this._buttonNext.item.gameObject.transform.localPosition = 
				new Vector3(baseItemSize.x - this._buttonNext.item.size.x, - baseItemSize.y/2 + this._buttonNext.item.size.y/2, middleButtonPosition.z);

                this._buttonNext.item.mesh.scale = msUtility.CalculateScale(this._buttonNext.item.size, 0.75f);

                this._buttonNext.item.mesh.Update();            

                //PREV
                //SIZE
                Vector3 middlePrevPosition = this._buttonPrev.item.transform.localPosition;

                this._buttonPrev.item.size = msUtility.CalculateComponentSize(this._baseItem.item.size.x, 2);

                this._buttonPrev.item.gameObject.transform.localPosition = 
				new Vector3(baseItemSize.x - this._buttonPrev.item.size.x * 2, - baseItemSize.y/2 + this._buttonPrev.item.size.y/2, middlePrevPosition.z);

                this._buttonPrev.item.mesh.scale = msUtility.CalculateScale(this._buttonNext.item.size, 0.75f);

                this._buttonPrev.item.mesh.Update();

                //TEXT
                //REPOSITION
                List<float> sizeComponentInRow = new List<float>();
                // The widths that share the row with the label (the text offset and the two
                // buttons) go to TextOverFlowScale with the row width. The result is the label's
                // overflow scale, which text.Update applies.
                sizeComponentInRow.Add(this._baseItem.text.offset.x);
                sizeComponentInRow.Add(this._buttonPrev.item.size.x);
                sizeComponentInRow.Add(this._buttonNext.item.size.x);

                this._baseItem.overflowScale = msUtility.TextOverFlowScale(sizeComponentInRow, this._baseItem.item.size.x);

                this._baseItem.text.Update();
            break;

            //______________________________________________________________________________
            //SUMMARY STLE
            case syvelinGui3dItem.EVisualStyle.SummaryStyle: 
                // In SummaryStyle each button takes half the row width and the full height. Next
                // starts at x = w/2 and prev at x = 0, so the two split the expanded row and y
                // comes out 0. Example: width 3 gives buttons 1.5 wide at x 1.5 and 0.
                this._buttonPrev.item.isActive =  true;
                this._buttonNext.item.isActive =  true;

                //NEXT
                //SIZE
                Vector3 combinedRowsSize = this._baseItem.item.size;
                Vector3 middleButtonPositionSummary = this._buttonNext.item.transform.localPosition;

                this._buttonNext.item.size = 
                new Vector3(this._baseItem.item.size.x/2, this._baseItem.item.size.y);

                this._buttonNext.item.gameObject.transform.localPosition = 
				new Vector3(combinedRowsSize.x - this._buttonNext.item.size.x, - combinedRowsSize.y/2 + this._baseItem.item.size.y/2, middleButtonPositionSummary.z);

                this._buttonNext.item.mesh.scale = msUtility.CalculateScale(this._buttonNext.item.size, 0.75f);

                this._buttonNext.item.mesh.Update();            

                //PREV
                //SIZE
                Vector3 middlePrevPositionSummary = this._buttonPrev.item.transform.localPosition;

                this._buttonPrev.item.size = 
                new Vector3(this._baseItem.item.size.x/2, this._baseItem.item.size.y);

                this._buttonPrev.item.gameObject.transform.localPosition = 
				new Vector3(combinedRowsSize.x - this._buttonPrev.item.size.x * 2, - combinedRowsSize.y/2 + this._baseItem.item.size.y/2, middlePrevPositionSummary.z);

                this._buttonPrev.item.mesh.scale = msUtility.CalculateScale(this._buttonNext.item.size, 0.75f);

                this._buttonPrev.item.mesh.Update();

                //ITEM
                if(this._editMode)
                {
                    // This is reached only on a relayout after the expand path has set _editMode.
                    // The flag is cleared before the close delegate runs, and the delegate then
                    // collapses the row to IconStyle and lays it out again.
                    this._editMode = false;
                    this._onCloseSeekerMode();
                }
                 
            break;
            //______________________________________________________________________________            
            //ICON STLE
            case syvelinGui3dItem.EVisualStyle.IconStyle: 

                // IconStyle shows a single button: next for NextPlay or NextStop, and prev for
                // PrevPlay, PrevStop or any other value.
                if(this._seekerValue == syvelin.Eden.SceneGraph.ESeekerValue.NextPlay || this._seekerValue == syvelin.Eden.SceneGraph.ESeekerValue.NextStop)
                {
                    this._buttonNext.item.isActive =  true;
                    this._buttonPrev.item.isActive =  false;
                }
                else if(this._seekerValue == syvelin.Eden.SceneGraph.ESeekerValue.PrevPlay || this._seekerValue == syvelin.Eden.SceneGraph.ESeekerValue.PrevStop)
                {
                    this._buttonNext.item.isActive =  false;
                    this._buttonPrev.item.isActive =  true;
                }
                else
                {
                    this._buttonNext.item.isActive =  false;
                    this._buttonPrev.item.isActive =  true;
                }
                   
                Vector3 itemSize = this._baseItem.item.size;

                //NEXT
                //SIZE
                Vector3 middleButtonPositionNext = this._buttonNext.item.transform.localPosition;
                // Both buttons cover the whole item, so x = (w - w)/2 = 0 and y = 0; only isActive
                // tells them apart.
                this._buttonNext.item.size = 
				new Vector3(itemSize.x, itemSize.y);

                this._buttonNext.item.gameObject.transform.localPosition = 
				new Vector3((itemSize.x - this._buttonNext.item.size.x)/2, - itemSize.y/2 + this._buttonNext.item.size.y/2, middleButtonPositionNext.z);

                this._buttonNext.item.mesh.scale = msUtility.CalculateScale(this._buttonNext.item.size, 0.75f);

                this._buttonNext.item.mesh.Update();            

                //PREV
                //SIZE
                Vector3 middleButtonPositionPrev = this._buttonPrev.item.transform.localPosition;
                this._buttonPrev.item.size = 
				new Vector3(itemSize.x, itemSize.y);

                this._buttonPrev.item.gameObject.transform.localPosition = 
				new Vector3( (itemSize.x - this._buttonPrev.item.size.x)/2, - itemSize.y/2 + this._buttonPrev.item.size.y/2, middleButtonPositionPrev.z);

                this._buttonPrev.item.mesh.scale = msUtility.CalculateScale(this._buttonNext.item.size, 0.75f);

                this._buttonPrev.item.mesh.Update();

            break;
        }

        //______________________________________________________________________________
        //INTERACION
        if(this._preserveInteraction == false)
        {
            //Hide
            if(this._isHide) 
            {
                // This block is skipped once DisableAllInteraction has run. Hiding marks both
                // button meshes transparent rather than deactivating them.
                this._buttonPrev.item.mesh.isTrasparent = true;
                this._buttonNext.item.mesh.isTrasparent = true;
            }
            else
            {
                this._buttonPrev.item.mesh.isTrasparent = false;
                this._buttonNext.item.mesh.isTrasparent = false;
            }

            //Disable
            if(this._isDisable)
            {
                // Disabled transparency example: item transparency 0.2 and disableFactor 0.5 give
                // 1 - (1 - 0.2) * 0.5 = 0.6.
                this._buttonPrev.item.transparency = 1f - (1f - this._baseItem.item.transparency) * (1f - syvelin.Unity.Gui.System.skin.disableFactor);

                if(!this._disableAllInteraction) 
                {
                    this._buttonPrev.item.isInteractive = false;
                }

                this._buttonNext.item.transparency = 1f - (1f - this._baseItem.item.transparency) * (1f - syvelin.Unity.Gui.System.skin.disableFactor);
                if(!this._disableAllInteraction) 
                {
                    this._buttonNext.item.isInteractive = false;
                }

                // The base row's disabled flag is synced again on every relayout, in both
                // branches.
                this._baseItem.IsDisable = this._isDisable;
            }
            else
            {
                // Enabled buttons copy the row's transparency unchanged.
                this._buttonPrev.item.transparency = this._baseItem.item.transparency;

                if(!this._disableAllInteraction) 
                {
                    this._buttonPrev.item.isInteractive = true;
                }

                this._buttonNext.item.transparency = this._baseItem.item.transparency;

                if(!this._disableAllInteraction) 
                {
                    this._buttonNext.item.isInteractive = true;
                }

                this._baseItem.IsDisable = this._isDisable;
            }
        }
        //______________________________________________________________________________
        _baseItem.item.eVisualStyle = this.item.eVisualStyle;

        // The base row refresh comes last, so it sees the flags and overflow scale set above.
        _baseItem.Update();
    }

    public void SetValue(syvelin.Eden.SceneGraph.ESeekerValue value) {

        // Stores and applies only the four listed values; any other value is ignored and leaves
        // the stored value and the buttons untouched. Each case stores the value first, so
        // co_Manager and the IconStyle layout see the new one.
        switch(value) {
            case syvelin.Eden.SceneGraph.ESeekerValue.NextPlay:
                this._seekerValue = value;
                this.co_Manager(value);
            break;

            case syvelin.Eden.SceneGraph.ESeekerValue.NextStop:
                this._seekerValue = value;
                this.co_Manager(value);
            break;

            case syvelin.Eden.SceneGraph.ESeekerValue.PrevPlay:
                this._seekerValue = value;
                this.co_Manager(value);
            break;

            case syvelin.Eden.SceneGraph.ESeekerValue.PrevStop:
                this._seekerValue = value;
                this.co_Manager(value);
            break;
        }

       
    }

    public syvelin.Eden.SceneGraph.ESeekerValue GetValue() {
        return this._seekerValue;
    }

    /// <summary>
    /// Both models are stored as given, even when null. Only non-null ones are applied to their
    /// button's texture, size, offset and colour, and mesh.Update makes them take effect. The
    /// buttons must already exist from onAwake.
    /// </summary>
    public void SetIcon(IconModel iconPrev, IconModel iconNext) {
        _prevIcon = iconPrev;
        _nextIcon = iconNext;


        if(iconPrev != null) {

            _buttonPrev.item.mesh.texture = _prevIcon.Icon;
            _buttonPrev.item.mesh.textureSize = _prevIcon.IconTextureSize;
            _buttonPrev.item.mesh.textureOffset = _prevIcon.IconTextureOffset;
            _buttonPrev.item.mesh.color = _prevIcon.IconTextureColor;

            _buttonPrev.item.mesh.Update();
        }

        if(iconNext != null) {

            _buttonNext.item.mesh.texture = _nextIcon.Icon;
            _buttonNext.item.mesh.textureSize = _nextIcon.IconTextureSize;
            _buttonNext.item.mesh.textureOffset = _nextIcon.IconTextureOffset;
            _buttonNext.item.mesh.color = _nextIcon.IconTextureColor;

            _buttonNext.item.mesh.Update();
        }

      
    }

    //BLINK
    
    void co_Manager(syvelin.Eden.SceneGraph.ESeekerValue value) {

        // In Blink mode, Play values restart that button's blink coroutine and Stop values stop
        // it. In both cases the button's alpha is reset to 255, so a stopped or restarted blink
        // starts from opaque.
        if(this._interactionMode == ESeekerInteractionMode.Blink) {

            if(_behaviour != null) {

                if(value == syvelin.Eden.SceneGraph.ESeekerValue.NextPlay) {

                    // Coroutines are addressed by name on the behaviour from onAwake. They are
                    // stopped and started only while this button is active in the hierarchy, so an
                    // inactive button still gets its alpha reset but does not blink.
                    if(_buttonNext.item.gameObject.activeInHierarchy) {
                        _behaviour.StopCoroutine("co_BlinkNext");                    
                    }

                    Color32 tempColor = _buttonNext.item.mesh.color;
                    _buttonNext.item.mesh.color = new Color32(tempColor.r, tempColor.g, tempColor.b, 255);

                    if(_buttonNext.item.gameObject.activeInHierarchy) {
                        _behaviour.StartCoroutine("co_BlinkNext");    
                    }
                    
                }
                else if(value == syvelin.Eden.SceneGraph.ESeekerValue.NextStop) {

                    if(_buttonNext.item.gameObject.activeInHierarchy) {
                        _behaviour.StopCoroutine("co_BlinkNext");                    
                    }
                    
                    Color32 tempColor = _buttonNext.item.mesh.color;
                    _buttonNext.item.mesh.color = new Color32(tempColor.r, tempColor.g, tempColor.b, 255);
                }
                else if(value == syvelin.Eden.SceneGraph.ESeekerValue.PrevPlay) {
                    if(_buttonPrev.item.gameObject.activeInHierarchy) {
                        _behaviour.StopCoroutine("co_BlinkPrev");                    
                    }                    

                    Color32 tempColor = _buttonPrev.item.mesh.color;
                    _buttonPrev.item.mesh.color = new Color32(tempColor.r, tempColor.g, tempColor.b, 255);

                    if(_buttonPrev.item.gameObject.activeInHierarchy) {
                        _behaviour.StartCoroutine("co_BlinkPrev");    
                    }
                }
                else if(value == syvelin.Eden.SceneGraph.ESeekerValue.PrevStop) {
                    if(_buttonPrev.item.gameObject.activeInHierarchy) {
                        _behaviour.StopCoroutine("co_BlinkPrev");                    
                    }

                    Color32 tempColor = _buttonPrev.item.mesh.color;
                    _buttonPrev.item.mesh.color = new Color32(tempColor.r, tempColor.g, tempColor.b, 255);
                }

                

                
            }
        }
        else if(this._interactionMode == ESeekerInteractionMode.Selection) {
            // Selection works only in SummaryStyle. A Play value paints its button with the skin's
            // selection colour and returns the other button to its icon colour; Stop values change
            // nothing.
            if(item.eVisualStyle == syvelinGui3dItem.EVisualStyle.SummaryStyle) {
                if(value == syvelin.Eden.SceneGraph.ESeekerValue.PrevPlay) {
                    this._buttonPrev.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    this._buttonNext.item.mesh.color = _nextIcon.IconTextureColor;
                }
                else if(value == syvelin.Eden.SceneGraph.ESeekerValue.NextPlay) {
                    this._buttonNext.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
                    this._buttonPrev.item.mesh.color = _prevIcon.IconTextureColor;
                }
            }
        } 
        // The refresh is skipped while expanded, because a SummaryStyle relayout with _editMode
        // set would collapse the row.
        if(!this._editMode)
        {
            this.update_presentation();
        }
    }

    public void DisableAllInteraction(bool value) {
        // Makes the row item and both buttons non-interactive (true) or interactive (false). From
        // then on, update_presentation leaves the buttons' hide, disable, transparency and
        // interactivity state alone, because _preserveInteraction is set even when value is false.
        _disableAllInteraction = value;

        item.isInteractive = (value == true) ? false : true;

        _buttonPrev.item.isInteractive = (value == true) ? false : true;
        _buttonNext.item.isInteractive = (value == true) ? false : true;

        _preserveInteraction = true;
    }
}
