/*
 * Presents a camera feed as a clickable GUI item built on a button controller. onAwake creates the
 * button, a letterboxed image child and a spinning loader child, then hooks the item's screen,
 * layer, size and transparency callbacks. Update and those callbacks lead to update_presentation,
 * which fits the children to the item and applies the disabled and hidden transparency. Callers
 * push frames through setImage and toggle the loader; a 60-second loader timeout or ShowError
 * shows an "unavailable" label. setIcon switches to icon mode, and clicks go to onClickCamera or,
 * in timer mode, to onClickComponentCallback. onAwake must run before any other member, because
 * the children are created there.
 */
using UnityEngine;


public class syvelinGui3dEveIPCameraProController : syvelinIGui3dEveIPCameraProController, syvelinIGui3dBaseController
{
  //
  // -----   PRIVATE   -------------------------------------------
  //
  #region _body
  private syvelinIGui3dImageProController _image = null;

  /// <summary>
  /// Spinner child whose timeout raises the load error.
  /// </summary>
  private syvelinIGui3dLoaderProController oLoader = null;

  /// <summary>
  /// Set only by setIcon; it enables the press tinting and keeps icon-style meshes visible.
  /// </summary>
  private bool _isIcon = false;

  /// <summary>
  /// Updated only by ShowLoader and HideLoader, so it mirrors the loader's last requested state.
  /// </summary>
  private bool _loaderIsHide = true;

  /// <summary>
  /// Inner button that owns the visible item, its text and the press and click events this class
  /// forwards.
  /// </summary>
  private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
  public bool loaderIsHide { get { return _loaderIsHide; } set { _loaderIsHide = value; } }

  private bool _isInteractive = true;
  public bool isInteractive { get { return _isInteractive; } set { _isInteractive = value; } }

  public Texture2D cameraTexture { get { return _image.image; } }

  public void Update()
  {
    // The base button is updated before the children are laid out against its current size.
    _base.Update();

    update_presentation();
  }

  public syvelinIGui3dItem letterBoxImage
  {
    get
    {
      return _image.letterBoxImage;
    }
  }
 

  private syvelinGui3dEveIPCameraProControllerEvent _onDestroyCamera = null;
  public syvelinGui3dEveIPCameraProControllerEvent onDestroyCamera { get { return _onDestroyCamera; } set { _onDestroyCamera = value; } }

  private syvelinGui3dEveIPCameraProControllerEvent _onClickCamera = null;
  public syvelinGui3dEveIPCameraProControllerEvent onClickCamera { get { return _onClickCamera; } set { _onClickCamera = value; } }

