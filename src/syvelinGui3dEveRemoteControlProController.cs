using UnityEngine;
using System.Collections.Generic;




public delegate void syvelinGui3dEveRemoteControlDownNavigatorProEvent(syvelinIGui3dEveRemoteControlProController sender, ENavigatorCommand value);
public delegate void syvelinGui3dEveRemoteControlUpNavigatorProEvent(syvelinIGui3dEveRemoteControlProController sender, ENavigatorCommand value);

/// <summary>
/// syvelinGui3dEveRemoteControlProController.
/// </summary>
public class syvelinGui3dEveRemoteControlProController : syvelinIGui3dEveRemoteControlProController, syvelinIGui3dBaseController
{
	#region attributes
	/// <summary>
	/// Wrapped button that supplies this panel's `item`, `text` and base depth. `Update`, `onAwake`
	/// and `onDestroy` are forwarded to it, and every child widget below is parented to its
	/// transform, so positions here are local to it.
	/// </summary>
	private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
	/// <summary>
	/// Top row of source buttons, one per entry of `remoteData.multimediaDevices`. `Init` adds them
	/// in device order, so a child's index, its button ID and its device index all match, and
	/// `switchSource` relies on that when it indexes `children` by `selectedButton`.
	/// </summary>
	private syvelinIGui3dListProController _sourcesList;
	/// <summary>
	/// Navigator widget in the middle area. It shares that area with the pads and the list view, so
	/// it is deactivated whenever one of them is shown and reactivated when they are torn down, if
	/// the device has a navigator.
	/// </summary>
	private syvelinIGui3dEveRemoteNavigatorProController _remoteController;
	/// <summary>
	/// Bottom-left corner button, created only when the current device's `KeyPad` has at least one
	/// key. Its click toggles the left pad, and `switchSource` destroys and recreates it on each
	/// switch so that its click handler captures the new device.
	/// </summary>
	private syvelinIGui3dEveImageProController keyPadLeftButton;
    /// <summary>
    /// Bottom-right corner button, created when the current device has a `More` entry. Depending on
    /// that entry's type, its click toggles the right pad or the list view; like the left button,
    /// it is rebuilt on each source switch.
    /// </summary>
    private syvelinIGui3dEveImageProController keyPadRightButton;
    /// <summary>
    /// Left button pad, built from `KeyPad.Keys`. `createNumericPadLeft` destroys both pads before
    /// building one, so the two pads are not shown together.
    /// </summary>
    private syvelinIGui3dEveRemoteControlButtonMatrixProController _numericPadLeft;
	/// <summary>
	/// Right button pad, built from a `More` entry that is a `KeyPadModel`.
	/// </summary>
	private syvelinIGui3dEveRemoteControlButtonMatrixProController _numericPadRight;
	/// <summary>
	/// List view in the middle area, filled by the host's `buildListViewElement` callback; it is
	/// null while no list is shown.
	/// </summary>
	private syvelinIGui3dListProController _list;
	/// <summary>
	/// Full-width strip along the bottom edge, drawn behind the corner buttons (local z -0.02
	/// against -0.021). It is kept active only for devices that have a `KeyPad` or a `More` entry.
	/// </summary>
	private syvelinIGui3dButtonProController _downButton;
	/// <summary>
	/// Maps each left-pad button to its position in the pad. The number callbacks look up the
	/// pressed button here to get the key index they report, instead of capturing the loop counter.
	/// </summary>
	private Dictionary<syvelinIGui3dEveImageProController, int> numericPadDctLeft = new Dictionary<syvelinIGui3dEveImageProController, int>();
	/// <summary>
	/// Same mapping as `numericPadDctLeft`, for the right pad; key indices reported by that pad
	/// come from here.
	/// </summary>
	private Dictionary<syvelinIGui3dEveImageProController, int> numericPadDctRight = new Dictionary<syvelinIGui3dEveImageProController, int>();
	/// <summary>
	/// Model passed to `Init`. Pad and icon code indexes it with `selectedButton`, and the
	/// `setValue` overloads store switch states in it, so pads and function buttons rebuilt later
	/// start from the stored state.
	/// </summary>
	private RemoteControllerModel remoteData;


    private syvelinIGui3dEvePopUpProController popup;
	/// <summary>
	/// Index of the active device. It is 0 after `Init`, matching the first source button being
	/// painted as selected, and it is passed as the source index in every forwarded navigator and
	/// pad event.
	/// </summary>
	private int selectedButton = 0;
	/// <summary>
	/// Host callback that `createListView` calls once per list entry with this controller, the list
	/// model, the entry index and the navigator width. The host can reach the new list through
	/// `listView` to add rows.
	/// </summary>
	private syvelinGui3dEveRemoteControlBuilListViewProEvent _buildListViewElement;
	/// <summary>
	/// Host callback run before a list or pad replaces the middle area, when a source switch
	/// removes the list, and in `onDestroy`, so the host can release whatever it added to
	/// `listView`.
	/// </summary>
	private syvelinGui3dEveRemoteControlDestroyListViewProEvent _destroyListView;


	/// <summary>
	/// Thin mesh at the panel's top-left corner, inactive until `isFeedbackBarVisible` is set to
	/// true.
	/// </summary>
	private syvelinGui3dMesh _feedbackBar;
	private syvelinGui3dEveRemoteControlProEvent _onDownElementClick;
	private syvelinGui3dEveRemoteControlProEvent _onDownElementPointerDown;
	private syvelinGui3dEveRemoteControlProEvent _onDownElementPointerUp;

	private syvelinGui3dEveRemoteControlNumericPadProEvent _onNumberCallback;
	private syvelinGui3dEveRemoteControlNumericPadProEvent _onNumberUpCallback;
	private syvelinGui3dEveRemoteControlNumericPadProEvent _onNumberDownCallback;

	private syvelinGui3dEveRemoteControlNavigatorProEvent _onNavigatorEvent;
	private syvelinGui3dEveRemoteControlNavigatorProEvent _onNavigatorDownEvent;
	private syvelinGui3dEveRemoteControlNavigatorProEvent _onNavigatorUpEvent;

	/// <summary>
	/// Depth offset added to `_base.zHeight` by the `zHeight` getter; `onAwake` sets it to -0.001.
	/// </summary>
	private float _zHeight;

	/// <summary>
	/// The list view currently shown, or null when the middle area holds the navigator or a pad.
	/// </summary>
	public syvelinIGui3dListProController listView
	{
		get{ return _list; }
	}

	public syvelinGui3dEveRemoteControlBuilListViewProEvent buildListViewElement
	{
		get{ return _buildListViewElement; }
		set{ _buildListViewElement = value; }
	}

	public syvelinGui3dEveRemoteControlDestroyListViewProEvent destroyListView
	{
		get{ return _destroyListView; }
		set{ _destroyListView = value; }
	}

	/// <summary>
	/// Reads and sets the feedback bar's active flag directly, so it needs `onAwake` to have
	/// created the bar first.
	/// </summary>
	public bool isFeedbackBarVisible{
		
		get { return _feedbackBar.gameObject.activeSelf; }
		set {  _feedbackBar.gameObject.SetActive (value); }
	}

	public syvelinGui3dEveRemoteControlProEvent onDownElementClick
	{
		get { return _onDownElementClick; }
		set { _onDownElementClick = value;}
	}

	public syvelinGui3dEveRemoteControlProEvent onDownElementPointerDown
	{
		get { return _onDownElementPointerDown; }
		set { _onDownElementPointerDown = value;}
	}

	public syvelinGui3dEveRemoteControlProEvent onDownElementPointerUp
	{
		get { return _onDownElementPointerUp; }
		set { _onDownElementPointerUp = value;}
	}

	public syvelinGui3dEveRemoteControlNumericPadProEvent onNumberCallback
	{
		get { return _onNumberCallback; }
		set { _onNumberCallback = value;}
	}

	public syvelinGui3dEveRemoteControlNumericPadProEvent onNumberUpCallback
	{
		get { return _onNumberUpCallback; }
		set { _onNumberUpCallback = value;}
	}

	public syvelinGui3dEveRemoteControlNumericPadProEvent onNumberDownCallback
	{
		get { return _onNumberDownCallback; }
		set { _onNumberDownCallback = value;}
	}

	public syvelinGui3dEveRemoteControlNavigatorProEvent onNavigatorEvent
	{
		get { return _onNavigatorEvent; }
		set { _onNavigatorEvent = value;}
	}

	public syvelinGui3dEveRemoteControlNavigatorProEvent onNavigatorDownEvent
	{
		get { return _onNavigatorDownEvent; }
		set { _onNavigatorDownEvent = value;}
	}

	public syvelinGui3dEveRemoteControlNavigatorProEvent onNavigatorUpEvent
	{
		get { return _onNavigatorUpEvent; }
		set { _onNavigatorUpEvent = value;}
	}

    public syvelinIGui3dItem item{

        get { return _base.item; }
    }

    public syvelinIGui3dMeshText text {

        get { return _base.text; }
    }

    /// <summary>
    /// Base depth plus `_zHeight`. For example, a base depth of 0.5 reports 0.499 after `onAwake`.
    /// </summary>
    public float zHeight {

        get { return _base.zHeight + _zHeight; }
    }
	#endregion

	#region syvelinIGui3dBaseController
	/// <summary>
	/// Lays the panel out again on every call after the base update, so size or content changes
	/// made between calls show up without an explicit refresh.
	/// </summary>
	public void Update()
	{
        _base.Update();

        update_presentation();
    }
	#endregion

	#region syvelinGui3dButtonProController callback delegates

    /// <summary>
    /// Creates all fixed child widgets and wires their events. Everything else in the class uses
    /// the fields set here, so this must run before `Init`, `update_presentation` or any item
    /// callback.
    /// </summary>
    public void onAwake(MonoBehaviour behaviour)
	{
        _base.onAwake(behaviour);

        _base.onGfxStateCallback += onGfxState;

		// Screen and size changes trigger a full re-layout, while layer and transparency changes
		// are copied to the children by the handlers below.
		item.onScreenChangedCallback 	+= onScreenChanged;
		item.onLayerChangedCallback 	+= onLayerChanged;
		item.onSizeChangedCallback 		+= onSizeChanged;
		item.onTransparencyCallback 	+= onTransparencyChanged;

		_base.text.text 				= "";
		_base.item.mesh.texture 		= syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_base.item.mesh.color 			= syvelin.Unity.Gui.System.skin.eveBackgroundColorC;

		text.Update ();

		// The offset sits 0.001 below the base depth. The feedback bar is placed at it, and
		// `_zHeight` is derived from it at the end of this method.
		Vector3 offset = Vector3.zero;
		offset.z = _base.zHeight + (-0.001f); 

		//==================source list view for controller=============================================

		_sourcesList = syvelin.Unity.Gui.System.CreateList();
		// The top row has no texture, a black colour, horizontal layout, no outline and an active
		// scroll bar.
		_sourcesList.item.name = "_upList";
		_sourcesList.item.transform.parent = _base.item.transform;

		_sourcesList.item.mesh.texture = null;
		_sourcesList.item.mesh.color = Color.black;
		_sourcesList.horizontal = true;
		_sourcesList.outline = false;
		_sourcesList.scrollBar.item.isActive = true;

        //==================remote controller view=============================================
        _remoteController = msFactory.CreateRemoteNavigator();
		_remoteController.item.transform.parent = _base.item.transform;
		_remoteController.item.name = "_remoteController";

		_remoteController.onCommandCallback += delegate(syvelinIGui3dEveRemoteNavigatorProController sender, ENavigatorCommand command) {

			if(_onNavigatorEvent != null)
			{
				_onNavigatorEvent(this, selectedButton, command);
			}
		};

		_remoteController.onCommandDownCallback += delegate(syvelinIGui3dEveRemoteNavigatorProController sender, ENavigatorCommand command) {

			if(_onNavigatorDownEvent != null)
			{
				_onNavigatorDownEvent(this, selectedButton, command);
			}
		};

		_remoteController.onCommandUpCallback += delegate(syvelinIGui3dEveRemoteNavigatorProController sender, ENavigatorCommand command) {

			if(_onNavigatorUpEvent != null)
			{
				_onNavigatorUpEvent(this, selectedButton, command);
			}
		};

		//==================down element=============================================

		_downButton = syvelin.Unity.Gui.System.CreateButton();
		_downButton.item.name = "_downButton";
        _downButton.onGfxStateCallback += delegate(syvelinIGui3dButtonProController a, syvelinGui3dButtonProController.EGfxState b) {
        };

		_downButton.item.transform.parent 	 = _base.item.transform;
		_downButton.item.mesh.texture 		 = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _downButton.item.mesh.color 		 = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _downButton.text.text = "";
        _downButton.Update();
        //==================circular feedback bar=============================================

        GameObject gObj = new GameObject("_feedbackBar");
		gObj.transform.parent = _base.item.transform;
		gObj.transform.localPosition = offset;

		_feedbackBar 	= new syvelinGui3dMesh(0);
		_feedbackBar.Init(gObj);
		_feedbackBar.color = syvelin.Unity.Gui.System.skin.eveFeedbackColor;
		_feedbackBar.size = item.size;
		_feedbackBar.gameObject.SetActive(false);
		_feedbackBar.Update();

		// Works out to -0.001: `offset.z` is `_base.zHeight` - 0.001, and the base depth is
		// subtracted again here.
		_zHeight = offset.z - _base.zHeight;
	}

