/*
 * Binds a main bar scene node to its 3D icon graphic, keeping the graphic's timer and editable
 * flags in step with the global edit mode and its blinking value in step with the node's GUI
 * behaviour. The constructor applies the current edit mode at once, then subscribes to mode
 * changes, graphic clicks and node behaviour changes. Destroy undoes those subscriptions and drops
 * the references. A click in EditUI mode opens an edit controller whose remove action detaches the
 * node from its parent and refreshes the scene.
 */
using UnityEngine;

public class mainBarMVController : IBaseMVController
{
	// Private member data
	private syvelin.Eden.SceneGraph.MainBar _mainBarNode = null;
	private syvelin.Eden.IEveClientController _eve = null;
	private syvelinIGui3dEveIconProController _mainBarGfx = null;
	private msSceneController _msSceneController = null;
	// Nodes
	public syvelin.Eden.SceneGraph.MainBar MainBarNode
	{
		get { return _mainBarNode; }
	}

	public syvelin.Eden.IEveClientController Eve
	{
		get { return _eve; }
	}

	// Gui
	public syvelinIGui3dEveIconProController MainBarGfx
	{
		get { return _mainBarGfx; }
	}

    public syvelinIGui3dBaseController baseGfx
    {
        get { return _mainBarGfx; }
    }

    public string referenceID
    {
        // Falls back to "-1" when no node is set.
        get {
            if (_mainBarNode != null)
            {
                return _mainBarNode.reference;
            }

            return "-1";
        }
    }
	
    public syvelin.Eden.SceneGraph.Base nodeBase
    {
        get { return _mainBarNode; }
    }

	// Constructor
	public mainBarMVController(syvelin.Eden.SceneGraph.MainBar mainBarNode, syvelin.Eden.IEveClientController eve, syvelinIGui3dEveIconProController mainBarGfx, msSceneController msSceneController = null)
	{
		// Save model
		_mainBarNode = mainBarNode;
		_eve = eve;
		_mainBarGfx = mainBarGfx;
		_msSceneController = msSceneController;

		// Applied before subscribing so the graphic reflects the mode already active, not only
		// later changes.
		onChangeEditMode (msUtility.editMode);
		msUtility.onChangeEditMode += onChangeEditMode;

		// Update cosmetics
		if (_mainBarNode != null && _mainBarGfx != null)
		{
			_mainBarGfx.boldText = _mainBarNode.boldText;
			_mainBarGfx.onClickComponentCallback += onBuildOptions;
			_mainBarNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
		}
	}

	public void Destroy()
	{
		msUtility.onChangeEditMode -= onChangeEditMode;

		if (_mainBarNode != null)
		{
			// Assigning null drops every handler on the node's value-change callback, not only
			// ones added here.
			_mainBarNode.onValueChangeCallback = null;
		}

		if (_mainBarNode != null)
		{
			_mainBarNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
		}

		if (_mainBarGfx != null)
		{
			_mainBarGfx.onClickComponentCallback -= onBuildOptions;
		}

		_eve = null;
		_mainBarNode = null;
		_mainBarGfx = null;
	}

	public void UpdatePresentation()
	{
		if (_mainBarGfx != null)
		{
			_mainBarGfx.Update ();
		}
	}

	void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender)
	{
		// Subscribed only when the graphic is non-null, so no null check is made here.
		_mainBarGfx.SetValue (sender.isBlinking);
	}

	void onChangeEditMode(EEditMode mode)
	{
	    // EditUI is the only mode that makes the graphic editable; unlisted modes leave both flags
	    // unchanged.
	    switch(mode) 
	    {
	    case EEditMode.Info:
	    case EEditMode.Normal:
	    case EEditMode.Recording:
	        if (_mainBarGfx != null) 
	        {
	            _mainBarGfx.isTimerMode = false;
	            _mainBarGfx.isEditable = false;  
	        }
	        break;
	    case EEditMode.EditUI:
	        if (_mainBarGfx != null) 
	        {
	            _mainBarGfx.isTimerMode = true;
	            _mainBarGfx.isEditable = true; 
	        }
	        break;
	    case EEditMode.Timer:
	    case EEditMode.ForceTimer:
	    case EEditMode.Favorites:
	    case EEditMode.TimerCalendar:
	        if (_mainBarGfx != null) 
	        { 
	            _mainBarGfx.isTimerMode = true; 
	            _mainBarGfx.isEditable = false; 
	        }
	        break;
	    default:
	        break;
	    }
	}

	bool isValid()
	{
		return true;
	}

	/// <summary>
	/// Clicks outside EditUI mode are ignored.
	/// </summary>
	void onBuildOptions()
	{
		EEditMode mode = msUtility.editMode;
		switch (mode) 
		{
		case EEditMode.EditUI:
			bool allowSARemove = false;
			if (_msSceneController != null)
			{
				// Removal is offered only when the scene is not GUI-map style and the main list is
				// shown; without a scene controller it stays false.
				allowSARemove = !_mainBarNode.scene.isGuiMapStyle && !_msSceneController.MainList.isHide;
			}

			editUIMVController controller = new editUIMVController (_mainBarNode, _mainBarGfx, allowSARemove); 

			controller.onRemoveClicked = ((editUIMVController sender) => {
	            // Without a scene controller, the remove action does nothing.
	            if (_msSceneController != null)
	            {
	                _mainBarNode.parent.RemoveChild(_mainBarNode);
	                _msSceneController.RefreshCurrentNode();
	            }
	        });
			break;

		default:
			break;
		}
	}

}
