/*
 * Hosts a live webcam preview inside a 3D GUI item, with three buttons, two dark border masks, a
 * centred region-of-interest marker and screen-snapshot cropping. onAwake builds all child
 * objects, chooses a back-facing camera if one exists, and otherwise the front one. Play lazily
 * creates the WebCamTexture and hands it to the image. onUpdate runs each frame: it forwards the
 * video rotation and fires onImageWebCamChangeSize once after the first delivered frame, and that
 * callback re-runs the layout. update_presentation recomputes every size and position from the
 * base item size, _snapshotMode and _visibleArea. GetSnapshot reads back the screen and crops it
 * to the band left open between the borders.
 */
using UnityEngine;
using syvelin.Unity;

/// <summary>
/// Most members touch objects that are only created in onAwake, so onAwake must run before
/// snapshotMode, Update, setVisibleArea or GetSnapshot are used.
/// </summary>
public class syvelinGui3dCameraSnapshotProController : syvelinIGui3dCameraSnapshotProController, syvelinIGui3dBaseController
{
    //////////////////////////////////////////////////////////////////////////
    // MONO-BEHAVIOUR
    MonoBehaviour _behaviour;
    //////////////////////////////////////////////////////////////////////////
    // USER OBJECTS
    syvelinGui3dItem _baseItem;
    /// <summary>
    /// _deviceName is the device that create_webtexture opens; _deviceNameBack and _deviceNameFront
    /// keep the last back and front devices found, and an empty string means none of that kind was
    /// found.
    /// </summary>
    syvelinGui3dMeshText _textItem;
    float _zHeight;
    string _deviceName = "";
    string _deviceNameBack = "";
    string _deviceNameFront = "";
    WebCamTexture _webCamTexture;
    /// <summary>
    /// These meshes exist from construction but get their GameObjects only through Init in onAwake.
    /// </summary>
    syvelinGui3dMesh _upBorder = new syvelinGui3dMesh(0);
    syvelinGui3dMesh _downBorder = new syvelinGui3dMesh(0);
    syvelinIGui3dImageProController _image;
    /// <summary>
    /// A new instance replaces this one on every GetSnapshot call.
    /// </summary>
    ScreenCapture _captureUtility;
    /// <summary>
    /// In Normal mode the buttons form a bottom row under the image; any other mode overlays square
    /// buttons on a full-height image, and QrCode also hides the snapshot button.
    /// </summary>
    ESyvelinCameraSnapshotMode _snapshotMode;
    syvelinIGui3dEveCustomButtonProController _cameraFrontFacing;
    syvelinIGui3dEveCustomButtonProController _cameraDeleteSnapshot;
    syvelinIGui3dEveCustomButtonProController _cameraSnapshot;
    syvelinIGui3dButtonProController _regionOfInterestButton;
    /// <summary>
    /// onUpdate raises this once after the first frame that follows each Pause, Stop or camera
    /// switch; onAwake adds update_presentation to it.
    /// </summary>
    syvelinGui3dCameraSnapshotImageProEvent _onImageWebCamChangeSize = null;  // Image size callback
    public syvelinGui3dCameraSnapshotImageProEvent onImageWebCamChangeSize
    { get { return _onImageWebCamChangeSize; } set { _onImageWebCamChangeSize = value; } }
    /// <summary>
    /// create_webtexture assigns _webCamTexture to the image, so this returns the same texture
    /// object that Play and Stop control.
    /// </summary>
    public WebCamTexture cameraTexture
    {
        get
        {
            return _image.imageWebCam;
        }
    }

