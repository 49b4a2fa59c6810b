/*
 * Builds a climate widget at wake time: a rounded base mesh with a "Clima" title, a hidden shading
 * background, a "Temperature" caption and a temperature readout button, each parented under the
 * host game object. Update and the base item's screen and size callbacks all run
 * update_presentation, which refits the title and places the caption from the base size and corner
 * radius. Layer changes are copied onto the children. onAwake has to run first, because the other
 * methods read the fields it fills. Clicking the week set-point button shows that popup sized to
 * the screen with the background behind it, and a focus on the background closes both.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dClimaController : syvelinIGui3dClimaController
{
    /// <summary>
    /// Host behaviour passed to onAwake; only its game object is used, as the parent of every child
    /// built here.
    /// </summary>
    private MonoBehaviour _behaviour;
    private syvelinGui3dItem _baseItem;
    private syvelinGui3dMeshText _textItem;
    /// <summary>
    /// Modal shade used behind the week set-point popup; it is created inactive and turned on only
    /// while that popup is open.
    /// </summary>
    private syvelinIGui3dBackgroundController _background;
    private syvelinIGui3dTextController _textTemperature;
    private syvelinIGui3dTextController _textHumidity;
    private syvelinIGui3dButtonController _temperature;
    private syvelinIGui3dButtonController _humidity;
    private syvelinIGui3dTunerController _setPoint;
    private syvelinIGui3dTunerController _speedPoint;
    private syvelinIGui3dButtonController _setPointWeekButton;
    private syvelinIGui3dTunerWeekController _setPointWeek;
    private syvelinIGui3dButtonsBoxController _season;
    private syvelinIGui3dButtonsBoxController _fanSpeed;
    private syvelinIGui3dButtonsBoxController _mode;
    private syvelinIGui3dButtonController _workStatus;

    public syvelinIGui3dItem item
    {
        get
        {
            return _baseItem;
        }
    }

    public syvelinIGui3dMeshText text
    {
        get
        {
            return _textItem;
        }
    }

    public float zHeight
    {
        get
        {
            return 0.0f;
        }
    }

    public syvelinIGui3dButtonController temperature
    {
        get
        {
            return _temperature;
        }
    }

    public syvelinIGui3dButtonController humidity
    {
        get
        {
            return _humidity;
        }
    }

    public syvelinIGui3dTunerController setPoint
    {
        get
        {
            return _setPoint;
        }
    }

    public syvelinIGui3dTunerController speedPoint
    {
        get
        {
            return _speedPoint;
        }
    }

    public syvelinIGui3dButtonController setPointWeekButton
    {
        get
        {
            return _setPointWeekButton;
        }
    }

    public syvelinIGui3dTunerWeekController setPointWeek
    {
        get
        {
            return _setPointWeek;
        }
    }

    public syvelinIGui3dButtonsBoxController season
    {
        get
        {
            return _season;
        }
    }

    public syvelinIGui3dButtonsBoxController fanSpeed
    {
        get
        {
            return _fanSpeed;
        }
    }

    public syvelinIGui3dButtonsBoxController mode
    {
        get
        {
            return _mode;
        }
    }

    public syvelinIGui3dButtonController workStatus
    {
        get
        {
            return _workStatus;
        }
    }

    /* Metodi della classe MonoBehaviour
    *******************************************************************************/
    public void Update()
    {
        update_presentation();
    }

    /* Metodi base
    *******************************************************************************/
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject oObj = _behaviour.gameObject;
        // Shared local offset of -0.01 on z that lifts each child off the base mesh plane; the
        // same value is reused for every child below.
        Vector3 v3ZOffset = new Vector3(0.0f, 0.0f, -0.01f);

        _baseItem = new syvelinGui3dItem();
        // The base item is bound to the host object, its BoxCollider and this controller before
        // the three callbacks are hooked. The mesh is rebuilt after its color and corner settings
        // change so they take effect.
        _baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
        _baseItem.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
        _baseItem.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
        _baseItem.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
        _baseItem.mesh.color = syvelinGui3dSystem.backgroundColorWidget;
        _baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
        _baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
        _baseItem.mesh.Update();

        _textItem = new syvelinGui3dMeshText();
        _textItem.Init();
        _textItem.text = "Clima";
        _textItem.anchor = TextAnchor.UpperCenter;
        _textItem.color = syvelinGui3dSystem.fontColor;
        // Parenting happens before localPosition is set, so the offset is measured from the widget
        // and not from world space.
        _textItem.gameObject.transform.parent = oObj.transform;
        _textItem.gameObject.transform.localPosition = v3ZOffset;

        // Background
        _background = syvelinGui3dSystem.Create3dBackground().syvelinController;
        _background.item.gameObject.name = "_background";
        _background.item.mesh.color = syvelinGui3dSystem.modalRegionColor;
        // Fixed 10 by 10 size, not taken from the screen; the background is only centred again
        // when the popup opens.
        _background.item.size = new Vector3(10.0f, 10.0f, 0.0f);
        _background.item.transform.parent = oObj.transform;
        _background.item.transform.localPosition = v3ZOffset; ;
        _background.item.isActive = false;

        // temperature title
        _textTemperature = syvelinGui3dSystem.Create3dText().syvelinController;
        _textTemperature.item.gameObject.name = "_textTemperature";
        // The caption is made non-interactive and its mesh transparent, so only its text shows;
        // the readout button below gets the same treatment.
        _textTemperature.item.isInteractive = false;
        _textTemperature.item.mesh.isTrasparent = true;
        _textTemperature.item.transform.parent = oObj.transform;
        _textTemperature.item.transform.localPosition = v3ZOffset;
        _textTemperature.text.text = "Temperature";
        _textTemperature.text.Update();

        // temperature button
        _temperature = syvelinGui3dSystem.Create3dButton().syvelinController;
        _temperature.item.gameObject.name = "_temperature";
        _temperature.text.anchor = TextAnchor.MiddleCenter;
        // Initial text only; nothing in this class writes a measured temperature into it.
        _temperature.text.text = "0.0 °C";
        _temperature.text.Update();
        _temperature.item.isInteractive = false;
        _temperature.item.mesh.isTrasparent = true;
        _temperature.item.transform.parent = oObj.transform;
        _temperature.item.transform.localPosition = v3ZOffset;
    }

    public void onDestroy()
    {
        // Only the base item is terminated; the children created in onAwake are not touched here.
        _baseItem.Term();
    }

    /* Helper private
    *******************************************************************************/
    private void onScreenChanged(float width, float height)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        GameObject oTextLayer = _textItem.gameObject;

        // Chained assignment runs right to left: the host layer goes to the title object first,
        // then to the readout and caption items. For example, moving the host to layer 5 puts all
        // three on 5.
        _textTemperature.item.layer = _temperature.item.layer = oTextLayer.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    /// <summary>
    /// Status 0 copies color, texture and texture window from the popup's btnOn onto the week
    /// button, and status 1 copies them from btnOff. Any other value leaves the button as it is.
    /// </summary>
    private void setPointWeek_change(int status)
    {
        switch(status)
        {
            case 0:
                _setPointWeekButton.item.mesh.color = _setPointWeek.btnOn.item.mesh.color;
                _setPointWeekButton.item.mesh.texture = _setPointWeek.btnOn.item.mesh.texture;
                _setPointWeekButton.item.mesh.textureOffset = _setPointWeek.btnOn.item.mesh.textureOffset;
                _setPointWeekButton.item.mesh.textureSize = _setPointWeek.btnOn.item.mesh.textureSize;
                break;
            case 1:
                _setPointWeekButton.item.mesh.color = _setPointWeek.btnOff.item.mesh.color;
                _setPointWeekButton.item.mesh.texture = _setPointWeek.btnOff.item.mesh.texture;
                _setPointWeekButton.item.mesh.textureOffset = _setPointWeek.btnOff.item.mesh.textureOffset;
                _setPointWeekButton.item.mesh.textureSize = _setPointWeek.btnOff.item.mesh.textureSize;
                break;
        }
    }

    private void setPointWeekButton_onClicked(syvelinIGui3dButtonController oBtn)
    {
        _setPointWeek.item.isActive = true;
        Vector3 screen = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
        // Reset the size to avoid continuos inflate
        Vector3 scale = _setPointWeek.item.transform.lossyScale;
        // Dividing localScale by lossyScale cancels the parent chain's scaling, so the sizes set
        // below are in world units. With a parent scale of 2 and local scale 1, lossy is 2, local
        // becomes 0.5 and world scale becomes 1.
        Vector3 localscale = _setPointWeek.item.transform.localScale;
        localscale.x = localscale.x / scale.x;
        localscale.y = localscale.y / scale.y;
        localscale.z = localscale.z / scale.z;
        _setPointWeek.item.transform.localScale = localscale;
        // Popup spans the visible world width minus 0.2 and is 1.5 tall; Update lays it out before
        // SelectToday picks the current day.
        _setPointWeek.item.size = new Vector3(screen.x - 0.2f, 1.5f, 0.0f);
        _setPointWeek.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        _setPointWeek.Update();
        _setPointWeek.SelectToday();

        _background.item.isActive = true;
        _background.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
        Vector3 v3BackgroundPos = _background.item.transform.localPosition;
        // Background sits 0.01 further along z than the popup, the opposite of the -0.01 used to
        // put children in front, so it lies behind the popup.
        v3BackgroundPos.z = _setPointWeek.item.transform.localPosition.z + 0.01f;
        _background.item.transform.localPosition = v3BackgroundPos;

        // A new anonymous handler is added on each open. When the background gains focus, the
        // handler closes the popup, clears the whole focus callback (any other handlers included)
        // and hides the background, so a later open starts from an empty callback.
        _background.item.selectionCallbacks.onFocusCallback += delegate (syvelinSelectionManager.SelectionData oData)
        {
            setPointWeek_on_close();
            _background.item.selectionCallbacks.onFocusCallback = null;
            _background.item.isActive = false;
        };
    }

    private void setPointWeek_on_close()
    {
        _setPointWeek.edit = false;
        _setPointWeek.item.isActive = false;
    }

    private void update_presentation()
    {
        // Mesh is rebuilt first so the size and corner radius read below are current; the title is
        // then boxed to the base size and inset by the corner radius on x and y.
        _baseItem.mesh.Update();
        _textItem.containerSize = _baseItem.size;
        _textItem.offset = new Vector3(_baseItem.mesh.cornerRadius, -_baseItem.mesh.cornerRadius, 0.0f);
        _textItem.Update();

        float cornerRadius = _baseItem.mesh.cornerRadius;
        Vector3 v3LabelBounds = _textItem.textBounds.size;
        Vector3 v3Size = _baseItem.size;
        Vector3 v3BtnSizeLeftColumn = Vector3.zero;
        Vector3 v3BtnPos = Vector3.zero;

        // Caption box is half the base width minus one corner radius and a tenth of its height,
        // placed at x = radius just below the title's text height. With a 4 by 3 base and radius
        // 0.1 it is 1.9 by 0.3; its z is kept from the current position.
        v3BtnSizeLeftColumn.x = (v3Size.x * 0.5f) - (cornerRadius);
        v3BtnSizeLeftColumn.y = v3Size.y * 0.1f;
        _textTemperature.item.size = v3BtnSizeLeftColumn;

        v3BtnPos = _textTemperature.item.transform.localPosition;
        v3BtnPos.x = cornerRadius;
        v3BtnPos.y = -v3LabelBounds.y;
        _textTemperature.item.transform.localPosition = v3BtnPos;
    }
}
