/*
 * Shows a form node as a row in a list. When that row's pop-up button is clicked, it opens a
 * pop-up holding one child row and one child controller for each supported component of the form.
 * The constructor wires the row to the node's callbacks, to the global edit-mode event and to the
 * scene reload event. The click handler calls CreateGfxComponent for each component, which appends
 * to mvcList, and then creates ChildChangeWatcher objects that record edited children in
 * _changedNode. A button press or a close turns _changedNode into a JSON string sent through the
 * logic data tunnel, and each opening sends its own message. Clean and Destroy release the
 * watchers, child controllers and subscriptions that these steps create.
 */
using System;
using System.Collections.Generic;



using UnityEngine;
using syvelin.Unity;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using Gui = syvelin.Unity.Gui;

/// <summary>
/// Exposes the list row through the IBaseMVController members baseGfx, referenceID and nodeBase,
/// and tears everything down through Destroy. It owns the row passed in and, while a pop-up is
/// open, the pop-up, the form element inside it, and the child controllers and watchers created for
/// it.
/// </summary>
class formMVController : IBaseMVController
{
    /// <summary>
    /// The form scene-graph node. Its components become the pop-up rows, and its reference
    /// addresses every tunnel message this class sends. Destroy sets it to null.
    /// </summary>
    Form _formNode = null;
    /// <summary>
    /// Client controller handed to each child controller and used to dispatch model value changes;
    /// isValid requires it to be non-null.
    /// </summary>
    IEveClientController _eve = null;
    /// <summary>
    /// The row in the outer list. It raises the pop-up click and the component click, and receives
    /// bold text, hide/disable state and the timer-mode flag.
    /// </summary>
    syvelinIGui3dEveRowFormProController _formGfx = null;
    /// <summary>
    /// The form element placed inside the pop-up. It is created on each opening and destroyed on
    /// close, so it is non-null only while a pop-up is showing.
    /// </summary>
    syvelinIGui3dEveFormProController _formPopUpGfx = null;
    /// <summary>
    /// The pop-up container. It is set at the click and nulled by the close handler; SendMessage,
    /// SendCloseMessage and Destroy test it to decide whether a pop-up must be closed.
    /// </summary>
    syvelinIGui3dEvePopUpProController _popUpGfx = null;

    /// <summary>
    /// Optional scene controller. It is refreshed after an edit-mode removal and handed to the
    /// combo and timer editor child controllers; null is allowed and checked before use.
    /// </summary>
    msSceneController _msSceneController = null;
    /// <summary>
    /// Texture source: every icon texture in the pop-up header and rows is looked up here by the
    /// icon's srcId.
    /// </summary>
    private syvelin.Unity.ResourcesManager _m_resources = null;

    /// <summary>
    /// The form's first icon, captured in the constructor; it supplies the pop-up header texture,
    /// tint and texture transform.
    /// </summary>
    Icon _iconPopUp = null;

	/// <summary>
	/// Stripe toggle inside the CreateGfxComponent cases: true means the next non-map row gets
	/// background color A. It is an instance field, so it carries over between rows and between
	/// pop-up openings.
	/// </summary>
	private bool rowBkgColorA = true;
	/// <summary>
	/// Second stripe toggle, flipped once for each row CreateGfxComponent returns. The color it
	/// picks is applied after the case's own color, so it is the one each row ends with.
	/// </summary>
	private	bool bkgColorA = true;

	/// <summary>
	/// Holds the same icon as _iconPopUp; it is passed to the timed thermostat and RGB light child
	/// controllers.
	/// </summary>
	Icon tmpIcon;

	/// <summary>
	/// Child nodes whose value changed since the pop-up opened. ChildChangeWatcher adds each node
	/// at most once, and the list is cleared when the pop-up closes. SendMessage and
	/// SendCloseMessage report membership in it as each component's isChanged value.
	/// </summary>
	List<Base> _changedNode = new List<Base>();

	/// <summary>
	/// Child controllers created by CreateGfxComponent for the open pop-up, in row order. Clean
	/// destroys every entry and replaces the list with an empty one.
	/// </summary>
	List<IBaseMVController> mvcList = new List<IBaseMVController>();

	/// <summary>
	/// One watcher per entry of mvcList, created only after all rows exist; Clean detaches them
	/// before the controllers are destroyed.
	/// </summary>
	List<ChildChangeWatcher> _childWatchers = new List<ChildChangeWatcher>();

	/// <summary>
	/// formNode must have at least one icon, because icons[0] is read at once; msSceneController
	/// may be null. The row and node are wired together only when both formNode and formGfx are
	/// non-null.
	/// </summary>
	public formMVController(Form formNode,
		IEveClientController eve, syvelinIGui3dEveRowFormProController formGfx, ResourcesManager m_resources,
		msSceneController msSceneController = null)
	{
		_formNode = formNode;
		_eve = eve;
		_formGfx = formGfx;
        _msSceneController = msSceneController;
		_m_resources = m_resources;
        // The header icon is captured once; replacing an entry of formNode.icons later does not
        // change it.
        _iconPopUp = formNode.icons[0];
        tmpIcon = _iconPopUp;


        // Applies the current edit mode first, so the row starts in the right timer state, and
        // then subscribes for later changes. Destroy removes this subscription.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

		if (_formNode != null && _formGfx != null)
		{
			// The bold flag is copied once here; later changes to the node's boldText are not
			// mirrored onto the row.
			_formGfx.baseItemRow.boldText = _formNode.boldText;

			// Keeps the row's hide and disable state in step with the node; see
			// onGuiBehaviourChangeCallback.
			_formNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;



			// Value changes that come from the model are forwarded to the client controller; see
			// onValueChangeCallback.
			_formNode.onValueChangeCallback += onValueChangeCallback;

            // close popup if change scene
            msSceneController.onReloadScene += onReloadSceneCallback;

			// Pop-up click handler. Each click builds the header, creates a row and a child
			// controller per component, dims the child labels, shows the pop-up and sends the open
			// message. Every click creates new pop-up objects and stores them in _popUpGfx and
			// _formPopUpGfx.
			_formGfx.onFormPopUpClick += (sender) =>
			{
                // A form with no components opens nothing, so every pop-up has at least one
                // component and the messages built later have at least one list entry.
                if (_formNode.components.Count > 0) { 
                    _popUpGfx = msFactory.CreatePopUp();
                    // The header texture is looked up by the first icon's srcId in the resources
                    // given to the constructor.
                    _popUpGfx.iconTexture = m_resources.GetTexture2D(_iconPopUp.srcId);
                    // Centers the pop-up on screen, then sets its local z to -0.001 while keeping
                    // the centered x and y.
                    _popUpGfx.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                    _popUpGfx.item.transform.localPosition = 
                        new Vector3(_popUpGfx.item.transform.localPosition.x, _popUpGfx.item.transform.localPosition.y, -0.001f);

                    // The header tint is the icon's own RGBA when enableColors is set, and white
                    // otherwise.
                    if (_iconPopUp.enableColors)
                    {
                        _popUpGfx.iconColor = new Color32(_iconPopUp.color.r,_iconPopUp.color.g,_iconPopUp.color.b,_iconPopUp.color.a);
                    } else {
                        _popUpGfx.iconColor = Color.white;
                    }
                    // Only the first two entries of the offset and size arrays are read, giving a
                    // 2D offset and size.
                    _popUpGfx.iconTextureOffset = new Vector2(_iconPopUp.textureTransform.offset[0],_iconPopUp.textureTransform.offset[1]);
                    _popUpGfx.iconTextureSize = new Vector2(_iconPopUp.textureTransform.size[0],_iconPopUp.textureTransform.size[1]);
                    // The pop-up title comes from the node's title, while the form element and the
                    // header model below use the node's name.
                    _popUpGfx.title = _formNode.title;

                    // Builds a header model and a ListViewModel that mirror the pop-up header,
                    // from the form's first icon and name.
                    var iconModel = new IconModel();

                    // Reads formNode.icons[0] directly, which is the same icon held in _iconPopUp.
                    iconModel.Icon = m_resources.GetTexture2D(_formNode.icons[0].srcId);
                    iconModel.IconTextureSize = new Vector3(_formNode.icons[0].textureTransform.size[0],_formNode.icons[0].textureTransform.size[1]);
                    iconModel.IconTextureOffset = new Vector3(_formNode.icons[0].textureTransform.offset[0], _formNode.icons[0].textureTransform.offset[1]);
                    if (_formNode.icons[0].enableColors)
                    {
                        iconModel.IconTextureColor = new Color32(_formNode.icons[0].color.r, _formNode.icons[0].color.g, _formNode.icons[0].color.b, _formNode.icons[0].color.a);
                    } else {
                        iconModel.IconTextureColor = Color.white;
                    }
                    iconModel.text = _formNode.name;
                    var viewModel = new ListViewModel(iconModel);
                    // Components of type Form are skipped. Every other component adds one
                    // scene-graph entry and one component entry to the view model, in component
                    // order.
                    foreach (Base c in _formNode.components)
                    {
                        if (c.eType != EType.Form)
                        {
                            Texture2D t;
                            Texture2D t2;
                            Vector3 textureSize = Vector3.zero;
                            Vector3 textureOffset = Vector3.zero;
                            Color32 textureColor;
                            Vector3 textureSize2 = Vector3.zero;
                            Vector3 textureOffset2 = Vector3.zero;
                            Color32 textureColor2;
                            string name = "";
                            bool useOverlay;
                            bool switchValue = false;

                            // CHECK IF EXIST

                            if (c != null)
                            {
                                // With two or more icons, the first supplies the main texture and
                                // the second the second texture; a third or later icon is not read
                                // here.
                                if (c.icons.Count > 1)
                                {
                                    t = m_resources.GetTexture2D(c.icons[0].srcId);
                                    t2 = m_resources.GetTexture2D(c.icons[1].srcId);

                                    textureSize  = new Vector3(c.icons[0].textureTransform.size[0]  , c.icons[0].textureTransform.size[1]);
                                    textureSize2 = new Vector3(c.icons[1].textureTransform.size[0]  , c.icons[1].textureTransform.size[1]);

                                    textureOffset  = new Vector3(c.icons[0].textureTransform.offset[0]  , c.icons[0].textureTransform.offset[1]);
                                    textureOffset2 = new Vector3(c.icons[1].textureTransform.offset[0]  , c.icons[1].textureTransform.offset[1]);

                                    if(c.icons[0].enableColors){
                                        textureColor = new Color32(c.icons[0].color.r,c.icons[0].color.g,c.icons[0].color.b,c.icons[0].color.a);
                                    } else {
                                        textureColor = Color.white;
                                    }

                                    if(c.icons[1].enableColors){
                                        textureColor2 = new Color32(c.icons[1].color.r,c.icons[1].color.g,c.icons[1].color.b,c.icons[0].color.a);
                                    } else {
                                        textureColor2 = Color.white;
                                    }

                                    name = c.name;
                                } else {
                                    // With exactly one icon, the second slot gets a null texture,
                                    // zero size and offset, and a fully transparent color. A
                                    // component with no icons throws at icons[0].
                                    t = m_resources.GetTexture2D(c.icons[0].srcId);
                                    t2 = null;

                                    textureSize = new Vector3(c.icons[0].textureTransform.size[0], c.icons[0].textureTransform.size[1]);
                                    textureSize2 = Vector3.zero;

                                    textureOffset = new Vector3(c.icons[0].textureTransform.offset[0], c.icons[0].textureTransform.offset[1]);
                                    textureOffset2 = Vector3.zero;

                                    if (c.icons[0].enableColors)
                                    {
                                        textureColor = new Color32(c.icons[0].color.r, c.icons[0].color.g, c.icons[0].color.b, c.icons[0].color.a);
                                    } else {
                                        textureColor = Color.white;
                                    }

                                    textureColor2 = new Color32(0, 0, 0, 0);
                                }

                                // Switches are marked for the overlay: a value of 0 gives
                                // switchValue false and any other value true. For example, a value
                                // of 2 gives true.
                                if (c is Switch){
                                    useOverlay = true;
                                    if((c as Switch).value == 0){
                                        switchValue = false;
                                    } else {
                                        switchValue = true;
                                    }
                                } else {
                                    useOverlay = false;
                                }

                                viewModel.AddComponentSceneGraph(c);

                                viewModel.AddComponent(t, textureSize, textureOffset, textureColor,
                                                       t2, textureSize2, textureOffset2, textureColor2,
                                                       name, useOverlay, switchValue);
                            }
                            else
                            {
                                viewModel.AddComponentSceneGraph(null);
                                viewModel.AddComponent(null, Vector3.zero, Vector3.zero, new Color32(0,0,0,0),
                                                      null, Vector3.zero, Vector3.zero, new Color32(0,0,0,0),
                                                      "", false, false);
                            }
                        }
                    }

                    // show form
                    _formPopUpGfx = msFactory.CreateForm(_formNode.name);

                    // When the form element's game object is moved to another layer, the item's
                    // layer is set to match, keeping the two in step.
                    _formPopUpGfx.item.onLayerChangedCallback += (GameObject oObj, int previousLayer) =>
                    {
                        _formPopUpGfx.item.layer = oObj.layer;
                    };

                    // The three button titles come from the node. Each button's handler calls
                    // SendMessage with its number, 1, 2 or 3, which sends the request and then
                    // closes the pop-up.
                    _formPopUpGfx.SetButtons(_formNode.button1Title, _formNode.button2Title, _formNode.button3Title);
                    _formPopUpGfx.onButton1Clicked += (sender2) => {SendMessage(1);};
                    _formPopUpGfx.onButton2Clicked += (sender2) => {SendMessage(2);};
                    _formPopUpGfx.onButton3Clicked += (sender2) => {SendMessage(3);};

                    // Each component goes through CreateGfxComponent, which also appends the
                    // matching child controller to mvcList. A null result, as for a component of
                    // type Form or a type with no case, adds no row. Rows are added in component
                    // order.
                    foreach (Base c in _formNode.components)
                    {
                        var o = CreateGfxComponent(c, _m_resources);

                        if(o != null){
                            _formPopUpGfx.addItemToList(o);
                        }
                    }



					// Child labels start at the skin text color scaled by 0.8, which scales all
					// four channels; for example, white (1,1,1,1) becomes (0.8,0.8,0.8,0.8). A
					// watcher for each child restores the full color on that child's first value
					// change, so edited rows stand out. Watchers are made only here, after every
					// child controller exists.
					foreach (IBaseMVController mvcCmp in mvcList)
					{
						mvcCmp.baseGfx.text.color = Gui.System.skin.textColor * 0.8f;
						// The label is updated after the color change so that it redraws with the
						// dimmed color.
						mvcCmp.baseGfx.text.Update();
						_childWatchers.Add(new ChildChangeWatcher(this, mvcCmp));
					}

	                // The form element goes into the pop-up's list with a null second argument,
	                // after all its rows have been added.
	                _popUpGfx.list.AddItem(_formPopUpGfx, null);

                    // Shows the pop-up on the GUI system's pop-up layer; the close handler and
                    // Destroy both hide that layer again.
                    Gui.System.ShowLayerPopUp(_popUpGfx);

                    // Close handler. SendCloseMessage runs first, while _changedNode still holds
                    // this opening's edits and the fields it checks are set. Clearing _changedNode
                    // afterwards makes the next opening start with no changed nodes.
                    _popUpGfx.onClosePopUp += (senders) => 
                    {
                        SendCloseMessage();

                        Gui.System.HideLayerPopUp();
                        // Clean detaches the watchers and destroys the child controllers before
                        // the form element's game object is destroyed.
                        Clean();

                        GameObject.Destroy(_formPopUpGfx.item.gameObject);
                        _formPopUpGfx = null;
						_changedNode.Clear();
                        _popUpGfx = null;
                    };
                    // The pop-up is refreshed once all its content is in place, and only then is
                    // the open message sent.
                    _popUpGfx.Update();
                    SendOpenMessage();
                }
            };


            // Runs after the gui-behaviour handler is attached, so if it raises that callback, the
            // row already receives the node's hide and disable state.
            _formNode.ComputeGuiBehaviour();

			// A click on the row's component area goes to onBuildOptions, which acts only in
			// EditUI mode.
			_formGfx.onClickComponentCallback += onBuildOptions;
		}
	}