    public ESyvelinCameraSnapshotMode snapshotMode
    {
        get
        {
            return _snapshotMode;
        }
        set
        {
            // Changing the mode re-lays out the control at once.
            _snapshotMode = value;
            update_presentation();
        }
    }
    //////////////////////////////////////////////////////////////////////////
    // INTERFACE syvelinIGui3dBaseController
    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    public float zHeight { get { return _zHeight; } }
    /// <summary>
    /// Only re-lays out the control; polling the webcam is done in onUpdate.
    /// </summary>
    public void Update()
    {
        update_presentation();
    }
    //////////////////////////////////////////////////////////////////////////
    public int width
    {
        get
        {
            // Reports 0 until a texture has been created.
            if (_webCamTexture != null)
            {
                return _webCamTexture.width;
            }
            return 0;
        }
    }
    public int height
    {
        get
        {
            if (_webCamTexture != null)
            {
                return _webCamTexture.height;
            }
            return 0;
        }
    }
    syvelinGui3dCameraSnapshotProEvent _onSnapshot = null;
    syvelinGui3dCameraSnapshotProEvent _onDeleteSnapshot = null;
    public syvelinGui3dCameraSnapshotProEvent onSnapshotCallback
    {
        get { return _onSnapshot; }
        set { _onSnapshot = value; }
    }
    public syvelinGui3dCameraSnapshotProEvent onDeleteSnapshotCallback
    {
        get { return _onDeleteSnapshot; }
        set { _onDeleteSnapshot = value; }
    }
    public void Play()
    {
        // The texture is created on first use for the current _deviceName; after that, Play only
        // resumes it.
        if (_webCamTexture == null)
        {
            create_webtexture();
        }
        if (!_webCamTexture.isPlaying)
        {
            _webCamTexture.Play();
        }
    }
    public void Pause()
    {
        // Clearing the flag makes the size callback fire again on the first frame after resuming.
        _bFirst = false;
        if (_webCamTexture != null && _webCamTexture.isPlaying )
            _webCamTexture.Pause();
    }

    bool _isBackgroundTrasparent = false;
    public bool isBackgroundTrasparent
    { get { return _isBackgroundTrasparent; } set { _isBackgroundTrasparent = value; update_presentation(); } }

    public void Stop()
    {
        // The texture object is kept, so Play restarts the same device without creating a new one.
        _bFirst = false;
        if (_webCamTexture != null)
            _webCamTexture.Stop();
    }
    public Texture2D CreateTexture2D(float scale = 1.0f, syvelinImageUtility.ImageFilterMode filterMode = syvelinImageUtility.ImageFilterMode.Average)
    {
        // Returns null when no webcam texture has been created yet.
        return create_texture2d_from_webcamtexture(scale, filterMode);
    }

