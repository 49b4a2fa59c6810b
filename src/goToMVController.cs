/*
 * Binds one GoTo scene node to its 3D icon. It copies the node's hidden and disabled state onto
 * the icon and turns timer mode off in the Info, Normal and Recording edit modes. When the icon is
 * clicked in EditUI mode, it opens an edit controller. The constructor subscribes to the global
 * edit-mode event, the node's GUI behaviour event and the icon's click event. Destroy removes
 * these subscriptions; until it runs, the static edit-mode event still holds a reference to the
 * controller.
 */
using System;
using static syvelin.Eden.SceneGraph;
using UnityEngine;

public class goToMVController : IBaseMVController
{
	private syvelin.Eden.SceneGraph.GoTo _goToNode;

	private syvelin.Eden.IEveClientController _eve;

	private syvelinIGui3dEveIconProController _iconGfx;

	private msSceneController _msSceneController;

	public syvelin.Eden.SceneGraph.GoTo GoToNode
	{
		get
		{
			return _goToNode;
		}
	}

	public syvelin.Eden.IEveClientController Eve
	{
		get
		{
			return _eve;
		}
	}

	public syvelinIGui3dEveIconProController GoToGfx
	{
		get
		{
			return _iconGfx;
		}
	}

	public syvelinIGui3dBaseController baseGfx
	{
		get
		{
			return _iconGfx;
		}
	}

	/// <summary>
	/// Returns "-1" when no node is bound, which includes the time after Destroy has cleared it.
	/// </summary>
	public string referenceID
	{
		get
		{
			if (_goToNode != null)
			{
				return _goToNode.reference;
			}
			return "-1";
		}
	}

	public syvelin.Eden.SceneGraph.Base nodeBase
	{
		get
		{
			return _goToNode;
		}
	}

	public goToMVController(syvelin.Eden.SceneGraph.GoTo goToNode, syvelin.Eden.IEveClientController eve, syvelinIGui3dEveIconProController iconGfx, msSceneController msSceneController = null)
	{
		_goToNode = goToNode;
		_eve = eve;
		_iconGfx = iconGfx;
		_msSceneController = msSceneController;
		// Applies the mode that is already active, so the icon starts in the right state without
		// waiting for the next mode change.
		onChangeEditMode(msUtility.editMode);
		msUtility.onChangeEditMode = (msUtilityEvent)Delegate.Combine(msUtility.onChangeEditMode, new msUtilityEvent(onChangeEditMode));
		// Node and icon events are wired only when both exist. onGuiBehaviourChangeCallback uses
		// the icon without a null check and depends on this guard.
		if (_goToNode != null && _iconGfx != null)
		{
			_iconGfx.boldText = _goToNode.boldText;
			GoTo node = _goToNode;
			node.onGuiBehaviourChangeCallback = (Base.PtrOnGuiBehaviourChangeCallback)Delegate.Combine(node.onGuiBehaviourChangeCallback, new Base.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback));
			syvelinIGui3dEveIconProController icon = _iconGfx;
			icon.onClickComponentCallback = (syvelinGui3dEveRowChildComponentProEvent)Delegate.Combine(icon.onClickComponentCallback, new syvelinGui3dEveRowChildComponentProEvent(onBuildOptions));
			_goToNode.ComputeGuiBehaviour();
		}
	}

	public void Destroy()
	{
		// Removing with a new delegate instance works because delegates compare equal by target
		// and method. Subscriptions are dropped before the fields are nulled, since removing them
		// needs the node and icon references.
		msUtility.onChangeEditMode = (msUtilityEvent)Delegate.Remove(msUtility.onChangeEditMode, new msUtilityEvent(onChangeEditMode));
		if (_goToNode != null)
		{
			GoTo goToNode = _goToNode;
			goToNode.onGuiBehaviourChangeCallback = (Base.PtrOnGuiBehaviourChangeCallback)Delegate.Remove(goToNode.onGuiBehaviourChangeCallback, new Base.PtrOnGuiBehaviourChangeCallback(onGuiBehaviourChangeCallback));
		}
		if (_iconGfx != null)
		{
			syvelinIGui3dEveIconProController icon = _iconGfx;
			icon.onClickComponentCallback = (syvelinGui3dEveRowChildComponentProEvent)Delegate.Remove(icon.onClickComponentCallback, new syvelinGui3dEveRowChildComponentProEvent(onBuildOptions));
		}
		_eve = null;
		_goToNode = null;
		_iconGfx = null;
	}

	public void UpdatePresentation()
	{
		if (_iconGfx != null)
		{
			_iconGfx.Update();
		}
	}

	private void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender)
	{
		_iconGfx.IsHide = sender.isHide;
		_iconGfx.IsDisable = sender.isDisable;
	}

	/// <summary>
	/// Turns timer mode off for Info, Normal and Recording. Any other mode leaves the icon's timer
	/// flag unchanged.
	/// </summary>
	private void onChangeEditMode(EEditMode mode)
	{
		switch (mode)
		{
		case EEditMode.Info:
			if (_iconGfx != null)
			{
				_iconGfx.isTimerMode = false;
			}
			break;
		case EEditMode.Normal:
			if (_iconGfx != null)
			{
				_iconGfx.isTimerMode = false;
			}
			break;
		case EEditMode.Recording:
			if (_iconGfx != null)
			{
				_iconGfx.isTimerMode = false;
			}
			break;
		}
	}

	/// <summary>
	/// Only EditUI mode reacts to a click; in every other mode the click does nothing.
	/// </summary>
	private void onBuildOptions()
	{
		switch (msUtility.editMode)
		{
		case EEditMode.EditUI:
		{
			editUIMVController editUIMVController = new editUIMVController(_goToNode, _iconGfx, true);
			editUIMVController.onRemoveClicked = (editorUIMVControllerActionEvent)delegate(editUIMVController sender)
			{
				// Detaches the node from its parent. If a scene controller was given, it then asks
				// it to refresh the current node.
				_goToNode.parent.RemoveChild(_goToNode);
				if (_msSceneController != null)
				{
					_msSceneController.RefreshCurrentNode();
				}
			};
			break;
		}
		}
	}
}
