/*
 * Adds a toggle icon button to a base event row, parented to the row and set slightly off it on z,
 * and keeps the button's layout, layer, transparency and interactivity in step with the row.
 * onAwake must run first: it wakes the base row, subscribes to the row item's screen, layer, size
 * and transparency callbacks, and creates and wires the button. Update, the hide and disable
 * setters, and the screen and size callbacks all go through update_presentation, which lays out
 * the button for the current visual style, applies hide and disable state, and refreshes the base
 * row last. Outside timer mode a click flips the selection flag, notifies onValueChangeCallback
 * and starts or stops a blink coroutine on the MonoBehaviour from onAwake. In timer mode a click
 * goes to onClickComponentCallback instead.
 */
using static syvelin.Eden.SceneGraph;
using syvelin.Unity.Gui;
using System.Collections.Generic;
using UnityEngine;
using Gui = syvelin.Unity.Gui;

/** Represent a syvelinGui3dEveRowProController with a syvelinGui3dButtonProController.
*/
#region Delegate
#endregion // Delegate

public class syvelinGui3dEveRowScenarioProController : syvelinIGui3dEveRowScenarioProController, syvelinIGui3dBaseController
{
        #region Member Data
        /// <summary>
        /// The decorated row; its item is the button's parent transform and supplies the size,
        /// visual style and transparency that update_presentation copies onto the button.
        /// </summary>
        syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
        /// <summary>
        /// Set by onAwake and used only by co_Manager to stop and start coroutines, so SetValue and
        /// clicks need onAwake to have run.
        /// </summary>
        MonoBehaviour               _behaviour;
        /// <summary>
        /// Created in onAwake; the scenario accessors, the callbacks and update_presentation all
        /// dereference it.
        /// </summary>
        syvelinIGui3dButtonProController _scenario;
        /// <summary>
        /// Holds the normal and selected textures, sizes, offsets and colors; read by the
        /// graphics-state handler and replaced by SetIcon.
        /// </summary>
        IconModel _iconScenario = new IconModel();
        /// <summary>
        /// Set in onAwake to the button's local z offset (-0.001) and exposed read-only through
        /// zHeight.
        /// </summary>
        float                       _zHeight;
        /// <summary>
        /// Selection flag; a click flips it and SetValue overwrites it, and each change passes
        /// through co_Manager to start or stop blinking.
        /// </summary>
        bool                        _scenarioState;
        syvelinGui3dEveRowScenarioProEvent _onValueChangeCallback;
        syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
        syvelinGui3dEveRowProEvent _onClickedCallback;
        //- Presentation
        bool _isHide;
        bool _isDisable;
        /// <summary>
        /// When true, a click is routed to onClickComponentCallback and graphics-state changes no
        /// longer swap the icon.
        /// </summary>
        bool _isTimerMode;
        /// <summary>
        /// While true, update_presentation leaves the base row's disable flag and the button's
        /// interactivity as DisableAllInteraction set them.
        /// </summary>
        bool _disableAllInteraction;
        #endregion // Member Data
        #region Access

        /// <summary>
        /// These three accessors read the button created in onAwake.
        /// </summary>
        public syvelinIGui3dMeshText    scenarioText    { get { return( _scenario.text       ); } }
        public syvelinIGui3dMesh        scenarioMesh    { get { return( _scenario.item.mesh  ); } }
        public bool isScenarioGfxActive { get { return( _scenario.item.isActive ); } }
        public syvelinGui3dEveRowProController baseItemRow { get { return( _baseItem ); } }
        public syvelinIGui3dItem                       item            { get { return( _baseItem.item      ); } }
        public syvelinIGui3dMeshText                   text            { get { return( _baseItem.text      ); } }
        public float zHeight { get { return( _zHeight ); } }
        public bool isFeedbackBarVisible
        {
            get
            {
                return( _baseItem.isFeedbackBarVisible );
            }

            set
            {
                _baseItem.isFeedbackBarVisible = value;
            }
        }
        public bool isArrowSubMenuVisible
        {
            get
            {
                return( _baseItem.isArrowSubMenuVisible );
            }

            set
            {
                _baseItem.isArrowSubMenuVisible = value;
            }
        }
        /// <summary>
        /// A click toggles the selection only while this is non-null; with no listener the click
        /// changes nothing.
        /// </summary>
        public syvelinGui3dEveRowScenarioProEvent onValueChangeCallback
        {
            get
            {
                return( _onValueChangeCallback );
            }
            set
            {
                _onValueChangeCallback = value;
            }
        }
        public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
        {
            get
            {
                return( _onClickComponentCallback );
            }
            set
            {
                _onClickComponentCallback = value;
            }
        }
        public syvelinGui3dEveRowProEvent onClickedCallback
        {
            get
            {
                return( _onClickedCallback );
            }
            set
            {
                _onClickedCallback = value;
            }
        }
        #endregion // Access

