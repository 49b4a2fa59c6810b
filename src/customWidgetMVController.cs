/*
 * Shows a custom widget node's value as an image and turns clicks into a pulse on its click node.
 * The constructor draws the current value and hooks the click handler. It subscribes the same
 * onValueChangeCallback to both the widget node and its userClick node, so the callback tells them
 * apart by changer and sender; Destroy removes these subscriptions. One Texture2D is kept across
 * redraws and refilled by each successful decode. The controller has no edit-mode subscription and
 * reads the mode only when a click arrives.
 */
using System;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a CustomWidget node to an image control. The server's value is the widget's picture as
/// a Base64 image; a click presses the widget's click Pulse (1 then 0) and opens its map template
/// when it has one.
/// </summary>
public class customWidgetMVController : IBaseMVController
{
    private CustomWidget _widgetNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveImageProController _widgetGfx;
    /// <summary>
    /// Created for the first value that decodes and reused by later ones, so the image control
    /// keeps the same texture.
    /// </summary>
    private Texture2D _texture;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _widgetGfx; } }
    public string referenceID { get { return _widgetNode != null ? _widgetNode.reference : "-1"; } }
    public Base nodeBase { get { return _widgetNode; } }

    public customWidgetMVController(CustomWidget widgetNode, IEveClientController eve, syvelinIGui3dEveImageProController widgetGfx, msSceneController msSceneController = null)
    {
        _widgetNode = widgetNode;
        _eve = eve;
        _widgetGfx = widgetGfx;
        _msSceneController = msSceneController;

        if (_widgetNode != null && _widgetGfx != null)
        {
            _widgetGfx.item.name = _widgetNode.name;
            showValue();

            _widgetGfx.onClickedCallback += (syvelinIGui3dEveImageProController sender, int id) =>
            {
                // Any edit mode drops the click, so neither the pulse nor the map template
                // happens.
                if (msUtility.editMode != EEditMode.Normal)
                {
                    return;
                }
                if (_widgetNode.userClick != null)
                {
                    // Both values are set one after the other, so the click node ends at 0; each
                    // change reaches onValueChangeCallback through its subscription.
                    _widgetNode.userClick.SetValue(1);
                    _widgetNode.userClick.SetValue(0);
                }
                // Opened whether or not the widget has a click node.
                _widgetNode.OpenMapTemplate();
            };

            // The click node shares the value callback so its Model changes are dispatched too.
            if (_widgetNode.userClick != null)
            {
                _widgetNode.userClick.onValueChangeCallback += onValueChangeCallback;
            }
            _widgetNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _widgetNode.onValueChangeCallback += onValueChangeCallback;
            _widgetNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        if (_widgetNode != null)
        {
            if (_widgetNode.userClick != null)
            {
                _widgetNode.userClick.onValueChangeCallback -= onValueChangeCallback;
            }
            _widgetNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _widgetNode.onValueChangeCallback -= onValueChangeCallback;
        }
        _eve = null;
        _widgetNode = null;
        _widgetGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_widgetGfx != null)
        {
            _widgetGfx.Update();
        }
    }

    /// <summary>
    /// Draws the picture of the current value; a value that is not a Base64 image keeps the last one.
    /// </summary>
    private void showValue()
    {
        // A null or empty value leaves the current picture in place.
        if (string.IsNullOrEmpty(_widgetNode.value))
        {
            return;
        }
        try
        {
            byte[] data = Convert.FromBase64String(_widgetNode.value);
            if (_texture == null)
            {
                // 2x2 is only a starting size; LoadImage resizes the texture to the decoded image.
                _texture = new Texture2D(2, 2);
            }
            // LoadImage returns false for bytes it cannot decode as an image, and then the control
            // is not touched.
            if (ImageConversion.LoadImage(_texture, data))
            {
                _widgetGfx.image = _texture;
                _widgetGfx.imageColor = Color.white;
                _widgetGfx.Update();
            }
        }
        catch (FormatException ex)
        {
            // Only malformed Base64 reaches here; it is logged with the node reference and the
            // last picture stays. Other exception types are not caught.
            syvelin.Console.WriteLine("custom widget " + _widgetNode.reference + ": " + ex.Message);
        }
    }

    /// <summary>
    /// Server values redraw the widget; the click Pulse's presses are sent.
    /// </summary>
    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (_widgetGfx == null || _eve == null || _widgetNode == null)
        {
            return;
        }
        // Any Model change from either subscribed node is dispatched. An Eve change redraws only
        // when it comes from the widget node itself, so changes on the click node never touch the
        // picture.
        if (eChanger == EChanger.Model)
        {
            _eve.DispatchNodeValue(sender);
        }
        else if (sender == _widgetNode)
        {
            showValue();
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _widgetGfx.IsHide = sender.isHide;
        _widgetGfx.IsDisable = sender.isDisable;
        // Besides hidden and disabled, the widget also takes the blinking state.
        _widgetGfx.isBlinking = sender.isBlinking;
    }
}
