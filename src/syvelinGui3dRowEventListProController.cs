/*
 * Builds an event-list row on a shared base row. It adds an icon image on the right and two small
 * texts for a timestamp and a user, all parented to the row's transform. onAwake must run before
 * any setter: it stores the host component, creates the children and subscribes to the row's
 * screen, layer, size and transparency callbacks. The Description, DateTimeLog and User setters
 * write their text and then lay the row out again. Blink starts or stops the host component's
 * blink coroutine by name and restores full opacity when blinking stops.
 */
using UnityEngine;

public class syvelinGui3dRowEventListProController : syvelinIGui3dRowEventListProController, syvelinIGui3dBaseController
{
    private syvelinIGui3dImageProController _icon = null;
    private syvelinIGui3dTextProController _timestampText = null;
    private syvelinIGui3dTextProController _userText = null;
    private MonoBehaviour _behaviour = null;

    private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

    /// <summary>
    /// This is read by Blink, and its setter is the only place that changes it.
    /// </summary>
    private bool _blink { get; set; }
    private string _description = "";
    public bool Blink
    {
        get
        {
            return _blink;
        }

        set
        {
            _blink = value;

            // co_Manager uses the host component stored in onAwake, so setting Blink before
            // onAwake runs throws.
            co_Manager();
        }
    }

    public string Description
    {
        get
        {
            return _description;
        }

        set
        {
            _description = value;

            // The description is shown as the base row's own text rather than as one of the child
            // texts.
            _baseItem.text.text = value;
            _baseItem.text.Update();
            update_presentation();
        }
    }

    private string _dateTimeLog { get; set; }
    public string DateTimeLog
    {
        get
        {
            return _dateTimeLog;
        }
        set
        {
            _dateTimeLog = value;

            // _timestampText is created in onAwake, so this setter, like User, needs onAwake to
            // have run.
            _timestampText.text.text = value;
            _timestampText.text.Update();

            update_presentation();
        }
    }
    private string _user { get; set; }
    public string User
    {
        get
        {
            return _user;
        }

        set
        {
            _user = value;

            _userText.text.text = value;
            _userText.text.Update();

            update_presentation();
        }
    }

    public syvelinIGui3dImageProController Icon { get { return _icon; } }