	/// <summary>
	/// The host's list teardown runs first, while `_list` and its items still exist; then the
	/// feedback bar and the wrapped button are released.
	/// </summary>
	public void onDestroy()
	{
		if(_destroyListView != null)
		{
			_destroyListView(this);
		}

		_feedbackBar.Term();

		_base.onDestroy();
	}

	void onScreenChanged(float w, float h)
	{
            update_presentation();
	}

	/// <summary>
	/// Copies the new layer to every child that exists. The chained assignment sets both the
	/// navigator and the base, and the bottom strip takes the sources list's layer, which has just
	/// been set to the same value. The right pad is not set here; it gets the base layer on the
	/// next `update_presentation`.
	/// </summary>
	void onLayerChanged(GameObject gObj, int previousLayer)
	{
		_feedbackBar.gameObject.layer 	= gObj.layer;
		_remoteController.item.layer 	= _base.item.layer 	= gObj.layer;
		_sourcesList.item.layer 		= gObj.layer;
		_downButton.item.layer 			= _sourcesList.item.layer;

		if(_numericPadLeft != null)
		{
			_numericPadLeft.item.layer = gObj.layer;
		}

		if(keyPadLeftButton != null)
		{
            keyPadLeftButton.item.layer = gObj.layer;
        }

        if (keyPadRightButton != null)
        {
            keyPadRightButton.item.layer = gObj.layer;
        }

        if (_list != null)
		{
			_list.item.layer = gObj.layer;
		}
	}

	void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{

        update_presentation();
    }

	/// <summary>
	/// Pushes one transparency value through the feedback bar, sources list, navigator and base in
	/// a single chained assignment, then to the optional children that exist.
	/// </summary>
	void onTransparencyChanged(float transparency)
	{
		_feedbackBar.transparency 		= _sourcesList.item.transparency = _remoteController.item.transparency =  _base.item.transparency = transparency;

		if(_numericPadLeft != null)
		{
			_numericPadLeft.item.transparency = transparency;
		}
		if(keyPadLeftButton != null)
		{
			keyPadLeftButton.item.transparency = transparency;
		}
        if (keyPadRightButton != null)
        {
            keyPadRightButton.item.transparency = transparency;
        }
        if (_list != null)
		{
			_list.item.transparency = transparency;
		}
	}

    void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { }
    #endregion