        #region Unity Events
        /// <summary>
        /// Rebuilds the full presentation on each call, so the button layout tracks the row even
        /// when no size callback fires.
        /// </summary>
        public void Update() { ////////////////////////////////////////
            update_presentation();
        } // Update
        #endregion // Unity Events
        #region syvelinIGui3dEveRowScenarioProController Members ///////////////////////////////////////////////////
        #region Presentation
        /**
        @return True if this item is hide
        */
        public bool                 IsHide
        {
            get
            {
                return( _isHide );
            }
            set
            {
                // Acts only on a real change: it stores the flag, pushes it to the base row and
                // relays out, so setting the same value costs nothing.
                if( _isHide != value )
                {
                    _isHide = value;
                    _baseItem.IsHide = value;
                    update_presentation();
                }
            }
        }
        /**
        @return True if this item is disable
        */
        public bool                 IsDisable
        {
            get
            {
                return( _isDisable );
            }
            set
            {
                // As with IsHide, only a change is stored, pushed to the base row and relaid out.
                if( _isDisable != value )
                {
                    _isDisable      = value;
                    _baseItem.IsDisable   = value;
                    update_presentation();
                }
            }
        }
        public bool                 isTimerMode
        {
            get
            {
                return( _isTimerMode );
            }
            set
            {
                // Nothing is refreshed here; the new mode takes effect at the next click or
                // graphics-state change.
                _isTimerMode    = value;
            }
        }
        #endregion // Presentation

        public void onAwake( MonoBehaviour behaviour ) { //////////////////////////////////////
            _behaviour = behaviour;
            // The base row is woken first so that its item exists before callbacks are subscribed
            // to it and the button is parented under it.
            _baseItem.onAwake( behaviour );
            _baseItem.item.onScreenChangedCallback      += new syvelinOnScreenChangedCallback( onScreenChanged );
            _baseItem.item.onLayerChangedCallback       += new syvelinOnLayerChangedCallback( onLayerChanged );
            _baseItem.item.onSizeChangedCallback        += new  syvelinOnSizeChangedCallback( onSizeChanged );
            _baseItem.item.onTransparencyCallback       += new syvelinOnTransparencyCallback( onTransparencyChanged );
            // The button is placed at local z -0.001 relative to the row; the same value is stored
            // in _zHeight at the end.
            Vector3 vScenarioPos    = new Vector3( 0.0f, 0.0f, -0.001f );
            _scenario = Gui.System.CreateButton();
            _scenario.item.gameObject.transform.parent  = _baseItem.item.transform;
            // Only z is replaced; the button's existing local x and y are kept until
            // update_presentation positions it.
            _scenario.item.gameObject.transform.localPosition = new Vector3( _scenario.item.gameObject.transform.localPosition.x, _scenario.item.gameObject.transform.localPosition.y, vScenarioPos.z );
            _scenario.text.text         = "";
            _scenario.item.mesh.texture = Gui.System.skin.eveIcons.texture;
            // The skin atlas entry packs the region as x,y = texture size and z,w = texture
            // offset, which the next two lines split apart.
            Vector4 vTextureCoodDefault = Gui.System.skin.eveIcons.Get( "star" );
            _scenario.item.mesh.textureSize  = new Vector2( vTextureCoodDefault.x, vTextureCoodDefault.y );
            _scenario.item.mesh.textureOffset = new Vector2( vTextureCoodDefault.z, vTextureCoodDefault.w );
            _scenario.toggle            = false;
            // Outside timer mode, Selected loads the selected icon set and NotSelected loads the
            // normal one, then the mesh is rebuilt; any other state leaves the mesh alone.
            _scenario.onGfxStateCallback           = delegate( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
            {
                if( _isTimerMode == false )
                {
                    if( eState == syvelinGui3dButtonProController.EGfxState.Selected )
                    {
                        _scenario.item.mesh.texture        = _iconScenario.IconSelected;
                        _scenario.item.mesh.textureSize    = _iconScenario.IconSelectedTextureSize;
                        _scenario.item.mesh.textureOffset  = _iconScenario.IconSelectedTextureOffset;
                        _scenario.item.mesh.color          = _iconScenario.IconSelectedTextureColor;
                        _scenario.item.mesh.Update();
                    }
                    else if( eState == syvelinGui3dButtonProController.EGfxState.NotSelected )
                    {
                        _scenario.item.mesh.texture        = _iconScenario.Icon;
                        _scenario.item.mesh.textureSize    = _iconScenario.IconTextureSize;
                        _scenario.item.mesh.textureOffset  = _iconScenario.IconTextureOffset;
                        _scenario.item.mesh.color          = _iconScenario.IconTextureColor;
                        _scenario.item.mesh.Update();
                    }
                }
            };
            // Initial tint; SetIcon and the graphics-state handler later overwrite the color from
            // the IconModel.
            _scenario.item.mesh.color               = Color.white;
            // The flag is flipped before the listener runs, so GetValue inside
            // onValueChangeCallback already returns the new value, and co_Manager then updates
            // blinking to match.
            _scenario.onClickedCallback            = delegate( syvelinIGui3dButtonProController sender )
            {
                if( _isTimerMode == false )
                {
                    if( _onValueChangeCallback != null )
                    {
                        _scenarioState = !_scenarioState;
                        _onValueChangeCallback( this );
                        co_Manager();
                    }
                }
                else
                {
                    if( _onClickComponentCallback != null )
                    {
                        _onClickComponentCallback();
                    }
                }
            };
            _zHeight = vScenarioPos.z;
        } // onAwake

        public void onDestroy() { ///////////////////////////////
            // Teardown is forwarded to the base row only.
            _baseItem.onDestroy();
        } // onDestroy
        #endregion // syvelinIGui3dEveRowScenarioProController Members

        #region local · methods

        private void onScreenChanged( float w, float h ) { ////////////////////////////////
            update_presentation();
        } // onScreenChanged

        /// <summary>
        /// The button adopts the row's new layer so both are drawn and picked on the same layer;
        /// previousLayer is not used.
        /// </summary>
        void onLayerChanged( GameObject oObj, int previousLayer )
        {
            _scenario.item.layer = oObj.layer;
        }
        private void onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize ) { ////////////////////////////////
            update_presentation();
        } // onSizeChanged

