/*
 * Binds a pin-pad scene-graph node to a 3D row control and drives a keypad popup for entering its
 * value. The constructor subscribes to the node's behaviour and value callbacks, to the row's
 * popup and click events and to the static scene-reload event, then asks the node to compute its
 * GUI behaviour. Clicking the popup button either copies the ValueFrom value straight into the
 * node or opens a full-screen popup whose keypad writes the entered pin on save. Value changes
 * marked as Model are dispatched to the client controller and show the row's feedback bar. Destroy
 * tears this down and nulls the references the getters read.
 */
using System;
using System.Collections.Generic;
using syvelin.Unity.Gui;
using UnityEngine;

internal class pinPadMVController : IBaseMVController
{
    public syvelin.Eden.IEveClientController Eve
    {
        get
        {
            return this._eve;
        }
    }

    public syvelinIGui3dEveRowPinPadProController BaseGfx
    {
        get
        {
            return this._baseGfx;
        }
    }

    /// <summary>
    /// Returns the same object as BaseGfx, typed as the base controller interface.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx
    {
        get
        {
            return this.BaseGfx;
        }
    }

    public string referenceID
    {
        get
        {
            string result;
            // Once _node is null, for example after Destroy, "-1" is returned instead of a
            // reference.
            if (this._node != null)
            {
                result = this._node.reference;
            }
            else
            {
                result = "-1";
            }
            return result;
        }
    }

    public syvelin.Eden.SceneGraph.Base nodeBase
    {
        get
        {
            return this._node;
        }
    }