	public Form FormNode{get{return _formNode;}}
	public IEveClientController Eve{get{return _eve;}}
	public syvelinIGui3dEveRowFormProController FormGfx{get{return _formGfx;}}

	/// <summary>
	/// The list row is this controller's graphic as seen through the base interface; rows inside
	/// the pop-up are not exposed.
	/// </summary>
	public syvelinIGui3dBaseController baseGfx{get{return _formGfx;}}
	/// <summary>
	/// Returns the node's reference, or the literal "-1" when no node was given or Destroy has
	/// cleared it.
	/// </summary>
	public string referenceID {
		get	{
			if (_formNode != null) {return _formNode.reference;}
			else {return "-1";}
		}
	}
	public Base nodeBase{get{return _formNode;}}

	/// <summary>
	/// Tears down in this order: global event subscriptions, node subscriptions, any open pop-up,
	/// child controllers and watchers, then the stored references. The pop-up branch must run while
	/// _eve, _formNode and _formGfx are still set, because SendCloseMessage checks them.
	/// </summary>
	public void Destroy()
	{
        msUtility.onChangeEditMode -= onChangeEditMode;
		// The same static reload event that the constructor subscribed to; the handler is removed
		// whether or not a pop-up was ever opened.
		msSceneController.onReloadScene -= onReloadSceneCallback;

		if (_formNode != null)
		{
			_formNode.onValueChangeCallback -= onValueChangeCallback;
			_formNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
		}

		// The close handler is cleared first, so closing the pop-up here does not also run the
		// handler attached at open time. This branch then does that handler's work itself: close
		// message, layer hide, Clean, and destroying the form element.
		if (_popUpGfx != null)
		{
			_popUpGfx.onClosePopUp = null;
			_popUpGfx.ClosePopUp();
			SendCloseMessage();
			Gui.System.HideLayerPopUp();
			Clean();
			// The form element is destroyed only if one exists, since it is set inside the click
			// handler.
			if (_formPopUpGfx != null) {GameObject.Destroy(_formPopUpGfx.item.gameObject);}
			_formPopUpGfx = null;
			_changedNode.Clear();
		}

		// Runs in every path, so child controllers and watchers are released even when no pop-up
		// was open. After the pop-up branch has cleaned, this second call finds both lists empty
		// and does nothing more.
		Clean ();

		// Clearing these makes isValid false, so onValueChangeCallback and SendCloseMessage return
		// at once from then on.
		_eve = null;
		_formNode = null;
		_formGfx = null;
	}

    /// <summary>
    /// Refreshes only the list row; the pop-up rows are not updated here.
    /// </summary>
    public void UpdatePresentation()
    {
        if (_formGfx != null)
        {
            _formGfx.Update();
        }
    }

	/// <summary>
	/// On a scene reload, destroys the open pop-up's game object. The pop-up fields, child
	/// controllers and watchers are left as they are.
	/// </summary>
	private void onReloadSceneCallback()
	{
		if (_popUpGfx != null)
		{
			GameObject.Destroy(_popUpGfx.item.gameObject);
		}
	}

	/// <summary>
	/// Watches one child row of the open pop-up. It keeps the owner, the child controller, and the
	/// node that controller exposed at creation, so Detach removes the handler from the same node
	/// it was added to.
	/// </summary>
	private class ChildChangeWatcher
	{
		/// <summary>
		/// Needed to reach the owner's private _changedNode list, which the nested class can
		/// access.
		/// </summary>
		readonly formMVController _owner;
		readonly IBaseMVController _mvc;
		/// <summary>
		/// Captured once in the constructor; later changes to the controller's nodeBase do not move
		/// the subscription.
		/// </summary>
		readonly Base _node;

		/// <summary>
		/// Subscribes at once and requires mvc.nodeBase to be non-null. Without a matching Detach,
		/// the node's event would keep calling OnChange and keep this watcher and its owner
		/// referenced after the pop-up closes.
		/// </summary>
		public ChildChangeWatcher(formMVController owner, IBaseMVController mvc)
		{
			_owner = owner;
			_mvc = mvc;
			_node = mvc.nodeBase;
			_node.onValueChangeCallback += OnChange;
		}

		/// <summary>
		/// Called by Clean for every watcher before the child controllers are destroyed.
		/// </summary>
		public void Detach()
		{
			_node.onValueChangeCallback -= OnChange;
		}

		/// <summary>
		/// Any value change marks the node, whatever its EChanger source. Only the first change per
		/// opening records the node and restores the label color; later changes find the node
		/// listed and do nothing. For example, a slider moved three times adds one entry.
		/// </summary>
		void OnChange(Base _do, EChanger b)
		{
			if(!_owner._changedNode.Contains(_node)){
				_owner._changedNode.Add(_node);

				// baseGfx may be null for a child controller; then only the node is recorded.
				if(_mvc.baseGfx!= null){
					_mvc.baseGfx.text.color = Gui.System.skin.textColor;
					_mvc.baseGfx.text.Update();
				}
			}
		}
	}

	/// <summary>
	/// Copies the flags of the sender, which is the form node this handler was attached to in the
	/// constructor.
	/// </summary>
	private void onGuiBehaviourChangeCallback(Base sender)
	{
		_formGfx.IsHide = sender.isHide;
		_formGfx.IsDisable = sender.isDisable; 
	}

    /// <summary>
    /// Ignores everything after Destroy, or when the row, client controller or node is missing.
    /// </summary>
    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
		if (!isValid()) {return;}

