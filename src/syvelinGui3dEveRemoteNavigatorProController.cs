/*
 * Builds and drives an on-screen remote pad: a draggable joystick over an axis graphic and ten
 * buttons, all parented under one base item. onAwake must run first, because it creates every
 * child and wires their selection events; Update then lays them out again each frame from the base
 * item's size. Joystick drags are clamped to a square of half-width maxX, and crossing an edge
 * asks the host MonoBehaviour to start its co_SendCommand coroutine with a direction. Presses,
 * releases and clicks on the joystick or a button go out through the three command callbacks. The
 * public set methods style buttons, toggle switch states, disable axis directions and store
 * per-command times.
 */
using System;
using UnityEngine;
using syvelin.Unity.Gui;

/// <summary>
/// The class is not a MonoBehaviour itself: its owner passes itself to onAwake and calls Update and
/// onDestroy. The coroutines here are started and stopped by name on that behaviour, so it must
/// define methods named co_SendCommand and co_InitPose for them to run.
/// </summary>
public class syvelinGui3dEveRemoteNavigatorProController
	: syvelinIGui3dEveRemoteNavigatorProController, syvelinIGui3dBaseController
{
	/* VARIABLES */
	/* attributs public */
	public syvelinGui3dEveRemoteNavigatorEvent onEndDrag
	{
		get
		{
			return (this._onEndDrag);
		}
		set
		{
			this._onEndDrag = value;
		}
	}

	/// <summary>
	/// Receives click commands. A joystick click reports click, and a button click reports that
	/// button's function or preset command.
	/// </summary>
	public syvelinGui3dEveRemoteNavigatorCommandEvent onCommandCallback
	{
		get
		{
			return (this._onCommandCallback);
		}
		set
		{
			this._onCommandCallback = value;
		}
	}

	/// <summary>
	/// Receives press commands with the same mapping as onCommandCallback. lastCommand is only
	/// updated on a press when this callback is assigned.
	/// </summary>
	public syvelinGui3dEveRemoteNavigatorCommandEvent onCommandDownCallback
	{
		get
		{
			return (this._onCommandDownCallback);
		}
		set
		{
			this._onCommandDownCallback = value;
		}
	}

	/// <summary>
	/// Receives release commands with the same mapping. The joystick reports click here on release,
	/// even after a drag.
	/// </summary>
	public syvelinGui3dEveRemoteNavigatorCommandEvent onCommandUpCallback
	{
		get
		{
			return (this._onCommandUpCallback);
		}
		set
		{
			this._onCommandUpCallback = value;
		}
	}

	public syvelinIGui3dImageProController joystick
	{
		get
		{
			return (this._joystick);
		}
	}
	
	public syvelinIGui3dItem	item
	{
		get
		{
			return (this._baseItem);
		}
	}
	
	public syvelinIGui3dMeshText	text
	{
		get
		{
			return (this._textItem);
		}
	}
	
	/// <summary>
	/// The label's z offset, -0.001, recorded at the end of onAwake; it reads zero before that.
	/// </summary>
	public float	zHeight
	{
		get
		{
			return (this._zHeight);
		}
	}
	
	/// <summary>
	/// Holds the last command passed to any of the three callbacks. It stays at unknow while no
	/// callback is assigned, because every handler writes it only inside its null check.
	/// Directional commands started through co_Manager never change it.
	/// </summary>
	public ENavigatorCommand lastCommand
	{
		get
		{
			return (this._lastCommand);
		}
		set
		{
			this._lastCommand = value;
		}
	}
	
	/* attributs privates */
	MonoBehaviour	_behaviour;
	/// <summary>
	/// The root item, created in onAwake around the behaviour's own GameObject and BoxCollider. Its
	/// size drives the whole layout, and its layer and transparency changes fan out to every child.
	/// </summary>
	syvelinGui3dItem	_baseItem;

	syvelinIGui3dImageProController	_joystick;
	/// <summary>
	/// Backdrop behind the joystick, sized 8 * maxX square. setAxis swaps its texture to match
	/// which directions are enabled.
	/// </summary>
	syvelinIGui3dButtonProController	_axis;
	syvelinGui3dMeshText	_textItem;

	/// <summary>
	/// Indices 0 to 3 serve function0 to function3, and 4 to 9 serve preset0 to preset5. This
	/// mapping is repeated in onAwake, setFunctionButton and setValue, so all three must change
	/// together.
	/// </summary>
	syvelinIGui3dEveImageProController[]	_functionButton = new syvelinIGui3dEveImageProController[ 10 ];

	float	_zHeight;

	/// <summary>
	/// True while the current drag has not yet moved more than 0.04 from rest. During that phase
	/// onMove picks the drag axis from the gesture direction.
	/// </summary>
	bool	first = true;
	
	/// <summary>
	/// Allows one directional command per excursion. It is cleared when a clamp edge calls
	/// co_Manager, and set again on press or when the joystick comes back inside both limits.
	/// </summary>
	bool	sendCommand = true;
	
	/// <summary>
	/// Direction flags written by setAxis. onMove reads them to restrict or freeze dragging, and
	/// setAxis reads them to choose the axis texture.
	/// </summary>
	bool	_leftAxis = true;
	bool	_rightAxis = true;
	bool	_upAxis = true;
	bool	_downAxis = true;
	
	ENavigatorCommand	_lastCommand = ENavigatorCommand.unknow;
	
	/// <summary>
	/// Per-command times kept for getCommandTime; -1 means never set.
	/// </summary>
	float	upTime = -1f;
	float	downTime = -1f;
	float	leftTime = -1f;
	float	rigthTime = -1f;

	/// <summary>
	/// Times for the four corner buttons; presets have no time slot.
	/// </summary>
	float	function0Time = -1f;
	float	function1Time = -1f;
	float	function2Time = -1f;
	float	function3Time = -1f;

	float	clickTime = -1f;

	/// <summary>
	/// Clamp half-extent of joystick travel: a ninth of the base item's shorter side.
	/// update_presentation recomputes it, and it is zero before that first runs, so an early drag
	/// would clamp to the rest point.
	/// </summary>
	float	maxX;
	float	maxY;

	syvelinGui3dEveRemoteNavigatorEvent	_onEndDrag;
	
	syvelinGui3dEveRemoteNavigatorCommandEvent	_onCommandCallback;
	
	syvelinGui3dEveRemoteNavigatorCommandEvent	_onCommandDownCallback;
	
	syvelinGui3dEveRemoteNavigatorCommandEvent	_onCommandUpCallback;
	
	/* FONCTIONS */
	public void	onAwake( MonoBehaviour behaviour )
	{
		// The behaviour is kept so coroutines can later be started and stopped on it. onUp, onMove
		// and co_Manager skip coroutine work when it is null.
		_behaviour = behaviour;

		GameObject	oObj = this._behaviour.gameObject;
		
		this._baseItem = new syvelinGui3dItem();
		// The base item wraps the behaviour's GameObject and its BoxCollider. The four handlers
		// added next keep the children in step with its screen, layer, size and transparency
		// changes.
		this._baseItem.Init( oObj, oObj.GetComponent< BoxCollider >(), this, 0 );
		this._baseItem.onScreenChangedCallback += this.onScreenChanged;
		this._baseItem.onLayerChangedCallback += this.onLayerChanged;
		this._baseItem.onSizeChangedCallback += this.onSizeChanged;
		this._baseItem.onTransparencyCallback += this.onTransparencyChanged;
		
		this._baseItem.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
		this._baseItem.mesh.texture = null;
		
		// The label sits 0.001 lower in z than its parent; the same offset is saved as _zHeight at
		// the end of onAwake.
		Vector3	v3Z = new Vector3( 0, 0, -0.001f );
		
		this._textItem = new syvelinGui3dMeshText( 0 );
		this._textItem.Init();
		this._textItem.gameObject.name = @"_textItem";
		this._textItem.text = "";
		this._textItem.anchor = TextAnchor.MiddleCenter;
		this._textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		this._textItem.gameObject.transform.parent = oObj.transform;
		this._textItem.gameObject.transform.localPosition = v3Z;

		// The joystick is an image item whose mesh colour is made fully transparent below. Only
		// the navigator texture, at 0.4 scale, is visible.
		this._joystick = syvelin.Unity.Gui.System.CreateImage();
		this._joystick.letterBox = true;
		this._joystick.item.transform.parent = this._baseItem.transform;
		this._joystick.item.name = @"_remoteControllerButton";
		this._joystick.item.mesh.texture = null;
		this._joystick.item.mesh.color = Color.white;
		// Press runs onDown and then onDownJoystick, and release runs onUpJoystick and then onUp,
		// in subscription order. One handler of each pair handles drag state, and the other
		// reports click to the callbacks.
		this._joystick.item.selectionCallbacks.onDownCallback += this.onDown;
		this._joystick.item.selectionCallbacks.onClickedCallback += this.onClicked;
		this._joystick.item.selectionCallbacks.onUpCallback += this.onUpJoystick;
		this._joystick.item.selectionCallbacks.onDownCallback += this.onDownJoystick;
		this._joystick.item.selectionCallbacks.onUpCallback += this.onUp;
		this._joystick.item.isDraggable = true;
		this._joystick.item.selectionCallbacks.onDragCallback += onMove;
		// This overrides the white set above, so the mesh ends fully transparent.
		this._joystick.item.mesh.color = new Color(0, 0, 0, 0);
		
		this._joystick.image = syvelin.Unity.Gui.System.skin.eveNavigatorTexture;
		this._joystick.imageScale = new Vector3( 0.4f, 0.4f );
		this._joystick.text.text = "";
		this._joystick.text.Update();
		
		// The axis is a button used only as a graphic, tinted light grey and scaled to 0.9 of its
		// item.
		this._axis = syvelin.Unity.Gui.System.CreateButton();
		this._axis.item.name = @"_axis";
		this._axis.item.gameObject.transform.parent = oObj.transform;
		this._axis.text.text = "";
		this._axis.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAxisTexture;
		this._axis.item.mesh.color = new Color32( 186, 186, 186, 255 );
		// The graphics-state hook is an empty delegate, so state changes reported through it alter
		// nothing here.
		this._axis.onGfxStateCallback = delegate( syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState )
		{
			return ;
		};
		this._axis.item.mesh.scale = new Vector3( 0.9f, 0.9f );
		this._axis.item.mesh.Update();
		
		// Each of the ten buttons starts with an untextured, fully transparent mesh and the skin's
		// item background as its half-scale image. setFunctionButton later replaces the image with
		// an icon.
		for ( Int32 ii = 0; ii < this._functionButton.Length; ++ii )
		{
			this._functionButton[ ii ] = msFactory.CreateImage();
			this._functionButton[ ii ].item.gameObject.transform.parent = oObj.transform;
			this._functionButton[ ii ].text.text = "";
			this._functionButton[ ii ].item.name = "_functionButton" + ii;
			this._functionButton[ ii ].image = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
			this._functionButton[ ii ].item.mesh.color = new Color32( 0, 0, 0, 0 );
			this._functionButton[ ii ].item.mesh.texture = null;
			this._functionButton[ ii ].imageScale = new Vector3( 0.5f, 0.5f );
			this._functionButton[ ii ].item.mesh.Update();
			this._functionButton[ ii ].letterBox = false;
		}
		
		// A press on each button reports its command through onCommandDownCallback: buttons 0 to 3
		// send function0 to function3, and 4 to 9 send preset0 to preset5. lastCommand changes
		// only when that callback exists.
		this._functionButton[ 0 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandDownCallback != null )
			{
				this._onCommandDownCallback( this, ENavigatorCommand.function0 );
				this._lastCommand = ENavigatorCommand.function0;
			}
		};
		
		this._functionButton[ 1 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandDownCallback != null )
			{
				this._onCommandDownCallback( this, ENavigatorCommand.function1 );
				this._lastCommand = ENavigatorCommand.function1;
			}
		};
		
		this._functionButton[ 2 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandDownCallback != null )
			{
				this._onCommandDownCallback( this, ENavigatorCommand.function2 );
				this._lastCommand = ENavigatorCommand.function2;
			}
		};
		
		this._functionButton[ 3 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandDownCallback != null )
			{
				this._onCommandDownCallback( this, ENavigatorCommand.function3 );
				this._lastCommand = ENavigatorCommand.function3;
			}
		};
		
		this._functionButton[ 4 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandDownCallback != null )
			{
				this._onCommandDownCallback( this, ENavigatorCommand.preset0 );
				this._lastCommand = ENavigatorCommand.preset0;
			}
		};
		
		this._functionButton[ 5 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandDownCallback != null )
			{
				this._onCommandDownCallback( this, ENavigatorCommand.preset1 );
				this._lastCommand = ENavigatorCommand.preset1;
			}
		};
		
		this._functionButton[ 6 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandDownCallback != null )
			{
				this._onCommandDownCallback( this, ENavigatorCommand.preset2 );
				this._lastCommand = ENavigatorCommand.preset2;
			}
		};
		
		this._functionButton[ 7 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandDownCallback != null )
			{
				this._onCommandDownCallback( this, ENavigatorCommand.preset3 );
				this._lastCommand = ENavigatorCommand.preset3;
			}
		};
		
		this._functionButton[ 8 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandDownCallback != null )
			{
				this._onCommandDownCallback( this, ENavigatorCommand.preset4 );
				this._lastCommand = ENavigatorCommand.preset4;
			}
		};
		
		this._functionButton[ 9 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandDownCallback != null )
			{
				this._onCommandDownCallback( this, ENavigatorCommand.preset5 );
				this._lastCommand = ENavigatorCommand.preset5;
			}
		};
		// Release handlers with the same index-to-command mapping, reported through
		// onCommandUpCallback.
		this._functionButton[ 0 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandUpCallback != null )
			{
				this._onCommandUpCallback( this, ENavigatorCommand.function0 );
				this._lastCommand = ENavigatorCommand.function0;
			}
		};
		this._functionButton[ 1 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandUpCallback != null )
			{
				this._onCommandUpCallback( this, ENavigatorCommand.function1 );
				this._lastCommand = ENavigatorCommand.function1;
			}
		};
		this._functionButton[ 2 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandUpCallback != null )
			{
				this._onCommandUpCallback( this, ENavigatorCommand.function2 );
				this._lastCommand = ENavigatorCommand.function2;
			}
		};
		this._functionButton[ 3 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandUpCallback != null )
			{
				this._onCommandUpCallback( this, ENavigatorCommand.function3 );
				this._lastCommand = ENavigatorCommand.function3;
			}
		};		
		this._functionButton[ 4 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandUpCallback != null )
			{
				this._onCommandUpCallback( this, ENavigatorCommand.preset0 );
				this._lastCommand = ENavigatorCommand.preset0;
			}
		};
		this._functionButton[ 5 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandUpCallback != null )
			{
				this._onCommandUpCallback( this, ENavigatorCommand.preset1 );
				this._lastCommand = ENavigatorCommand.preset1;
			}
		};
		this._functionButton[ 6 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandUpCallback != null )
			{
				this._onCommandUpCallback( this, ENavigatorCommand.preset2 );
				this._lastCommand = ENavigatorCommand.preset2;
			}
		};
		
		this._functionButton[ 7 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandUpCallback != null )
			{
				this._onCommandUpCallback( this, ENavigatorCommand.preset3 );
				this._lastCommand = ENavigatorCommand.preset3;
			}
		};
		
		this._functionButton[ 8 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandUpCallback != null )
			{
				this._onCommandUpCallback( this, ENavigatorCommand.preset4 );
				this._lastCommand = ENavigatorCommand.preset4;
			}
		};
		
		this._functionButton[ 9 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandUpCallback != null )
			{
				this._onCommandUpCallback( this, ENavigatorCommand.preset5 );
				this._lastCommand = ENavigatorCommand.preset5;
			}
		};
		// Click handlers with the same mapping, reported through onCommandCallback. A full tap on
		// one button can therefore reach all three callbacks, each with the same command.
		this._functionButton[ 0 ].item.selectionCallbacks.onClickedCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandCallback != null )
			{
				this._onCommandCallback( this, ENavigatorCommand.function0 );
				this._lastCommand = ENavigatorCommand.function0;
			}
		};
		this._functionButton[ 1 ].item.selectionCallbacks.onClickedCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandCallback != null )
			{
				this._onCommandCallback( this, ENavigatorCommand.function1 );
				this._lastCommand = ENavigatorCommand.function1;
			}
		};
		this._functionButton[ 2 ].item.selectionCallbacks.onClickedCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandCallback != null )
			{
				this._onCommandCallback( this, ENavigatorCommand.function2 );
				this._lastCommand = ENavigatorCommand.function2;
			}
		};
		this._functionButton[ 3 ].item.selectionCallbacks.onClickedCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandCallback != null )
			{
				this._onCommandCallback( this, ENavigatorCommand.function3 );
				this._lastCommand = ENavigatorCommand.function3;
			}
		};		
		this._functionButton[ 4 ].item.selectionCallbacks.onClickedCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandCallback != null )
			{
				this._onCommandCallback( this, ENavigatorCommand.preset0 );
				this._lastCommand = ENavigatorCommand.preset0;
			}
		};
		this._functionButton[ 5 ].item.selectionCallbacks.onClickedCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandCallback != null )
			{
				this._onCommandCallback( this, ENavigatorCommand.preset1 );
				this._lastCommand = ENavigatorCommand.preset1;
			}
		};
		this._functionButton[ 6 ].item.selectionCallbacks.onClickedCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandCallback != null )
			{
				this._onCommandCallback( this, ENavigatorCommand.preset2 );
				this._lastCommand = ENavigatorCommand.preset2;
			}
		};
		
		this._functionButton[ 7 ].item.selectionCallbacks.onClickedCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandCallback != null )
			{
				this._onCommandCallback( this, ENavigatorCommand.preset3 );
				this._lastCommand = ENavigatorCommand.preset3;
			}
		};
		
		this._functionButton[ 8 ].item.selectionCallbacks.onClickedCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandCallback != null )
			{
				this._onCommandCallback( this, ENavigatorCommand.preset4 );
				this._lastCommand = ENavigatorCommand.preset4;
			}
		};
		
		this._functionButton[ 9 ].item.selectionCallbacks.onClickedCallback += ( syvelinSelectionManager.SelectionData oData ) =>
		{
			if ( this._onCommandCallback != null )
			{
				this._onCommandCallback( this, ENavigatorCommand.preset5 );
				this._lastCommand = ENavigatorCommand.preset5;
			}
		};
		
		// The saved offset is the label's z, taken from v3Z.
		this._zHeight = v3Z.z;
	}

	public void	Update()
	{
		// The layout is recomputed every frame, not only when size or screen change.
		this.update_presentation();
	}
	
	public void onDestroy()
	{
		// Terminates the label before the base item.
		this._textItem.Term();
		this._baseItem.Term();
	}
	
	/* attributs privates */
	void	onScreenChanged( float w, float h )
	{
		// A screen change triggers the same full relayout as a size change.
		this.update_presentation ();
	}
	
	void	onLayerChanged( GameObject oObj, Int32 previousLayer )
	{
		// Every child, including each function button, takes the layer of the object passed in, so
		// the whole pad stays on one layer.
		this._axis.item.layer
			= this._joystick.item.layer
			= this._baseItem.layer
			= this._textItem.gameObject.layer
			= oObj.layer;
		foreach ( syvelinIGui3dEveImageProController it in this._functionButton )
		{
			it.item.layer = oObj.layer;
		}
	}
	
	void	onSizeChanged( syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize )
	{
		this.update_presentation ();
	}
	
	void	onTransparencyChanged( float transparency )
	{
		// One transparency value is pushed to the backdrop, joystick, base, label and all ten
		// buttons.
		this._axis.item.transparency
			= this._joystick.item.transparency
			= this._baseItem.transparency
			= this._textItem.transparency
			= transparency;
		foreach ( syvelinIGui3dEveImageProController it in this._functionButton )
		{
			it.item.transparency = transparency;
		}
	}

	/// <summary>
	/// Reports a joystick click as the click command.
	/// </summary>
	void	onClicked( syvelinSelectionManager.SelectionData oData )
	{
		if ( this._onCommandCallback != null )
		{
			this._onCommandCallback( this, ENavigatorCommand.click );
			this._lastCommand = ENavigatorCommand.click;
		}
	}
	
	/// <summary>
	/// Reports joystick release as click through the release callback.
	/// </summary>
	void	onUpJoystick( syvelinSelectionManager.SelectionData oData )
	{
		if ( this._onCommandUpCallback != null )
		{
			this._onCommandUpCallback( this, ENavigatorCommand.click );
			this._lastCommand = ENavigatorCommand.click;
		}
	}
	
	/// <summary>
	/// Reports joystick press as click through the press callback.
	/// </summary>
	void	onDownJoystick( syvelinSelectionManager.SelectionData oData )
	{
		if ( this._onCommandDownCallback != null )
		{
			this._onCommandDownCallback( this, ENavigatorCommand.click );
			this._lastCommand = ENavigatorCommand.click;
		}
	}
	
	/// <summary>
	/// A new press re-enters the axis-choosing phase, makes the joystick draggable and re-enables
	/// sendCommand, so each press can fire one directional command.
	/// </summary>
	void	onDown( syvelinSelectionManager.SelectionData oData )
	{
		this.first = true;
		this._joystick.item.isDraggable = true;
		
		this.sendCommand = true;
	}
	
	void	onUp( syvelinSelectionManager.SelectionData oData )
	{
		// On release, all three drag axes are allowed again. If a behaviour exists, the running
		// co_SendCommand is stopped and co_InitPose is started. StopCoroutine with a name only
		// stops coroutines started with the string overload, which co_Manager uses.
		this._joystick.item.SetDragAxes( true, true, true );
			
		if ( this._behaviour != null )
		{
			this._behaviour.StopCoroutine( "co_SendCommand" );
			this._behaviour.StartCoroutine( "co_InitPose" );
		}
	}
	
	void	onMove( syvelinSelectionManager.SelectionData oData )
	{
		// With all four directions disabled, the drag is frozen: the choosing phase ends, and both
		// planar flags are passed false on every move.
		if ( this._upAxis == false &&
			 this._downAxis == false &&
			 this._leftAxis == false &&
			 this._rightAxis == false )
		{
			this.first = false;
			this._joystick.item.SetDragAxes( false, false, true );
		}
		
		if ( this.first == true )
		{
			// Angle works on the pointer delta from syvelinHIDManager, not on the joystick
			// position. An up or down gesture passes (false, true, true), and a left or right
			// gesture passes (true, false, true).
			EGesture	eGesture = this.Angle( syvelinHIDManager.deltaPosition.normalized );
			if ( eGesture == EGesture.down || eGesture == EGesture.up )
			{
				this._joystick.item.SetDragAxes( false, true, true );
			}
			else if ( eGesture == EGesture.right || eGesture == EGesture.left )
			{
				this._joystick.item.SetDragAxes( true, false, true );
			}
			
			// Once the joystick is more than 0.04 from rest on either axis, the axis choice stops
			// changing for the rest of the drag. Rest is (0, 0), because update_presentation gives
			// the joystick the base item's size.
			if ( Math.Abs( this._joystick.item.transform.localPosition.x ) > 0.04f || Math.Abs( this._joystick.item.transform.localPosition.y ) > 0.04f )
				this.first = false;
			// A disabled vertical pair forces the horizontal setting, and a disabled horizontal
			// pair forces the vertical one, overriding the gesture choice above.
			if ( this._upAxis == false && this._downAxis == false )
			{
				this._joystick.item.SetDragAxes( true, false, true );
			}
			if ( this._leftAxis == false && this._rightAxis == false )
			{
				this._joystick.item.SetDragAxes( false, true, true );
			}
		}
		
		// Bit 0 marks x inside ±maxX and bit 1 marks y inside ±maxY. Both set means the joystick
		// is back inside the box.
		Int32	iFlag = 0;
		Vector3	v3Local;
		
		//clamp box
		{
			v3Local = this._joystick.item.transform.localPosition;
			// Example with maxX 50: x = 60 is cut to 50 and, if allowed, starts left; x = -60
			// becomes -50 and starts rigth. x is tested before y, and sendCommand is then cleared,
			// so a y overflow in the same excursion sends nothing.
			if ( v3Local.x > maxX )
			{
				v3Local.x = maxX;
			
				if ( this.sendCommand == true )
				{
					this.co_Manager( ENavigatorCommand.left );
					this.sendCommand = false;
				}
			}
			else if ( v3Local.x < -maxX )
			{
				v3Local.x = -maxX;
			
				if ( this.sendCommand == true )
				{
					this.co_Manager( ENavigatorCommand.rigth );
					this.sendCommand = false;
				}
			}
			else
				iFlag |= 0x01;
			
			// y above maxY starts up and y below -maxY starts down, under the same single-shot
			// rule as x.
			if ( v3Local.y > maxY )
			{
				v3Local.y = maxY;
			
				if ( this.sendCommand == true )
				{
					this.co_Manager( ENavigatorCommand.up );
					this.sendCommand = false;
				}
			}
			else if ( v3Local.y < -maxY )
			{
				v3Local.y = -maxY;
			
				if ( this.sendCommand == true )
				{
					//forced on bottom
					this._joystick.item.transform.localPosition = new Vector3 (
						0,
						-maxY,
						this._joystick.item.transform.localPosition.z );
			
					// The down command is started only after the joystick has been moved to the
					// bottom limit.
					this.co_Manager( ENavigatorCommand.down );
					this.sendCommand = false;
				}
			}
			else
				iFlag |= 0x02;
		}
		
		// Back inside on both axes: every coroutine on the behaviour is stopped, not only
		// co_SendCommand, including a running co_InitPose. sendCommand is set again, so the next
		// edge crossing fires.
		if ( ( iFlag & 3 ) == 3 )
		{
			if ( this._behaviour != null )
			{
				this._behaviour.StopAllCoroutines();
			}
			this.sendCommand = true;
		}
		
		// The clamped position is written back last, so this handler never leaves the joystick
		// beyond ±maxX or ±maxY.
		this._joystick.item.transform.localPosition = v3Local;
	}
	
	/// <summary>
	/// Maps a direction to one of four gestures by its angle in degrees, counter-clockwise from +x.
	/// Example: (0.6, 0.8) gives about 53 degrees, in (45, 135], so up; (-1, 0) gives 180, so left.
	/// Each boundary goes to the sector below it: 45 is right, 135 up, 225 left and 315 down.
	/// </summary>
	EGesture	Angle( Vector3 rotationVector )
	{
		Single	fAngle = Mathf.Atan2(
									 rotationVector.y,
									 rotationVector.x ) * 180 / Mathf.PI;
		
		// Atan2 yields -180 to 180; adding 360 moves negatives into 180 to 360. For example, -90
		// becomes 270, which is down.
		if ( fAngle < 0 )
		{
			fAngle += 360;
		}
		
		if ( fAngle > 45 && fAngle <= 135 )
			return ( EGesture.up );
		else if ( fAngle > 135 && fAngle <= 225 )
			return ( EGesture.left );
		else if ( fAngle > 225 && fAngle <= 315 )
			return ( EGesture.down );
		else if ( fAngle > 315 && fAngle < 365 )
			return ( EGesture.right );
		else if ( fAngle >= 0 && fAngle <= 45 )
			return (EGesture.right );
		// Every angle in [0, 360) matches a branch above, so only a non-number angle reaches this
		// log and the unknow result.
		Debug.Log( fAngle );
		
		return ( EGesture.unknow );
	}

	/// <summary>
	/// Places every child from the base item's size. (0, 0) is the base's top-left corner, x grows
	/// to the right, y goes negative downward, and each child is placed by its own top-left corner.
	/// </summary>
	void	update_presentation()
	{
		this._joystick.item.size = this._baseItem.size;
		// The joystick gets the base size, so both offsets are zero and this returns it to rest
		// 0.002 below the base in z. Because Update calls this every frame, any offset onMove sets
		// is also overwritten on the next Update.
		this._joystick.item.transform.localPosition = new Vector3((this._baseItem.size.x - this._joystick.item.size.x) / 2f, -(this._baseItem.size.y - this._joystick.item.size.y) / 2f, this._baseItem.transform.localPosition.z - 0.002f);
		
		// Example: a 900 x 450 base gives maxX = maxY = 450 / 9 = 50. The axis is then 400 x 400
		// and sits at (250, -25), centred, 0.001 below the base in z.
		if ( this._baseItem.size.x >= this._baseItem.size.y )
			this.maxX = this.maxY = this._baseItem.size.y / 9;
		else
			this.maxX = this.maxY = this._baseItem.size.x / 9;

		this._axis.item.size = new Vector3( this.maxX * 8, this.maxY * 8 );
		this._axis.item.transform.localPosition = new Vector3( (this._baseItem.size.x - this._axis.item.size.x) / 2, (-(this._baseItem.size.y - this._axis.item.size.y)) / 2, this._baseItem.transform.localPosition.z - 0.001f );

		
		// Buttons are squares a fifth of the shorter side; in the 900 x 450 example, each is 90 x
		// 90.
		for ( Int32 ii = 0; ii < this._functionButton.Length; ++ii )
		{
			if ( this._baseItem.size.x > this._baseItem.size.y )
				this._functionButton[ ii ].item.size = new Vector3( this._baseItem.size.y / 5, this._baseItem.size.y / 5 );
			else
				this._functionButton[ ii ].item.size = new Vector3( this._baseItem.size.x / 5, this._baseItem.size.x / 5 );
		}
		
		var	fMarge = (this._baseItem.size.x - this._functionButton[ 0 ].item.size.x) / 6;
		// Buttons 0 to 3 fill the top-left, top-right, bottom-left and bottom-right corners. All
		// buttons sit 0.001 below the joystick in z, which is 0.003 below the base.
		this._functionButton[ 0 ].item.transform.localPosition = new Vector3( 0, 0, this._joystick.item.transform.localPosition.z - 0.001f );

		this._functionButton[ 1 ].item.transform.localPosition = new Vector3( this._baseItem.size.x - this._functionButton[ 1 ].item.size.x, 0, this._joystick.item.transform.localPosition.z - 0.001f );

		this._functionButton[ 2 ].item.transform.localPosition = new Vector3( 0, -(this._baseItem.size.y - this._functionButton[ 2 ].item.size.y), this._joystick.item.transform.localPosition.z - 0.001f );
		
		// The bottom-right y borrows button 2's size, which equals button 3's because all buttons
		// get the same size above.
		this._functionButton[ 3 ].item.transform.localPosition = new Vector3( this._baseItem.size.x - this._functionButton[ 3 ].item.size.x, -(this._baseItem.size.y - this._functionButton[ 2 ].item.size.y), this._joystick.item.transform.localPosition.z - 0.001f );

		// Buttons 4 to 6 share the top row, centred in the left half, the whole width and the
		// right half. With the example sizes, their x values are (450 - 90) / 2 = 180, (900 - 90)
		// / 2 = 405 and 180 + 450 = 630.
		this._functionButton[ 4 ].item.transform.localPosition = new Vector3( (this._baseItem.size.x / 2 - this._functionButton[ 4 ].item.size.x) / 2, 0, this._joystick.item.transform.localPosition.z - 0.001f );
		this._functionButton[ 5 ].item.transform.localPosition = new Vector3( (this._baseItem.size.x - this._functionButton[ 5 ].item.size.x) / 2, 0, this._joystick.item.transform.localPosition.z - 0.001f );
		this._functionButton[ 6 ].item.transform.localPosition = new Vector3( ((this._baseItem.size.x / 2 - this._functionButton[ 6 ].item.size.x) / 2) + this._baseItem.size.x / 2, 0, this._joystick.item.transform.localPosition.z - 0.001f );

		// Buttons 7 to 9 repeat those x values on the bottom row and reuse button 2's y, so button
		// 2 must be placed before them.
		this._functionButton[ 7 ].item.transform.localPosition = new Vector3( (this._baseItem.size.x / 2 - this._functionButton[ 7 ].item.size.x) / 2, this._functionButton[ 2 ].item.transform.localPosition.y, this._joystick.item.transform.localPosition.z - 0.001f );
		this._functionButton[ 8 ].item.transform.localPosition = new Vector3( (this._baseItem.size.x - this._functionButton[ 8 ].item.size.x) / 2, this._functionButton[ 2 ].item.transform.localPosition.y, this._joystick.item.transform.localPosition.z - 0.001f );
		this._functionButton[ 9 ].item.transform.localPosition = new Vector3( ((this._baseItem.size.x / 2 - this._functionButton[ 9 ].item.size.x) / 2) + this._baseItem.size.x / 2, this._functionButton[ 2 ].item.transform.localPosition.y, this._joystick.item.transform.localPosition.z - 0.001f );
	}
	
	/// <summary>
	/// Stores a time for up, down, left, rigth, function0 to function3 or click. Any other command,
	/// including every preset, is silently ignored.
	/// </summary>
	public void	setCommandTime( float value, ENavigatorCommand command )
	{
		switch ( command )
		{
		case ENavigatorCommand.up:
			{
				this.upTime = value;
			}
			break;

		case ENavigatorCommand.down:
			{
				this.downTime = value;
			}
			break;

		case ENavigatorCommand.left:
			{
				this.leftTime = value;
			}
			break;

		case ENavigatorCommand.rigth:
			{
				this.rigthTime = value;
			}
			break;

		case ENavigatorCommand.function0:
			{
				this.function0Time = value;
			}
			break;

		case ENavigatorCommand.function1:
			{
				this.function1Time = value;
			}
			break;

		case ENavigatorCommand.function2:
			{
				this.function2Time = value;
			}
			break;

		case ENavigatorCommand.function3:
			{
				this.function3Time = value;
			}
			break;

		case ENavigatorCommand.click:
			{
				this.clickTime = value;
			}
			break;
		}
	}
	
	/// <summary>
	/// Returns the stored time, or -1 when the command has no slot or was never set. The result
	/// alone cannot tell those two cases apart.
	/// </summary>
	public float	getCommandTime( ENavigatorCommand command )
	{
		Single	fValue = -1;
		
		switch ( command )
		{
		case ENavigatorCommand.up:
			{
				fValue = this.upTime;
			}
			break;

		case ENavigatorCommand.down:
			{
				fValue = this.downTime;
			}
			break;

		case ENavigatorCommand.left:
			{
				fValue = this.leftTime;
			}
			break;

		case ENavigatorCommand.rigth:
			{
				fValue = this.rigthTime;
			}
			break;

		case ENavigatorCommand.function0:
			{
				fValue = this.function0Time;
			}
			break;

		case ENavigatorCommand.function1:
			{
				fValue = this.function1Time;
			}
			break;

		case ENavigatorCommand.function2:
			{
				fValue = this.function2Time;
			}
			break;

		case ENavigatorCommand.function3:
			{
				fValue = this.function3Time;
			}
			break;

		case ENavigatorCommand.click:
			{
				fValue = this.clickTime;
			}
			break;
		}
		
		return ( fValue );
	}
	
	/// <summary>
	/// Copies the normal and selected icon settings onto the button mapped from command. It also
	/// adds press and release handlers that show the skin's empty circle in the selection colour
	/// while held and clear it on release. Each call adds another pair of handlers, so repeat calls
	/// for one button stack them. switchState is applied only when isSwitch is true, and commands
	/// outside function0 to 3 and preset0 to 5 change nothing.
	/// </summary>
	public void setFunctionButton( Texture2D icon, Color32 color, Vector2 iconOffset, Vector2 iconSize, Texture2D iconSelected, Color32 colorSelected, Vector2 iconSelectedOffset, Vector2 iconSelectedSize, ENavigatorCommand command, Boolean isSwitch, Boolean switchState = false )
	{
		switch ( command )
		{
		case ENavigatorCommand.function0:
			{
				// All ten entries are filled in onAwake, so this check only matters before that
				// runs.
				if ( this._functionButton[ 0 ] != null )
				{
					this._functionButton[ 0 ].image = icon;
					this._functionButton[ 0 ].imageColor = color;
					this._functionButton[ 0 ].imageTextureOffset = iconOffset;
					this._functionButton[ 0 ].imageTextureSize = iconSize;
					this._functionButton[ 0 ].imageSelected = iconSelected;
					this._functionButton[ 0 ].imageSelectedColor = colorSelected;
					this._functionButton[ 0 ].imageSelectedTextureOffset = iconSelectedOffset;
					this._functionButton[ 0 ].imageSelectedTextureSize = iconSelectedSize;
					this._functionButton[ 0 ].isSwitch = isSwitch;
				
					this._functionButton[ 0 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						// The image is read when the event fires, not when this method ran, so a
						// button whose icon is later set to null stops highlighting.
						if ( this._functionButton[ 0 ].image != null )
						{
							this._functionButton[ 0 ].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
							this._functionButton[ 0 ].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
						}
					};
				
					this._functionButton[ 0 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 0 ].image != null )
						{
							this._functionButton[ 0 ].item.mesh.texture = null;
							this._functionButton[ 0 ].item.mesh.color = new Color32( 0, 0, 0, 0 );
						}
					};
				
					// The initial switch state is applied after isSwitch is set, so the button is
					// already in switch mode when it receives it.
					if ( isSwitch == true )
					{
						this._functionButton[ 0 ].SetSwitchState( switchState );
					}
				}
			}
			break;

		case ENavigatorCommand.function1:
			{
				if ( this._functionButton[ 1 ] != null )
				{
					this._functionButton[ 1 ].image = icon;
					this._functionButton[ 1 ].imageColor = color;
					this._functionButton[ 1 ].imageTextureOffset = iconOffset;
					this._functionButton[ 1 ].imageTextureSize = iconSize;
					this._functionButton[ 1 ].imageSelected = iconSelected;
					this._functionButton[ 1 ].imageSelectedColor = colorSelected;
					this._functionButton[ 1 ].imageSelectedTextureOffset = iconSelectedOffset;
					this._functionButton[ 1 ].imageSelectedTextureSize = iconSelectedSize;
					this._functionButton[ 1 ].isSwitch = isSwitch;
				
					this._functionButton[ 1 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 1 ].image != null )
						{
							this._functionButton[ 1 ].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
							this._functionButton[ 1 ].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
						}
					};
				
					this._functionButton[ 1 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 1 ].image != null )
						{
							this._functionButton[ 1 ].item.mesh.texture = null;
							this._functionButton[ 1 ].item.mesh.color = new Color32( 0, 0, 0, 0 );
						}
					};
				
					if ( isSwitch == true )
					{
						this._functionButton[ 1 ].SetSwitchState( switchState );
					}
				}
			}
			break;

		case ENavigatorCommand.function2:
			{
				if ( this._functionButton[ 2 ] != null )
				{
					this._functionButton[ 2 ].image = icon;
					this._functionButton[ 2 ].imageColor = color;
					this._functionButton[ 2 ].imageTextureOffset = iconOffset;
					this._functionButton[ 2 ].imageTextureSize = iconSize;
					this._functionButton[ 2 ].imageSelected = iconSelected;
					this._functionButton[ 2 ].imageSelectedColor = colorSelected;
					this._functionButton[ 2 ].imageSelectedTextureOffset = iconSelectedOffset;
					this._functionButton[ 2 ].imageSelectedTextureSize = iconSelectedSize;
					this._functionButton[ 2 ].isSwitch = isSwitch;
				
					this._functionButton[ 2 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 2 ].image != null )
						{
							this._functionButton[ 2 ].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
							this._functionButton[ 2 ].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
						}
					};
				
					this._functionButton[ 2 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 2 ].image != null )
						{
							this._functionButton[ 2 ].item.mesh.texture = null;
							this._functionButton[ 2 ].item.mesh.color = new Color32( 0, 0, 0, 0 );
						}
					};
				
					if ( isSwitch == true )
					{
						this._functionButton[ 2 ].SetSwitchState( switchState );
					}
				}
			}
			break;

		case ENavigatorCommand.function3:
			{
				if ( this._functionButton[ 3 ] != null )
				{
					this._functionButton[ 3 ].image = icon;
					this._functionButton[ 3 ].imageColor = color;
					this._functionButton[ 3 ].imageTextureOffset = iconOffset;
					this._functionButton[ 3 ].imageTextureSize = iconSize;
					this._functionButton[ 3 ].imageSelected = iconSelected;
					this._functionButton[ 3 ].imageSelectedColor = colorSelected;
					this._functionButton[ 3 ].imageSelectedTextureOffset = iconSelectedOffset;
					this._functionButton[ 3 ].imageSelectedTextureSize = iconSelectedSize;
					this._functionButton[ 3 ].isSwitch = isSwitch;
				
					this._functionButton[ 3 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 3 ].image != null )
						{
							this._functionButton[ 3 ].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
							this._functionButton[ 3 ].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
						}
					};
				
					this._functionButton[ 3 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 3 ].image != null )
						{
							this._functionButton[ 3 ].item.mesh.texture = null;
							this._functionButton[ 3 ].item.mesh.color = new Color32( 0, 0, 0, 0 );
						}
					};
				
					if ( isSwitch == true )
					{
						this._functionButton[ 3 ].SetSwitchState( switchState );
					}
				}
			}
			break;

		// Preset cases use buttons 4 to 9, the same offset as in onAwake and setValue.
		case ENavigatorCommand.preset0:
			{
				if ( this._functionButton[ 4 ] != null )
				{
					this._functionButton[ 4 ].image = icon;
					this._functionButton[ 4 ].imageColor = color;
					this._functionButton[ 4 ].imageTextureOffset = iconOffset;
					this._functionButton[ 4 ].imageTextureSize = iconSize;
					this._functionButton[ 4 ].imageSelected = iconSelected;
					this._functionButton[ 4 ].imageSelectedColor = colorSelected;
					this._functionButton[ 4 ].imageSelectedTextureOffset = iconSelectedOffset;
					this._functionButton[ 4 ].imageSelectedTextureSize = iconSelectedSize;
					this._functionButton[ 4 ].isSwitch = isSwitch;
				
					this._functionButton[ 4 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 4 ].image != null )
						{
							this._functionButton[ 4 ].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
							this._functionButton[ 4 ].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
						}
					};
				
					this._functionButton[ 4 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 4 ].image != null )
						{
							this._functionButton[ 4 ].item.mesh.texture = null;
							this._functionButton[ 4 ].item.mesh.color = new Color32( 0, 0, 0, 0 );
						}
					};
				
					if ( isSwitch == true )
					{
						this._functionButton[ 4 ].SetSwitchState( switchState );
					}
				}
			}
			break;

		case ENavigatorCommand.preset1:
			{
				if ( this._functionButton[ 5 ] != null )
				{
					this._functionButton[ 5 ].image = icon;
					this._functionButton[ 5 ].imageColor = color;
					this._functionButton[ 5 ].imageTextureOffset = iconOffset;
					this._functionButton[ 5 ].imageTextureSize = iconSize;
					this._functionButton[ 5 ].imageSelected = iconSelected;
					this._functionButton[ 5 ].imageSelectedColor = colorSelected;
					this._functionButton[ 5 ].imageSelectedTextureOffset = iconSelectedOffset;
					this._functionButton[ 5 ].imageSelectedTextureSize = iconSelectedSize;
					this._functionButton[ 5 ].isSwitch = isSwitch;
				
					this._functionButton[ 5 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 5 ].image != null )
						{
							this._functionButton[ 5 ].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
							this._functionButton[ 5 ].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
						}
					};
				
					this._functionButton[ 5 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 5 ].image != null )
						{
							this._functionButton[ 5 ].item.mesh.texture = null;
							this._functionButton[ 5 ].item.mesh.color = new Color32( 0, 0, 0, 0 );
						}
					};
				
					if ( isSwitch == true )
					{
						this._functionButton[ 5 ].SetSwitchState( switchState );
					}
				}
			}
			break;

		case ENavigatorCommand.preset2:
			{
				if ( this._functionButton[ 6 ] != null )
				{
					this._functionButton[ 6 ].image = icon;
					this._functionButton[ 6 ].imageColor = color;
					this._functionButton[ 6 ].imageTextureOffset = iconOffset;
					this._functionButton[ 6 ].imageTextureSize = iconSize;
					this._functionButton[ 6 ].imageSelected = iconSelected;
					this._functionButton[ 6 ].imageSelectedColor = colorSelected;
					this._functionButton[ 6 ].imageSelectedTextureOffset = iconSelectedOffset;
					this._functionButton[ 6 ].imageSelectedTextureSize = iconSelectedSize;
					this._functionButton[ 6 ].isSwitch = isSwitch;
				
					this._functionButton[ 6 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 6 ].image != null )
						{
							this._functionButton[ 6 ].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
							this._functionButton[ 6 ].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
						}
					};
				
					this._functionButton[ 6 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 6 ].image != null )
						{
							this._functionButton[ 6 ].item.mesh.texture = null;
							this._functionButton[ 6 ].item.mesh.color = new Color32( 0, 0, 0, 0 );
						}
					};
				
					if ( isSwitch == true )
					{
						this._functionButton[ 6 ].SetSwitchState( switchState );
					}
				}
			}
			break;
			
		case ENavigatorCommand.preset3:
			{
				if ( this._functionButton[ 7 ] != null )
				{
					this._functionButton[ 7 ].image = icon;
					this._functionButton[ 7 ].imageColor = color;
					this._functionButton[ 7 ].imageTextureOffset = iconOffset;
					this._functionButton[ 7 ].imageTextureSize = iconSize;
					this._functionButton[ 7 ].imageSelected = iconSelected;
					this._functionButton[ 7 ].imageSelectedColor = colorSelected;
					this._functionButton[ 7 ].imageSelectedTextureOffset = iconSelectedOffset;
					this._functionButton[ 7 ].imageSelectedTextureSize = iconSelectedSize;
					this._functionButton[ 7 ].isSwitch = isSwitch;
				
					this._functionButton[ 7 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 7 ].image != null )
						{
							this._functionButton[ 7 ].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
							this._functionButton[ 7 ].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
						}
					};
				
					this._functionButton[ 7 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 7 ].image != null )
						{
							this._functionButton[ 7 ].item.mesh.texture = null;
							this._functionButton[ 7 ].item.mesh.color = new Color32( 0, 0, 0, 0 );
						}
					};
				
					if ( isSwitch == true )
					{
						this._functionButton[ 7 ].SetSwitchState( switchState );
					}
				}
			}
			break;
		case ENavigatorCommand.preset4:
			{
				if ( this._functionButton[ 8 ] != null )
				{
					this._functionButton[ 8 ].image = icon;
					this._functionButton[ 8 ].imageColor = color;
					this._functionButton[ 8 ].imageTextureOffset = iconOffset;
					this._functionButton[ 8 ].imageTextureSize = iconSize;
					this._functionButton[ 8 ].imageSelected = iconSelected;
					this._functionButton[ 8 ].imageSelectedColor = colorSelected;
					this._functionButton[ 8 ].imageSelectedTextureOffset = iconSelectedOffset;
					this._functionButton[ 8 ].imageSelectedTextureSize = iconSelectedSize;
					this._functionButton[ 8 ].isSwitch = isSwitch;
				
					this._functionButton[ 8 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 8 ].image != null )
						{
							this._functionButton[ 8 ].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
							this._functionButton[ 8 ].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
						}
					};
				
					this._functionButton[ 8 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 8 ].image != null )
						{
							this._functionButton[ 8 ].item.mesh.texture = null;
							this._functionButton[ 8 ].item.mesh.color = new Color32( 0, 0, 0, 0 );
						}
					};
				
					if ( isSwitch == true )
					{
						this._functionButton[ 8 ].SetSwitchState( switchState );
					}
				}
			}
			break;
		case ENavigatorCommand.preset5:
			{
				if ( this._functionButton[ 9 ] != null )
				{
					this._functionButton[ 9 ].image = icon;
					this._functionButton[ 9 ].imageColor = color;
					this._functionButton[ 9 ].imageTextureOffset = iconOffset;
					this._functionButton[ 9 ].imageTextureSize = iconSize;
					this._functionButton[ 9 ].imageSelected = iconSelected;
					this._functionButton[ 9 ].imageSelectedColor = colorSelected;
					this._functionButton[ 9 ].imageSelectedTextureOffset = iconSelectedOffset;
					this._functionButton[ 9 ].imageSelectedTextureSize = iconSelectedSize;
					this._functionButton[ 9 ].isSwitch = isSwitch;
				
					this._functionButton[ 9 ].item.selectionCallbacks.onDownCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 9 ].image != null )
						{
							this._functionButton[ 9 ].item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
							this._functionButton[ 9 ].item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
						}
					};
				
					this._functionButton[ 9 ].item.selectionCallbacks.onUpCallback += ( syvelinSelectionManager.SelectionData oData ) =>
					{
						if ( this._functionButton[ 9 ].image != null )
						{
							this._functionButton[ 9 ].item.mesh.texture = null;
							this._functionButton[ 9 ].item.mesh.color = new Color32( 0, 0, 0, 0 );
						}
					};
				
					if ( isSwitch == true )
					{
						this._functionButton[ 9 ].SetSwitchState( switchState );
					}
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Sets one direction's flag; any other gesture, such as unknow, only re-applies the texture.
	/// The texture rules are: all four off hides the graphic, both vertical off shows the X
	/// texture, both horizontal off shows the Y texture, otherwise the full axis texture. A single
	/// direction off, such as only up, still shows the full texture and does not restrict dragging
	/// in onMove.
	/// </summary>
	public void	setAxis( EGesture gesture, bool value )
	{
		//axis
		{
			switch ( gesture )
			{
			case EGesture.up:
				this._upAxis = value;
				break;
			
			case EGesture.down:
				this._downAxis = value;
				break;
			 
			case EGesture.left:
				this._leftAxis = value;
				break;
			 
			case EGesture.right:
				this._rightAxis = value;
				break;
			}
			// The all-off check must come first, since it also satisfies both pair checks below.
			if ( this._upAxis == false && this._downAxis == false && this._leftAxis == false && this._rightAxis == false )
			{
				this._axis.item.mesh.texture = null;
				this._axis.item.mesh.color = new Color32( 0, 0, 0, 0 );
			}
			else if ( this._upAxis == false && this._downAxis == false )
			{
				this._axis.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAxisXTexture;
				this._axis.item.mesh.color = new Color32( 186, 186, 186, 255 );
			}
			else if ( this._leftAxis == false && this._rightAxis == false )
			{
				this._axis.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAxisYTexture;
				this._axis.item.mesh.color = new Color32( 186, 186, 186, 255 );
			}
			else
			{
				this._axis.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAxisTexture;
				this._axis.item.mesh.color = new Color32( 186, 186, 186, 255 );
			}
		}
	}
	
	/// <summary>
	/// Pushes a switch state to the mapped button only if setFunctionButton configured it as a
	/// switch. Other buttons and other commands are left unchanged.
	/// </summary>
	public void	setValue( bool value, ENavigatorCommand command  )
	{
		switch ( command )
		{
			case ENavigatorCommand.function0:
			if ( this._functionButton[ 0 ].isSwitch == true )
			{
				this._functionButton[ 0 ].SetSwitchState( value );
			}
			break;
			case ENavigatorCommand.function1:
			if ( this._functionButton[ 1 ].isSwitch == true )
			{
				this._functionButton[ 1 ].SetSwitchState( value );
			}
			break;
			case ENavigatorCommand.function2:
			if ( this._functionButton[ 2 ].isSwitch == true )
			{
				this._functionButton[ 2 ].SetSwitchState( value );
			}
			break;
			case ENavigatorCommand.function3:
			if ( this._functionButton[ 3 ].isSwitch == true )
			{
				this._functionButton[ 3 ].SetSwitchState( value );
			}
			break;
			case ENavigatorCommand.preset0:
			if ( this._functionButton[ 4 ].isSwitch == true )
			{
				this._functionButton[ 4 ].SetSwitchState( value );
			}
			break;
			case ENavigatorCommand.preset1:
			if ( this._functionButton[ 5 ].isSwitch == true )
			{
				this._functionButton[ 5 ].SetSwitchState( value );
			}
			break;
			case ENavigatorCommand.preset2:
			if ( this._functionButton[ 6 ].isSwitch == true )
			{
				this._functionButton[ 6 ].SetSwitchState( value );
			}
			break;
			case ENavigatorCommand.preset3:
			if ( this._functionButton[ 7 ].isSwitch == true )
			{
				this._functionButton[ 7 ].SetSwitchState( value );
			}
			break;
			case ENavigatorCommand.preset4:
			if ( this._functionButton[ 8 ].isSwitch == true )
			{
				this._functionButton[ 8 ].SetSwitchState( value );
			}
			break;
			case ENavigatorCommand.preset5:
			if ( this._functionButton[ 9 ].isSwitch == true )
			{
				this._functionButton[ 9 ].SetSwitchState( value );
			}
			break;
		}
	}
	/// <summary>
	/// Starts the behaviour's co_SendCommand coroutine by name with one of the four directions; any
	/// other command, or a null behaviour, does nothing. Starting it by name is what lets onUp stop
	/// it later with StopCoroutine and the same string.
	/// </summary>
	void	co_Manager( ENavigatorCommand eCommand )
	{
		if ( this._behaviour != null )
		{
			switch ( eCommand )
			{
			case ENavigatorCommand.up:
				this._behaviour.StartCoroutine( "co_SendCommand", ENavigatorCommand.up );
				break;
			case ENavigatorCommand.down:
				this._behaviour.StartCoroutine( "co_SendCommand", ENavigatorCommand.down );
				break;
			case ENavigatorCommand.left:
				this._behaviour.StartCoroutine( "co_SendCommand", ENavigatorCommand.left );
				break;
			case ENavigatorCommand.rigth:
				this._behaviour.StartCoroutine( "co_SendCommand", ENavigatorCommand.rigth );
				break;
			}
		}
	}
}