    public bool isInPlay
    {
        get
        {
            return _webCamTexture != null && _webCamTexture.isPlaying;
        }
    }
    //////////////////////////////////////////////////////////////////////////
    public void onAwake(MonoBehaviour behaviour)
    {
        _behaviour = behaviour;
        GameObject oGameObject = _behaviour.gameObject;

        // Creo dell'item
        _baseItem = new syvelinGui3dItem();
        // The base item uses the host's BoxCollider and is given this controller as its owner.
        _baseItem.Init(oGameObject, oGameObject.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;

        // Each child is stacked a bit further toward negative z: the text sits at -0.001 and the
        // image and buttons at -0.002.
        Vector3 oZOffset = new Vector3(0, 0, -0.001f);

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "";
        _textItem.overflow = false;
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;

        _textItem.gameObject.transform.parent = oGameObject.transform;
        _textItem.gameObject.transform.localPosition = oZOffset;
        oZOffset.z += -0.001f;

        _image = syvelin.Unity.Gui.System.CreateImage();
        _image.item.name = "_cameraFrontFacingImage";
        _image.letterBox = true;
        _image.item.transform.parent = oGameObject.transform;
        _image.item.transform.localPosition = oZOffset;

        _cameraFrontFacing = msFactory.CreateCustomButton("_costumButton");
        _cameraFrontFacing.item.name = "_cameraFrontFacingButton";
        _cameraFrontFacing.text.overflow = false;
        _cameraFrontFacing.text.text = "";
        _cameraFrontFacing.button.toggle = true;
        // The camera-switch toggle starts disabled; the device scan further down enables it only
        // if a front-facing camera exists.
        _cameraFrontFacing.button.disable = true;
        _cameraFrontFacing.item.transform.parent = oGameObject.transform;
        _cameraFrontFacing.item.transform.localPosition = oZOffset;
        _cameraFrontFacing.button.onClickedCallback += onFrontFacing;
        // Selected and LongDown use colour A; NotSelected and Disable use colour B.
        _cameraFrontFacing.button.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
            switch (eState)
            {
                case syvelinGui3dButtonProController.EGfxState.Selected:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    break;
                case syvelinGui3dButtonProController.EGfxState.LongDown:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    break;
                case syvelinGui3dButtonProController.EGfxState.NotSelected:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                    break;
                case syvelinGui3dButtonProController.EGfxState.Disable:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                    break;
            }
        };
        _cameraFrontFacing.icon.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveSwitchCameraTexture;
        _cameraFrontFacing.icon.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;


        _cameraFrontFacing.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _cameraFrontFacing.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        _cameraFrontFacing.item.mesh.Update();
        _cameraFrontFacing.icon.item.mesh.Update();


        // Delete snapshot
        _cameraDeleteSnapshot = msFactory.CreateCustomButton("_costumButton");
        _cameraDeleteSnapshot.item.name = "_cameraDeleteSnapshot";
        _cameraDeleteSnapshot.text.overflow = false;
        _cameraDeleteSnapshot.text.text = "";
        _cameraDeleteSnapshot.button.toggle = false;
        _cameraDeleteSnapshot.button.disable = false;
        _cameraDeleteSnapshot.item.transform.parent = oGameObject.transform;
        _cameraDeleteSnapshot.item.transform.localPosition = oZOffset;

        _cameraDeleteSnapshot.button.onClickedCallback += onDeleteSnapshot;
          
        // Besides the colour, this handler picks the icon for the current mode: the trash texture
        // in Normal mode, or else the "arrow_left" region of the icon atlas, whose x,y give the
        // region size and z,w its offset. The icon therefore changes only when the button's visual
        // state changes.
        _cameraDeleteSnapshot.button.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
            switch (eState)
            {
                case syvelinGui3dButtonProController.EGfxState.Selected:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    break;
                case syvelinGui3dButtonProController.EGfxState.LongDown:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
                    break;
                case syvelinGui3dButtonProController.EGfxState.NotSelected:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                    break;
                case syvelinGui3dButtonProController.EGfxState.Disable:
                    sender.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                    break;
            }
                

            if (_snapshotMode == ESyvelinCameraSnapshotMode.Normal)
            {
                _cameraDeleteSnapshot.icon.item.mesh.texture = syvelin.Unity.Gui.System.skin.trashTexture;
                _cameraDeleteSnapshot.icon.item.mesh.Update();
            }
            else
            {
                Vector4 arrowLeft;
                arrowLeft = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
                _cameraDeleteSnapshot.icon.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
                _cameraDeleteSnapshot.icon.item.mesh.textureSize = new Vector2(arrowLeft.x, arrowLeft.y);
                _cameraDeleteSnapshot.icon.item.mesh.textureOffset = new Vector2(arrowLeft.z, arrowLeft.w);
            }


            _cameraDeleteSnapshot.icon.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
        };
        
        _cameraDeleteSnapshot.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _cameraDeleteSnapshot.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        _cameraDeleteSnapshot.item.mesh.Update();
      