    #region behaviour
    /// <summary>
    /// Lays out every child from `_base`'s size in row units R =
    /// `msUtility.CalculateHeightRow(0.0f)`, with y growing downward as negative values. For a 10
    /// by 6 base with R = 1: the top row is 10 by 1 at y 0, the corner buttons are 1 by 1 at y -5
    /// (left at x 0, right at x 9), and the bottom strip is 10 by 1 at y -5. The navigator is 10 by
    /// 4 at y -1 when a corner button exists, otherwise 10 by 5. Pads and the list copy the
    /// navigator's rectangle.
    /// </summary>
    private void update_presentation()
    {
        // Tiles the background texture once per row vertically; a base 6 rows tall gives a texture
        // size of (1, 6).
        _base.item.mesh.textureSize = new Vector2(1, _base.item.size.y / msUtility.CalculateHeightRow(0.0f));

        _base.text.containerSize = _base.item.size;
        _base.text.Update();

        //=================source list=============================
        _sourcesList.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0.0f));
		// The x term is 0 because the list is exactly as wide as the base. Its z is taken from the
		// base's own local z, minus 0.01.
		_sourcesList.item.transform.localPosition = new Vector3((_base.item.size.x - _sourcesList.item.size.x) / 2, 0, _base.item.transform.localPosition.z - 0.01f);

		//=================remote controller=======================
		if (keyPadLeftButton != null)
		{
			keyPadLeftButton.item.size = new Vector3(msUtility.CalculateHeightRow(0.0f), msUtility.CalculateHeightRow(0.0f));
			// Bottom-left cell: x 0, y one row above the base's bottom edge, in front of the
			// bottom strip.
			keyPadLeftButton.item.transform.localPosition = new Vector3(0, -(_base.item.size.y - msUtility.CalculateHeightRow(0.0f)), -0.021f);
			keyPadLeftButton.item.layer = _base.item.layer;
			keyPadLeftButton.item.transparency = _base.item.transparency;

		}

        if (keyPadRightButton != null)
        {
            keyPadRightButton.item.size = new Vector3(msUtility.CalculateHeightRow(0.0f), msUtility.CalculateHeightRow(0.0f));
            // Bottom-right cell: x is the base width minus the button width, so for width 10 and R
            // = 1 it is 9.
            keyPadRightButton.item.transform.localPosition = new Vector3(_base.item.size.x - keyPadRightButton.item.size.x, -(_base.item.size.y - msUtility.CalculateHeightRow(0.0f)), -0.021f);
            keyPadRightButton.item.layer = _base.item.layer;
            keyPadRightButton.item.transparency = _base.item.transparency;
        }

        // When either corner button exists, the bottom row is reserved for it and the navigator
        // loses one row of height. Both branches place the navigator directly under the top row.
        if(keyPadLeftButton != null || keyPadRightButton != null)
		{
			_remoteController.item.size = new Vector3(_base.item.size.x, _base.item.size.y - _sourcesList.item.size.y - msUtility.CalculateHeightRow(0.0f));
			_remoteController.item.transform.localPosition = new Vector3((_base.item.size.x  - _remoteController.item.size.x)/ 2, _sourcesList.item.transform.localPosition.y - _sourcesList.item.size.y, _base.item.transform.localPosition.z -0.001f);

		}
		else
		{
			_remoteController.item.size = new Vector3(_base.item.size.x, _base.item.size.y - _sourcesList.item.size.y);
			_remoteController.item.transform.localPosition = new Vector3((_base.item.size.x  - _remoteController.item.size.x)/ 2, _sourcesList.item.transform.localPosition.y - _sourcesList.item.size.y, _base.item.transform.localPosition.z -0.001f);

		}



        _downButton.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0.0f));
		// The x term is 0 because the strip is as wide as the base; y lines up with the corner
		// buttons' row.
		_downButton.item.transform.localPosition = new Vector3(_base.item.size.x - _downButton.item.size.x, -(_base.item.size.y - msUtility.CalculateHeightRow(0.0f)), -0.02f );
	
		// Each source button gets a minimum width of the row width divided by the number of
		// sources, capped at five shares. For a 10-wide row, 3 sources get 3.33 each and 8 sources
		// get 2 each, so the 8 add up to 16 and overrun the row. An empty row skips the loop, so
		// the division by a count of zero never runs.
		foreach(syvelinIGui3dBaseController iBase in _sourcesList.children)
		{
			if(_sourcesList.children.Count > 5)
			{
				(iBase as syvelinIGui3dEveRemoteControlButtonProController).minWidth = _sourcesList.item.size.x/5;
			}
			else
			{
				(iBase as syvelinIGui3dEveRemoteControlButtonProController).minWidth = _sourcesList.item.size.x/_sourcesList.children.Count;
			}
			iBase.Update ();
		}

		// Children are re-arranged after their widths change, then the list redraws.
		_sourcesList.Reorder(true);
		_sourcesList.Update();

		//=================numeric pad=============================
		if (_numericPadLeft != null)
		{
			// Pads take the navigator's exact rectangle and position, plus the base's layer and
			// transparency.
			_numericPadLeft.item.size 				= _remoteController.item.size;
			_numericPadLeft.item.transform.localPosition 	= _remoteController.item.transform.localPosition;
            _numericPadLeft.item.layer = _base.item.layer;
            _numericPadLeft.item.transparency = _base.item.transparency;
        }

        if (_numericPadRight != null)
        {
			_numericPadRight.item.size 				= _remoteController.item.size;
			_numericPadRight.item.transform.localPosition 	= _remoteController.item.transform.localPosition;
            _numericPadRight.item.layer = _base.item.layer;
            _numericPadRight.item.transparency = _base.item.transparency;
        }

        //=================list view================================
        if (_list != null)
		{
			_list.item.size = _remoteController.item.size;
			// The list is placed 0.001 lower in z than the navigator it covers.
			_list.item.transform.localPosition = new Vector3(_remoteController.item.transform.localPosition.x, _remoteController.item.transform.localPosition.y, _remoteController.item.transform.localPosition.z-0.001f);
            _list.item.layer = _base.item.layer;
            _list.item.transparency = _base.item.transparency;

            // RGB rows get two row heights; every other row gets one.
            foreach (syvelinIGui3dBaseController iBase in _list.children)
			{
				if(iBase is syvelinIGui3dEveRowRGBProController)
				{
					iBase.item.size = new Vector3(_list.item.size.x, msUtility.CalculateHeightRow(0.0f) * 2);
				}
				else
				{
					iBase.item.size = new Vector3(_list.item.size.x, msUtility.CalculateHeightRow(0.0f));
				}

			}
			
			_list.Reorder(true);
			_list.Update();

		}

		//==================feedback bar===========================
		_feedbackBar.size = new Vector3(0.005f, msUtility.CalculateHeightRow(0.0f), 0 );
		_feedbackBar.gameObject.transform.localPosition = new Vector3(0, 0, _sourcesList.item.transform.localPosition.z -0.001f);
		_feedbackBar.Update();
	}

	

	/// <summary>
	/// Builds one source button in the unselected B colour, with centred text at 0.3 of a row
	/// height. The second icon set is passed straight through; `Init` fills it from the device's
	/// selected-icon fields.
	/// </summary>
	private syvelinIGui3dEveRemoteControlButtonProController createListComponent(Texture2D icon, Color32 iconColor, Vector3 iconSize, Vector3 iconOffset, string name, int id, string text, Texture2D icon2, Color32 iconColor2, Vector3 iconSize2, Vector3 iconOffset2)
	{
        syvelinIGui3dEveRemoteControlButtonProController itemButton = msFactory.CreateRemoteControlButton();
		itemButton.item.name = name;
		itemButton.ID = id;
		itemButton.text.text = text;
		itemButton.text.anchor = TextAnchor.MiddleCenter;
		itemButton.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
		itemButton.text.Update();
		itemButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;

		itemButton.icon.image = icon;
		itemButton.icon.imageColor = iconColor;
		itemButton.icon.letterBox = false;
		itemButton.icon.imageTextureOffset = iconOffset;
		itemButton.icon.imageTextureSize = iconSize;
		itemButton.icon2 = icon2;
		itemButton.iconColor2 = iconColor2;
		itemButton.iconTextureOffset2 = iconOffset2;
		itemButton.iconTextureSize2 = iconSize2;
		itemButton.icon.Update ();

		return itemButton;

	}


	public void setCommandTime(float value, ENavigatorCommand command)
	{
		if (_remoteController != null)
		{
			_remoteController.setCommandTime(value, command);

		}
	}

	/// <summary>
	/// Returns -2 when no navigator exists, which is only before `onAwake`; otherwise the
	/// navigator's stored time for that command.
	/// </summary>
	public float getCommandTime(ENavigatorCommand command)
	{
		if(_remoteController != null)
		{
			return _remoteController.getCommandTime(command);
		}

		return -2f;
	}


	/// <summary>
	/// Has no null check, so it needs the navigator that `onAwake` creates.
	/// </summary>
	public void setAxis(EGesture gesture, bool value)
	{

		_remoteController.setAxis( gesture, value);

	}

    /// <summary>
    /// Turns the model into source buttons, with the loop counter as each button's name, ID and
    /// device index. Only the first device (i == 0) is configured: its button is painted selected,
    /// its navigator commands and function buttons are set, and its corner buttons and any default
    /// pad or list are built. Each call appends more source buttons, so it is meant to run once
    /// after `onAwake`.
    /// </summary>
    public void Init(RemoteControllerModel remote)
    {
        bool showNumericPad = false;
        bool showListView = false;
        int i = 0;
        remoteData = remote;

        if (_downButton.item.isActive == false)
        {
            _downButton.item.isActive = false;
        }

        foreach (MultimediaDeviceModel device in remote.multimediaDevices)
        {
            // A first device with neither `KeyPad` nor `More` has nothing to show in the bottom
            // row, so the strip is hidden.
            if(i == 0 && device.KeyPad == null && device.More == null)
            {
                _downButton.item.isActive = false;
            }

            syvelinIGui3dEveRemoteControlButtonProController button = createListComponent(device.Icon.Icon, device.Icon.IconTextureColor, device.Icon.IconTextureSize, device.Icon.IconTextureOffset, i.ToString(), i, device.Title, device.Icon.IconSelected, device.Icon.IconSelectedTextureColor, device.Icon.IconSelectedTextureSize, device.Icon.IconSelectedTextureOffset);

            button.ID = i;
            if (i == 0)
            {
                button.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            }
            _sourcesList.AddItem(button, null, false);

            // Clicking the source that is already selected does nothing. Otherwise
            // `selectedButton` changes before `switchSource` runs, because `switchSource` and the
            // pad code read the new index from it. The handler indexes the `remote` passed to this
            // call.
            button.onClickedCallback += delegate (syvelinIGui3dEveRemoteControlButtonProController sender) { // Tocan botons de dalt
                
                if (sender.ID != selectedButton)
                {
                    selectedButton = sender.ID;
                    switchSource(remote.multimediaDevices[sender.ID]);
                }
            };

			
            if (i == 0)
            { // Creem els de sota
                	
                // For each direction, a present entry sets that command's repeat time and enables
                // the gesture axis, while a missing entry disables the axis. `Ok` only sets the
                // click repeat time.
                if (device.Navigator != null)
                {
                    if (device.Navigator.Up != null)
                    {
                        _remoteController.setCommandTime(device.Navigator.Up.repeattime, ENavigatorCommand.up);
                        setAxis(EGesture.up, true);
                    }
                    else
                    {
                        setAxis(EGesture.up, false);
                    }

                    if (device.Navigator.Down != null)
                    {
                        _remoteController.setCommandTime(device.Navigator.Down.repeattime, ENavigatorCommand.down);
                        setAxis(EGesture.down, true);
                    }
                    else
                    {
                        setAxis(EGesture.down, false);
                    }

                    if (device.Navigator.Left != null)
                    {
                        _remoteController.setCommandTime(device.Navigator.Left.repeattime, ENavigatorCommand.left);
                        setAxis(EGesture.left, true);
                    }
                    else
                    {
                        setAxis(EGesture.left, false);
                    }

                    if (device.Navigator.Right != null)
                    {
                        // The command is named `rigth` in `ENavigatorCommand`.
                        _remoteController.setCommandTime(device.Navigator.Right.repeattime, ENavigatorCommand.rigth);
                        setAxis(EGesture.right, true);
                    }
                    else
                    {
                        setAxis(EGesture.right, false);
                    }

                    if (device.Navigator.Ok != null)
                    {
                        _remoteController.setCommandTime(device.Navigator.Ok.repeattime, ENavigatorCommand.click);
                    }

                    // F1 to F4 map to `function0` to `function3`, and Preset1 to Preset6 map to
                    // `preset0` to `preset5`. Each present entry gets its icons, switch flag and
                    // stored switch value, then its repeat time.
                    if(device.Navigator.F1 != null)
					{
						_remoteController.setFunctionButton(device.Navigator.F1.Icon, device.Navigator.F1.IconTextureColor, device.Navigator.F1.IconTextureOffset, device.Navigator.F1.IconTextureSize, device.Navigator.F1.IconSelected, device.Navigator.F1.IconSelectedTextureColor, device.Navigator.F1.IconSelectedTextureOffset, device.Navigator.F1.IconSelectedTextureSize, ENavigatorCommand.function0, device.Navigator.F1.isSwitch, device.Navigator.F1.switchValue);
                        _remoteController.setCommandTime(device.Navigator.F1.repeattime, ENavigatorCommand.function0);
                    }
					if(device.Navigator.F2 != null)
					{
						_remoteController.setFunctionButton(device.Navigator.F2.Icon, device.Navigator.F2.IconTextureColor, device.Navigator.F2.IconTextureOffset, device.Navigator.F2.IconTextureSize, device.Navigator.F2.IconSelected, device.Navigator.F2.IconSelectedTextureColor, device.Navigator.F2.IconSelectedTextureOffset, device.Navigator.F2.IconSelectedTextureSize, ENavigatorCommand.function1, device.Navigator.F2.isSwitch, device.Navigator.F2.switchValue);
						_remoteController.setCommandTime(device.Navigator.F2.repeattime, ENavigatorCommand.function1);
					}
					if(device.Navigator.F3 != null)
					{
						_remoteController.setFunctionButton(device.Navigator.F3.Icon, device.Navigator.F3.IconTextureColor, device.Navigator.F3.IconTextureOffset, device.Navigator.F3.IconTextureSize, device.Navigator.F3.IconSelected, device.Navigator.F3.IconSelectedTextureColor, device.Navigator.F3.IconSelectedTextureOffset, device.Navigator.F3.IconSelectedTextureSize, ENavigatorCommand.function2, device.Navigator.F3.isSwitch, device.Navigator.F3.switchValue);
						_remoteController.setCommandTime(device.Navigator.F3.repeattime, ENavigatorCommand.function2);
					}
					if(device.Navigator.F4 != null)
					{
						_remoteController.setFunctionButton(device.Navigator.F4.Icon, device.Navigator.F4.IconTextureColor, device.Navigator.F4.IconTextureOffset, device.Navigator.F4.IconTextureSize, device.Navigator.F4.IconSelected, device.Navigator.F4.IconSelectedTextureColor, device.Navigator.F4.IconSelectedTextureOffset, device.Navigator.F4.IconSelectedTextureSize, ENavigatorCommand.function3, device.Navigator.F4.isSwitch, device.Navigator.F4.switchValue);
						_remoteController.setCommandTime(device.Navigator.F4.repeattime, ENavigatorCommand.function3);
					}
					if(device.Navigator.Preset1 != null)
					{
						_remoteController.setFunctionButton(device.Navigator.Preset1.Icon, device.Navigator.Preset1.IconTextureColor, device.Navigator.Preset1.IconTextureOffset, device.Navigator.Preset1.IconTextureSize, device.Navigator.Preset1.IconSelected, device.Navigator.Preset1.IconSelectedTextureColor, device.Navigator.Preset1.IconSelectedTextureOffset, device.Navigator.Preset1.IconSelectedTextureSize, ENavigatorCommand.preset0, device.Navigator.Preset1.isSwitch, device.Navigator.Preset1.switchValue);
						_remoteController.setCommandTime(device.Navigator.Preset1.repeattime, ENavigatorCommand.preset0);
					}
					if(device.Navigator.Preset2 != null)
					{
						_remoteController.setFunctionButton(device.Navigator.Preset2.Icon, device.Navigator.Preset2.IconTextureColor, device.Navigator.Preset2.IconTextureOffset, device.Navigator.Preset2.IconTextureSize, device.Navigator.Preset2.IconSelected, device.Navigator.Preset2.IconSelectedTextureColor, device.Navigator.Preset2.IconSelectedTextureOffset, device.Navigator.Preset2.IconSelectedTextureSize, ENavigatorCommand.preset1, device.Navigator.Preset2.isSwitch, device.Navigator.Preset2.switchValue);
						_remoteController.setCommandTime(device.Navigator.Preset2.repeattime, ENavigatorCommand.preset1);
					}
					if(device.Navigator.Preset3 != null)
					{
						_remoteController.setFunctionButton(device.Navigator.Preset3.Icon, device.Navigator.Preset3.IconTextureColor, device.Navigator.Preset3.IconTextureOffset, device.Navigator.Preset3.IconTextureSize, device.Navigator.Preset3.IconSelected, device.Navigator.Preset3.IconSelectedTextureColor, device.Navigator.Preset3.IconSelectedTextureOffset, device.Navigator.Preset3.IconSelectedTextureSize, ENavigatorCommand.preset2, device.Navigator.Preset3.isSwitch, device.Navigator.Preset3.switchValue);
						_remoteController.setCommandTime(device.Navigator.Preset3.repeattime, ENavigatorCommand.preset2);
					}
					if(device.Navigator.Preset4 != null)
					{
						_remoteController.setFunctionButton(device.Navigator.Preset4.Icon, device.Navigator.Preset4.IconTextureColor, device.Navigator.Preset4.IconTextureOffset, device.Navigator.Preset4.IconTextureSize, device.Navigator.Preset4.IconSelected, device.Navigator.Preset4.IconSelectedTextureColor, device.Navigator.Preset4.IconSelectedTextureOffset, device.Navigator.Preset4.IconSelectedTextureSize, ENavigatorCommand.preset3, device.Navigator.Preset4.isSwitch, device.Navigator.Preset4.switchValue);
						_remoteController.setCommandTime(device.Navigator.Preset4.repeattime, ENavigatorCommand.preset3);
					}
					if(device.Navigator.Preset5 != null)
					{
						_remoteController.setFunctionButton(device.Navigator.Preset5.Icon, device.Navigator.Preset5.IconTextureColor, device.Navigator.Preset5.IconTextureOffset, device.Navigator.Preset5.IconTextureSize, device.Navigator.Preset5.IconSelected, device.Navigator.Preset5.IconSelectedTextureColor, device.Navigator.Preset5.IconSelectedTextureOffset, device.Navigator.Preset5.IconSelectedTextureSize, ENavigatorCommand.preset4, device.Navigator.Preset5.isSwitch, device.Navigator.Preset5.switchValue);
						_remoteController.setCommandTime(device.Navigator.Preset5.repeattime, ENavigatorCommand.preset4);
					}
					if(device.Navigator.Preset6 != null)
					{
						_remoteController.setFunctionButton(device.Navigator.Preset6.Icon, device.Navigator.Preset6.IconTextureColor, device.Navigator.Preset6.IconTextureOffset, device.Navigator.Preset6.IconTextureSize, device.Navigator.Preset6.IconSelected, device.Navigator.Preset6.IconSelectedTextureColor, device.Navigator.Preset6.IconSelectedTextureOffset, device.Navigator.Preset6.IconSelectedTextureSize, ENavigatorCommand.preset5, device.Navigator.Preset6.isSwitch, device.Navigator.Preset6.switchValue);
						_remoteController.setCommandTime(device.Navigator.Preset6.repeattime, ENavigatorCommand.preset5);
					}

				}
                else
                {
                    // Without a navigator, the middle area must show something else. The keypad
                    // takes precedence over `More`, and a device with neither also loses the
                    // bottom strip.
                    _remoteController.item.isActive = false;
                    if (device.KeyPad != null)
                    {
                        showNumericPad = true;
                    }
                    else if (device.More != null)
                    {
                        showListView = true;
                    } else
                    {
                        _downButton.item.isActive = false;
                    }
                }
            }

            if (i == 0)
            {
                
                // The left corner button appears only when the first device's keypad has keys. On
                // click, it clears host list items, flattens the keys into parallel arrays and
                // toggles the left pad through `createNumericPadLeft`.
                if (device.KeyPad != null && device.KeyPad.Keys.Count > 0)
                {
                    keyPadLeftButton = createDownButton("keyPadLeft", device.KeyPad.Icon.Icon, device.KeyPad.Icon.IconTextureSize, device.KeyPad.Icon.IconTextureOffset, device.KeyPad.Icon.IconTextureColor);

                    keyPadLeftButton.onClickedCallback += delegate (syvelinIGui3dEveImageProController senders, int id)
                    {
                        // Reads the first device at click time. `switchSource` destroys this
                        // button and builds a new one, so this handler serves only the first
                        // device's bottom row.
                        if (remote.multimediaDevices[0].KeyPad.Keys.Count > 0)
                        {
                            if (_destroyListView != null)
                            {
                                _destroyListView(this);
                            }

                            // Parallel arrays: entry k of every list describes key k, and
                            // `createNumericPadLeft` reads entry i for pad button i.
                            List<Texture2D> icons = new List<Texture2D>();
							List<Vector3> iconsSize = new List<Vector3>();
							List<Vector3> iconsOffset = new List<Vector3>();
							List<Color32> iconsColor = new List<Color32>();

							List<Texture2D> selectedIcons = new List<Texture2D>();
							List<Vector3>  selectedIconsOffset = new List<Vector3>();
							List<Vector3>  selectedIconsSize = new List<Vector3>();
							List<Color32> selectedIconsColor = new List<Color32>();
							
							List<bool> switchs = new List<bool>();
							List<bool> switchValues = new List<bool>();

							foreach (IconModel ico in remote.multimediaDevices[0].KeyPad.Keys)
							{
								icons.Add(ico.Icon ); iconsSize.Add(ico.IconTextureSize);iconsOffset.Add(ico.IconTextureOffset);iconsColor.Add(ico.IconTextureColor);
								selectedIcons.Add(ico.IconSelected); selectedIconsOffset.Add(ico.IconSelectedTextureOffset); selectedIconsSize.Add(ico.IconSelectedTextureSize); selectedIconsColor.Add(ico.IconSelectedTextureColor);
								switchs.Add(ico.isSwitch); switchValues.Add(ico.switchValue);
							}

                            // `true` tells `createNumericPadLeft` that the device has a navigator,
                            // so the pad and the navigator toggle with each other.
                            if (remote.multimediaDevices[0].Navigator != null)
                            {
                                createNumericPadLeft(icons.ToArray(), iconsOffset.ToArray(), iconsSize.ToArray(), iconsColor.ToArray(), selectedIcons.ToArray(), selectedIconsOffset.ToArray(),  selectedIconsSize.ToArray(),  selectedIconsColor.ToArray(), true, switchs.ToArray(), switchValues.ToArray());
                            }
                            else
                            {
                                createNumericPadLeft(icons.ToArray(), iconsOffset.ToArray(), iconsSize.ToArray(), iconsColor.ToArray(), selectedIcons.ToArray(), selectedIconsOffset.ToArray(),  selectedIconsSize.ToArray(),  selectedIconsColor.ToArray(), false, switchs.ToArray(), switchValues.ToArray());
                            }
                        }
                    };
                }

                // Set only in the no-navigator branch, so the pad is built right away with
                // `showNavigator` false. That makes `createNumericPadLeft` take its build path, so
                // the middle area is not left empty.
                if (showNumericPad)
                {
                    if (remote.multimediaDevices[0].KeyPad.Keys.Count > 0)
                    {
                        List<Texture2D> icons = new List<Texture2D>();
						List<Vector3> iconsSize = new List<Vector3>();
						List<Vector3> iconsOffset = new List<Vector3>();
						List<Color32> iconsColor = new List<Color32>();
						
						List<Texture2D> selectedIcons = new List<Texture2D>();
						List<Vector3>  selectedIconsOffset = new List<Vector3>();
						List<Vector3>  selectedIconsSize = new List<Vector3>();
						List<Color32> selectedIconsColor = new List<Color32>();
						
						List<bool> switchs = new List<bool>();
						List<bool> switchValues = new List<bool>();

						foreach (IconModel ico in remote.multimediaDevices[0].KeyPad.Keys)
						{
							icons.Add(ico.Icon ); iconsSize.Add(ico.IconTextureSize);iconsOffset.Add(ico.IconTextureOffset);iconsColor.Add(ico.IconTextureColor);
							selectedIcons.Add(ico.IconSelected); selectedIconsOffset.Add(ico.IconSelectedTextureOffset); selectedIconsSize.Add(ico.IconSelectedTextureSize); selectedIconsColor.Add(ico.IconSelectedTextureColor);
							switchs.Add(ico.isSwitch); switchValues.Add(ico.switchValue);
						}

						if (remote.multimediaDevices[0].Navigator != null)
                        {
                            createNumericPadLeft(icons.ToArray(), iconsOffset.ToArray(), iconsSize.ToArray(), iconsColor.ToArray(), selectedIcons.ToArray(), selectedIconsOffset.ToArray(),  selectedIconsSize.ToArray(),  selectedIconsColor.ToArray(), true, switchs.ToArray(), switchValues.ToArray());
                        }
                        else
                        {
                            createNumericPadLeft(icons.ToArray(), iconsOffset.ToArray(), iconsSize.ToArray(), iconsColor.ToArray(), selectedIcons.ToArray(), selectedIconsOffset.ToArray(),  selectedIconsSize.ToArray(),  selectedIconsColor.ToArray(), false, switchs.ToArray(), switchValues.ToArray());
                        }
                    }
                }
            }

            // The right corner button's behaviour depends on the runtime type of `More`: a
            // `KeyPadModel` toggles the right pad, and a `ListViewModel` toggles the list view.
            // Its object name comes from the icon's `text`.
            if (i == 0 && device.More != null)
            {
                if (device.More is KeyPadModel)
                {
                    KeyPadModel keyPad = device.More as KeyPadModel;
                    keyPadRightButton = createDownButton(keyPad.Icon.text, keyPad.Icon.Icon, keyPad.Icon.IconTextureSize, keyPad.Icon.IconTextureOffset, keyPad.Icon.IconTextureColor);

                    keyPadRightButton.onClickedCallback += delegate (syvelinIGui3dEveImageProController senders, int id)
                    {
                        // Casts again at click time and does nothing for an empty key list.
                        KeyPadModel keys = device.More as KeyPadModel;
                        if (keys != null && keys.Keys.Count > 0)
                        {
                            List<Texture2D> icons = new List<Texture2D>();
							List<Vector3> iconsSize = new List<Vector3>();
							List<Vector3> iconsOffset = new List<Vector3>();
							List<Color32> iconsColor = new List<Color32>();
							
							List<Texture2D> selectedIcons = new List<Texture2D>();
							List<Vector3>  selectedIconsOffset = new List<Vector3>();
							List<Vector3>  selectedIconsSize = new List<Vector3>();
							List<Color32> selectedIconsColor = new List<Color32>();
							
							List<bool> switchs = new List<bool>();
							List<bool> switchValues = new List<bool>();

							foreach (IconModel keyIcon in keys.Keys)
							{
								icons.Add(keyIcon.Icon ); iconsSize.Add(keyIcon.IconTextureSize);iconsOffset.Add(keyIcon.IconTextureOffset);iconsColor.Add(keyIcon.IconTextureColor);
								selectedIcons.Add(keyIcon.IconSelected); selectedIconsOffset.Add(keyIcon.IconSelectedTextureOffset); selectedIconsSize.Add(keyIcon.IconSelectedTextureSize); selectedIconsColor.Add(keyIcon.IconSelectedTextureColor);
								switchs.Add(keyIcon.isSwitch); switchValues.Add(keyIcon.switchValue);
							}


							if (device.Navigator != null)
                            {
                                createNumericPadRight(icons.ToArray(), iconsOffset.ToArray(), iconsSize.ToArray(), iconsColor.ToArray(), selectedIcons.ToArray(), selectedIconsOffset.ToArray(),  selectedIconsSize.ToArray(),  selectedIconsColor.ToArray(), true, switchs.ToArray(), switchValues.ToArray());
                            }
                            else
                            {
                                createNumericPadRight(icons.ToArray(), iconsOffset.ToArray(), iconsSize.ToArray(), iconsColor.ToArray(), selectedIcons.ToArray(), selectedIconsOffset.ToArray(), selectedIconsSize.ToArray(), selectedIconsColor.ToArray(), false, switchs.ToArray(), switchValues.ToArray());
                            }
                        }
                    };
                }
                else if (device.More is ListViewModel)
                {
                    ListViewModel listView = device.More as ListViewModel;
                    keyPadRightButton = createDownButton(listView.Icon.text, listView.Icon.Icon, listView.Icon.IconTextureSize, listView.Icon.IconTextureOffset, listView.Icon.IconTextureColor);

                    // Passes the `showListView` variable, which by the time of a click holds the
                    // first device's final value: true only when that device has no navigator and
                    // no keypad.
                    keyPadRightButton.onClickedCallback += delegate (syvelinIGui3dEveImageProController senders, int id)
                    {
                        createListView(listView, showListView);
                    };

                    // A first device whose only content is a list view shows it immediately.
                    if (showListView)
                    {
                        createListView(listView, showListView);
                    }

                }
            }

            i++;
        }
        // Lays out once, after all children and corner buttons exist.
        update_presentation();
    }

    /// <summary>
    /// Rebuilds the panel for `device`, which must be
    /// `remoteData.multimediaDevices[selectedButton]` because helpers below re-read the model
    /// through that index. Order matters: highlight the source, remove the old pads and list, set
    /// up the navigator or pick default content, rebuild both corner buttons, and lay out last.
    /// </summary>
    private void switchSource(MultimediaDeviceModel device)
    {

        if (_downButton.item.isActive == false)
        {
            _downButton.item.isActive = true;
        }
        
        if (device.Navigator != null)
        {
            _remoteController.item.isActive = true;
        }

        // Every child is recoloured to the unselected B colour, then the selected one is repainted
        // A. The cast assumes all children are source buttons, which holds for the ones `Init`
        // adds.
        foreach (syvelinIGui3dEveRemoteControlButtonProController button in _sourcesList.children)
        {
            button.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        }
        _sourcesList.children[selectedButton].item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;

        bool numericPad = false;
        bool showListView = false;

        // Each removal reactivates the navigator; the no-navigator branch below hides it again
        // when needed. Fields are nulled at once because `GameObject.Destroy` only takes effect
        // later and other code tests these fields for null.
        if (_numericPadLeft != null)
        {
            GameObject.Destroy(_numericPadLeft.item.gameObject);
            _numericPadLeft = null;
            if(_remoteController != null && _remoteController.item.isActive == false)
            {
                _remoteController.item.isActive = true;
            }

        }

         if (_numericPadRight != null)
        {
            GameObject.Destroy(_numericPadRight.item.gameObject);
            _numericPadRight = null;
            if (_remoteController != null && _remoteController.item.isActive == false)
            {
                _remoteController.item.isActive = true;
            }
        }

        // The host callback runs before the items are removed, so it still sees the populated
        // list.
        if (_list != null)
        {
            if (_destroyListView != null)
            {
                _destroyListView(this);
            }
            _list.RemoveAllItems(true);
            GameObject.Destroy(_list.item.gameObject);
            _list = null;
            if (_remoteController != null && _remoteController.item.isActive == false)
            {
                _remoteController.item.isActive = true;
            }
        }

        if (device.KeyPad == null && device.More == null )
        {
            _downButton.item.isActive = false;
        }
        else
        {
            _downButton.item.isActive = true;
        }

        // Applies the same command setup as `Init` does for the first device, using the new
        // device's navigator entries.
        if (device.Navigator != null)
        {
            if (device.Navigator.Up != null)
            {
                _remoteController.setCommandTime(device.Navigator.Up.repeattime, ENavigatorCommand.up);
                setAxis(EGesture.up, true);
            }
            else
            {
                setAxis(EGesture.up, false);
            }

            if (device.Navigator.Down != null)
            {
                _remoteController.setCommandTime(device.Navigator.Down.repeattime, ENavigatorCommand.down);
                setAxis(EGesture.down, true);
            }
            else
            {
                setAxis(EGesture.down, false);
            }

            if (device.Navigator.Left != null)
            {
                _remoteController.setCommandTime(device.Navigator.Left.repeattime, ENavigatorCommand.left);
                setAxis(EGesture.left, true);
            }
            else
            {
                setAxis(EGesture.left, false);
            }

            if (device.Navigator.Right != null)
            {
                _remoteController.setCommandTime(device.Navigator.Right.repeattime, ENavigatorCommand.rigth);
                setAxis(EGesture.right, true);
            }
            else
            {
                setAxis(EGesture.right, false);
            }

            if (device.Navigator.Ok != null)
            {
                _remoteController.setCommandTime(device.Navigator.Ok.repeattime, ENavigatorCommand.click);
            }

            if (device.Navigator.F1 != null)
			{
				_remoteController.setFunctionButton(device.Navigator.F1.Icon, device.Navigator.F1.IconTextureColor, device.Navigator.F1.IconTextureOffset, device.Navigator.F1.IconTextureSize, device.Navigator.F1.IconSelected, device.Navigator.F1.IconSelectedTextureColor, device.Navigator.F1.IconSelectedTextureOffset, device.Navigator.F1.IconSelectedTextureSize, ENavigatorCommand.function0, device.Navigator.F1.isSwitch, device.Navigator.F1.switchValue);

                _remoteController.setCommandTime(device.Navigator.F1.repeattime, ENavigatorCommand.function0);
            }
			if (device.Navigator.F2 != null)
			{
				_remoteController.setFunctionButton(device.Navigator.F2.Icon, device.Navigator.F2.IconTextureColor, device.Navigator.F2.IconTextureOffset, device.Navigator.F2.IconTextureSize, device.Navigator.F2.IconSelected, device.Navigator.F2.IconSelectedTextureColor, device.Navigator.F2.IconSelectedTextureOffset, device.Navigator.F2.IconSelectedTextureSize, ENavigatorCommand.function1, device.Navigator.F2.isSwitch, device.Navigator.F2.switchValue);

                _remoteController.setCommandTime(device.Navigator.F2.repeattime, ENavigatorCommand.function1);
            }
			if (device.Navigator.F3 != null)
			{
				_remoteController.setFunctionButton(device.Navigator.F3.Icon, device.Navigator.F3.IconTextureColor, device.Navigator.F3.IconTextureOffset, device.Navigator.F3.IconTextureSize, device.Navigator.F3.IconSelected, device.Navigator.F3.IconSelectedTextureColor, device.Navigator.F3.IconSelectedTextureOffset, device.Navigator.F3.IconSelectedTextureSize, ENavigatorCommand.function2, device.Navigator.F3.isSwitch, device.Navigator.F3.switchValue);

                _remoteController.setCommandTime(device.Navigator.F3.repeattime, ENavigatorCommand.function2);
            }
			if (device.Navigator.F4 != null)
			{
				_remoteController.setFunctionButton(device.Navigator.F4.Icon, device.Navigator.F4.IconTextureColor, device.Navigator.F4.IconTextureOffset, device.Navigator.F4.IconTextureSize, device.Navigator.F4.IconSelected, device.Navigator.F4.IconSelectedTextureColor, device.Navigator.F4.IconSelectedTextureOffset, device.Navigator.F4.IconSelectedTextureSize, ENavigatorCommand.function3, device.Navigator.F4.isSwitch, device.Navigator.F4.switchValue);

                _remoteController.setCommandTime(device.Navigator.F4.repeattime, ENavigatorCommand.function3);
            }
			if (device.Navigator.Preset1 != null)
			{
				_remoteController.setFunctionButton(device.Navigator.Preset1.Icon, device.Navigator.Preset1.IconTextureColor, device.Navigator.Preset1.IconTextureOffset, device.Navigator.Preset1.IconTextureSize, device.Navigator.Preset1.IconSelected, device.Navigator.Preset1.IconSelectedTextureColor, device.Navigator.Preset1.IconSelectedTextureOffset, device.Navigator.Preset1.IconSelectedTextureSize, ENavigatorCommand.preset0, device.Navigator.Preset1.isSwitch, device.Navigator.Preset1.switchValue);
                _remoteController.setCommandTime(device.Navigator.Preset1.repeattime, ENavigatorCommand.preset0);
            }
			if (device.Navigator.Preset2 != null)
			{
				_remoteController.setFunctionButton(device.Navigator.Preset2.Icon, device.Navigator.Preset2.IconTextureColor, device.Navigator.Preset2.IconTextureOffset, device.Navigator.Preset2.IconTextureSize, device.Navigator.Preset2.IconSelected, device.Navigator.Preset2.IconSelectedTextureColor, device.Navigator.Preset2.IconSelectedTextureOffset, device.Navigator.Preset2.IconSelectedTextureSize, ENavigatorCommand.preset1, device.Navigator.Preset2.isSwitch, device.Navigator.Preset2.switchValue);
                _remoteController.setCommandTime(device.Navigator.Preset2.repeattime, ENavigatorCommand.preset1);
            }
			if (device.Navigator.Preset3 != null)
			{
				_remoteController.setFunctionButton(device.Navigator.Preset3.Icon, device.Navigator.Preset3.IconTextureColor, device.Navigator.Preset3.IconTextureOffset, device.Navigator.Preset3.IconTextureSize, device.Navigator.Preset3.IconSelected, device.Navigator.Preset3.IconSelectedTextureColor, device.Navigator.Preset3.IconSelectedTextureOffset, device.Navigator.Preset3.IconSelectedTextureSize, ENavigatorCommand.preset2, device.Navigator.Preset3.isSwitch, device.Navigator.Preset3.switchValue);
                _remoteController.setCommandTime(device.Navigator.Preset3.repeattime, ENavigatorCommand.preset2);
            }
			if (device.Navigator.Preset4 != null)
			{
				_remoteController.setFunctionButton(device.Navigator.Preset4.Icon, device.Navigator.Preset4.IconTextureColor, device.Navigator.Preset4.IconTextureOffset, device.Navigator.Preset4.IconTextureSize, device.Navigator.Preset4.IconSelected, device.Navigator.Preset4.IconSelectedTextureColor, device.Navigator.Preset4.IconSelectedTextureOffset, device.Navigator.Preset4.IconSelectedTextureSize, ENavigatorCommand.preset3, device.Navigator.Preset4.isSwitch, device.Navigator.Preset4.switchValue);
                _remoteController.setCommandTime(device.Navigator.Preset4.repeattime, ENavigatorCommand.preset3);
            }
			if (device.Navigator.Preset5 != null)
			{
				_remoteController.setFunctionButton(device.Navigator.Preset5.Icon, device.Navigator.Preset5.IconTextureColor, device.Navigator.Preset5.IconTextureOffset, device.Navigator.Preset5.IconTextureSize, device.Navigator.Preset5.IconSelected, device.Navigator.Preset5.IconSelectedTextureColor, device.Navigator.Preset5.IconSelectedTextureOffset, device.Navigator.Preset5.IconSelectedTextureSize, ENavigatorCommand.preset4, device.Navigator.Preset5.isSwitch, device.Navigator.Preset5.switchValue);
                _remoteController.setCommandTime(device.Navigator.Preset5.repeattime, ENavigatorCommand.preset4);
            }
			if (device.Navigator.Preset6 != null)
			{
				_remoteController.setFunctionButton(device.Navigator.Preset6.Icon, device.Navigator.Preset6.IconTextureColor, device.Navigator.Preset6.IconTextureOffset, device.Navigator.Preset6.IconTextureSize, device.Navigator.Preset6.IconSelected, device.Navigator.Preset6.IconSelectedTextureColor, device.Navigator.Preset6.IconSelectedTextureOffset, device.Navigator.Preset6.IconSelectedTextureSize, ENavigatorCommand.preset5, device.Navigator.Preset6.isSwitch, device.Navigator.Preset6.switchValue);
                _remoteController.setCommandTime(device.Navigator.Preset6.repeattime, ENavigatorCommand.preset5);
            }
        }
        else
        {

            // No navigator: hide it and choose the default content, keypad first, then `More`,
            // else hide the bottom strip.
            _remoteController.item.isActive = false;
            if (device.KeyPad != null)
            {
                numericPad = true;
            }
            else if (device.More != null)
            {
                showListView = true;
            }
            else
            {
                _downButton.item.isActive = false;
            }
        }

        // The old left button is destroyed so that its handler, bound to the previous device,
        // cannot fire again.
        if(keyPadLeftButton != null)
        {
            GameObject.Destroy(keyPadLeftButton.item.gameObject);
            keyPadLeftButton = null;
        }

        if (device.KeyPad != null && device.KeyPad.Keys.Count > 0)
        {
            keyPadLeftButton = createDownButton("keyPadLeft", device.KeyPad.Icon.Icon, device.KeyPad.Icon.IconTextureSize, device.KeyPad.Icon.IconTextureOffset,device.KeyPad.Icon.IconTextureColor);

            // Captures this call's `device`, so clicks act on the device selected when the button
            // was made.
            keyPadLeftButton.onClickedCallback += delegate (syvelinIGui3dEveImageProController sender, int id)
            {
                if (device.KeyPad.Keys.Count > 0)
                {
                    List<Texture2D> icons = new List<Texture2D>();
					List<Vector3> iconsSize = new List<Vector3>();
					List<Vector3> iconsOffset = new List<Vector3>();
					List<Color32> iconsColor = new List<Color32>();
					
					List<Texture2D> selectedIcons = new List<Texture2D>();
					List<Vector3>  selectedIconsOffset = new List<Vector3>();
					List<Vector3>  selectedIconsSize = new List<Vector3>();
					List<Color32> selectedIconsColor = new List<Color32>();
					
					List<bool> switchs = new List<bool>();
					List<bool> switchValues = new List<bool>();
					
					foreach (IconModel icon in device.KeyPad.Keys)
					{
						icons.Add(icon.Icon ); iconsSize.Add(icon.IconTextureSize);iconsOffset.Add(icon.IconTextureOffset);iconsColor.Add(icon.IconTextureColor);
						selectedIcons.Add(icon.IconSelected); selectedIconsOffset.Add(icon.IconSelectedTextureOffset); selectedIconsSize.Add(icon.IconSelectedTextureSize); selectedIconsColor.Add(icon.IconSelectedTextureColor);
						switchs.Add(icon.isSwitch); switchValues.Add(icon.switchValue);
					}

				
					if (device.Navigator != null)
                    {
                        createNumericPadLeft(icons.ToArray(), iconsOffset.ToArray(), iconsSize.ToArray(), iconsColor.ToArray(), selectedIcons.ToArray(), selectedIconsOffset.ToArray(),  selectedIconsSize.ToArray(),  selectedIconsColor.ToArray(), true, switchs.ToArray(), switchValues.ToArray());
                    }
                    else
                    {
                        createNumericPadLeft(icons.ToArray(), iconsOffset.ToArray(), iconsSize.ToArray(), iconsColor.ToArray(), selectedIcons.ToArray(), selectedIconsOffset.ToArray(),  selectedIconsSize.ToArray(),  selectedIconsColor.ToArray(), false, switchs.ToArray(), switchValues.ToArray());
                    }
                }
            };


            // `numericPad` is set only when the device has no navigator, so this always takes the
            // `false` branch and the pad is built at once. The explicit `Update` refreshes it
            // before layout.
            if (numericPad && device.KeyPad.Keys.Count > 0)
            {
                List<Texture2D> icons = new List<Texture2D>();
				List<Vector3> iconsSize = new List<Vector3>();
				List<Vector3> iconsOffset = new List<Vector3>();
				List<Color32> iconsColor = new List<Color32>();
				
				List<Texture2D> selectedIcons = new List<Texture2D>();
				List<Vector3>  selectedIconsOffset = new List<Vector3>();
				List<Vector3>  selectedIconsSize = new List<Vector3>();
				List<Color32> selectedIconsColor = new List<Color32>();
				
				List<bool> switchs = new List<bool>();
				List<bool> switchValues = new List<bool>();
				
				foreach (IconModel icon in device.KeyPad.Keys)
				{
					icons.Add(icon.Icon ); iconsSize.Add(icon.IconTextureSize);iconsOffset.Add(icon.IconTextureOffset);iconsColor.Add(icon.IconTextureColor);
					selectedIcons.Add(icon.IconSelected); selectedIconsOffset.Add(icon.IconSelectedTextureOffset); selectedIconsSize.Add(icon.IconSelectedTextureSize); selectedIconsColor.Add(icon.IconSelectedTextureColor);
					switchs.Add(icon.isSwitch); switchValues.Add(icon.switchValue);
				}

				if (device.Navigator != null)
                {
                    createNumericPadLeft(icons.ToArray(), iconsOffset.ToArray(), iconsSize.ToArray(), iconsColor.ToArray(), selectedIcons.ToArray(), selectedIconsOffset.ToArray(),  selectedIconsSize.ToArray(),  selectedIconsColor.ToArray(), true, switchs.ToArray(), switchValues.ToArray());
                    _numericPadLeft.Update();
                }
                else
                {
                    createNumericPadLeft(icons.ToArray(), iconsOffset.ToArray(), iconsSize.ToArray(), iconsColor.ToArray(), selectedIcons.ToArray(), selectedIconsOffset.ToArray(),  selectedIconsSize.ToArray(),  selectedIconsColor.ToArray(), false, switchs.ToArray(), switchValues.ToArray());
                    _numericPadLeft.Update();
                }
            }
        }

        // The right button is replaced for the same reason as the left one.
        if (keyPadRightButton != null)
        {
            GameObject.Destroy(keyPadRightButton.item.gameObject);
            keyPadRightButton = null;
        }

        if (device.More != null)
        {
            if (device.More is KeyPadModel)
            {
                KeyPadModel keyPad = device.More as KeyPadModel;
                keyPadRightButton = createDownButton(keyPad.Icon.text, keyPad.Icon.Icon, keyPad.Icon.IconTextureSize, keyPad.Icon.IconTextureOffset,keyPad.Icon.IconTextureColor);

                keyPadRightButton.onClickedCallback += delegate (syvelinIGui3dEveImageProController senders, int id)
                {
                    KeyPadModel keys = device.More as KeyPadModel;
                    if (keys != null && keys.Keys.Count > 0)
                    {
                        List<Texture2D> icons = new List<Texture2D>();
						List<Vector3> iconsSize = new List<Vector3>();
						List<Vector3> iconsOffset = new List<Vector3>();
						List<Color32> iconsColor = new List<Color32>();
						
						List<Texture2D> selectedIcons = new List<Texture2D>();
						List<Vector3>  selectedIconsOffset = new List<Vector3>();
						List<Vector3>  selectedIconsSize = new List<Vector3>();
						List<Color32> selectedIconsColor = new List<Color32>();
						
						List<bool> switchs = new List<bool>();
						List<bool> switchValues = new List<bool>();
						
						foreach (IconModel icon in keys.Keys)
						{
							icons.Add(icon.Icon ); iconsSize.Add(icon.IconTextureSize);iconsOffset.Add(icon.IconTextureOffset);iconsColor.Add(icon.IconTextureColor);
							selectedIcons.Add(icon.IconSelected); selectedIconsOffset.Add(icon.IconSelectedTextureOffset); selectedIconsSize.Add(icon.IconSelectedTextureSize); selectedIconsColor.Add(icon.IconSelectedTextureColor);
							switchs.Add(icon.isSwitch); switchValues.Add(icon.switchValue);
						}

						if (device.Navigator != null)
                        {
                            createNumericPadRight(icons.ToArray(), iconsOffset.ToArray(), iconsSize.ToArray(), iconsColor.ToArray(), selectedIcons.ToArray(), selectedIconsOffset.ToArray(),  selectedIconsSize.ToArray(),  selectedIconsColor.ToArray(), true, switchs.ToArray(), switchValues.ToArray());
                        }
                        else
                        {
                            createNumericPadRight(icons.ToArray(), iconsOffset.ToArray(), iconsSize.ToArray(), iconsColor.ToArray(), selectedIcons.ToArray(), selectedIconsOffset.ToArray(),  selectedIconsSize.ToArray(),  selectedIconsColor.ToArray(), false, switchs.ToArray(), switchValues.ToArray());
                        }
                    }
                };
            }
            else if (device.More is ListViewModel)
            {
                ListViewModel listView = device.More as ListViewModel;
                keyPadRightButton = createDownButton(listView.Icon.text, listView.Icon.Icon, listView.Icon.IconTextureSize, listView.Icon.IconTextureOffset, listView.Icon.IconTextureColor);

                // With a navigator or a keypad, `false` makes repeated clicks toggle the list on
                // and off. A device with only a list passes `true`, which always rebuilds the
                // list.
                keyPadRightButton.onClickedCallback += delegate (syvelinIGui3dEveImageProController senders, int id)
                {
                    if (device.Navigator != null || device.KeyPad != null)
                    {
                        createListView(listView, false);
                    }
                    else
                    {
                        createListView(listView, true);
                    }
                };

                // True only when the device has no navigator and no keypad but has `More`, so the
                // list is its default content.
                if (showListView)
                {
                    createListView(listView, showListView);
                }

            }
        }

        update_presentation();
    }

    /// <summary>
    /// Makes a corner button: an image controller parented to the base, with a fully transparent
    /// background and empty centred text. Its size and position are set later by
    /// `update_presentation`.
    /// </summary>
    private syvelinIGui3dEveImageProController createDownButton(string name, Texture2D icon, Vector3 iconSize, Vector3 iconOffest, Color32 iconColor)
    {

        syvelinIGui3dEveImageProController downIcon = msFactory.CreateImage();
        downIcon.letterBox = false;
        downIcon.image = icon;
        downIcon.imageTextureSize = iconSize;
        downIcon.imageTextureOffset = iconOffest;
        downIcon.imageColor = iconColor;
        downIcon.item.transform.parent = _base.item.transform;
        downIcon.item.name = name;
        downIcon.text.text = "";
        downIcon.text.anchor = TextAnchor.MiddleCenter;
        downIcon.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
        downIcon.text.Update();
        downIcon.item.mesh.texture = null;
        downIcon.item.mesh.color =  new Color32(0, 0, 0, 0);

        return downIcon;
    }

	/// <summary>
	/// Creates the numeric pad left.
	/// </summary>
	/// <param name="icons">Icons.</param>
	/// <param name="iconsOffset">Icons offset.</param>
	/// <param name="iconsSize">Icons size.</param>
	/// <param name="iconsColor">Icons color.</param>
	/// <param name="iconsSelected">Icons selected.</param>
	/// <param name="iconsSelectedOffset">Icons selected offset.</param>
	/// <param name="iconsSelectedSize">Icons selected size.</param>
	/// <param name="iconsSelectedColor">Icons selected color.</param>
	/// <param name="showNavigator">If set to <c>true</c> show navigator.</param>
	/// <param name="isSwitch">Is switch.</param>
	/// <param name="switchValue">If set to <c>true</c> switch value.</param>
	private void createNumericPadLeft(Texture2D[] icons, Vector3[] iconsOffset, Vector3[] iconsSize, Color32[] iconsColor, Texture2D[] iconsSelected, Vector3[] iconsSelectedOffset, Vector3[] iconsSelectedSize, Color32[] iconsSelectedColor, bool showNavigator, bool[] isSwitch, bool[] switchValue)
	{
		// Decides between building the left pad and tearing it down. It builds when the navigator
		// is visible, when the device has no navigator (the pad is then the only content), or when
		// the right pad or list holds the area. Otherwise the left pad must be showing, so the
		// else branch removes it. For a device with both a navigator and a keypad, the first click
		// shows the pad and the second brings the navigator back.
		if (_remoteController.item.isActive || !showNavigator || _numericPadRight != null || _list != null)
		{

			if(_list != null)
			{
				_list.RemoveAllItems(true);
				GameObject.Destroy(_list.item.gameObject);
				_list = null;
			}

			_remoteController.item.isActive = false;

			// While the pad shows, the left button displays the navigator icon, marking that the
			// next click returns to it. The right button is reset to its own `More` icon, because
			// a list or right pad it was toggling has been replaced.
			if (showNavigator)
			{
				keyPadLeftButton.imageItem.item.mesh.texture = remoteData.multimediaDevices[selectedButton].Navigator.Icon.Icon;
				keyPadLeftButton.imageItem.item.mesh.textureSize = remoteData.multimediaDevices[selectedButton].Navigator.Icon.IconTextureSize;
				keyPadLeftButton.imageItem.item.mesh.textureOffset = remoteData.multimediaDevices[selectedButton].Navigator.Icon.IconTextureOffset;
				keyPadLeftButton.imageItem.item.mesh.color = remoteData.multimediaDevices[selectedButton].Navigator.Icon.IconTextureColor;
				keyPadLeftButton.imageItem.item.mesh.Update();
				if (keyPadRightButton != null && remoteData.multimediaDevices[selectedButton].More as KeyPadModel != null)
				{
					keyPadRightButton.imageItem.item.mesh.texture = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.Icon;
					keyPadRightButton.imageItem.item.mesh.textureSize = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.IconTextureSize;
					keyPadRightButton.imageItem.item.mesh.textureOffset = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.IconTextureOffset;
					keyPadRightButton.imageItem.item.mesh.color = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.IconTextureColor;
					keyPadRightButton.imageItem.item.mesh.Update();
				}
				else if (keyPadRightButton != null && remoteData.multimediaDevices[selectedButton].More as ListViewModel != null)
				{
					keyPadRightButton.imageItem.item.mesh.texture = (remoteData.multimediaDevices[selectedButton].More as ListViewModel).Icon.Icon;
					keyPadRightButton.imageItem.item.mesh.textureSize = (remoteData.multimediaDevices[selectedButton].More as ListViewModel).Icon.IconTextureSize;
					keyPadRightButton.imageItem.item.mesh.textureOffset = (remoteData.multimediaDevices[selectedButton].More as ListViewModel).Icon.IconTextureOffset;
					keyPadRightButton.imageItem.item.mesh.color = (remoteData.multimediaDevices[selectedButton].More as ListViewModel).Icon.IconTextureColor;
					keyPadRightButton.imageItem.item.mesh.Update();
				}
			}

			if (_numericPadLeft != null)
			{
				GameObject.Destroy(_numericPadLeft.item.gameObject);
				_numericPadLeft = null;
			}

			if (_numericPadRight != null)
			{
				GameObject.Destroy(_numericPadRight.item.gameObject);
				_numericPadRight = null;
			}

			// Any previous pad was destroyed just above, so the new one starts from scratch. Its
			// buttons are read by index from every input array, so each array needs at least as
			// many entries as the pad has buttons.
			_numericPadLeft = msFactory.CreateButtonMatrixRemoteControl(_base.item.transform, _base.item.layer);
            
            _numericPadLeft.item.name = "_numPad";
			_numericPadLeft.CreateMatrix(3, 4);
			_numericPadLeft.item.transform.parent = _base.item.transform;
            _numericPadLeft.item.size 				= _remoteController.item.size;
			_numericPadLeft.item.transform.localPosition 	= _remoteController.item.transform.localPosition;
			
			_numericPadLeft.item.mesh.color 		= new Color(0, 0, 0, 0);
			_numericPadLeft.item.mesh.texture 		= null;
			_numericPadLeft.item.layer              = _base.item.layer;
            _numericPadLeft.item.transparency       = _base.item.transparency;

			// Pad and button backgrounds are cleared to transparent; a background appears only
			// while a button is held.
			foreach (syvelinIGui3dEveImageProController imageP in _numericPadLeft.buttons)
			{
				imageP.item.mesh.texture = null;
				imageP.item.mesh.color =  new Color(0, 0, 0, 0);

			}
			for (int i = 0; i < _numericPadLeft.buttons.Count; i++)
			{
				numericPadDctLeft.Add(_numericPadLeft.buttons[i], i);

				_numericPadLeft.buttons [i].image = icons [i];
				_numericPadLeft.buttons [i].imageTextureOffset = iconsOffset [i];
				_numericPadLeft.buttons [i].imageTextureSize = iconsSize [i];
				_numericPadLeft.buttons [i].imageColor = iconsColor [i];

				_numericPadLeft.buttons [i].imageSelected = iconsSelected [i];
				_numericPadLeft.buttons [i].imageSelectedTextureOffset = iconsSelectedOffset [i];
				_numericPadLeft.buttons [i].imageSelectedTextureSize = iconsSelectedSize [i];
				_numericPadLeft.buttons [i].imageSelectedColor = iconsSelectedColor [i];

				_numericPadLeft.buttons [i].text.text = "";
				_numericPadLeft.buttons [i].text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
				_numericPadLeft.buttons [i].text.Update();

				_numericPadLeft.buttons [i].letterBox = false;
				// Keeps the image at the button mesh's current scale before the first `Update`.
				// The switch flag and stored state are then applied to each button.
				_numericPadLeft.buttons [i].imageScale = _numericPadLeft.buttons [i].item.mesh.scale;
				_numericPadLeft.buttons [i].Update ();
				_numericPadLeft.buttons[i].isSwitch = isSwitch[i];
				_numericPadLeft.buttons[i].SetSwitchState (switchValue[i]);
			
				// Handlers are assigned with `=`, replacing any previous ones. The key index comes
				// from `numericPadDctLeft`, `selectedButton` is read at press time, and nothing is
				// raised without a host handler.
				_numericPadLeft.buttons [i].onClickedCallback = delegate (syvelinIGui3dEveImageProController sender, int id) {

					if (_onNumberCallback != null)
					{
						int index = -1;
						if (numericPadDctLeft.TryGetValue (sender, out index))
						{
							_onNumberCallback(this, selectedButton, index, EKeyPadType.KeyPadLeft);
						}
					}
				};

				_numericPadLeft.buttons [i].onDownCallback = delegate (syvelinIGui3dEveImageProController sender, int id) {

					if (_onNumberDownCallback != null)
					{
						int index = -1;
						if (numericPadDctLeft.TryGetValue (sender, out index))
						{
							_onNumberDownCallback(this, selectedButton, index, EKeyPadType.KeyPadLeft);
						}
					}

					// Pressing a button that has an image shows the selection circle behind it;
					// release clears it back to transparent.
					if (sender.image != null)
					{
						sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
						sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
					}
				};

				_numericPadLeft.buttons [i].onUpCallback = delegate (syvelinIGui3dEveImageProController sender, int id) {

					if (_onNumberUpCallback != null)
					{
						int index = -1;
						if (numericPadDctLeft.TryGetValue (sender, out index))
						{
							_onNumberUpCallback(this, selectedButton, index, EKeyPadType.KeyPadLeft);
						}
					}

					if (sender.image != null)
					{
						sender.item.mesh.texture = null;
						sender.item.mesh.color =  new Color(0, 0, 0, 0);
					}
				};

			}
			_numericPadLeft.Update();


		}else
		{
			// Toggle-off path: both pads go, the navigator returns if the device has one, and the
			// left button gets back its keypad icon. The keypad exists here, since the left button
			// is only created for devices that have one.
			if (_numericPadLeft != null)
				GameObject.Destroy(_numericPadLeft.item.gameObject);
			_numericPadLeft = null;

			if (_numericPadRight != null)
				GameObject.Destroy(_numericPadRight.item.gameObject);
			_numericPadRight = null;

			if (showNavigator)
			{
				_remoteController.item.isActive = true;
			}

			keyPadLeftButton.imageItem.item.mesh.texture = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.Icon;
			keyPadLeftButton.imageItem.item.mesh.textureSize = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureSize;
			keyPadLeftButton.imageItem.item.mesh.textureOffset = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureOffset;
			keyPadLeftButton.imageItem.item.mesh.color= remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureColor;;
			keyPadLeftButton.imageItem.item.mesh.Update();
		}

	}

	/// <summary>
	/// Creates the numeric pad right.
	/// </summary>
	/// <param name="icons">Icons.</param>
	/// <param name="iconsOffset">Icons offset.</param>
	/// <param name="iconsSize">Icons size.</param>
	/// <param name="iconsColor">Icons color.</param>
	/// <param name="iconsSelected">Icons selected.</param>
	/// <param name="iconsSelectedOffset">Icons selected offset.</param>
	/// <param name="iconsSelectedSize">Icons selected size.</param>
	/// <param name="iconsSelectedColor">Icons selected color.</param>
	/// <param name="showNavigator">If set to <c>true</c> show navigator.</param>
	/// <param name="isSwitch">Is switch.</param>
	/// <param name="switchValue">If set to <c>true</c> switch value.</param>
	private void createNumericPadRight(Texture2D[] icons, Vector3[] iconsOffset, Vector3[] iconsSize, Color32[] iconsColor, Texture2D[] iconsSelected, Vector3[] iconsSelectedOffset, Vector3[] iconsSelectedSize, Color32[] iconsSelectedColor, bool showNavigator, bool[] isSwitch, bool[] switchValue)
	{
		// Same toggle as `createNumericPadLeft`: it builds when the navigator is visible, when the
		// device has none, or when the left pad holds the area, and otherwise removes the right
		// pad and restores the navigator.
		if (_remoteController.item.isActive || !showNavigator || _numericPadLeft != null)
		{
			_remoteController.item.isActive = false;

			// While the right pad shows, the right button displays the navigator icon, and the
			// left button is reset to its keypad icon.
			if (showNavigator)
			{
				keyPadRightButton.imageItem.item.mesh.texture = remoteData.multimediaDevices[selectedButton].Navigator.Icon.Icon;
				keyPadRightButton.imageItem.item.mesh.textureSize = remoteData.multimediaDevices[selectedButton].Navigator.Icon.IconTextureSize;
				keyPadRightButton.imageItem.item.mesh.textureOffset = remoteData.multimediaDevices[selectedButton].Navigator.Icon.IconTextureOffset;
				keyPadRightButton.imageItem.item.mesh.color = remoteData.multimediaDevices[selectedButton].Navigator.Icon.IconTextureColor;
				keyPadRightButton.imageItem.item.mesh.Update();
				if (keyPadLeftButton != null && remoteData.multimediaDevices[selectedButton].KeyPad != null)
				{
					keyPadLeftButton.imageItem.item.mesh.texture = (remoteData.multimediaDevices[selectedButton].KeyPad.Icon.Icon);
					keyPadLeftButton.imageItem.item.mesh.textureSize = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureSize;
					keyPadLeftButton.imageItem.item.mesh.textureOffset = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureOffset;
					keyPadLeftButton.imageItem.item.mesh.color = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureColor;
					keyPadLeftButton.imageItem.item.mesh.Update();
				}
			}

			if (_numericPadLeft != null)
			{
				GameObject.Destroy(_numericPadLeft.item.gameObject);
				_numericPadLeft = null;
			}

			if (_numericPadRight != null)
			{
				GameObject.Destroy(_numericPadRight.item.gameObject);
				_numericPadRight = null;
			}
			// The new right pad fills the navigator's rectangle. Its buttons use
			// `numericPadDctRight` and report `EKeyPadType.KeyPadRight`; otherwise they work like
			// the left pad's.
			_numericPadRight = msFactory.CreateButtonMatrixRemoteControl(_base.item.transform, _base.item.layer);
           
            _numericPadRight.item.name = "_numPad";
			_numericPadRight.CreateMatrix(3, 4);
			_numericPadRight.item.transform.parent = _base.item.transform;
            _numericPadRight.item.size 				= _remoteController.item.size;
			_numericPadRight.item.transform.localPosition 	= _remoteController.item.transform.localPosition;
			
			_numericPadRight.item.mesh.color 		= new Color(0, 0, 0, 0);
			_numericPadRight.item.mesh.texture 		= null;

			_numericPadRight.item.layer             = _base.item.layer;
			_numericPadRight.item.transparency      = _base.item.transparency;

			foreach (syvelinIGui3dEveImageProController imageP in _numericPadRight.buttons)
			{
				imageP.item.mesh.texture = null;
				imageP.item.mesh.color =  new Color(0, 0, 0, 0);

			}
			for (int i = 0; i < _numericPadRight.buttons.Count; i++)
			{
				numericPadDctRight.Add(_numericPadRight.buttons[i], i);
				
				_numericPadRight.buttons [i].image = icons [i];
				_numericPadRight.buttons [i].imageTextureOffset = iconsOffset [i];
				_numericPadRight.buttons [i].imageTextureSize = iconsSize [i];
				_numericPadRight.buttons [i].imageColor = iconsColor [i];
				
				_numericPadRight.buttons [i].imageSelected = iconsSelected [i];
				_numericPadRight.buttons [i].imageSelectedTextureOffset = iconsSelectedOffset [i];
				_numericPadRight.buttons [i].imageSelectedTextureSize = iconsSelectedSize [i];
				_numericPadRight.buttons [i].imageSelectedColor = iconsSelectedColor [i];

				_numericPadRight.buttons [i].text.text = "";
				_numericPadRight.buttons [i].text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.3f;
				_numericPadRight.buttons [i].text.Update();

				_numericPadRight.buttons [i].letterBox = false;
				_numericPadRight.buttons [i].imageScale = _numericPadRight.buttons [i].item.mesh.scale;
				_numericPadRight.buttons [i].Update ();
				_numericPadRight.buttons[i].isSwitch = isSwitch[i];
				_numericPadRight.buttons[i].SetSwitchState (switchValue[i]);
				
				_numericPadRight.buttons [i].onClickedCallback = delegate (syvelinIGui3dEveImageProController sender, int id) {
					
					if (_onNumberCallback != null)
					{
						int index = -1;
						if (numericPadDctRight.TryGetValue (sender, out index))
						{
							_onNumberCallback(this, selectedButton, index, EKeyPadType.KeyPadRight);
						}
					}
				};
				
				_numericPadRight.buttons [i].onDownCallback = delegate (syvelinIGui3dEveImageProController sender, int id) {
					
					if (_onNumberDownCallback != null)
					{
						int index = -1;
						if (numericPadDctRight.TryGetValue (sender, out index))
						{
							_onNumberDownCallback(this, selectedButton, index, EKeyPadType.KeyPadRight);
						}
					}
					
					if (sender.image != null)
					{
						sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
						sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
					}
				};
				
				_numericPadRight.buttons [i].onUpCallback = delegate (syvelinIGui3dEveImageProController sender, int id) {
					
					if (_onNumberUpCallback != null)
					{
						int index = -1;
						if (numericPadDctRight.TryGetValue (sender, out index))
						{
							_onNumberUpCallback(this, selectedButton, index, EKeyPadType.KeyPadRight);
						}
					}
					
					if (sender.image != null)
					{
						sender.item.mesh.texture = null;
						sender.item.mesh.color =  new Color(0, 0, 0, 0);
					}
				};
				
			}
			_numericPadRight.Update();
			
			
		}else
		{
			if (_numericPadLeft != null)
				GameObject.Destroy(_numericPadLeft.item.gameObject);
			_numericPadLeft = null;
			
			if (_numericPadRight != null)
				GameObject.Destroy(_numericPadRight.item.gameObject);
			_numericPadRight = null;
			
			if (showNavigator)
			{
				_remoteController.item.isActive = true;
			}

			// The right pad is built only from a `More` that is a `KeyPadModel`, so the cast here
			// matches it.
			keyPadRightButton.imageItem.item.mesh.texture = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.Icon;
			keyPadRightButton.imageItem.item.mesh.textureSize = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.IconTextureSize;
			keyPadRightButton.imageItem.item.mesh.textureOffset = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.IconTextureOffset;
			keyPadRightButton.imageItem.item.mesh.color = (remoteData.multimediaDevices[selectedButton].More as KeyPadModel).Icon.IconTextureColor;
			keyPadRightButton.imageItem.item.mesh.Update();
		}
	}

	/// <summary>
	/// sets the value.
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	/// <param name="source">Source.</param>
	/// <param name="command">Command.</param>
	public void setValue(bool value, int source, ENavigatorCommand command)
	{
		if (source > -1)
		{
			switch (command)
			{
			case ENavigatorCommand.up:
				remoteData.multimediaDevices[source].Navigator.Up.switchValue = value;
                    break;
                case ENavigatorCommand.down:
                    remoteData.multimediaDevices[source].Navigator.Down.switchValue = value;
                    break;
                case ENavigatorCommand.left:
                    remoteData.multimediaDevices[source].Navigator.Left.switchValue = value;
                    break;
                case ENavigatorCommand.rigth:
                    remoteData.multimediaDevices[source].Navigator.Right.switchValue = value;
                    break;
                case ENavigatorCommand.click:
                    remoteData.multimediaDevices[source].Navigator.Ok.switchValue = value;
                    break;
                case ENavigatorCommand.function0:
                    remoteData.multimediaDevices[source].Navigator.F1.switchValue = value;
                    if (source == selectedButton)
                    {
                        // Other devices keep the value in the model only; `switchSource` passes it
                        // to `setFunctionButton` when their source is next selected.
                        _remoteController.setValue(value, ENavigatorCommand.function0);
                    }
                    break;
                case ENavigatorCommand.function1:
                    remoteData.multimediaDevices[source].Navigator.F2.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.function1);
                    }
                    break;
                case ENavigatorCommand.function2:
                    remoteData.multimediaDevices[source].Navigator.F3.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.function2);
                    }
                    break;
                case ENavigatorCommand.function3:
                    remoteData.multimediaDevices[source].Navigator.F4.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.function3);
                    }
                    break;
                case ENavigatorCommand.preset0:
                    remoteData.multimediaDevices[source].Navigator.Preset1.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.preset0);
                    }
                    break;
                case ENavigatorCommand.preset1:
                    remoteData.multimediaDevices[source].Navigator.Preset2.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.preset1);
                    }
                    break;
                case ENavigatorCommand.preset2:
                    remoteData.multimediaDevices[source].Navigator.Preset3.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.preset2);
                    }
                    break;
                case ENavigatorCommand.preset3:
                    remoteData.multimediaDevices[source].Navigator.Preset4.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.preset3);
                    }
                    break;
                case ENavigatorCommand.preset4:
                    remoteData.multimediaDevices[source].Navigator.Preset5.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.preset4);
                    }
                    break;
                case ENavigatorCommand.preset5:
                    remoteData.multimediaDevices[source].Navigator.Preset6.switchValue = value;
                    if (source == selectedButton)
                    {
                        _remoteController.setValue(value, ENavigatorCommand.preset5);
                    }
                    break;
                default:break;
            }
        }
    }

	/// <summary>
	/// Sets the value.
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	/// <param name="source">Source.</param>
	/// <param name="number">Number.</param>
	/// <param name="keyPad">Key pad.</param>
	public void setValue(bool value, int source, int number, EKeyPadType keyPad)
	{
		if (keyPad == EKeyPadType.KeyPadLeft)
		{
			if(source > -1 && number > -1)
			{
				remoteData.multimediaDevices[source].KeyPad.Keys[number].switchValue = value;
				if (source == selectedButton && _numericPadLeft != null)
				{
					_numericPadLeft.buttons[number].SetSwitchState(value);
				}
            }
        }
        else if (keyPad == EKeyPadType.KeyPadRight)
        {
            if (source > -1 && number > -1)
            {
                KeyPadModel list = remoteData.multimediaDevices[source].More as KeyPadModel;
                if (list != null)
                {
                    list.Keys[number].switchValue = value;
                    if (_numericPadRight != null && source == selectedButton)
                    {
                        _numericPadRight.buttons[number].SetSwitchState(value);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the list view for the selected device and does nothing when `list.Components`
    /// is empty. A missing list, or `showNavigator` true, always leads to a fresh list. An existing
    /// list on a device with a navigator is removed, and the navigator returns. If the device has
    /// no navigator, an existing list is kept. In every case the left pad is removed first and the
    /// panel is laid out again.
    /// </summary>
    private void createListView(ListViewModel list, bool showNavigator)
	{
		if (list.Components.Count > 0)
		{
			if(_destroyListView != null)
			{
				_destroyListView(this);
			}

			// A list replaces the left pad, so the pad is removed and the left button gets back
			// its keypad icon.
			if(_numericPadLeft != null)
			{
				GameObject.Destroy(_numericPadLeft.item.gameObject);
				_numericPadLeft = null;

                if (keyPadLeftButton != null && remoteData.multimediaDevices[selectedButton].KeyPad != null)
				{
					keyPadLeftButton.imageItem.item.mesh.texture = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.Icon;
					keyPadLeftButton.imageItem.item.mesh.textureSize = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureSize;
					keyPadLeftButton.imageItem.item.mesh.textureOffset = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureOffset;
					keyPadLeftButton.imageItem.item.mesh.color = remoteData.multimediaDevices[selectedButton].KeyPad.Icon.IconTextureColor;
					keyPadLeftButton.imageItem.item.mesh.Update();
				}
            }

            if (_list == null || showNavigator)
            {
                if (_list != null)
                {
                    _list.RemoveAllItems(true);
                    GameObject.Destroy(_list.item.gameObject);
                    _list = null;
                }

				// The list covers the navigator's rectangle, 0.001 lower in z, with a clear
				// background and no outline.
				_remoteController.item.isActive = false;

                _list = syvelin.Unity.Gui.System.CreateList();
                _list.item.name = "_listView";
                _list.item.transform.parent = _base.item.transform;
                _list.item.size = _remoteController.item.size;
                _list.item.transform.localPosition = new Vector3(_remoteController.item.transform.localPosition.x, _remoteController.item.transform.localPosition.y, _remoteController.item.transform.localPosition.z - 0.001f);
                _list.item.layer = _base.item.layer;
                _list.item.transparency = _base.item.transparency;
                _list.item.selectable.parentNotify = false;
                _list.outline = false;
                _list.item.mesh.color = Color.clear;
                
                // The right button shows the navigator icon while the list is up, marking that the
                // next click returns to the navigator.
                if (remoteData.multimediaDevices[selectedButton].Navigator != null)
                {
					keyPadRightButton.imageItem.item.mesh.texture = remoteData.multimediaDevices[selectedButton].Navigator.Icon.Icon;
					keyPadRightButton.imageItem.item.mesh.textureSize = remoteData.multimediaDevices[selectedButton].Navigator.Icon.IconTextureSize;
					keyPadRightButton.imageItem.item.mesh.textureOffset = remoteData.multimediaDevices[selectedButton].Navigator.Icon.IconTextureOffset;
					keyPadRightButton.imageItem.item.mesh.color = remoteData.multimediaDevices[selectedButton].Navigator.Icon.IconTextureColor;
					keyPadRightButton.imageItem.item.mesh.Update();
				}
                
                // The host callback runs once per entry of `componentsSceneGraph`. It receives the
                // selected device's `More` as a `ListViewModel`, the entry index and the
                // navigator's width, and is skipped when no callback is set or `More` is not a
                // `ListViewModel`.
                for (int i = 0; i < list.componentsSceneGraph.Count; i++)
                {
                    if(_buildListViewElement != null)
					{
						if (remoteData.multimediaDevices[selectedButton].More as ListViewModel != null)
						{
							_buildListViewElement(this, remoteData.multimediaDevices[selectedButton].More as ListViewModel, i, _remoteController.item.size.x);
						}
                    }
                }
						
			}
			else if(remoteData.multimediaDevices[selectedButton].Navigator != null)
			{
				// Toggle-off path for devices with a navigator: the list is removed, the navigator
				// returns, and the right button gets back the list icon.
				_list.RemoveAllItems(true);
				GameObject.Destroy(_list.item.gameObject);
				_list = null;

				_remoteController.item.isActive = true;
                keyPadRightButton.imageItem.item.mesh.texture = (remoteData.multimediaDevices[selectedButton].More as ListViewModel).Icon.Icon;
				keyPadRightButton.imageItem.item.mesh.textureSize = (remoteData.multimediaDevices[selectedButton].More as ListViewModel).Icon.IconTextureSize;
				keyPadRightButton.imageItem.item.mesh.textureOffset = (remoteData.multimediaDevices[selectedButton].More as ListViewModel).Icon.IconTextureOffset;
				keyPadRightButton.imageItem.item.mesh.color = (remoteData.multimediaDevices[selectedButton].More as ListViewModel).Icon.IconTextureColor;
				keyPadRightButton.imageItem.item.mesh.Update();
			}

            update_presentation();
        }
    }
	#endregion
}