    /// <summary>
    /// The msSceneController argument may be null, in which case removing the node in edit mode
    /// skips the refresh. The icon and resources manager are read only when a popup is built. Only
    /// the reload handler is wired unless both baseGfx and node are non-null.
    /// </summary>
    public pinPadMVController(syvelin.Eden.SceneGraph.PinPad node, syvelin.Eden.IEveClientController eve, syvelinIGui3dEveRowPinPadProController baseGfx, syvelin.Eden.SceneGraph.Icon tmpIcon, syvelin.Unity.ResourcesManager resourcesManager, msSceneController msSceneController = null)
    {
        this._node = node;
        this._eve = eve;
        this._baseGfx = baseGfx;
        this._tmpIcon = tmpIcon;
        this._msSceneController = msSceneController;
        this._resourcesManager = resourcesManager;
        // The handler is added to a static event and is removed again in Destroy.
        global::msSceneController.onReloadScene = (mSceneControllerEvent)Delegate.Combine(global::msSceneController.onReloadScene, this._onReloadScene = new mSceneControllerEvent(delegate ()
        {
            // The null check lets this handler run when no popup is open, which Destroy relies on
            // since it invokes it unconditionally.
            if (this._popUpGfx != null)
            {
                UnityEngine.Object.Destroy(this._popUpGfx.item.gameObject);
                this._popUpGfx = null;
            }
        }));
        if (this._baseGfx != null && this._node != null)
        {
            node = this._node;
            node.onGuiBehaviourChangeCallback = (syvelin.Eden.SceneGraph.Base.PtrOnGuiBehaviourChangeCallback)Delegate.Combine(node.onGuiBehaviourChangeCallback, new syvelin.Eden.SceneGraph.Base.PtrOnGuiBehaviourChangeCallback(this.onGuiBehaviourChangeCallback));
            this._node.onValueChangeCallback = (syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback)Delegate.Combine(this._node.onValueChangeCallback, new syvelin.Eden.SceneGraph.Base.PtrOnValueChangeCallback(this.onComponentValueChangeCallback));
            this._baseGfx.baseItemRow.boldText = this._node.boldText;
            this._baseGfx.onPopUpClick = (syvelinGui3dEveRowPinPadProEvent)Delegate.Combine(this._baseGfx.onPopUpClick, new syvelinGui3dEveRowPinPadProEvent(delegate (syvelinIGui3dEveRowPinPadProController sender)
            {
                // A popup opens only when ValueFrom is missing or its value is null or empty; if
                // ValueFrom.value is "1234", the node is set to "1234" directly and no popup
                // appears.
                if (this._node.ValueFrom == null || (this._node.ValueFrom != null && string.IsNullOrEmpty(this._node.ValueFrom.value)))
                {
                    this._popUpGfx = msFactory.CreatePopUp();
                    this._popUpGfx.iconTexture = this._resourcesManager.GetTexture2D(this._tmpIcon.srcId);
                    this._popUpGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    this._popUpGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    this._popUpGfx.item.transform.localPosition = new Vector3(this._popUpGfx.item.transform.localPosition.x, this._popUpGfx.item.transform.localPosition.y, -0.05f);
                    if (this._tmpIcon.enableColors)
                    {
                        this._popUpGfx.iconColor = new Color32(this._tmpIcon.color.r, this._tmpIcon.color.g, this._tmpIcon.color.b, this._tmpIcon.color.a);
                    }
                    else
                    {
                        this._popUpGfx.iconColor = Color.white;
                    }
                    this._popUpGfx.iconTextureOffset = new Vector2(this._tmpIcon.textureTransform.offset[0], this._tmpIcon.textureTransform.offset[1]);
                    this._popUpGfx.iconTextureSize = new Vector2(this._tmpIcon.textureTransform.size[0], this._tmpIcon.textureTransform.size[1]);
                    this._popUpGfx.title = this._node.name;
                    this._pinPadPopUp = msFactory.CreatePinPad("_pinPadPopUp");
                    // The keypad is one row height, from CalculateHeightRow(0f), shorter than the
                    // popup, moved down by that same height and offset 0.001 along z from the
                    // popup.
                    this._pinPadPopUp.item.size = new Vector3(this._popUpGfx.item.size.x, this._popUpGfx.item.size.y - msUtility.CalculateHeightRow(0f));
                    this._pinPadPopUp.item.transform.localPosition = new Vector3(this._popUpGfx.item.transform.localPosition.x, this._popUpGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0f), this._popUpGfx.item.transform.localPosition.z - 0.001f);
                    this._pinPadPopUp.PinDigit = this._node.Digits;
                    syvelinIGui3dEvePinPadProController pinPadPopUp = this._pinPadPopUp;
                    pinPadPopUp.onSavePressed = (syvelinGui3dEvePinPadProEvent)Delegate.Combine(pinPadPopUp.onSavePressed, new syvelinGui3dEvePinPadProEvent(delegate (syvelinIGui3dEvePinPadProController keypad)
                    {
                        // After the pin is stored, the popup is closed, which runs the
                        // onClosePopUp handler below and clears both popup fields.
                        this._node.SetValue(keypad.getPin());
                        this._popUpGfx.ClosePopUp(false);
                    }));
                    this._popUpGfx.list.AddItem(this._pinPadPopUp, null, false);
                    // Clearing both fields means each click builds a new popup and keypad, and a
                    // later reload finds nothing to destroy.
                    this._popUpGfx.onClosePopUp = delegate (syvelinIGui3dEvePopUpProController s)
                    {
                        syvelin.Unity.Gui.System.HideLayerPopUp();
                        this._pinPadPopUp = null;
                        this._popUpGfx = null;
                    };
                    syvelin.Unity.Gui.System.ShowLayerPopUp(this._popUpGfx);
                    this._pinPadPopUp.Update();
                }
                else
                {
                    this._node.SetValue(this._node.ValueFrom.value);
                }
            }));
            this._baseGfx.onClickComponentCallback = (syvelinGui3dEveRowChildComponentProEvent)Delegate.Combine(this._baseGfx.onClickComponentCallback, new syvelinGui3dEveRowChildComponentProEvent(this.onBuildOptions));
            // Called after the behaviour callback is attached, so any notification it raises
            // reaches onGuiBehaviourChangeCallback.
            this._node.ComputeGuiBehaviour();
        }
    }

    /// <summary>
    /// Only the behaviour callback and the static reload handler are detached; the reload
    /// handler runs once here, so an open popup is still torn down. The value-change handler and
    /// the row click handlers stay attached.
    /// </summary>
    public void Destroy()
    {
        global::msSceneController.onReloadScene = (mSceneControllerEvent)Delegate.Remove(global::msSceneController.onReloadScene, this._onReloadScene);
        this._onReloadScene();
        if (this._node != null)
        {
            syvelin.Eden.SceneGraph.PinPad node = this._node;
            // A new delegate built from the same instance method compares equal to the one
            // combined in the constructor, so Delegate.Remove finds and removes it.
            node.onGuiBehaviourChangeCallback = (syvelin.Eden.SceneGraph.Base.PtrOnGuiBehaviourChangeCallback)Delegate.Remove(node.onGuiBehaviourChangeCallback, new syvelin.Eden.SceneGraph.Base.PtrOnGuiBehaviourChangeCallback(this.onGuiBehaviourChangeCallback));
        }
        // Destroys every controller in mvcList and leaves a new empty list behind.
        this.Clean();
        // With these fields null, isValid returns false, so the value-change handler that is still
        // attached ignores later notifications.
        this._eve = null;
        this._node = null;
        this._baseGfx = null;
    }

    public void UpdatePresentation()
    {
        if (this._baseGfx != null)
        {
            this._baseGfx.Update();
        }
    }

    /// <summary>
    /// _baseGfx is not checked here; Destroy detaches this callback before nulling _baseGfx.
    /// </summary>
    private void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender)
    {
        this._baseGfx.IsHide = sender.isHide;
        this._baseGfx.IsDisable = sender.isDisable;
    }

    private bool isValid()
    {
        return this._baseGfx != null && this._eve != null && this._node != null;
    }

    /// <summary>
    /// Acts only in EditUI mode. The edit controller is bound to the node and row but not stored
    /// here; its remove handler detaches the node from its parent and refreshes the scene
    /// controller when one was supplied.
    /// </summary>
    private void onBuildOptions()
    {
        EEditMode editMode = msUtility.editMode;
        if (editMode == EEditMode.EditUI)
        {
            editUIMVController editUIMVController = new editUIMVController(this._node, this._baseGfx, true);
            editUIMVController.onRemoveClicked = delegate (editUIMVController sender)
            {
                this._node.parent.RemoveChild(this._node);
                if (this._msSceneController != null)
                {
                    this._msSceneController.RefreshCurrentNode();
                }
            };
        }
    }

    private void Clean()
    {
        if (this.mvcList != null)
        {
            foreach (IBaseMVController iBaseMVController in this.mvcList)
            {
                iBaseMVController.Destroy();
            }
        }
        this.mvcList = new List<IBaseMVController>();
    }

    /// <summary>
    /// The default changer hides the feedback bar; Model dispatches the node to the client
    /// controller and shows the bar; any other changer changes nothing.
    /// </summary>
    private void onComponentValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, syvelin.Eden.SceneGraph.EChanger eChanger)
    {
        if (this.isValid())
        {
            if (eChanger != default(syvelin.Eden.SceneGraph.EChanger))
            {
                if (eChanger == syvelin.Eden.SceneGraph.EChanger.Model)
                {
                    this._eve.DispatchNodeValue(sender);
                    this._baseGfx.baseItemRow.isFeedbackBarVisible = true;
                }
            }
            else
            {
                this._baseGfx.baseItemRow.isFeedbackBarVisible = false;
            }
        }
    }

    /// <summary>
    /// Set by the constructor and null after Destroy.
    /// </summary>
    private syvelin.Eden.SceneGraph.PinPad _node;

    private syvelin.Eden.IEveClientController _eve;

    private syvelinIGui3dEveRowPinPadProController _baseGfx;

    /// <summary>
    /// Non-null only while a popup is open; cleared on close or by the reload handler.
    /// </summary>
    private syvelinIGui3dEvePopUpProController _popUpGfx;

    /// <summary>
    /// The keypad inside the open popup, cleared together with _popUpGfx when the popup closes.
    /// </summary>
    private syvelinIGui3dEvePinPadProController _pinPadPopUp;

    private List<IBaseMVController> mvcList = new List<IBaseMVController>();

    private msSceneController _msSceneController;

    private syvelin.Unity.ResourcesManager _resourcesManager;

    private syvelin.Eden.SceneGraph.Icon _tmpIcon;

    /// <summary>
    /// Kept so that Destroy can remove the same delegate instance from the static event and invoke
    /// it.
    /// </summary>
    private mSceneControllerEvent _onReloadScene;
}
