/*
 * Handlers for a remote-control row: they destroy child controllers, refresh the row graphics,
 * switch timer display by edit mode, build an edit-UI controller whose remove action detaches the
 * node, and mirror another component's disable and hide flags.
 */
using UnityEngine;
using static syvelin.Eden.SceneGraph;

public partial class remoteControlMVController : IBaseMVController
{
	void Clean()
	{
		// Destroys every controller in both lists.
		foreach (IBaseMVController mvc in mvcList)
		{
			mvc.Destroy();
		}
		foreach (IBaseMVController mvc in mvcListMainBar)
		{
			mvc.Destroy();
		}
	}

	public void UpdatePresentation()
	{
		if (_remoteRowGfx != null)
		{
			_remoteRowGfx.Update();
        }
    }

	
	void onChangeEditMode(EEditMode mode)
	{
		// Recording, Normal and Info turn timer mode off, the other listed modes turn it on, and
		// any unlisted mode leaves the flag as it is.
		switch (mode)
		{
			case EEditMode.Recording:
			case EEditMode.Normal:
			case EEditMode.Info:
				if (_remoteRowGfx != null)
					_remoteRowGfx.isTimerMode = false;
				break;
			case EEditMode.Timer:
			case EEditMode.EditUI:
			case EEditMode.ForceTimer:
			case EEditMode.Favorites:
			case EEditMode.TimerCalendar:
				if (_remoteRowGfx != null)
					_remoteRowGfx.isTimerMode = true;
				break;
		}
	}

	void onBuildOptions()
	{
		EEditMode editMode = msUtility.editMode;
				
		switch (editMode)
		{
			case EEditMode.EditUI:
                editUIMVController _editUIMVController = new editUIMVController(_remoteNode, _remoteRowGfx, true);
                _editUIMVController.onRemoveClicked = (editUIMVController sender) => {
                    // Detaches this node from its parent, then refreshes the current scene node
                    // when a scene controller is set.
                    _remoteNode.parent.RemoveChild(_remoteNode);
                    if (_msSceneController != null)
                        _msSceneController.RefreshCurrentNode();
                };
                break;
			
			case EEditMode.Timer:
			default:
				break;
		}
	}

    void onGuiBehaviourChangeCallback(Base sender)
    {
        // Copies the sender's disabled and hidden states onto the row graphics.
        _remoteRowGfx.isDisable = sender.isDisable;
        _remoteRowGfx.isHide = sender.isHide;
    }
}