        // Camera snapshot
        _cameraSnapshot = msFactory.CreateCustomButton("_costumButton");
        _cameraSnapshot.item.name = "_cameraSnapshot";
        _cameraSnapshot.text.overflow = false;
        _cameraSnapshot.text.text = "";
        _cameraSnapshot.button.toggle = false;
        _cameraSnapshot.item.transform.parent = oGameObject.transform;
        _cameraSnapshot.item.transform.localPosition = oZOffset;
        _cameraSnapshot.button.onClickedCallback += onSnapshot;
        // The snapshot button uses fixed red and grey colours instead of skin colours, with no
        // background texture.
        _cameraSnapshot.button.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
            switch (eState)
            {
                case syvelinGui3dButtonProController.EGfxState.Selected:
                    sender.item.mesh.color = Color.red;
                    sender.text.color = Color.white;
                    sender.text.Update();
                    break;
                case syvelinGui3dButtonProController.EGfxState.LongDown:
                    sender.item.mesh.color = Color.red;
                    break;
                case syvelinGui3dButtonProController.EGfxState.NotSelected:
                    sender.item.mesh.color = Color.red * 0.8f;
                    sender.text.color = Color.black;
                    sender.text.Update();
                    break;
                case syvelinGui3dButtonProController.EGfxState.Disable:
                    sender.item.mesh.color = Color.grey;
                    sender.text.color = new Color(0.8f, 0.8f, 0.8f, 1);
                    break;

            }
        };
        _cameraSnapshot.icon.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveCameraTexture;
        _cameraSnapshot.icon.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;

        _cameraSnapshot.item.mesh.texture = null;
        _cameraSnapshot.item.mesh.Update();
        _cameraSnapshot.icon.item.mesh.Update();

        // Both borders are children of the image, so they follow it; alpha 150 of 255 makes them a
        // semi-transparent black mask.
        GameObject oUpBorder = new GameObject("_upBorder");
        oUpBorder.transform.parent = _image.item.transform;
        oUpBorder.transform.localPosition = oZOffset;
        _upBorder.Init(oUpBorder);
        _upBorder.color = new Color32((byte)0, (byte)0, (byte)0, (byte)150);
        _upBorder.size = this.item.size;
        _upBorder.Update();

        GameObject oDownBorder = new GameObject("_downBorder");
        oDownBorder.transform.parent = _image.item.transform;
        oDownBorder.transform.localPosition = oZOffset;
        _downBorder.Init(oDownBorder);
        _downBorder.color = new Color32((byte)0, (byte)0, (byte)0, (byte)150);
        _downBorder.size = this.item.size;
        _downBorder.Update();

        // The marker hangs off the base item, and its empty state handler leaves it with the tint
        // set below whatever its state.
        _regionOfInterestButton = syvelin.Unity.Gui.System.CreateButton();
        _regionOfInterestButton.item.name = "_regionOfInterestButton";
        _regionOfInterestButton.item.transform.parent = _baseItem.transform;
        _regionOfInterestButton.onGfxStateCallback += (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) =>
        {
        };

        _regionOfInterestButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveAxisTexture;
        _regionOfInterestButton.item.mesh.color = new Color(1,1,1,0.7f);
        _regionOfInterestButton.item.mesh.Update();
        _regionOfInterestButton.text.text = "";
        _regionOfInterestButton.text.Update();
        // Records the deepest stacking offset, -0.002, which zHeight reports.
        _zHeight = oZOffset.z;

        WebCamDevice[] devices = WebCamTexture.devices;
        // If several cameras share a facing, the last one listed wins.
        for (int i = 0; i < devices.Length; i++)
        {
            if (devices[i].isFrontFacing)
            {
                _deviceNameFront = devices[i].name;
                _cameraFrontFacing.button.disable = false;
            }
            else
            {
                _deviceNameBack = devices[i].name;
            }
        }
        
        // The back camera is preferred, and the front one is used only when no back camera was
        // found.
        if (!string.IsNullOrEmpty(_deviceNameBack))
        {
            _deviceName = _deviceNameBack;
        }
        else
        {
            _deviceName = _deviceNameFront;
        }
        
        // This subscription goes through the public property, so if a caller later assigns
        // onImageWebCamChangeSize instead of adding to it, this relayout on first frame is
        // removed.
        this.onImageWebCamChangeSize += (syvelinIGui3dCameraSnapshotProController sender) => {
            update_presentation();
        };
    }
    public void onDestroy()
    {
        // The webcam is stopped and destroyed before the meshes are terminated.
        destroy_webtexture();
        _upBorder.Term();
        _downBorder.Term();
        _textItem.Term();
        _baseItem.Term();
    }

    /// <summary>
    /// Set after the first delivered frame; Pause, Stop and onFrontFacing reset it.
    /// </summary>
    bool _bFirst = false;
    public void onUpdate()
    {
        // Work is done only on frames where the camera delivered new data, so a paused or stopped
        // camera costs nothing here.
        if ( _webCamTexture != null && _webCamTexture.isPlaying && _webCamTexture.didUpdateThisFrame )
        {
            if ( ! _bFirst )
            {
                _bFirst = true;
                if (_onImageWebCamChangeSize != null)
                    _onImageWebCamChangeSize(this);
            }
            // The device's reported rotation is passed to the image each frame so the picture
            // stays upright.
            _image.imageRotation = _webCamTexture.videoRotationAngle;
            _image.Update();
            update_presentation();
        }
    }
    //////////////////////////////////////////////////////////////////////////
    // Componenti callback
    void onScreenChanged(float w, float h)
    {
        this.update_presentation();
    }
    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The host's new layer is copied to every child except the region-of-interest button.
        _cameraSnapshot.item.layer = _cameraDeleteSnapshot.item.layer = _textItem.gameObject.layer = _cameraFrontFacing.item.layer = _downBorder.gameObject.layer = _upBorder.gameObject.layer = _image.item.layer = oObj.layer;
    }
    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    void onTransparencyChanged(float transparency)
    {
        _upBorder.transparency = _downBorder.transparency = _cameraFrontFacing.item.transparency = _cameraDeleteSnapshot.item.transparency = _textItem.transparency = transparency;
    }
    /// <summary>
    /// A selected toggle means the front camera; unselected means the back camera. If the chosen
    /// name is empty, it falls back to the back camera.
    /// </summary>
    void onFrontFacing(syvelinIGui3dButtonProController sender)
    {
        if (sender.selected)
        {
            _deviceName = _deviceNameFront;
        }
        else
        {
            _deviceName = _deviceNameBack;
        }
        if (string.IsNullOrEmpty(_deviceName))
        {
            _deviceName = _deviceNameBack;
        }
        
        // The texture is always rebuilt and started, even if it had been paused, and _bFirst is
        // cleared so the new device's first frame triggers a relayout.
        create_webtexture();
        if (_webCamTexture != null && !_webCamTexture.isPlaying)
        {
            _webCamTexture.Play();
        }
        _bFirst = false;
    }
    void onSnapshot(syvelinIGui3dButtonProController sender)
    {
        // The callback is raised only once a webcam texture exists; no image is taken here.
        if(_webCamTexture != null)
        {
            if (_onSnapshot != null)
            {
                _onSnapshot(this);
            }
        }
    }
    void onDeleteSnapshot(syvelinIGui3dButtonProController sender)
    {
        if (_onDeleteSnapshot != null)
        {
            _onDeleteSnapshot(this);
        }
    }
    //////////////////////////////////////////////////////////////////////////
    // Gestione del web camera texture
    void destroy_webtexture()
    {
        if (_webCamTexture != null)
        {
            // Stop comes before Destroy, and the field is nulled so that Play and width/height see
            // that no texture exists.
            _webCamTexture.Stop();
            UnityEngine.Object.Destroy(_webCamTexture);
            _webCamTexture = null;
        }
    }
    void create_webtexture()
    {
        destroy_webtexture();
        
        // Requests half the screen resolution at 30 fps, e.g. 960x540 on a 1920x1080 screen; the
        // device may deliver another size, which is why the layout waits for the first frame.
        _webCamTexture = new WebCamTexture(_deviceName, Screen.width / 2, Screen.height / 2, 30);
        _image.imageWebCam = _webCamTexture;
    }

    Texture2D create_texture2d_from_webcamtexture(float scale, syvelinImageUtility.ImageFilterMode filterMode)
    {
        Texture2D oTexture = null;
        if (_webCamTexture != null)
        {
            // Reads the current camera frame's pixels and scales them by scale with the given
            // filter; it returns null if no texture exists.
            oTexture = syvelinImageUtility.ResizeTexture(_webCamTexture.GetPixels(), _webCamTexture.width, _webCamTexture.height, scale, filterMode);
        }
        return oTexture;
    }
    //////////////////////////////////////////////////////////////////////////
    // Gestione del presente
    void update_presentation()
    {
        Vector3 oContainerSize = _baseItem.size;
        
        _textItem.containerSize = oContainerSize;
        _textItem.Update();

        if (_snapshotMode == ESyvelinCameraSnapshotMode.Normal)
        {
            // In Normal mode the image is one row shorter, leaving room for the button row beneath
            // it.
            _image.item.size = new Vector3(oContainerSize.x, _baseItem.size.y - msUtility.CalculateHeightRow(0));
            _regionOfInterestButton.item.isActive = false;
        }
        else
        {
            _image.item.size = new Vector3(oContainerSize.x, _baseItem.size.y);
            _regionOfInterestButton.item.isActive = true;

            // Other modes switch both button backgrounds to the item texture; nothing here
            // switches them back when returning to Normal.
            _cameraFrontFacing.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture; //Textura usata per rendrere il frontFacing della QrCode.
            _cameraDeleteSnapshot.item.mesh.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
        }

        // Questo serve solo per mettere l'icona al centro della bottone al settaggio del region of interest button size
        if (_image.imageLetterBoxSize.x >= _image.imageLetterBoxSize.y)
        {
            _regionOfInterestButton.item.size = new Vector3(_image.imageLetterBoxSize.y / 1.5f, _image.imageLetterBoxSize.y / 1.5f);
        }
        else
        {
            _regionOfInterestButton.item.size = new Vector3(_image.imageLetterBoxSize.x / 1.5f, _image.imageLetterBoxSize.x / 1.5f);
        }                                

        Vector3 oOffset;
        oOffset = _image.item.transform.localPosition;
        // The image is pinned to the top-left corner; only its stacking z is kept.
        oOffset.x = oOffset.y = 0;
        _image.item.transform.localPosition = oOffset;
        
        Vector3 oButtonSize = oContainerSize;
        // Each Normal-mode button is a third of the width and one row tall, e.g. width 3.0 gives
        // 1.0-wide buttons.
        oButtonSize.x *= 0.33333334f;
        oButtonSize.y = msUtility.CalculateHeightRow(0);

        if (_snapshotMode == ESyvelinCameraSnapshotMode.Normal)
        {
            _cameraFrontFacing.item.size = _cameraSnapshot.item.size = _cameraDeleteSnapshot.item.size = oButtonSize;
        }
        else
        {
            _cameraFrontFacing.item.size = new Vector3(msUtility.CalculateHeightRow(0), msUtility.CalculateHeightRow(0));
            _cameraDeleteSnapshot.item.size = _cameraSnapshot.item.size = new Vector3(msUtility.CalculateHeightRow(0), msUtility.CalculateHeightRow(0));
        }

        oOffset = _cameraFrontFacing.item.transform.localPosition;
        oOffset.x = 0;
        // Positions grow downward as negative y, so this puts the row at the bottom: a height of
        // 5.0 with 0.5 rows gives y = -4.5.
        oOffset.y = -(_baseItem.size.y - oButtonSize.y);

        // Questo serve per avere i valori in "imageLetterBoxSize" per "_image.imageRotation"
        _image.Update();

        // Camera pulsanti
        float oSurplus = _baseItem.size.y - _image.imageLetterBoxSize.y;
        
        if (_snapshotMode == ESyvelinCameraSnapshotMode.Normal)
        {
            _cameraFrontFacing.item.transform.localPosition = oOffset;
        }
        else if (oSurplus / 2 >= _cameraFrontFacing.item.size.y)
        {
            _cameraFrontFacing.item.transform.localPosition = new Vector3(((_baseItem.size.x - _cameraFrontFacing.item.size.x) / 2) + _cameraFrontFacing.item.size.x, -(_baseItem.size.y - oSurplus / 4), _image.item.transform.localPosition.z - 0.02f);
        }
        else
        {
            _cameraFrontFacing.item.transform.localPosition = new Vector3(((_baseItem.size.x - _cameraFrontFacing.item.size.x) / 2) + _cameraFrontFacing.item.size.x, -(_baseItem.size.y - _cameraFrontFacing.item.size.y - syvelin.Unity.Gui.System.mainCamera.pixelSize.y*10), _image.item.transform.localPosition.z - 0.02f);
        }

        oOffset.x = oButtonSize.x;
        // The snapshot button takes the middle third; outside Normal mode it keeps this bottom-row
        // x with its square size.
        _cameraSnapshot.item.transform.localPosition = oOffset;

        oOffset.x += oButtonSize.x;

        if (_snapshotMode == ESyvelinCameraSnapshotMode.Normal)
        {
            _cameraDeleteSnapshot.item.transform.localPosition = oOffset;
        }
        else if (oSurplus / 2 >= _cameraDeleteSnapshot.item.size.y)
        {
            _cameraDeleteSnapshot.item.transform.localPosition = new Vector3(((_baseItem.size.x - _cameraDeleteSnapshot.item.size.x) / 2) - _cameraDeleteSnapshot.item.size.x, -(_baseItem.size.y - oSurplus / 4), _image.item.transform.localPosition.z - 0.02f);
        }
        else
        {
            _cameraDeleteSnapshot.item.transform.localPosition = new Vector3(((_baseItem.size.x - _cameraDeleteSnapshot.item.size.x) / 2) - _cameraDeleteSnapshot.item.size.x, -(_baseItem.size.y - _cameraDeleteSnapshot.item.size.y - syvelin.Unity.Gui.System.mainCamera.pixelSize.y*10), _image.item.transform.localPosition.z - 0.02f);
        }

        // All three icons are scaled from the front-facing button's size to 75%, which is correct
        // because the three buttons are always the same size.
        _cameraFrontFacing.icon.item.mesh.scale = msUtility.CalculateScale(_cameraFrontFacing.item.size, 0.75f);
        _cameraFrontFacing.icon.item.mesh.Update();
        _cameraDeleteSnapshot.icon.item.mesh.scale = msUtility.CalculateScale(_cameraFrontFacing.item.size, 0.75f);
        _cameraDeleteSnapshot.icon.item.mesh.Update();
        _cameraSnapshot.icon.item.mesh.scale = msUtility.CalculateScale(_cameraFrontFacing.item.size, 0.75f);
        _cameraSnapshot.icon.item.mesh.Update();

        // Each border is full width and half of what the visible band leaves uncovered: with an
        // image height of 2.0 and _visibleArea.y of 0.4, each border is 0.8 tall. The lower one is
        // then placed at y = -(2.0 - 0.8) = -1.2.
        _upBorder.size = new Vector3(_baseItem.size.x, (_image.item.size.y / 2) - (_visibleArea.y / 2));
        _upBorder.gameObject.transform.localPosition = new Vector3(((_baseItem.size.x - _upBorder.size.x) / 2), 0, _image.zHeight - 0.001f);
        _upBorder.Update();
        _downBorder.size = _upBorder.size;
        _downBorder.gameObject.transform.localPosition = new Vector3(((_baseItem.size.x - _upBorder.size.x) / 2), -(_image.item.size.y - _downBorder.size.y), _image.zHeight - 0.001f);
        _downBorder.Update();

        // The marker is centred on the base item, 0.01 in front of the image.
        _regionOfInterestButton.item.transform.localPosition = new Vector3((_baseItem.size.x - _regionOfInterestButton.item.size.x) / 2, -(_baseItem.size.y - _regionOfInterestButton.item.size.y) / 2, _image.item.transform.localPosition.z - 0.01f);
        

        if (_snapshotMode == ESyvelinCameraSnapshotMode.QrCode)
        {
            _cameraSnapshot.item.isActive = false;
        }
        else
        {
            _cameraSnapshot.item.isActive = true;
        }


        // Hides the base and image meshes; nothing here sets isEmpty back to false when the flag
        // is cleared.
        if (_isBackgroundTrasparent)
        {
            _baseItem.mesh.isEmpty = true;
            _image.item.mesh.isEmpty = true;
        }
    }


    public void setVisibleArea(Vector2 size)
    {
        // Only the y component affects the border heights; the new value takes effect immediately.
        _visibleArea = size;
        update_presentation();
    }
    
    /// <summary>
    /// By default the open band is 0.4 units tall, in the same units as the item sizes.
    /// </summary>
    Vector2 _visibleArea = new Vector2(0, 0.4f);

    /// <summary>
    /// Captures the screen synchronously through a render texture. Any exception is caught and
    /// ignored, so the method returns null on failure.
    /// </summary>
    public Texture2D GetSnapshot(bool bVisibleArea = true)
    {
        Texture2D metTexture2DReturn = null;

        try
        {

        _captureUtility = new ScreenCapture();
        Texture2D oScreenshot = _captureUtility.GetScreenshot (CaptureMethod.RenderToTex_Synch);

        syvelin.Console.WriteLine("_baseItem.size.x: " + _baseItem.size.x + " _upBorder.size.x: " + _upBorder.size.x);

        if (bVisibleArea)
        {
            // Converts world sizes into screenshot pixels using mainCamera.pixelSize. Because the
            // borders are as wide as the base item, xPixel is 0. yPixel is the lower border plus
            // one row, counted from the bottom-left origin that Texture2D.GetPixels uses; e.g.
            // with a pixel size of 0.01, a 0.8 border and a 0.5 row, yPixel is 130 and a 0.4 band
            // is 40 pixels tall.
            int xPixel = (int)((_baseItem.size.x - _upBorder.size.x) / 2 / syvelin.Unity.Gui.System.mainCamera.pixelSize.x);
            int yPixel = (int)((_upBorder.size.y + msUtility.CalculateHeightRow(0)) / syvelin.Unity.Gui.System.mainCamera.pixelSize.y);
            int offsetYPixel = (int)(_visibleArea.y / syvelin.Unity.Gui.System.mainCamera.pixelSize.y);
            int offsetXPixel = (int)(_upBorder.size.x / syvelin.Unity.Gui.System.mainCamera.pixelSize.x);

            syvelin.Console.WriteLine("xPixel: " + xPixel + " yPixel: " + yPixel + " offsetYPixel: " + offsetYPixel + " offsetXPixel: " + offsetXPixel);

            Color[] oPixels = oScreenshot.GetPixels(xPixel, yPixel, offsetXPixel, offsetYPixel);

            // The crop is copied into a new texture of exactly its size, and Apply uploads the
            // pixels.
            Texture2D oTexture = new Texture2D(offsetXPixel, offsetYPixel);
            oTexture.SetPixels(oPixels);
            oTexture.Apply();

            metTexture2DReturn = oTexture;
            // Qui ritorna la textura della snapshot stessa dimensione della "_upBorder"
        }
        else
        {
            // Copies the whole screenshot so that the original can be destroyed below.
            Texture2D oTexture = new Texture2D(oScreenshot.width, oScreenshot.height);
            oTexture.SetPixels(oScreenshot.GetPixels());
            oTexture.Apply();

            metTexture2DReturn = oTexture;
            // Qui ritorna la textura di tutto lo schermo snapshot
        }

        // The capture texture is no longer needed once its pixels have been copied.
        UnityEngine.Object.Destroy(oScreenshot);

        }
        catch (System.Exception)
        {
        }

        return metTexture2DReturn;
    }

}