		// Only changes tagged Model reach the client controller; changes from other EChanger
		// sources are not dispatched here.
		if (eChanger == EChanger.Model)
		{
			_eve.DispatchNodeValue(sender);
		}
    }

    /// <summary>
    /// Three modes turn timer mode off and five turn it on; any other mode leaves the row's flag as
    /// it was. For example, going from Timer to Normal sets isTimerMode false, and going from
    /// Normal to Favorites sets it true. Nothing happens while _formGfx is null.
    /// </summary>
    void onChangeEditMode(EEditMode mode)
    {
        if (EEditMode.Info == mode || 
			EEditMode.Normal == mode ||
			EEditMode.Recording == mode
        )
        { 
            if (_formGfx != null)
            {
                _formGfx.isTimerMode = false;
            }
        }
        else if (EEditMode.Timer == mode ||
			EEditMode.EditUI == mode || 
			EEditMode.ForceTimer == mode ||
			EEditMode.Favorites == mode ||
			EEditMode.TimerCalendar == mode
        )
        {
            if (_formGfx != null)
            {
                _formGfx.isTimerMode = true;
            }
        }
    }

    /// <summary>
    /// Shared guard: true only while the row, the client controller and the node are all set.
    /// Destroy clears all three, so the guard is false after teardown.
    /// </summary>
    bool isValid()
    {
		return _formGfx != null &&
			_eve != null &&
			_formNode != null;
    }

	/// <summary>
	/// Called when a pop-up closes and from Destroy. Calling it again does nothing more, because
	/// both lists are then empty.
	/// </summary>
	void Clean()
	{
		// Watchers are detached before their controllers are destroyed, so no OnChange can reach a
		// controller that is being torn down.
		foreach (ChildChangeWatcher w in _childWatchers) {
			w.Detach();
		}
		_childWatchers.Clear();

		if (mvcList != null) {
			foreach (IBaseMVController mvcCmp in mvcList) {
				mvcCmp.Destroy();
			}
		}

		// Replaced with a new empty list, so the next pop-up opening fills it from the start.
		mvcList = new List<IBaseMVController>();
	}

    /// <summary>
    /// Acts only when the global edit mode is EditUI at click time; in every other mode a component
    /// click does nothing.
    /// </summary>
    void onBuildOptions()
    {
        EEditMode actualEditMode = msUtility.editMode;

        if (actualEditMode == EEditMode.EditUI)
        {
            // Builds an edit controller on this row; true is passed as its third argument.
            var mvc = new editUIMVController(_formNode, _formGfx, true);
            mvc.onRemoveClicked  = (editUIMVController sender) => 
            {
                // The remove action detaches the form node from its parent and, only if a scene
                // controller was given, refreshes that controller's current node.
                _formNode.parent.RemoveChild(_formNode);
				if (_msSceneController != null) {_msSceneController.RefreshCurrentNode();}
            };
        }
    }

    /// <summary>
    /// Builds the pop-up row for one component together with the child controller that drives it,
    /// and appends that controller to mvcList. Returns null for node types with no case, such as
    /// Form. A failure inside a case destroys the partly built row, logs the message and returns an
    /// error row instead, so one bad component does not stop the rows after it. Any non-null result
    /// gets the skin background texture and a stripe color from bkgColorA.
    /// </summary>
    syvelinIGui3dBaseController CreateGfxComponent(Base node, ResourcesManager m_resources) 
    {
        // Stays null when the node's type has no case below.
        syvelinIGui3dBaseController o = null;

        try
        {
            // Each case reads the icons it needs by fixed index. A node with too few icons
            // therefore throws inside that case's try block and is shown as an error row.
            switch (node.eType)
            {
                // Combo rows have no icon setup; the combo controller gets the resources, the
                // scene controller and true.
                case EType.Combo:
                    // Declared outside the try, so the catch can destroy whatever part of the row
                    // was already created.
                    syvelinIGui3dEveRowDropDownProController combo = null;
                    try
                    {
                        combo = msFactory.CreateDropDown(node.name);
                        // Every case except the timer editor sets ignoreOptions on its row.
                        combo.baseItemRow.ignoreOptions = true;

                        var c = node as Combo;

                        // Non-map style alternates A and B through rowBkgColorA. Map style always
                        // uses B and resets the toggle, so the next non-map row starts on A. For
                        // example, rows that are non-map, non-map, map and non-map get A, B, B, A.
                        // The final color is replaced later in this method by the bkgColorA
                        // stripe.
                        if (!node.scene.isGuiMapStyle)
                        {
                            if (rowBkgColorA)
                            {
                                combo.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
                                rowBkgColorA = false;
                            }
                            else
                            {
                                combo.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
                                rowBkgColorA = true;
                            }
                            combo.baseItemRow.isMapStyle = false;
                        }
                        else
                        {
                            // Map-style branch: color B, toggle reset to true, and the row marked
                            // as map style.
                            combo.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
                            rowBkgColorA = true;
                            combo.baseItemRow.isMapStyle = true;
                            // In map style, withoutBackground follows the node's disableCircle
                            // flag.
                            combo.baseItemRow.withoutBackground = node.disableCircle;
                        }

                        // The label shows the node's name and is updated right away.
                        combo.text.text = node.name;
                        combo.text.Update();


                        // Assigned before the controller is built; if the controller constructor
                        // throws, the catch replaces o with an error row.
                        o = combo;

                        // Created only after the row is fully set up, so if an earlier step
                        // throws, no controller is added for this component.
                        var mvc = new comboMVController(c, _eve, combo, m_resources, _msSceneController, true);
						mvcList.Add (mvc);
                    } catch (Exception ex)
                    {
                        // The half-built row is destroyed and an error row takes its place. The
                        // error row still advances rowBkgColorA, so the stripe order continues for
                        // the rows after it.
                        if (combo != null){GameObject.Destroy(combo.item.gameObject);combo = null;}
						syvelin.Console.WriteLine("exception on CreateGfxComponent [Combo]: " + ex.Message);
						o = msFactory.CreateErrorRow();

						if (rowBkgColorA)
						{
							o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
							rowBkgColorA = false;
						}
						else
						{
							o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
							rowBkgColorA = true;
						}
                    }
                    break;

                // Both texture slots come from the first icon. With enableColors, both tints are
                // that icon's color; otherwise the first is white and the second is the skin
                // selection color.
                case EType.InfoColor:
                        // Declared before the try for the same reason as in the combo case: the
                        // catch must be able to destroy it.
                        syvelinIGui3dEveRowInfoColorProController infoColor = null;
						try{
							infoColor = msFactory.CreateInfoColor(node.name);
	                        var c = node as InfoColor;
	                        
	                        infoColor.baseItemRow.ignoreOptions = true;
	                        
	                        var iconModel = new IconModel();

	                        // The same texture is fetched twice, once for each slot of the icon
	                        // model.
	                        var t = m_resources.GetTexture2D(c.icons[0].srcId);
	                        var t2 = m_resources.GetTexture2D(c.icons[0].srcId);
	                        Vector3 textureSize = new Vector3(c.icons[0].textureTransform.size[0], c.icons[0].textureTransform.size[1]);
	                        Vector3 textureOffset = new Vector3(c.icons[0].textureTransform.offset[0], c.icons[0].textureTransform.offset[1]);
	                        Vector3 textureSize2 = new Vector3(c.icons[0].textureTransform.size[0], c.icons[0].textureTransform.size[1]);
	                        Vector3 textureOffset2 = new Vector3(c.icons[0].textureTransform.offset[0], c.icons[0].textureTransform.offset[1]);
	                        Color32 textureColor = Color.white;
	                        // Default second tint; it is replaced by the icon's own color when
	                        // enableColors is set.
	                        Color32 textureColor2 = Gui.System.skin.selectionColor;

	                        if(c.icons[0].enableColors){
	                            textureColor = new Color32(c.icons[0].color.r,c.icons[0].color.g,c.icons[0].color.b,c.icons[0].color.a);
	                            textureColor2 = new Color32(c.icons[0].color.r,c.icons[0].color.g,c.icons[0].color.b,c.icons[0].color.a);
	                        }

	                        iconModel.Init(
	                            t,
	                            textureSize,
	                            textureOffset,
	                            textureColor,
	                            t2,
	                            textureSize2,
	                            textureOffset2,
	                            textureColor2,
	                            "", false, false, -1f, EEditMode.Normal);

							infoColor.SetIcon(iconModel, 0.75f);
					
	                        // Same stripe rule as the combo case: alternating A and B outside map
	                        // style, B with a toggle reset in map style.
	                        if (!node.scene.isGuiMapStyle)
	                        {
	                            if (rowBkgColorA)
	                            {
	                                infoColor.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
	                                rowBkgColorA = false;
	                            }
	                            else
	                            {
	                                infoColor.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                                rowBkgColorA = true;
	                            }

	                            infoColor.baseItemRow.isMapStyle = false;
	                            // In this case withoutBackground is set only in the non-map
	                            // branch.
	                            infoColor.baseItemRow.withoutBackground = node.disableCircle;
	                        } else {
	                            infoColor.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                            rowBkgColorA = true;
	                            infoColor.baseItemRow.isMapStyle = true;
	                        }

	                        infoColor.text.text = node.name;
	                        infoColor.text.Update();
	                        
	                        o = infoColor;

					// The info color controller gets null and false as its last two arguments, and
					// no resources.
					var mvc = new infoColorMVController(c, _eve, infoColor, null, false);
	                        mvcList.Add (mvc);

						}
						catch (Exception ex)
						{
							// On any failure the row built so far is destroyed, the message is
							// logged with the case name, and an error row in the next stripe color
							// is returned.
							if (infoColor != null) {GameObject.Destroy(infoColor.item.gameObject);infoColor = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [InfoColor]: " + ex.Message); 
							o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;

                // Info text rows read no icons, so a node without icons still gets a normal row.
                case EType.InfoText:
                        syvelinIGui3dEveRowInfoColorTextProController infoColorText = null;
						try {
							infoColorText = msFactory.CreateInfoColorText(node.name);
	                        // The node is cast to InfoText and handed to the child controller
	                        // below.
	                        var c = node as InfoText;

	                        infoColorText.baseItemRow.ignoreOptions = true;

	                        // Same stripe rule as the other cases; withoutBackground is set only
	                        // in map style here.
	                        if (!node.scene.isGuiMapStyle)
	                        {
	                            if (rowBkgColorA)
	                            {
	                                infoColorText.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
	                                rowBkgColorA = false;
	                            }
	                            else
	                            {
	                                infoColorText.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                                rowBkgColorA = true;
	                            }
	                            infoColorText.baseItemRow.isMapStyle = false;
	                        } else {
	                            infoColorText.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                            rowBkgColorA = true;
	                            infoColorText.baseItemRow.isMapStyle = true;
	                            // The node's disableCircle flag decides whether the map-style row
	                            // draws its background.
	                            infoColorText.baseItemRow.withoutBackground = node.disableCircle;
	                        }

	                        infoColorText.text.text = node.name;
	                        infoColorText.text.Update();

	                        o = infoColorText;

					// The info text controller gets null and false as its last two arguments.
					var mvc = new infoTextMVController(c, _eve, infoColorText, null, false);
	                        mvcList.Add (mvc);

						}
						catch (Exception ex)
						{
							// On failure the partial row is destroyed and replaced with an error
							// row, keeping the stripe sequence going.
							if (infoColorText != null) {GameObject.Destroy(infoColorText.item.gameObject);infoColorText = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [InfoText]: " + ex.Message); 
							o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;

                // Info rows, like info text rows, read no icons.
                case EType.Info:
                        syvelinIGui3dEveRowInfoProController info = null;
						try{
							info = msFactory.CreateInfo(node.name);
	                        var c = node as Info;

	                        // Row-level options are ignored inside the pop-up, as in the other
	                        // cases.
	                        info.baseItemRow.ignoreOptions = true;

	                        if (!node.scene.isGuiMapStyle)
	                        {
	                            if (rowBkgColorA)
	                            {
	                                info.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
	                                rowBkgColorA = false;
	                            }
	                            else
	                            {
	                                info.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                                rowBkgColorA = true;
	                            }

	                            info.baseItemRow.isMapStyle = false;
	                        } else {
	                            info.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                            rowBkgColorA = true;
	                            info.baseItemRow.isMapStyle = true;
	                            // In map style, withoutBackground follows disableCircle.
	                            info.baseItemRow.withoutBackground = node.disableCircle;
	                        }

	                        info.text.text = node.name;
	                        info.text.Update();
	                        
	                        o = info;

					// The info controller gets null and false as its last two arguments.
					var mvc = new infoMVController(c, _eve, info, null, false);
	                        mvcList.Add (mvc);

						}
						catch (Exception ex)
						{
							// The exception message is logged with the [Info] tag before the error
							// row is created.
							if (info != null) {GameObject.Destroy(info.item.gameObject);info = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [Info]: " + ex.Message); o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;

                // Needs at least two icons: icon 0 fills the first slot and icon 1 the second.
                // Each tint is its own icon's color when enableColors is set; otherwise the first
                // is white and the second is the skin selection color.
                case EType.Lock:
                        // Declared outside the try so the catch can destroy a partly built lock
                        // row.
                        syvelinIGui3dEveRowLockProController iLock = null;
						try{
	                        iLock = msFactory.CreateLock(node.name);
	                        var c = node as Lock;

	                        iLock.baseItemRow.ignoreOptions = true;

	                        var iconModel = new IconModel();

	                        // Two textures from two different icons, unlike the info color and
	                        // scenario cases, which reuse icon 0.
	                        var t = m_resources.GetTexture2D(c.icons[0].srcId);
	                        var t2 = m_resources.GetTexture2D(c.icons[1].srcId);
	                        Vector3 textureSize = new Vector3(c.icons[0].textureTransform.size[0], c.icons[0].textureTransform.size[1]);
	                        Vector3 textureOffset = new Vector3(c.icons[0].textureTransform.offset[0], c.icons[0].textureTransform.offset[1]);
	                        Vector3 textureSize2 = new Vector3(c.icons[1].textureTransform.size[0], c.icons[1].textureTransform.size[1]);
	                        Vector3 textureOffset2 = new Vector3(c.icons[1].textureTransform.offset[0], c.icons[1].textureTransform.offset[1]);
	                        Color32 textureColor = Color.white;
	                        // Default second tint; it is overwritten only when icon 1 enables
	                        // colors.
	                        Color32 textureColor2 = Gui.System.skin.selectionColor;

	                        if(c.icons[0].enableColors){
	                            textureColor = new Color32(c.icons[0].color.r,c.icons[0].color.g,c.icons[0].color.b,c.icons[0].color.a);
	                        }
	                        if(c.icons[1].enableColors){
	                            textureColor2 = new Color32(c.icons[1].color.r,c.icons[1].color.g,c.icons[1].color.b,c.icons[1].color.a);
	                        }

	                        iconModel.Init(
	                            t,
	                            textureSize,
	                            textureOffset,
	                            textureColor,
	                            t2,
	                            textureSize2,
	                            textureOffset2,
	                            textureColor2,
	                            "", false, false, -1f, EEditMode.Normal);
	                        iLock.SetIcon(iconModel);
	                        

	                        if (!node.scene.isGuiMapStyle)
	                        {
	                            if (rowBkgColorA)
	                            {
	                                iLock.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
	                                rowBkgColorA = false;
	                            }
	                            else
	                            {
	                                iLock.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                                rowBkgColorA = true;
	                            }
	                            iLock.baseItemRow.isMapStyle = false;
	                        } else {
	                            iLock.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                            rowBkgColorA = true;
	                            iLock.baseItemRow.isMapStyle = true;
                            iLock.baseItemRow.withoutBackground = node.disableCircle;
	                        }

	                        // Only refreshes the label; this case does not assign node.name to it.
	                        iLock.text.Update();

	                        o = iLock;
							// The lock controller gets null as its last argument.
							var mvc = new lockMVController(c, _eve, iLock, null);
	                        mvcList.Add (mvc);
						}
						catch (Exception ex)
						{
							// A failure destroys the partial lock row and returns an error row
							// instead.
							if (iLock != null) {GameObject.Destroy(iLock.item.gameObject);iLock = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [Lock]: " + ex.Message); o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;

                // Same two-icon layout and tint rules as the lock case, and this case also sets
                // the label text.
                case EType.Pulse:
                        syvelinIGui3dEveRowPulseProController pulse = null;
						try{
	                        pulse = msFactory.CreatePulse(node.name);

	                        pulse.baseItemRow.ignoreOptions = true;

	                        var c = node as Pulse;

	                        var iconModel = new IconModel();

	                        // Needs at least two icons; icon 1 supplies the second texture.
	                        var t = m_resources.GetTexture2D(c.icons[0].srcId);
	                        var t2 = m_resources.GetTexture2D(c.icons[1].srcId);
	                        Vector3 textureSize = new Vector3(c.icons[0].textureTransform.size[0], c.icons[0].textureTransform.size[1]);
	                        Vector3 textureOffset = new Vector3(c.icons[0].textureTransform.offset[0], c.icons[0].textureTransform.offset[1]);
	                        Vector3 textureSize2 = new Vector3(c.icons[1].textureTransform.size[0], c.icons[1].textureTransform.size[1]);
	                        Vector3 textureOffset2 = new Vector3(c.icons[1].textureTransform.offset[0], c.icons[1].textureTransform.offset[1]);
	                        Color32 textureColor = Color.white;
	                        Color32 textureColor2 = Gui.System.skin.selectionColor;

	                        if(c.icons[0].enableColors){
	                            textureColor = new Color32(c.icons[0].color.r,c.icons[0].color.g,c.icons[0].color.b,c.icons[0].color.a);
	                        }
	                        if(c.icons[1].enableColors){
	                            textureColor2 = new Color32(c.icons[1].color.r,c.icons[1].color.g,c.icons[1].color.b,c.icons[1].color.a);
	                        }

	                        iconModel.Init(
	                            t,
	                            textureSize,
	                            textureOffset,
	                            textureColor,
	                            t2,
	                            textureSize2,
	                            textureOffset2,
	                            textureColor2,
	                            "", false, false, -1f, EEditMode.Normal);
	                        // The icon model is fully initialized before it is handed to the row.
	                        pulse.SetIcon(iconModel);

	                        if (!node.scene.isGuiMapStyle)
	                        {
	                            if (rowBkgColorA)
	                            {
	                                pulse.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
	                                rowBkgColorA = false;
	                            }
	                            else
	                            {
	                                pulse.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                                rowBkgColorA = true;
	                            }

	                            pulse.baseItemRow.isMapStyle = false;
	                        } else {
	                            pulse.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                            rowBkgColorA = true;
	                            pulse.baseItemRow.isMapStyle = true;
                            pulse.baseItemRow.withoutBackground = node.disableCircle;
	                        }

	                        pulse.text.text = node.name;
	                        pulse.text.Update();
	                        
	                        o = pulse;

					// The pulse controller gets null as its last argument.
					var mvc = new pulseMVController(c, _eve, pulse, null);
	                        mvcList.Add (mvc);

						}
						catch (Exception ex)
						{
							// On failure the message is logged with the [Pulse] tag and an error
							// row replaces the partial one.
							if (pulse != null) {GameObject.Destroy(pulse.item.gameObject);pulse = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [Pulse]: " + ex.Message); o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;

                // One icon fills both slots, as in the info color case; enableColors sets both
                // tints to the icon's color.
                case EType.Scenario:
                        syvelinIGui3dEveRowScenarioProController Scenarios = null;
						try{
	                        Scenarios = msFactory.CreateScenario(node.name);
	                        
	                        Scenarios.baseItemRow.ignoreOptions = true;

	                        var c = node as Scenario;
	                        
	                        var iconModel = new IconModel();

	                        var t = m_resources.GetTexture2D(c.icons[0].srcId);
	                        // The second texture is the same as the first, both taken from icon 0.
	                        var t2 = m_resources.GetTexture2D(c.icons[0].srcId);
	                        Vector3 textureSize = new Vector3(c.icons[0].textureTransform.size[0], c.icons[0].textureTransform.size[1]);
	                        Vector3 textureOffset = new Vector3(c.icons[0].textureTransform.offset[0], c.icons[0].textureTransform.offset[1]);
	                        Vector3 textureSize2 = new Vector3(c.icons[0].textureTransform.size[0], c.icons[0].textureTransform.size[1]);
	                        Vector3 textureOffset2 = new Vector3(c.icons[0].textureTransform.offset[0], c.icons[0].textureTransform.offset[1]);
	                        Color32 textureColor = Color.white;
	                        // Used only when icon 0 does not enable colors.
	                        Color32 textureColor2 = Gui.System.skin.selectionColor;

	                        if(c.icons[0].enableColors){
	                            textureColor = new Color32(c.icons[0].color.r,c.icons[0].color.g,c.icons[0].color.b,c.icons[0].color.a);
	                            textureColor2 = new Color32(c.icons[0].color.r,c.icons[0].color.g,c.icons[0].color.b,c.icons[0].color.a);
	                        }

	                        iconModel.Init(
	                            t,
	                            textureSize,
	                            textureOffset,
	                            textureColor,
	                            t2,
	                            textureSize2,
	                            textureOffset2,
	                            textureColor2,
	                            "", false, false, -1f, EEditMode.Normal);
	                        Scenarios.SetIcon(iconModel);

	                
	                        if (!node.scene.isGuiMapStyle)
	                        {
	                            if (rowBkgColorA)
	                            {
	                                Scenarios.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
	                                rowBkgColorA = false;
	                            }
	                            else
	                            {
	                                Scenarios.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                                rowBkgColorA = true;
	                            }

	                            Scenarios.baseItemRow.isMapStyle = false;
	                        } else {
	                            Scenarios.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                            rowBkgColorA = true;
	                            Scenarios.baseItemRow.isMapStyle = true;
                            Scenarios.baseItemRow.withoutBackground = node.disableCircle;
	                        }

	                        Scenarios.text.text = node.name;
	                        Scenarios.text.Update();
	                        
	                        o = Scenarios;

					// The scenario controller gets null for both of its last two arguments.
					var mvc = new scenarioMVController(c, _eve, Scenarios, null, null);
	                        mvcList.Add (mvc);

						}
						catch (Exception ex)
						{
							// A failure destroys the partial scenario row and returns an error row
							// in the next stripe color.
							if (Scenarios != null) {GameObject.Destroy(Scenarios.item.gameObject);Scenarios = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [Scenario]: " + ex.Message); o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;

                // Builds two icon models, one per icon: the first from icon 0 in both slots, the
                // second from icon 1 in both slots. Each model's second tint is the skin selection
                // color unless its icon enables colors. Needs at least two icons.
                case EType.Seeker:
                        syvelinIGui3dEveRowSeekerProController seeker = null;
						try{
	                        seeker = msFactory.CreateSeeker(node.name);

	                        seeker.baseItemRow.ignoreOptions = true;

	                        var c = node as Seeker;

	                        var iconModel = new IconModel();
	                        // The second model belongs to icon 1 and is passed to the row together
	                        // with the first.
	                        var iconModel2 = new IconModel();

	                        var t = m_resources.GetTexture2D(c.icons[0].srcId);
	                        var t2 = m_resources.GetTexture2D(c.icons[0].srcId);
	                        Vector3 textureSize = new Vector3(c.icons[0].textureTransform.size[0], c.icons[0].textureTransform.size[1]);
	                        Vector3 textureOffset = new Vector3(c.icons[0].textureTransform.offset[0], c.icons[0].textureTransform.offset[1]);
	                        Vector3 textureSize2 = new Vector3(c.icons[0].textureTransform.size[0], c.icons[0].textureTransform.size[1]);
	                        Vector3 textureOffset2 = new Vector3(c.icons[0].textureTransform.offset[0], c.icons[0].textureTransform.offset[1]);
	                        Color32 textureColor = Color.white;
	                        Color32 textureColor2 = Gui.System.skin.selectionColor;

	                        if(c.icons[0].enableColors){
	                            textureColor = new Color32(c.icons[0].color.r,c.icons[0].color.g,c.icons[0].color.b,c.icons[0].color.a);
	                            textureColor2 = new Color32(c.icons[0].color.r,c.icons[0].color.g,c.icons[0].color.b,c.icons[0].color.a);
	                        }

	                        iconModel.Init(
	                            t,
	                            textureSize,
	                            textureOffset,
	                            textureColor,
	                            t2,
	                            textureSize2,
	                            textureOffset2,
	                            textureColor2,
	                            "", false, false, -1f, EEditMode.Normal);


	                        // Both slots of the second model use icon 1's texture, size and
	                        // offset.
	                        var t3 = m_resources.GetTexture2D(c.icons[1].srcId);
	                        var t4 = m_resources.GetTexture2D(c.icons[1].srcId);
	                        Vector3 textureSize3 = new Vector3(c.icons[1].textureTransform.size[0], c.icons[1].textureTransform.size[1]);
	                        Vector3 textureOffset3 = new Vector3(c.icons[1].textureTransform.offset[0], c.icons[1].textureTransform.offset[1]);
	                        Vector3 textureSize4 = new Vector3(c.icons[1].textureTransform.size[0], c.icons[1].textureTransform.size[1]);
	                        Vector3 textureOffset4 = new Vector3(c.icons[1].textureTransform.offset[0], c.icons[1].textureTransform.offset[1]);
	                        // The tint variables are reset before building the second model, so
	                        // icon 0's colors do not carry over into icon 1's model.
	                        textureColor = Color.white;
	                        textureColor2 = Gui.System.skin.selectionColor;

	                        if(c.icons[1].enableColors){
	                            textureColor = new Color32(c.icons[1].color.r,c.icons[1].color.g,c.icons[1].color.b,c.icons[1].color.a);
	                            textureColor2 = new Color32(c.icons[1].color.r,c.icons[1].color.g,c.icons[1].color.b,c.icons[1].color.a);
	                        }

	                        iconModel2.Init(
	                            t3,
	                            textureSize3,
	                            textureOffset3,
	                            textureColor,
	                            t4,
	                            textureSize4,
	                            textureOffset4,
	                            textureColor2,
	                            "", false, false, -1f, EEditMode.Normal);



	                        // The row receives both models; their order is icon 0, then icon 1.
	                        seeker.SetIcon(iconModel, iconModel2);

	                        if (!node.scene.isGuiMapStyle)
	                        {
	                            if (rowBkgColorA)
	                            {
	                                seeker.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
	                                rowBkgColorA = false;
	                            }
	                            else
	                            {
	                                seeker.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                                rowBkgColorA = true;
	                            }
	                            seeker.baseItemRow.isMapStyle = false;
	                        } else {
	                            seeker.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                            rowBkgColorA = true;
	                            seeker.baseItemRow.isMapStyle = true;
                            seeker.baseItemRow.withoutBackground = node.disableCircle;
	                        }

	                        seeker.text.text = node.name;
	                        seeker.text.Update();
	                        
	                        o = seeker;

							var mvc = new seekerMVController(c, _eve, seeker, null);
	                        mvcList.Add (mvc);
						}
						catch (Exception ex)
						{
							// On failure the seeker row is destroyed and an error row takes its
							// place.
							if (seeker != null) {GameObject.Destroy(seeker.item.gameObject);seeker = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [Seeker]: " + ex.Message); o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;

                // Icons are mapped by position: index 0 to greenIcon, 1 to redIcon and 2 to
                // yellowIcon. Further icons are skipped, and the models for missing ones stay
                // null.
                case EType.Shutter:
                        // Declared outside the try so the catch can destroy a partly built shutter
                        // row.
                        syvelinIGui3dEveRowShutterProController shutter = null;
						try{
							shutter = msFactory.CreateShutter(node.name);

	                        shutter.baseItemRow.ignoreOptions = true;

	                        // All three start null; a shutter with fewer than three icons passes
	                        // the missing ones to SetIcons as null.
	                        IconModel greenIcon = null;
	                        IconModel redIcon = null;
	                        IconModel yellowIcon = null;

	                        var c = node as Shutter;

	                        // Runs over every icon, but indices above 2 match no branch and are
	                        // ignored.
	                        for (int i = 0; i < c.icons.Count; i++)
	                        {
	                            Icon icon = c.icons[i];

	                            // The three branches differ only in which model they fill.
	                            if (i == 0)
	                            {
	                                greenIcon = new IconModel();
	                                // The second texture is looked up under the icon's srcId with
	                                // "_selected" appended; for example, srcId "up" uses
	                                // "up_selected". The first tint is white in both branches, and
	                                // the second is the icon's color with enableColors or the
	                                // skin's eveSelectionColor without it.
	                                if (icon.enableColors)
	                                {
	                                    greenIcon.Init(
	                                        m_resources.GetTexture2D(icon.srcId),
	                                        new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]),
	                                        new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]),
	                                        Color.white,
	                                        m_resources.GetTexture2D(icon.srcId + "_selected"),
	                                        new Vector3(icon.textureTransform.size[0],icon.textureTransform.size[1]),
	                                        new Vector3(icon.textureTransform.offset[0],icon.textureTransform.offset[1]),
	                                        new Color32(icon.color.r,icon.color.g,icon.color.b,icon.color.a), "",
	                                        false, false, -1f, EEditMode.Normal
	                                   );
	                                } else {
	                                    greenIcon.Init(
	                                        m_resources.GetTexture2D(icon.srcId),
	                                        new Vector3(icon.textureTransform.size[0],icon.textureTransform.size[1]),
	                                        new Vector3(icon.textureTransform.offset[0],icon.textureTransform.offset[1]),
	                                        Color.white,
	                                        m_resources.GetTexture2D(icon.srcId + "_selected"),
	                                        new Vector3(icon.textureTransform.size[0],icon.textureTransform.size[1]),
	                                        new Vector3(icon.textureTransform.offset[0],icon.textureTransform.offset[1]),
	                                        Gui.System.skin.eveSelectionColor,"",
	                                        false, false, -1f, EEditMode.Normal
	                                   );
	                                }
	                            }
	                            else if (i == 1)
	                            {
	                                // Built the same way as greenIcon, from the second icon.
	                                redIcon = new IconModel();
	                                if (icon.enableColors)
	                                {
	                                    redIcon.Init(
	                                        m_resources.GetTexture2D(icon.srcId),
	                                        new Vector3(icon.textureTransform.size[0],icon.textureTransform.size[1]),
	                                        new Vector3(icon.textureTransform.offset[0],icon.textureTransform.offset[1]),
	                                        Color.white,
	                                        m_resources.GetTexture2D(icon.srcId + "_selected"),
	                                        new Vector3(icon.textureTransform.size[0],icon.textureTransform.size[1]),
	                                        new Vector3(icon.textureTransform.offset[0],icon.textureTransform.offset[1]),
	                                        new Color32(icon.color.r,icon.color.g,icon.color.b,icon.color.a), "",
	                                        false, false, -1f, EEditMode.Normal
	                                       );

	                                } else {

	                                    redIcon.Init(
	                                        m_resources.GetTexture2D(icon.srcId),
	                                        new Vector3(icon.textureTransform.size[0],icon.textureTransform.size[1]),
	                                        new Vector3(icon.textureTransform.offset[0],icon.textureTransform.offset[1]),
	                                        Color.white,
	                                        m_resources.GetTexture2D(icon.srcId + "_selected"),
	                                        new Vector3(icon.textureTransform.size[0],icon.textureTransform.size[1]),
	                                        new Vector3(icon.textureTransform.offset[0],icon.textureTransform.offset[1]),
	                                        Gui.System.skin.eveSelectionColor,"",
	                                        false, false, -1f, EEditMode.Normal
	                                       );

	                                }
	                            }
	                            else if (i == 2)
	                            {
	                                // Built the same way as the other two, from the third icon.
	                                yellowIcon = new IconModel();
	                                if (icon.enableColors)
	                                {
	                                    yellowIcon.Init(
	                                        m_resources.GetTexture2D(icon.srcId),
	                                        new Vector3(icon.textureTransform.size[0],icon.textureTransform.size[1]),
	                                        new Vector3(icon.textureTransform.offset[0],icon.textureTransform.offset[1]),
	                                        Color.white,
	                                        m_resources.GetTexture2D(icon.srcId + "_selected"),
	                                        new Vector3(icon.textureTransform.size[0],icon.textureTransform.size[1]),
	                                        new Vector3(icon.textureTransform.offset[0],icon.textureTransform.offset[1]),
	                                        new Color32(icon.color.r,icon.color.g,icon.color.b,icon.color.a), "",
	                                        false, false, -1f, EEditMode.Normal
	                                       );

	                                } else {
	                                    yellowIcon.Init(
	                                        m_resources.GetTexture2D(icon.srcId),
	                                        new Vector3(icon.textureTransform.size[0],icon.textureTransform.size[1]),
	                                        new Vector3(icon.textureTransform.offset[0],icon.textureTransform.offset[1]),
	                                        Color.white,
	                                        m_resources.GetTexture2D(icon.srcId + "_selected"),
	                                        new Vector3(icon.textureTransform.size[0],icon.textureTransform.size[1]),
	                                        new Vector3(icon.textureTransform.offset[0],icon.textureTransform.offset[1]),
	                                        Gui.System.skin.eveSelectionColor,"",
	                                        false, false, -1f, EEditMode.Normal
	                                       );
	                                }
	                            }
	                        }

		                    // Maps the node's value to the starting state: Stop to center, Close
		                    // to left, Open to right, and any other value to center.
		                    if(c.value == EShutterValue.Stop){
		                     	shutter.SetIcons(greenIcon, redIcon, yellowIcon, EShutterState.center);
	                        } else if(c.value == EShutterValue.Close){
		                     	shutter.SetIcons(greenIcon, redIcon, yellowIcon, EShutterState.left);
	                        } else if(c.value == EShutterValue.Open){
		                     	shutter.SetIcons(greenIcon, redIcon, yellowIcon, EShutterState.right);
	                        } else {
		                     	// Any value other than the three above falls back to the center
		                     	// state.
		                     	shutter.SetIcons(greenIcon, redIcon, yellowIcon, EShutterState.center);
	                        }


	                        if (!node.scene.isGuiMapStyle)
	                        {
	                            if (rowBkgColorA)
	                            {
	                                shutter.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
	                                rowBkgColorA = false;
	                            }
	                            else
	                            {
	                                shutter.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                                rowBkgColorA = true;
	                            }
	                            shutter.baseItemRow.isMapStyle = false;
	                        } else {
	                            shutter.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                            rowBkgColorA = true;
	                            shutter.baseItemRow.isMapStyle = true;
                            shutter.baseItemRow.withoutBackground = node.disableCircle;
	                        }
	                        
	                        shutter.text.text = node.name;
	                        shutter.text.Update();
	                        
	                        o = shutter;

							var mvc = new shutterMVController(c, _eve, shutter, null);
	                        mvcList.Add (mvc);

						}
						catch (Exception ex)
						{
							// On failure the message is logged with the [Shutter] tag and an error
							// row is returned.
							if (shutter != null) {GameObject.Destroy(shutter.item.gameObject);shutter = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [Shutter]: " + ex.Message); o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;

                // Slider rows read no icons; the slider controller gets the resources and null.
                case EType.Slider:
                        syvelinIGui3dEveRowSliderProController slider = null;
						try{
	                        slider = msFactory.CreateSlider(node.name);
	                        var c = node as Slider;

	                        slider.baseItemRow.ignoreOptions = true;

	                        if (!node.scene.isGuiMapStyle)
	                        {
	                            if (rowBkgColorA)
	                            {
	                                slider.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
	                                rowBkgColorA = false;
	                            }
	                            else
	                            {
	                                slider.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                                rowBkgColorA = true;
	                            }
	                            slider.baseItemRow.isMapStyle = false;
	                        } else {
	                            slider.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                            rowBkgColorA = true;
	                            slider.baseItemRow.isMapStyle = true;
	                            slider.baseItemRow.withoutBackground = node.disableCircle;
	                        }



	                        slider.text.text = node.name;
	                        slider.text.Update();
	                        
	                        o = slider;

							// Unlike most cases, this controller receives the resources field.
							var mvc = new sliderMVController(c, _eve, slider, _m_resources, null);
	                        mvcList.Add (mvc);
						}
						catch (Exception ex)
						{
							// A failure destroys the partial slider row and continues the stripe
							// with an error row.
							if (slider != null) {GameObject.Destroy(slider.item.gameObject);slider = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [Slider]: " + ex.Message); o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;

                // Two single-texture models: icon 0 for the first and icon 1 for the second. Each
                // has a null second texture, unit size, zero offset and a clear tint. Without
                // enableColors, icon 0's tint falls back to white and icon 1's to the skin
                // selection color.
                case EType.Switch:
                        syvelinIGui3dEveRowSwitchProController switchMVC = null;
						try{
	                        switchMVC = msFactory.CreateSwitch(node.name);

	                        switchMVC.baseItemRow.ignoreOptions = true;

	                        var c = node as Switch;

	                        // One model per switch state, each built from one icon only.
	                        var iconModel0 = new IconModel();
	                        var iconModel1 = new IconModel();

	                        var t0 = m_resources.GetTexture2D(c.icons[0].srcId);
	                        var t1 = m_resources.GetTexture2D(c.icons[1].srcId);
	                        Vector3 textureSize0 = new Vector3(c.icons[0].textureTransform.size[0], c.icons[0].textureTransform.size[1]);
	                        Vector3 textureOffset0 = new Vector3(c.icons[0].textureTransform.offset[0], c.icons[0].textureTransform.offset[1]);
	                        Vector3 textureSize1 = new Vector3(c.icons[1].textureTransform.size[0], c.icons[1].textureTransform.size[1]);
	                        Vector3 textureOffset1 = new Vector3(c.icons[1].textureTransform.offset[0], c.icons[1].textureTransform.offset[1]);
	                        Color32 textureColor = Color.white;
	                        Color32 textureColor2 = Gui.System.skin.selectionColor;

	                        if(c.icons[0].enableColors){
	                            textureColor = new Color32(c.icons[0].color.r,c.icons[0].color.g,c.icons[0].color.b,c.icons[0].color.a);
	                        }
	                        if (c.icons[1].enableColors){
	                            textureColor2 = new Color32(c.icons[1].color.r,c.icons[1].color.g,c.icons[1].color.b,c.icons[1].color.a);
	                        }

	                        // The first model carries icon 0's tint, which is white unless that
	                        // icon enables colors.
	                        iconModel0.Init(
	                            t0,
	                            textureSize0,
	                            textureOffset0,
	                            textureColor,
	                            null,
	                            Vector3.one,
	                            Vector3.zero,
	                            Color.clear,
	                            "", false, false, -1f, EEditMode.Normal
	                       );
	                        
	                        iconModel1.Init(
	                            t1,
	                            textureSize1,
	                            textureOffset1,
	                            textureColor2,
	                            null,
	                            Vector3.one,
	                            Vector3.zero,
	                            Color.clear,
	                            "", false, false, -1f, EEditMode.Normal
	                       );


	                        // The row receives both models, icon 0's first.
	                        switchMVC.SetIcon(iconModel0, iconModel1);


	                        if (!node.scene.isGuiMapStyle)
	                        {
	                            if (rowBkgColorA)
	                            {
	                                switchMVC.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
	                                rowBkgColorA = false;
	                            }
	                            else
	                            {
	                                switchMVC.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                                rowBkgColorA = true;
	                            }
	                            switchMVC.baseItemRow.isMapStyle = false;
	                        } else {
	                            switchMVC.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                            rowBkgColorA = true;
	                            switchMVC.baseItemRow.isMapStyle = true;
	                            switchMVC.baseItemRow.withoutBackground = node.disableCircle;
	                        }

	                        switchMVC.text.text = node.name;
	                        switchMVC.text.Update();
	                        
	                        o = switchMVC;

							var mvc = new switchMVController(c, _eve, switchMVC, null);
	                        mvcList.Add (mvc);
						}
						catch (Exception ex)
						{
							// On failure the partial switch row is destroyed and an error row
							// replaces it.
							if (switchMVC != null) {GameObject.Destroy(switchMVC.item.gameObject);switchMVC = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [Switch]: " + ex.Message); o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;

                // The tuner's range and step come from the node, with 1 and a degrees Celsius
                // suffix fixed. There is no map-style branch here: the row always alternates and
                // isMapStyle is always false.
                case EType.Thermostat:
                        syvelinIGui3dEveRowTunerProController thermostat = null;
						try{
	                        var c = node as Thermostat;

	                        // Built from the node's min, max and step, so the cast to Thermostat
	                        // must succeed first.
	                        thermostat = msFactory.CreateTuner(node.name,c.min,c.max,c.step,1,"°C");

							thermostat.baseItemRow.ignoreOptions = true;

							// Alternates A and B whatever the scene's map style.
							if (rowBkgColorA)
							{
								thermostat.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								thermostat.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
							thermostat.baseItemRow.isMapStyle = false;
	                        
	                        thermostat.text.text = node.name;
	                        thermostat.text.Update();
	                        
	                        o = thermostat;

							// The thermostat controller gets null as its last argument.
							var mvc = new thermostatMVController(c, _eve, thermostat, null);
	                        mvcList.Add (mvc);
						}
						catch (Exception ex)
						{
							// A failure destroys the partial tuner row and returns an error row.
							if (thermostat != null) {GameObject.Destroy(thermostat.item.gameObject);thermostat = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [Thermostat]: " + ex.Message); o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;

                // Same as the thermostat case, except that digits and suffix also come from the
                // node.
                case EType.Tuner:
                        syvelinIGui3dEveRowTunerProController tuner = null;
						try{
	                        var c = node as Tuner;

	                        // min, max, step, digits and suffix are all read from the Tuner node.
	                        tuner = msFactory.CreateTuner(node.name, c.min, c.max, c.step, c.digits, c.suffix );

							tuner.baseItemRow.ignoreOptions = true;
			
							// Only the tuner case sets zHeigthNumericPad, and it sets it to -1.
							tuner.zHeigthNumericPad = -1;

							if (rowBkgColorA)
							{
								tuner.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								tuner.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
							tuner.baseItemRow.isMapStyle = false;

	                        tuner.text.text = node.name;
	                        tuner.text.Update();
	                        
	                        o = tuner;

							var mvc = new tunerMVController(c, _eve, tuner, null);
	                        mvcList.Add (mvc);
						}
						catch (Exception ex)
						{
							// On failure the message is logged with the [Tuner] tag and an error
							// row is returned.
							if (tuner != null) {GameObject.Destroy(tuner.item.gameObject);tuner = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [Tuner]: " + ex.Message); o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;

                // Reads icons 0 to 4, so the node needs at least five icons; with fewer, the index
                // throws and the row becomes an error row.
                case EType.TimedThermostat:
                        syvelinIGui3dEveRowChronothermostatProController chrono = null;
						try{
	                        // Declared outside the try so the catch can destroy a partly built
	                        // row.
	                        chrono = msFactory.CreateChronotermostatRow(node.name);

	                        chrono.baseItemRow.ignoreOptions = true;

	                        var c = node as TimedThermostat;

	                        // The label is set from the node's name without a text Update call in
	                        // this case.
	                        chrono.text.text = c.name;

	                        var iconModel0 = new IconModel();
	                        
	                        
	                        // Icon 0 fills the first slot and icon 1 the second slot of
	                        // iconModel0.
	                        var t0 = m_resources.GetTexture2D(c.icons[0].srcId);
	                        var t1 = m_resources.GetTexture2D(c.icons[1].srcId);
	                        Vector3 textureSize0 = new Vector3(c.icons[0].textureTransform.size[0], c.icons[0].textureTransform.size[1]);
	                        Vector3 textureOffset0 = new Vector3(c.icons[0].textureTransform.offset[0], c.icons[0].textureTransform.offset[1]);
	                        Vector3 textureSize1 = new Vector3(c.icons[1].textureTransform.size[0], c.icons[1].textureTransform.size[1]);
	                        Vector3 textureOffset1 = new Vector3(c.icons[1].textureTransform.offset[0], c.icons[1].textureTransform.offset[1]);
	                        Color32 textureColor = Color.white;
	                        Color32 textureColor2 = Gui.System.skin.selectionColor;

	                        if(c.icons[0].enableColors){
	                            textureColor = new Color32(c.icons[0].color.r,c.icons[0].color.g,c.icons[0].color.b,c.icons[0].color.a);
	                        }
	                        if (c.icons[1].enableColors){
	                            textureColor2 = new Color32(c.icons[1].color.r,c.icons[1].color.g,c.icons[1].color.b,c.icons[1].color.a);
	                        }

	                        iconModel0.Init(
	                            t0,
	                            textureSize0,
	                            textureOffset0,
	                            textureColor,
	                            t1,
	                            textureSize1,
	                            textureOffset1,
	                            textureColor2,
	                            "", false, false, -1f, EEditMode.Normal
	                       );

	                        var iconModel1 = new IconModel();

	                        var t2 = m_resources.GetTexture2D(c.icons[2].srcId);
	                        Vector3 textureSize2 = new Vector3(c.icons[2].textureTransform.size[0], c.icons[2].textureTransform.size[1]);
	                        Vector3 textureOffset2 = new Vector3(c.icons[2].textureTransform.offset[0], c.icons[2].textureTransform.offset[1]);

	                        textureColor = Color.white;

	                        if(c.icons[2].enableColors){
	                            textureColor = new Color32(c.icons[2].color.r,c.icons[2].color.g,c.icons[2].color.b,c.icons[2].color.a);
	                        }

	                        iconModel1.Init(
	                            t2,
	                            textureSize2,
	                            textureOffset2,
	                            textureColor,
	                            null,
	                            Vector3.zero,
	                            Vector3.zero,
	                            Color.clear,
	                            "", false, false, -1f, EEditMode.Normal
	                       );

							var iconModel2 = new IconModel();

	                        var t3 = m_resources.GetTexture2D(c.icons[3].srcId);
	                        Vector3 textureSize3 = new Vector3(c.icons[3].textureTransform.size[0], c.icons[3].textureTransform.size[1]);
	                        Vector3 textureOffset3 = new Vector3(c.icons[3].textureTransform.offset[0], c.icons[3].textureTransform.offset[1]);

	                        textureColor = Color.white;

	                        if(c.icons[3].enableColors){
	                            textureColor = new Color32(c.icons[3].color.r,c.icons[3].color.g,c.icons[3].color.b,c.icons[3].color.a);
	                        }

	                        iconModel2.Init(
	                            t3,
	                            textureSize3,
	                            textureOffset3,
	                            textureColor,
	                            null,
	                            Vector3.zero,
	                            Vector3.zero,
	                            Color.clear,
	                            "", false, false, -1f, EEditMode.Normal
	                       );

	                        var iconModel3 = new IconModel();

	                        var t4 = m_resources.GetTexture2D(c.icons[4].srcId);
	                        Vector3 textureSize4 = new Vector3(c.icons[4].textureTransform.size[0], c.icons[4].textureTransform.size[1]);
	                        Vector3 textureOffset4 = new Vector3(c.icons[4].textureTransform.offset[0], c.icons[4].textureTransform.offset[1]);

	                        textureColor = Color.white;

	                        if (c.icons[4].enableColors)
	                        {
	                            textureColor = new Color32(c.icons[4].color.r,c.icons[4].color.g,c.icons[4].color.b,c.icons[4].color.a);
	                        }

	                        iconModel3.Init(
	                            t4,
	                            textureSize4,
	                            textureOffset4,
	                            textureColor,
	                            null,
	                            Vector3.zero,
	                            Vector3.zero,
	                            Color.clear,
	                            "", false, false, -1f, EEditMode.Normal
	                       );


	                        // The row receives iconModel0, the model built from icons 0 and 1.
	                        chrono.SetIcon(iconModel0);

	                        if (!node.scene.isGuiMapStyle)
	                        {
	                            if (rowBkgColorA)
	                            {
	                                chrono.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
	                                rowBkgColorA = false;
	                            }
	                            else
	                            {
	                                chrono.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                                rowBkgColorA = true;
	                            }
	                            chrono.baseItemRow.isMapStyle = false;
	                        } else {
	                            chrono.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                            rowBkgColorA = true;
	                            chrono.baseItemRow.isMapStyle = true;
	                            chrono.baseItemRow.withoutBackground = node.disableCircle;
	                        }


							// The controller gets the resources, the form's header icon, and the
							// same model that was set on the row.
							var mvc = new chronothermostatMVController(c,_eve,chrono,_m_resources, tmpIcon, iconModel0);
	                        mvcList.Add (mvc);

							o = chrono;
						}
						catch (Exception ex)
						{
							// A failure destroys the partial row and returns an error row in the
							// next stripe color.
							if (chrono != null) {GameObject.Destroy(chrono.item.gameObject);chrono = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [TimedThermostat]: " + ex.Message); o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;

                // Same two-icon layout and tint rules as the lock and pulse cases; needs at least
                // two icons.
                case EType.RGBLight:
                        syvelinIGui3dEveRowRGBProController RGBLights = null;
                        try
                        {
							RGBLights = msFactory.CreateRGBRow(node.name);

	                        RGBLights.baseItemRow.ignoreOptions = true;

	                        var c = node as RGBLight;

	                        
	                        var iconModel = new IconModel();

	                        var t = m_resources.GetTexture2D(c.icons[0].srcId);
	                        // The second texture comes from icon 1.
	                        var t2 = m_resources.GetTexture2D(c.icons[1].srcId);
	                        Vector3 textureSize = new Vector3(c.icons[0].textureTransform.size[0], c.icons[0].textureTransform.size[1]);
	                        Vector3 textureOffset = new Vector3(c.icons[0].textureTransform.offset[0], c.icons[0].textureTransform.offset[1]);
	                        Vector3 textureSize2 = new Vector3(c.icons[1].textureTransform.size[0], c.icons[1].textureTransform.size[1]);
	                        Vector3 textureOffset2 = new Vector3(c.icons[1].textureTransform.offset[0], c.icons[1].textureTransform.offset[1]);
	                        Color32 textureColor = Color.white;
	                        Color32 textureColor2 = Gui.System.skin.selectionColor;

	                        if(c.icons[0].enableColors){
	                            textureColor = new Color32(c.icons[0].color.r,c.icons[0].color.g,c.icons[0].color.b,c.icons[0].color.a);
	                        }
	                        if(c.icons[1].enableColors){
	                            textureColor2 = new Color32(c.icons[1].color.r,c.icons[1].color.g,c.icons[1].color.b,c.icons[1].color.a);
	                        }

	                        iconModel.Init(
	                            t,
	                            textureSize,
	                            textureOffset,
	                            textureColor,
	                            t2,
	                            textureSize2,
	                            textureOffset2,
	                            textureColor2,
	                            "", false, false, -1f, EEditMode.Normal
	                       );
	                        // The model is set on the row before the stripe color is chosen.
	                        RGBLights.SetIcon(iconModel);

	                        if (!node.scene.isGuiMapStyle)
	                        {
	                            if (rowBkgColorA)
	                            {
	                                RGBLights.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
	                                rowBkgColorA = false;
	                            }
	                            else
	                            {
	                                RGBLights.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                                rowBkgColorA = true;
	                            }
	                            RGBLights.baseItemRow.isMapStyle = false;
	                        } else {
	                            RGBLights.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                            rowBkgColorA = true;
	                            RGBLights.baseItemRow.isMapStyle = true;
                            RGBLights.baseItemRow.withoutBackground = node.disableCircle;
	                        }

	                        // The RGB controller gets the resources, the form's header icon, and
	                        // true as its last argument.
	                        var mvc = new rgbLightMVController(c,_eve,RGBLights,_m_resources, tmpIcon, true);
	                        mvcList.Add (mvc);

	                        o = RGBLights;


                        }
                        catch (Exception ex)
						{
							// On failure the message is logged with the [RGBLight] tag and an
							// error row is returned.
							if (RGBLights != null) {GameObject.Destroy(RGBLights.item.gameObject);RGBLights = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [RGBLight]: " + ex.Message); o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;

                // Uses only the first icon: one texture and one tint, with an empty second slot.
                case EType.WeekTimerCalendar:
                        syvelinIGui3dEveRowWeekTimerCalendarProController weekTimerCalendar = null;
						try{
	                        weekTimerCalendar = msFactory.CreateWeekTimerCalendarRow(node.name);

	                        weekTimerCalendar.baseItemRow.ignoreOptions = true;

	                        var c = node as WeekTimerCalendar;

	                        var iconModel0 = new IconModel();
	                        
	                        
	                        // Needs at least one icon.
	                        var t0 = m_resources.GetTexture2D(c.icons[0].srcId);
	                        Vector3 textureSize0 = new Vector3(c.icons[0].textureTransform.size[0], c.icons[0].textureTransform.size[1]);
	                        Vector3 textureOffset0 = new Vector3(c.icons[0].textureTransform.offset[0], c.icons[0].textureTransform.offset[1]);
	                        Color32 textureColor = Color.white;

	                        if(c.icons[0].enableColors){
	                            textureColor = new Color32(c.icons[0].color.r,c.icons[0].color.g,c.icons[0].color.b,c.icons[0].color.a);
	                        }

	                        // The Vector2.zero arguments convert implicitly to a zero Vector3 for
	                        // the second slot's size and offset.
	                        iconModel0.Init(
	                            t0,
	                            textureSize0,
	                            textureOffset0,
	                            textureColor,
	                            null,
	                            Vector2.zero,
	                            Vector2.zero,
	                            Color.clear,
	                            "", false, false, -1f, EEditMode.Normal
	                       );

	                        
	                        weekTimerCalendar.SetIcon(iconModel0);
	                        

	                        if (!node.scene.isGuiMapStyle)
	                        {
	                            if (rowBkgColorA)
	                            {
	                                weekTimerCalendar.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
	                                rowBkgColorA = false;
	                            }
	                            else
	                            {
	                                weekTimerCalendar.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                                rowBkgColorA = true;
	                            }
	                            weekTimerCalendar.baseItemRow.isMapStyle = false;
	                        } else {
	                            weekTimerCalendar.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                            rowBkgColorA = true;
	                            weekTimerCalendar.baseItemRow.isMapStyle = true;
	                            weekTimerCalendar.baseItemRow.withoutBackground = node.disableCircle;
	                        }


	                        weekTimerCalendar.text.text = node.name;
	                        weekTimerCalendar.text.Update();

							// The calendar controller gets the resources.
							var mvc = new weekTimerCalendarMVController(c,_eve,weekTimerCalendar,_m_resources);
	                        mvcList.Add (mvc);

	                        o = weekTimerCalendar;

						}
						catch (Exception ex)
						{
							// A failure destroys the partial calendar row and continues the stripe
							// with an error row.
							if (weekTimerCalendar != null) {GameObject.Destroy(weekTimerCalendar.item.gameObject);weekTimerCalendar = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [WeekTimerCalendar]: " + ex.Message); o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;

                // The only case that does not set ignoreOptions on its row; otherwise it follows
                // the one-icon, two-slot layout of the scenario case.
                case EType.TimerEditor:
                        syvelinIGui3dEveRowTimerEditorProController timerEditor = null;
						try{
							// Declared outside the try, so the catch can destroy a partly built
							// editor row.
							timerEditor = msFactory.CreateTimerEditorRow(node.name);
	                        

	                        var c = node as TimerEditor;
	                        

	                        var iconModel = new IconModel();

	                        var t = m_resources.GetTexture2D(c.icons[0].srcId);
	                        var t2 = m_resources.GetTexture2D(c.icons[0].srcId);
	                        Vector3 textureSize = new Vector3(c.icons[0].textureTransform.size[0], c.icons[0].textureTransform.size[1]);
	                        Vector3 textureOffset = new Vector3(c.icons[0].textureTransform.offset[0], c.icons[0].textureTransform.offset[1]);
	                        Vector3 textureSize2 = new Vector3(c.icons[0].textureTransform.size[0], c.icons[0].textureTransform.size[1]);
	                        Vector3 textureOffset2 = new Vector3(c.icons[0].textureTransform.offset[0], c.icons[0].textureTransform.offset[1]);
	                        Color32 textureColor = Color.white;
	                        Color32 textureColor2 = Gui.System.skin.selectionColor;

	                        if(c.icons[0].enableColors){
	                            textureColor = new Color32(c.icons[0].color.r,c.icons[0].color.g,c.icons[0].color.b,c.icons[0].color.a);
	                            textureColor2 = new Color32(c.icons[0].color.r,c.icons[0].color.g,c.icons[0].color.b,c.icons[0].color.a);
	                        }

	                        iconModel.Init(
	                            t,
	                            textureSize,
	                            textureOffset,
	                            textureColor,
	                            t2,
	                            textureSize2,
	                            textureOffset2,
	                            textureColor2,
	                            "", false, false, -1f, EEditMode.Normal
	                       );

	                        timerEditor.SetIcon(iconModel);
	                

	                        if (!node.scene.isGuiMapStyle)
	                        {
	                            if (rowBkgColorA)
	                            {
	                                timerEditor.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
	                                rowBkgColorA = false;
	                            }
	                            else
	                            {
	                                timerEditor.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                                rowBkgColorA = true;
	                            }

	                            timerEditor.baseItemRow.isMapStyle = false;
	                        } else {
	                            timerEditor.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
	                            rowBkgColorA = true;
	                            timerEditor.baseItemRow.isMapStyle = true;
                            timerEditor.baseItemRow.withoutBackground = node.disableCircle;
	                        }

	                        timerEditor.text.text = node.name;
	                        timerEditor.text.Update();

	                        // A timer editor that has child nodes shows the submenu arrow; without
	                        // children the arrow keeps whatever state the row was created with.
	                        if(node.children.Count > 0){
	                            timerEditor.baseItemRow.isArrowSubMenuVisible = true;
	                        }
	                        
	                        o = timerEditor;


	                        // The editor controller gets both the resources and the scene
	                        // controller.
	                        var mvc = new timerEditorMVController(c, _eve, timerEditor, _m_resources, _msSceneController);
	                        mvcList.Add (mvc);

						}
						catch (Exception ex)
						{
							// On failure the message is logged with the [TimerEditor] tag and an
							// error row replaces the partial one.
							if (timerEditor != null) {GameObject.Destroy(timerEditor.item.gameObject);timerEditor = null;}
							syvelin.Console.WriteLine("exception on CreateGfxComponent [TimerEditor]: " + ex.Message); o = msFactory.CreateErrorRow();
							if (rowBkgColorA)
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
								rowBkgColorA = false;
							}
							else
							{
								o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
								rowBkgColorA = true;
							}
						}
                    break;
            }
        }
        catch (Exception e)
        {
            // Errors outside the per-case try blocks end here, for example a null node failing at
            // node.eType; o is then null unless a row had already been assigned.
            Debug.Log(e);
        }

        

		// Final styling replaces the color chosen inside the case: the stripe follows bkgColorA.
		// For example, three rows get A, B and A, and because the field persists, the next opening
		// starts with B.
		if (o != null)
		{
			// Every returned row, error rows included, gets the skin background texture.
			o.item.mesh.texture = Gui.System.skin.eveBackgroundTexture;
			if (bkgColorA) 
			{
				o.item.mesh.color = Gui.System.skin.eveBackgroundColorA;
			}
			else 
			{
				o.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
			}
			// Flipped once per non-null row, so rows for which no case exists do not shift the
			// stripe.
			bkgColorA = !bkgColorA;
		}

        // May be null; the caller adds only non-null results to the form element.
        return o;
    }

    /// <summary>
    /// Builds the form result as a JSON string for a button press, sends it through the tunnel and
    /// closes the pop-up. buttonPressed is the number as a string and isResetButton is "false". For
    /// example, button 2 with r1 changed and r2 not gives
    /// {"buttonPressed":"2","isResetButton":"false","componentList":[{ "id":"r1","isChanged":
    /// "true"},{ "id":"r2","isChanged": "false"}]}.
    /// </summary>
    private void SendMessage(int buttonPressed)
    {
        // The JSON is built by string concatenation, and every value, the button number included,
        // is written as a quoted string.
        string formToJSON =
            "{\"buttonPressed\":\"" + buttonPressed + 
            "\",\"isResetButton\":\"false\"," +
            "\"componentList\":[";

        // Goes over every component, including those of type Form that got no row in the pop-up;
        // they are reported as unchanged.
        foreach (Base c in _formNode.components)
        {
            // Non-editor components report their own reference. A timer editor reports the
            // reference of the component it edits, but isChanged is still looked up for the editor
            // node itself.
            if(c.eType != EType.TimerEditor){
                // bool.ToString gives "True" or "False", lowered here to "true" or "false"; the
                // result is still sent inside quotes.
                formToJSON += "{ \"id\":\"" + c.reference + "\",\"isChanged\": \"" + _changedNode.Contains(c).ToString().ToLower() + "\"},";
            } else {
                TimerEditor c2 = c as TimerEditor;
                if(c2 != null){                   
                    formToJSON += "{ \"id\":\"" + c2.componentToEdit.reference + "\",\"isChanged\": \"" + _changedNode.Contains(c).ToString().ToLower() + "\"},";
                }
            }
        }

        // remove the last comma and close array
        formToJSON = formToJSON.Substring(0,formToJSON.Length-1) + "]}";

        // The whole JSON string goes under the single key "form".
        var dictionary = new Dictionary<string, string>();
        dictionary.Add("form", formToJSON);

        // send Protocol
        var logicDataTunnelProtocol = new LogicDataTunnelProtocol(
            ELogicDataTunnelPluginType.Form,
            ELogicDataTunnelCommandType.Request,
            msUtility.InstanceID(),
            LogicDataTunnelProtocol.EVELogicID,
            _formNode.reference,
            dictionary
        );
        // Sent as a Form request from this instance to EVELogicID, addressed by the form's
        // reference; the same routing is used by all three messages.
        msUtility.logicDataTunnelManager().SendMessage(logicDataTunnelProtocol);


        // Closing here means that every button press also ends the pop-up.
        if(_popUpGfx != null){
            _popUpGfx.ClosePopUp();
        }
    }

    /// <summary>
    /// Same layout as SendMessage, but with buttonPressed "-1" and isResetButton "true". It is
    /// called from the close handler and from Destroy, each time before _changedNode is cleared, so
    /// it reports this opening's edits.
    /// </summary>
    private void SendCloseMessage()
    {
		// Sends nothing after Destroy, or when the row, client controller or node is missing.
		if (!isValid()) {return;}

        // Concatenating -1 to the string yields the text "-1" inside quotes.
        string formToJSON =
            "{\"buttonPressed\":\"" + -1 + 
            "\",\"isResetButton\":\"true\"," +
            "\"componentList\":[";

        // Same per-component entries as SendMessage, with timer editors reporting the component
        // they edit.
        foreach(Base c in _formNode.components){
            if (c.eType != EType.TimerEditor)
            {
                formToJSON += "{ \"id\":\"" + c.reference + "\",\"isChanged\": \"" + _changedNode.Contains(c).ToString().ToLower() + "\"},";
            } else {
                TimerEditor c2 = c as TimerEditor;
                if (c2 != null)
                {
                    formToJSON += "{ \"id\":\"" + c2.componentToEdit.reference + "\",\"isChanged\": \"" + _changedNode.Contains(c).ToString().ToLower() + "\"},";
                }
            }
        }

        // remove the last comma and close array
        formToJSON = formToJSON.Substring(0,formToJSON.Length-1) + "]}";

        var dictionary = new Dictionary<string, string>();
        dictionary.Add("form", formToJSON);

        // send Protocol
        var logicDataTunnelProtocol = new LogicDataTunnelProtocol(
            ELogicDataTunnelPluginType.Form,
            ELogicDataTunnelCommandType.Request,
            msUtility.InstanceID(),
            LogicDataTunnelProtocol.EVELogicID,
            _formNode.reference,
            dictionary
        );
        // Routed like the button message: a Form request to EVELogicID for this form's reference.
        msUtility.logicDataTunnelManager().SendMessage(logicDataTunnelProtocol);


        // If a pop-up is still referenced, it is asked to close.
        if(_popUpGfx != null){
            _popUpGfx.ClosePopUp();
        }
    }


    /// <summary>
    /// Sends only {"openForm":"true"} under the "form" key, with the same routing as the other two
    /// messages. It is called once per opening, after the pop-up has been shown and updated.
    /// </summary>
    private void SendOpenMessage()
    {
        // Unlike the other two messages, it carries no component list and no changed flags.
        string formToJSON = "{\"openForm\":\"true\"}";

        var dictionary = new Dictionary<string, string>();
        dictionary.Add("form", formToJSON);

        // send Protocol
        var logicDataTunnelProtocol = new LogicDataTunnelProtocol(
            ELogicDataTunnelPluginType.Form,
            ELogicDataTunnelCommandType.Request,
            msUtility.InstanceID(),
            LogicDataTunnelProtocol.EVELogicID,
            _formNode.reference,
            dictionary
        );
        // There is no isValid check here; its only caller is the click handler, which runs while
        // the node and row are in use.
        msUtility.logicDataTunnelManager().SendMessage(logicDataTunnelProtocol);
    }
}
