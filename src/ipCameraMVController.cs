using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds an IPCamera node to a camera view. The server's value gives the camera's URLs and format
/// (IPCamera parses it); once they are known the view is handed to MediaStreamManager, which runs
/// one stream per camera (MJPEG, JPEG snapshots or video) and draws its frames into the view.
/// </summary>
public class ipCameraMVController : IBaseMVController
{
    private IPCamera _cameraNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveIPCameraProController _cameraGfx;
    private VideoStreaming _stream;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _cameraGfx; } }
    public string referenceID { get { return _cameraNode != null ? _cameraNode.reference : "-1"; } }
    public Base nodeBase { get { return _cameraNode; } }

    public ipCameraMVController(IPCamera cameraNode, IEveClientController eve, syvelinIGui3dEveIPCameraProController cameraGfx, syvelin.Unity.ResourcesManager m_resources, msSceneController msSceneController = null)
    {
        _cameraNode = cameraNode;
        _eve = eve;
        _cameraGfx = cameraGfx;
        _msSceneController = msSceneController;

        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;

        if (_cameraNode != null && _cameraGfx != null)
        {
            _cameraGfx.onClickComponentCallback += onBuildOptions;
            _cameraNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _cameraNode.onValueChangeCallback += onValueChangeCallback;
            _cameraNode.ComputeGuiBehaviour();
            showValue();
        }
    }

    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_cameraNode != null)
        {
            _cameraNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _cameraNode.onValueChangeCallback -= onValueChangeCallback;
        }
        // The stream lets go of the view when the view is destroyed (onDestroyCamera).
        _stream = null;
        _eve = null;
        _cameraNode = null;
        _cameraGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_cameraGfx != null)
        {
            _cameraGfx.Update();
        }
    }

    /// <summary>
    /// Starts showing the camera once its address is known; later values keep the running stream.
    /// </summary>
    private void showValue()
    {
        if (_stream == null && _cameraNode.format != EIPCameraFormat.Unknown && (!string.IsNullOrEmpty(_cameraNode.url) || !string.IsNullOrEmpty(_cameraNode.image_url)))
        {
            _cameraGfx.ShowLoader();
            _stream = MediaStreamManager.AddCamera(_cameraNode, _cameraGfx);
        }
    }

    private void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (_cameraGfx != null && _cameraNode != null && eChanger == EChanger.Eve)
        {
            showValue();
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        _cameraGfx.IsHide = sender.isHide;
        _cameraGfx.IsDisable = sender.isDisable;
    }

    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                editUIMVController controller = new editUIMVController(_cameraNode, _cameraGfx, true);
                controller.onRemoveClicked = (editUIMVController sender) =>
                {
                    _cameraNode.parent.RemoveChild(_cameraNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
            case EEditMode.Favorites:
                _msSceneController.AddFavoriteToCurrentNode(_cameraNode);
                break;
        }
    }

    private void onChangeEditMode(EEditMode mode)
    {
        if (_cameraGfx != null)
        {
            // Option modes send clicks to onBuildOptions instead of the camera.
            _cameraGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
        }
    }
}