        private void onTransparencyChanged( float transparency ) { ////////////////////////////////
            // Same formula as the disabled branch of update_presentation, so a transparency change
            // and a full refresh agree.
            if( _isDisable == true )
            {
                // A disabled row scales the opposite of the row transparency by (1 -
                // disableFactor). For example, row transparency 0.2 with disableFactor 0.5 gives
                // 1 - 0.8 * 0.5 = 0.6.
                _scenario.item.transparency = 1.0f - ( 1.0f - transparency ) * ( 1.0f - Gui.System.skin.disableFactor );
            }
            else
            {
                _scenario.item.transparency = transparency;
            }
        } // onTransparencyChanged

        /// <summary>
        /// Lays out the button for RowStyle, IconStyle or SummaryStyle; for any other style the
        /// switch does nothing and only the hide, disable and base-row steps run.
        /// </summary>
        private void update_presentation() { /////////////////////
            switch( item.eVisualStyle )
            {
                case syvelinGui3dItem.EVisualStyle.RowStyle :
                    {
                        // RowStyle sizes the button from the row width and puts it at x = row
                        // width − button width and y = −row height/2 + button height/2; for a 4 ×
                        // 1 row and a 0.5 × 0.4 button that gives x 3.5 and y −0.3.
                        var itemSize = _baseItem.item.size;

                        _scenario.item.size                = msUtility.CalculateComponentSize( _baseItem.item.size.x, 1 );
                        _scenario.item.mesh.scale          = msUtility.CalculateScale( _scenario.item.size, 0.75f );
                        _scenario.item.mesh.Update();

                        var frameLocalPos = _scenario.item.gameObject.transform.localPosition;
                        _scenario.item.gameObject.transform.localPosition = new Vector3( itemSize.x - _scenario.item.size.x, -itemSize.y / 2.0f + _scenario.item.size.y / 2.0f, frameLocalPos.z );
                        // Overflow
                        var textWidthList = new List<float>()
                        {
                            _baseItem.text.offset.x,
                            _scenario.item.size.x
                        };
                        _baseItem.overflowScale  = msUtility.TextOverFlowScale( textWidthList, _baseItem.item.size.x );
                        _baseItem.text.Update();
                        break;
                    }

                case syvelinGui3dItem.EVisualStyle.IconStyle :
                    {
                        var itemSize = _baseItem.item.size;

                        // IconStyle gives the button the row's full size, so both position
                        // formulas below come out to 0 (for example (4 − 4)/2 and −1/2 + 1/2).
                        _scenario.item.size                = _baseItem.item.size;
                        _scenario.item.mesh.scale          = msUtility.CalculateScale( _scenario.item.size, 0.75f );
                        _scenario.item.mesh.Update();

                        var frameLocalPos = _scenario.item.gameObject.transform.localPosition;
                        _scenario.item.gameObject.transform.localPosition = new Vector3(
                            ( itemSize.x - _scenario.item.size.x ) / 2.0f,
                                - itemSize.y / 2.0f + _scenario.item.size.y / 2.0f,
                                frameLocalPos.z );

                        break;
                    }

                // SummaryStyle uses exactly the same sizing and placement as IconStyle, so the
                // button again sits at x 0 and y 0.
                case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                    {
                        var itemSize = _baseItem.item.size;

                        _scenario.item.size                = _baseItem.item.size;
                        _scenario.item.mesh.scale          = msUtility.CalculateScale( _scenario.item.size, 0.75f );
                        _scenario.item.mesh.Update();

                        var frameLocalPos = _scenario.item.gameObject.transform.localPosition;

                        _scenario.item.gameObject.transform.localPosition = new Vector3(
                            ( itemSize.x - _scenario.item.size.x ) / 2.0f,
                                - itemSize.y / 2.0f + _scenario.item.size.y / 2.0f,
                                frameLocalPos.z );

                        break;
                    }

            } // switch

            // Hiding marks the button's mesh transparent instead of deactivating it.
            if( _isHide == true )
            {
                _scenario.item.mesh.isTrasparent = true;
            }
            else
            {
                _scenario.item.mesh.isTrasparent = false;
            }

            if( _isDisable == true )
            {
                // Disabled transparency uses the same formula as onTransparencyChanged: row
                // transparency 0.2 with disableFactor 0.5 gives 0.6.
                _scenario.item.transparency         = 1.0f - ( 1.0f - _baseItem.item.transparency ) * ( 1.0f - Gui.System.skin.disableFactor );
                // Interactivity and the base row's disable flag are touched only while
                // DisableAllInteraction is off, so that call's override holds.
                if( _disableAllInteraction == false )
                {
                    _baseItem.IsDisable                 = _isDisable;
                    _scenario.item.isInteractive      = false;
                }
            }
            else
            {
                _scenario.item.transparency         = _baseItem.item.transparency;
                if( _disableAllInteraction == false )
                {
                    _baseItem.IsDisable                 = _isDisable;
                    _scenario.item.isInteractive      = true;
                }
            }

            _baseItem.item.eVisualStyle = item.eVisualStyle;
            // The base row is refreshed last so it sees the disable flag and overflowScale set
            // above.
            _baseItem.Update();
        } // update_presentation
        /**
        @return True if a scenario is selected for this ScenarioNode.
        */
        public bool GetValue()
        {
            return (_scenarioState);
        } // GetValue
        /**
        Select/Deselect scenario.
        */
        public void SetValue( bool newValue )
        {
            // Unlike a click, this does not call onValueChangeCallback; it only updates blinking
            // through co_Manager.
            _scenarioState  = newValue;
            co_Manager();    
        } // SetValue