  private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback = null;
  public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get { return _onClickComponentCallback; } set { _onClickComponentCallback = value; } }

  private bool _errorOnLoadCamera = false;
  public bool errorOnLoadCamera { get { return _errorOnLoadCamera; } }

  #endregion

  //
  // -----   PUBLIC   -------------------------------------------
  //
  #region _public

  public void onAwake(MonoBehaviour behaviour)
  {
    // The owning GameObject becomes the parent of the base item, so the whole control moves with
    // it.
    GameObject oObj = behaviour.gameObject;

    _base.onAwake(behaviour);

    _base.item.transform.parent = oObj.transform;

    _base.onGfxStateCallback += onGfxState;

    // Starts as a plain black tile with no texture until a frame or an icon arrives.
    _base.item.mesh.color = Color.black;
    _base.item.mesh.texture = null;
    _base.item.mesh.Update();

    // item is the base item, so size, layer and transparency changes made by the host reach the
    // children through these handlers.
    item.onScreenChangedCallback += onScreenChanged;
    item.onLayerChangedCallback += onLayerChanged;
    item.onSizeChangedCallback += onSizeChanged;
    item.onTransparencyCallback += onTransparencyChanged;

    _base.text.text = "";
    _base.text.Update();

    // ideally onDown and onUP should be impicit but there are two backgrounds one for itemframe and other for image
    // so there is not neither icon or image background
    _base.onDownCallback += delegate (syvelinIGui3dButtonProController sender)
    {
      if (_isIcon)
      {
        _image.imageColor = _icon.IconSelectedTextureColor;
      }
    };
    _base.onUpCallback += delegate (syvelinIGui3dButtonProController sender)
    {
      if (_isIcon)
      {
        _image.imageColor = _icon.IconTextureColor;
      }
    };

    // Timer mode sends the click to the component callback, not onClickCamera; each callback is
    // skipped when unset.
    _base.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
    {
      if(!_isTimerMode)
      {
        if (_onClickCamera != null)
        {
          _onClickCamera(this);
        }
      }
      else
      {
        if(_onClickComponentCallback != null)
        {
          _onClickComponentCallback();
        }
      }      
    };

    _image = syvelin.Unity.Gui.System.CreateImage();
    _image.item.name = "_image";
    _image.item.transform.parent = _base.item.transform;

    // if we activate this flag it will remove preview
    _image.letterBox = true;
   
    // Black background and tint show an empty frame until setImage supplies a texture.
    _image.backgroundColor = Color.black;
    _image.item.mesh.texture = null;
    _image.item.mesh.Update();

    _image.image = syvelin.Unity.Gui.System.skin.eveIPCameraInitTexture;
    _image.imageColor = Color.black;

    // update image
    _image.text.fontSize = msUtility.CalculateHeightRow( 0)*0.3f;
    _image.text.text = "";
    _image.text.Update();
    _image.item.isInteractive = false;

    // The image is not interactive, so presses on it are reported to the parent button.
    _image.item.selectable.parentNotify = true;
    _image.Update();


    Vector3 vPosition = Vector3.zero;
    vPosition.z = -0.001f;

    // The loader is first placed at z -0.004, but update_presentation later moves it to -0.01, in
    // front of the image at -0.002.
    oLoader = syvelin.Unity.Gui.System.CreateLoader();
    oLoader.item.transform.parent = _base.item.transform;
    oLoader.color = Color.white;
    oLoader.speed = 360f;
    oLoader.item.transform.localPosition = new Vector3(0, 0, -0.004f);
    oLoader.SetTimeout(60);  // 60 seconds
    oLoader.item.isInteractive = false;

    // on time out show camera error
    oLoader.onTimeoutCallback += delegate (syvelinIGui3dLoaderProController sender)
    {
      ErrorLoadCamera();
    };
    oLoader.Update();

    // zHeight later adds this -0.001 to the base button's own depth.
    _zHeight = vPosition.z;
  }

  public void onDestroy()
  {
    // The base is torn down before subscribers are told, so handlers see an already destroyed
    // button.
    _base.onDestroy();

    if (_onDestroyCamera != null)
    {
      _onDestroyCamera(this);
    }

  }

  private void onScreenChanged(float w, float h)
  {
    update_presentation();
  }

  private void onLayerChanged(GameObject oObj, int previousLayer)
  {
    // All three items take the new layer together, so they render under the same camera culling.
    oLoader.item.layer = _image.item.layer = _base.item.layer = oObj.layer;
  }

  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
  {
    update_presentation();
  }

  private void onTransparencyChanged(float transparency)
  {
    // A higher transparency value means less visible; hidden mode sets it to 1.0.
    if (_isDisable)
    {
      // Disabled state scales the incoming opacity by the skin factor, e.g. transparency
      // 0 with disableFactor 0.5 gives 0.5.
      oLoader.item.transparency =  _image.item.transparency = _base.item.transparency = 1.0f - (1.0f - transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);
    }
    else
    {
      oLoader.item.transparency = _image.item.transparency = _base.item.transparency = transparency;
    }
  }

  private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
  {

  }

  private float _zHeight;
  /// <summary>
  /// Total depth is the base depth plus -0.001.
  /// </summary>
  public float zHeight { get { return _base.zHeight + _zHeight; } }

  /// <summary>
  /// Reads the base item's size, style and transparency and sets the children to match; the result
  /// depends on the order of the hide and disable checks below.
  /// </summary>
  private void update_presentation()
  {
    _image.Update();
   
    switch (_base.item.eVisualStyle)
    {
      case syvelinGui3dItem.EVisualStyle.RowStyle:
        {
          _image.item.size = _base.item.size;
          _image.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.002f);
          _image.Update();

          // The loader is half the item size and is offset by a quarter of the width and minus a
          // quarter of the height. For a 2×1 item that gives a 1×0.5 loader at (0.5, -0.25).
          oLoader.item.size = new Vector3(_base.item.size.x / 2, _base.item.size.y / 2, _base.item.size.z);
          oLoader.item.transform.localPosition = new Vector3((_base.item.size.x - oLoader.item.size.x) / 2, -(_base.item.size.y - oLoader.item.size.y) / 2, -0.01f);
        }
        break;

      case syvelinGui3dItem.EVisualStyle.IconStyle:
        {
          // A camera tile in icon style hides both backgrounds, so only the image texture shows.
          if(!_isIcon)
          {
            _base.item.mesh.color = Color.clear;
            _image.item.mesh.color = Color.clear;
          }

          _image.item.size = _base.item.size;
          _image.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.002f);
          _image.Update();

          oLoader.item.size = new Vector3(_base.item.size.x / 2, _base.item.size.y / 2, _base.item.size.z);
          oLoader.item.transform.localPosition = new Vector3((_base.item.size.x - oLoader.item.size.x) / 2, -(_base.item.size.y - oLoader.item.size.y) / 2, -0.01f);
        }
        break;

      case syvelinGui3dItem.EVisualStyle.SummaryStyle:
        {
          _image.item.size = _base.item.size;
          _image.item.transform.localPosition = new Vector3(0.0f, 0.0f, -0.002f);
          _image.Update();

          oLoader.item.size = new Vector3(_base.item.size.x / 2, _base.item.size.y / 2, _base.item.size.z);
          oLoader.item.transform.localPosition = new Vector3((_base.item.size.x - oLoader.item.size.x) / 2, -(_base.item.size.y - oLoader.item.size.y) / 2, -0.01f);
        }
        break;
    }


    // Disabled forces the base non-interactive whatever isInteractive says.
    if (_isDisable)
    {
      _image.item.transparency = oLoader.item.transparency = 1.0f - (1.0f- _base.item.transparency) * (1.0f - syvelin.Unity.Gui.System.skin.disableFactor);

      _base.item.isInteractive = false;
    }
    else
    {
      _image.item.transparency = oLoader.item.transparency = _base.item.transparency;

      _base.item.isInteractive = _isInteractive;
    }

    // Hidden overrides the values above with full transparency. When neither hidden nor disabled,
    // the children end fully opaque regardless of the base item's transparency.
    if (_isHide)
    {
      _image.item.transparency = 1.0f;
      oLoader.item.transparency = 1.0f;
    }
    else
    {
      if (!_isDisable)
      {
        _image.item.transparency = 0.0f;
        oLoader.item.transparency = 0.0f;
      }
    }

  }


  public void setImage(Texture2D texture)
  {
    _image.image = texture;

    // A null texture is tinted black to show an empty frame; a real one is tinted white so its
    // colours pass through unchanged.
    if (texture == null)
    {
      _image.imageColor = Color.black;
    }
    else
    {
      _image.imageColor =Color.white;
    }

    update_presentation();
  }

  public void ShowLoader()
  {
    _loaderIsHide = false;
    oLoader.item.isActive = true;
  }

  /// <summary>
  /// Besides hiding the spinner, this resets the label colour and image tint that an earlier error
  /// may have changed.
  /// </summary>
  public void HideLoader()
  {
    _loaderIsHide = true;
    oLoader.item.isActive = false;

    _image.text.color = Color.black;
    _image.text.Update();

    _image.imageColor = Color.white;
    update_presentation();
  }

  private void ErrorLoadCamera()
  {
    _errorOnLoadCamera = true;
    oLoader.item.isActive = false;

    _image.text.transform.localPosition = new Vector3(_base.text.transform.localPosition.x, _base.text.transform.localPosition.y, -0.01f);

    // The font size is the smaller of 20% of the width and 30% of the row height. For a width of
    // 1.0 and a row height of 0.5, 0.2 is compared with 0.15, so 0.15 is used.
    float fSize = _base.item.size.x * 0.2f;
    if (msUtility.CalculateHeightRow(0) * 0.3f < fSize)
    {
      fSize = msUtility.CalculateHeightRow(0) * 0.3f;
    }
    _image.text.fontSize = fSize;
    _image.text.text = "unavailable";

    // Icon style clears both the image and the background, so only the white label remains.
    if (_base.item.eVisualStyle == syvelinGui3dItem.EVisualStyle.IconStyle)
    {
      _image.imageColor = Color.clear;
      _base.item.mesh.color = Color.clear;
    }
    else
    {
      _image.imageColor = Color.black;
    }

    _image.text.color = Color.white;
    _image.text.Update();

    _image.imageColor = Color.black;
  }

  /// <summary>
  /// Clears the flag and the label; the loader stays inactive, so ShowLoader is needed to show
  /// progress again.
  /// </summary>
  public void HideError()
  {
    _errorOnLoadCamera = false;
    oLoader.item.isActive = false;

    _image.text.transform.localPosition = new Vector3(_base.text.transform.localPosition.x, _base.text.transform.localPosition.y, -0.01f);

    _image.text.text = "";
    _image.text.Update();
  }

  public void ShowError()
  {
    ErrorLoadCamera();
  }

  #endregion


  //
  // -----   PUBLIC   -------------------------------------------
  //
  #region _multi_items

  // item control to hide camera item
  public bool IsHide { get { return _isHide; } set { if (_isHide != value) { _isHide = value; update_presentation();  } } }
  private bool _isHide = false;

  public bool IsDisable { get { return _isDisable; } set { if (_isDisable != value) { _isDisable = value; update_presentation(); } } }
  private bool _isDisable = false;

  public bool isTimerMode { get { return _isTimerMode; } set { _isTimerMode = value; } }
  private bool _isTimerMode = false;

  // CAMERA ICON
  private IconModel _icon = null;
  /// <summary>
  /// Switches the tile to icon mode: the loader is turned off, the skin background is restored and
  /// the image shows the icon's texture region. _isIcon is set last, after which press and release
  /// swap between the icon's normal and selected tints. The icon must be non-null.
  /// </summary>
  public void setIcon(IconModel icon)
  {
    _icon = icon;

    oLoader.item.isActive = false;

    _base.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
    _base.item.mesh.color = syvelin.Unity.Gui.System.skin.itemBackgroundColor;

    // set internal values of item to correct icons with or without background
    _image.item.mesh.isEmpty = true;

    _image.image = icon.Icon;
    _image.imageTextureOffset = icon.IconTextureOffset;
    _image.imageTextureSize = icon.IconTextureSize;
    _image.imageColor = icon.IconTextureColor;

    // Letterboxing is turned off so the icon's texture offset and size map directly onto the item.
    _image.letterBox = false;

    _image.Update();

    _isIcon = true;
  }

  // IMPLEMENT INTERFACE
  public syvelinIGui3dItem item { get { return _base.item; } }

  // IMPLEMENT INTERFACE
  public syvelinIGui3dMeshText text { get { return _base.text; } }

  // IMPLEMENT INTERFACE
  public string label { get { return _base.text.text; } set { _base.text.text = value; } }

  #endregion
}
