public partial class remoteControlMVController : IBaseMVController
{
    /// <summary>
    /// Tears down the controller: detaches its static event handlers, clears input callbacks on
    /// every control of the remote node's multimedia devices, closes any open popup and drops its
    /// references, so nothing outside keeps calling into it.
    /// </summary>
    public void Destroy()
    {
        // Static events keep a reference to this instance's handlers, so they are removed first;
        // otherwise edit-mode changes or scene reloads would still reach a destroyed controller.
        msUtility.onChangeEditMode -= onChangeEditMode;
        global::msSceneController.onReloadScene -= _onReloadScene;
        //Remove callbacks from the remote control
        if (_remoteNode != null && _remoteNode.multimediaDevice != null)
        {
            _remoteNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            // Null device entries are skipped, as are null navigator, keypad or extra-control
            // groups, so a partly filled device list is handled.
            foreach (syvelin.Eden.SceneGraph.MultimediaDevice md in _remoteNode.multimediaDevice)
            {
                if (md != null)
                {
                    if (md.navigator != null)
                    {
                        // Callbacks are assigned null rather than unsubscribed with -=, so any
                        // other handler attached to these controls is dropped as well.
                        if (md.navigator.Up != null) md.navigator.Up.onValueChangeCallback = null;
                        if (md.navigator.Down != null) md.navigator.Down.onValueChangeCallback = null;
                        if (md.navigator.Left != null) md.navigator.Left.onValueChangeCallback = null;
                        if (md.navigator.Right != null) md.navigator.Right.onValueChangeCallback = null;
                        if (md.navigator.Ok != null) md.navigator.Ok.onValueChangeCallback = null;
                        if (md.navigator.F1 != null) md.navigator.F1.onValueChangeCallback = null;
                        if (md.navigator.F2 != null) md.navigator.F2.onValueChangeCallback = null;
                        if (md.navigator.F3 != null) md.navigator.F3.onValueChangeCallback = null;
                        if (md.navigator.F4 != null) md.navigator.F4.onValueChangeCallback = null;
                        if (md.navigator.Preset1 != null) md.navigator.Preset1.onValueChangeCallback = null;
                        if (md.navigator.Preset2 != null) md.navigator.Preset2.onValueChangeCallback = null;
                        if (md.navigator.Preset3 != null) md.navigator.Preset3.onValueChangeCallback = null;
                        if (md.navigator.Preset4 != null) md.navigator.Preset4.onValueChangeCallback = null;
                        if (md.navigator.Preset5 != null) md.navigator.Preset5.onValueChangeCallback = null;
                        if (md.navigator.Preset6 != null) md.navigator.Preset6.onValueChangeCallback = null;
                    }
                    if (md.keyPad != null)
                    {
                        // Every key in the keypad's Keys collection is cleared; null keys are
                        // skipped.
                        foreach (syvelin.Eden.SceneGraph.Base keyControl in md.keyPad.Keys)
                        {
                            if (keyControl != null) keyControl.onValueChangeCallback = null;
                        }
                    }
                    if (md.more != null)
                    {
                        // The extra control group can be a ListView or a KeyPad; the as-casts give
                        // null for any other type, and then no callback in it is cleared.
                        syvelin.Eden.SceneGraph.ListView listView = md.more as syvelin.Eden.SceneGraph.ListView;
                        syvelin.Eden.SceneGraph.KeyPad keyPad = md.more as syvelin.Eden.SceneGraph.KeyPad;
                        if (listView != null)
                        {
                            foreach (syvelin.Eden.SceneGraph.Base moreKeys in listView.children)
                            {
                                if (moreKeys != null) moreKeys.onValueChangeCallback = null;
                            }
                        }
                        else if (keyPad != null)
                        {
                            foreach (syvelin.Eden.SceneGraph.Base moreKeys in keyPad.Keys)
                            {
                                if (moreKeys != null) moreKeys.onValueChangeCallback = null;
                            }
                        }
                    }
                }
            }
        }
        if (_popUpGfx != null)
        {
            // The close callback is cleared before closing, so if closing raises it, no handler of
            // this controller runs during teardown.
            _popUpGfx.onClosePopUp = null;
            _popUpGfx.ClosePopUp(false);
            syvelin.Unity.Gui.System.HideLayerPopUp();
        }
        // With these fields null, a second Destroy call skips the node and popup blocks and only
        // repeats the event removals, which do nothing.
        _eve = null;
        _remoteRowGfx = null;
        _remoteNode = null;
        _popUpGfx = null;
    }
}