        public void SetIcon( IconModel icon )
        {
            _iconScenario = icon;
            // A null icon is stored but leaves the current mesh texture, region and color
            // unchanged.
            if( icon != null )
            {
                _scenario.item.mesh.texture        = _iconScenario.Icon;
                _scenario.item.mesh.textureSize    = _iconScenario.IconTextureSize;
                _scenario.item.mesh.textureOffset  = _iconScenario.IconTextureOffset;
                _scenario.item.mesh.color          = _iconScenario.IconTextureColor;
                _scenario.item.mesh.Update();
            }
        } // SetIcon

        /// <summary>
        /// When selected, it stops every coroutine on the behaviour and starts the one named
        /// "co_Blink" only if the row item is active. When deselected, it stops every coroutine and
        /// resets the icon's alpha to 255 while keeping its rgb.
        /// </summary>
        void co_Manager()
        {
            if( GetValue() == true )
            {
                _behaviour.StopAllCoroutines();
                if( _baseItem.item.isActive == true )
                {
                    _behaviour.StartCoroutine( "co_Blink" );
                }
            }
            else
            {
                var scenarioColor = ( Color32 )_scenario.item.mesh.color;
                _behaviour.StopAllCoroutines();
                _scenario.item.mesh.color = new Color32( scenarioColor.r, scenarioColor.g, scenarioColor.b, 255 );
            }
        } // co_Manager

        /// <summary>
        /// Sets interactivity on the row item and the button directly. Setting this back to false
        /// restores normal interactivity only at the next update_presentation.
        /// </summary>
        public void DisableAllInteraction( bool value )
        {
            _disableAllInteraction                     = value;
            item.isInteractive                      = !value;
            _scenario.item.isInteractive          = !value;
        } // DisableAllInteraction

        public IconModel GetIcon()
        {
            return( _iconScenario );
        } // GetIcon
        #endregion // local · methods
}
