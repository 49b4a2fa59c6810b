/*
 * Keeps a TabBar scene node and its 3D icon graphics in step. The constructor copies the node's
 * bold, hidden and disabled state onto the graphics, applies the current edit mode, and subscribes
 * to the static edit-mode event, to the node's behaviour changes and to clicks on the graphics.
 * Mode changes then reset the graphics' timer and editable flags, and a click in EditUI mode opens
 * an edit controller that can remove the node. Destroy must be called before the controller is
 * dropped so the static event stops referencing it.
 */
using UnityEngine;
using System;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

public class tabBarMVController : IBaseMVController
{
    private TabBar _tabBarNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveIconProController _tabBarGfx;
    private msSceneController _msSceneController;

    #region Getters / Setters
    public TabBar TabBarNode
    {
        get { return _tabBarNode; }
    }

    public IEveClientController Eve
    {
        get { return _eve; }
    }

    public syvelinIGui3dEveIconProController TabBarGfx
    {
        get { return _tabBarGfx; }
    }

    /// <summary>
    /// Returns the same graphics object as TabBarGfx, typed as the base controller.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx
    {
        get { return _tabBarGfx; }
    }

    public String referenceID
    {
        get
        {
            if (_tabBarNode != null)
            {
                return _tabBarNode.reference;
            }

            // With no node attached the reference falls back to the string "-1".
            return "-1";
        }
    }

    public Base nodeBase
    {
        get { return _tabBarNode; }
    }
    #endregion

    /// <summary>
    /// The scene controller may be null; it is used only to refresh the current node after a
    /// removal.
    /// </summary>
    public tabBarMVController(TabBar tabBarNode, IEveClientController eve, syvelinIGui3dEveIconProController tabBarGfx, msSceneController msSceneController = null)
    {
        _tabBarNode = tabBarNode;
        _eve = eve;
        _tabBarGfx = tabBarGfx;
        _msSceneController = msSceneController;

        // The current mode is applied at once, so the graphics flags are correct before any
        // mode-change event fires; each case guards against null graphics itself.
        onChangeEditMode(msUtility.editMode);

        msUtility.onChangeEditMode += onChangeEditMode;

        // Node and graphics callbacks are wired only when both exist, while the edit-mode
        // subscription above is always made.
        if (_tabBarNode != null && _tabBarGfx != null)
        {
            _tabBarGfx.boldText = _tabBarNode.boldText;

            _tabBarGfx.onClickComponentCallback += onBuildOptions;

            _tabBarNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;

            _tabBarGfx.IsHide = _tabBarNode.isHide;
            _tabBarGfx.IsDisable = _tabBarNode.isDisable;
        }
    }

    /// <summary>
    /// The flags are read from the sender, which is the node this handler was attached to.
    /// </summary>
    void onGuiBehaviourChangeCallback(Base sender)
    {
        _tabBarGfx.IsHide = sender.isHide;
        _tabBarGfx.IsDisable = sender.isDisable;
    }

    public void Destroy()
    {
        // All subscriptions are removed here; without this the static edit-mode event would keep
        // calling a destroyed controller.
        msUtility.onChangeEditMode -= onChangeEditMode;

        if (_tabBarNode != null)
        {
            _tabBarNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }

        if (_tabBarGfx != null)
        {
            _tabBarGfx.onClickComponentCallback -= onBuildOptions;
        }

        _eve = null;
        _tabBarNode = null;
        _tabBarGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_tabBarGfx != null)
        {
            _tabBarGfx.Update();
        }
    }

    /// <summary>
    /// Info, Normal and Recording clear both flags, EditUI sets both, and the timer-family modes
    /// set timer mode without editing; a mode not listed leaves the flags unchanged.
    /// </summary>
    void onChangeEditMode(EEditMode mode)
    {
        switch (mode)
        {
            case EEditMode.Info:
                {
                    if (_tabBarGfx != null)
                    {
                        _tabBarGfx.isTimerMode = false;
                        _tabBarGfx.isEditable = false;
                    }
                    break;
                }

            case EEditMode.Normal:
                {
                    if (_tabBarGfx != null)
                    {
                        _tabBarGfx.isTimerMode = false;
                        _tabBarGfx.isEditable = false;
                    }
                    break;
                }

            case EEditMode.Recording:
                {
                    if (_tabBarGfx != null)
                    {
                        _tabBarGfx.isTimerMode = false;
                        _tabBarGfx.isEditable = false;
                    }
                    break;
                }

            case EEditMode.EditUI:
                {
                    if (_tabBarGfx != null)
                    {
                        _tabBarGfx.isTimerMode = true;
                        _tabBarGfx.isEditable = true;
                    }
                    break;
                }

            case EEditMode.Timer:
            case EEditMode.ForceTimer:
            case EEditMode.Favorites:
            case EEditMode.TimerCalendar:
            {
                if (_tabBarGfx != null)
                {
                    _tabBarGfx.isTimerMode = true;
                    _tabBarGfx.isEditable = false;
                }

                break;
            }
        }
    }

    bool isValid()
    {
        return true;
    }

	/// <summary>
	/// Runs on a click on the graphics; only EditUI mode does anything.
	/// </summary>
	void onBuildOptions()
	{
        switch (msUtility.editMode)
        {
            case EEditMode.Info:
			{
				break;
			}

            case EEditMode.EditUI:
			{
                editUIMVController gfx = new editUIMVController(_tabBarNode, _tabBarGfx, true);
				// Removing detaches the node from its parent first and then asks the scene
				// controller, if any, to refresh.
				gfx.onRemoveClicked = delegate(editUIMVController sender)
				{
					_tabBarNode.parent.RemoveChild(_tabBarNode);

					if (_msSceneController != null) {
						_msSceneController.RefreshCurrentNode();
					}
				};

				break;
			}
        }
	}
}