    public syvelinIGui3dItem item { get { return _baseItem.item; } }
    public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }


    private float _zHeight = 0.0f;
    /// <summary>
    /// The value is the base row's z plus this row's own offset, which onAwake stores in
    /// _zHeight.
    /// </summary>
    public float zHeight { get { return _baseItem.zHeight + _zHeight; } }

    public void Update()
    {
        // The base row redraws before the children are laid out against its size.
        _baseItem.Update();
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;

        _baseItem.onAwake(behaviour);

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;

        // The stored offset is -0.001 on z, and zHeight adds it to the base row's depth.
        Vector3 childPos = Vector3.zero;
        childPos.z = -0.001f;

        _icon = syvelin.Unity.Gui.System.CreateImage();
        _icon.item.transform.parent = _baseItem.item.transform;
        _icon.image = null;
        _icon.imageColor = Color.clear;
        // The child meshes are marked empty, so only the image or the text is drawn and no
        // background quad appears.
        _icon.item.mesh.isEmpty = true;
        _icon.item.mesh.Update();
        _icon.text.text = "";
        _icon.text.Update();
        _icon.Update();

        _timestampText = syvelin.Unity.Gui.System.CreateText();
        _timestampText.item.transform.parent = _baseItem.item.transform;
        _timestampText.text.text = "date";
        _timestampText.text.anchor = TextAnchor.MiddleLeft;
        _timestampText.text.overflow = true;
        // Left-anchored text is pushed right by 0.4 of a row height. The user text below uses the
        // same amount, negated for its right anchor.
        _timestampText.text.offset = new Vector3(msUtility.CalculateHeightRow(0) * 0.4f, 0.0f, 0.0f);
        _timestampText.textColor = syvelin.Unity.Gui.System.skin.textDisabledColor;
        _timestampText.text.Update();
        _timestampText.item.mesh.isEmpty = true;
        _timestampText.item.mesh.Update();

        _userText = syvelin.Unity.Gui.System.CreateText();
        _userText.item.transform.parent = _baseItem.item.transform;
        _userText.text.text = "user";
        _userText.text.anchor = TextAnchor.MiddleRight;
        _userText.text.overflow = true;
        _userText.text.offset = new Vector3(-msUtility.CalculateHeightRow(0) * 0.4f, 0.0f, 0.0f);
        _userText.textColor = syvelin.Unity.Gui.System.skin.textDisabledColor;
        _userText.text.Update();
        _userText.item.mesh.isEmpty = true;
        _userText.item.mesh.Update();

        _zHeight = childPos.z;
    }

    public void onDestroy()
    {
        _baseItem.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The chained assignment copies the layer of the object that raised the callback to all
        // three children.
        _userText.item.layer = _timestampText.item.layer = _icon.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        _userText.item.transparency = _timestampText.item.transparency = _icon.item.transparency = transparency;
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    private void update_presentation()
    {
        // The icon is a square one row height wide, placed 0.4 of a row height in from the right
        // edge and centred vertically. For example, a row of (5, 1.2) with a row height of 1 gives
        // (3.6, -0.1).
        _icon.item.size = new Vector3(msUtility.CalculateHeightRow(0), msUtility.CalculateHeightRow(0));
        _icon.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _icon.item.size.x - (msUtility.CalculateHeightRow(0) * 0.4f), -(_baseItem.item.size.y - _icon.item.size.y) / 2, -0.005f);

        // The timestamp box is as wide as its measured text and half a row height tall, and its
        // font size is recomputed for that box.
        Vector3 timestampMeasure = _timestampText.text.MeasureText(_timestampText.text.text);
        _timestampText.item.size = new Vector3(timestampMeasure.x , msUtility.CalculateHeightRow(0) / 2);
        _timestampText.item.transform.localPosition = new Vector3(0, -0.010f, -0.005f);
        _timestampText.text.fontSize = msUtility.CalculateFontSize(_timestampText.item.size, msUtility.EFontSize.small, 3f);
        _timestampText.text.Update();

        Vector3 userMeasure = _timestampText.text.MeasureText(_timestampText.text.text);
        _userText.item.size = new Vector3(userMeasure.x , msUtility.CalculateHeightRow(0) / 2);
        // The user text is placed one user-text width to the right of the timestamp's x position.
        _userText.item.transform.localPosition = new Vector3(_timestampText.item.transform.localPosition.x + _userText.item.size.x, -0.010f, -0.005f);
        _userText.text.fontSize = msUtility.CalculateFontSize(_userText.item.size, msUtility.EFontSize.small, 3f);
        _userText.text.Update();

        // The icon width plus 0.8 of a row height is passed with the row width, and the result
        // becomes the row's overflowScale.
        _baseItem.overflowScale = msUtility.TextOverFlowScale(new System.Collections.Generic.List<float>() { _icon.item.size.x, msUtility.CalculateHeightRow(0) * 0.8f}, _baseItem.item.size.x);
    }

    public void SetIcon(System.String icon)
    {
        // The string must be valid Base64, and LoadImage then decodes the bytes into the 1x1
        // texture, resizing it to the image.
        byte[] decodedBytes = System.Convert.FromBase64String(icon);
        _icon.image = new Texture2D(1, 1);
        // The white colour replaces the clear colour set in onAwake, so the loaded image shows
        // untinted.
        _icon.imageColor = Color.white;
        _icon.image.LoadImage(decodedBytes);
        _icon.Update();
    }

    void co_Manager()
    {
        // Existing coroutines on the host component are stopped first so that only one blink loop
        // runs.
        if (Blink)
        {
            _behaviour.StopAllCoroutines();
            // The coroutine starts only while the row is active. The host's OnEnable starts it
            // later when the object is enabled.
            if (_baseItem.item.isActive)
            {
                _behaviour.StartCoroutine("coBlink");
            }
        }
        else
        {
            // When blinking stops, the icon keeps its colour but its alpha is reset to 255, so it
            // does not remain in the faded half of the blink.
            Color32 cl = _icon.imageColor;
            _behaviour.StopAllCoroutines();
            _icon.imageColor = new Color32(cl.r, cl.g, cl.b, 255);
            _icon.Update();
        }
    }
}
