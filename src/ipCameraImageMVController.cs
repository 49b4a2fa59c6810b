/*
 * Shows snapshots of one camera in a view by polling a msJPEG downloader from a coroutine. The
 * constructor applies the edit mode and subscribes to clicks and behaviour changes. It starts the
 * downloader and the first frame loop only when the view carries the camera component and the
 * node's URL parses as an absolute URI. _frameLoop numbers the loops: each restart from the view's
 * transparency event raises it, so an older coroutine sees a different number and ends. Destroy
 * stops and drops the downloader, which also ends the running loop at its next check.
 */
using System;
using System.Collections;
using UnityEngine;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// Binds an IPCameraImage node (a snapshot URL from the project) to a camera view: the snapshot is
/// downloaded over and over (msJPEG, with the URL's user:password) and each new picture is drawn
/// in the view.
/// </summary>
public class ipCameraImageMVController : IBaseMVController
{
    private IPCameraImage _cameraNode;
    private IEveClientController _eve;
    private syvelinIGui3dEveIPCameraProController _cameraGfx;
    /// <summary>
    /// Set only while a download runs; showFrames loops only while it is non-null.
    /// </summary>
    private msJPEG _jpeg;
    /// <summary>
    /// Created on the first picture and reused for every later one.
    /// </summary>
    private Texture2D _texture;
    /// <summary>
    /// Number of the loop allowed to run; the first loop runs with 0.
    /// </summary>
    private int _frameLoop;
    private msSceneController _msSceneController;

    public syvelinIGui3dBaseController baseGfx { get { return _cameraGfx; } }
    public string referenceID { get { return _cameraNode != null ? _cameraNode.reference : "-1"; } }
    public Base nodeBase { get { return _cameraNode; } }

    public ipCameraImageMVController(IPCameraImage cameraNode, IEveClientController eve, syvelinIGui3dEveIPCameraProController cameraGfx, syvelin.Unity.ResourcesManager m_resources, msSceneController msSceneController = null)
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
            _cameraNode.ComputeGuiBehaviour();

            Uri uri;
            // Coroutines need a MonoBehaviour; the camera component on the view's game object
            // hosts them.
            MonoBehaviour behaviour = _cameraGfx.item.gameObject.GetComponent<syvelinGui3dEveIPCameraPro>();
            // A missing component or a URL that is not absolute leaves the view with no loader and
            // no pictures.
            if (behaviour != null && Uri.TryCreate(_cameraNode.url, UriKind.Absolute, out uri))
            {
                _cameraGfx.ShowLoader();
                _jpeg = new msJPEG();
                _jpeg.URL = _cameraNode.url;
                _jpeg.Start();
                // Passes the current number, 0 at this point, as the loop's identity.
                behaviour.StartCoroutine(showFrames(_frameLoop));
                // Placing the row in an inactive container stops the loop; the row's fade-in starts it again.
                _cameraGfx.item.onTransparencyCallback += (float transparency) =>
                {
                    // Restarts only while the object is active in the hierarchy; each restart
                    // takes the next number, e.g. 0 becomes 1, which ends a loop still running
                    // with 0.
                    if (behaviour.gameObject.activeInHierarchy)
                        behaviour.StartCoroutine(showFrames(++_frameLoop));
                };
            }
        }
    }

    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_jpeg != null)
        {
            _jpeg.Stop();
            _jpeg = null;
        }
        if (_cameraNode != null)
        {
            _cameraNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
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
    /// Each frame, shows the newest downloaded picture; ends when the controller is destroyed or a
    /// newer loop starts.
    /// </summary>
    private IEnumerator showFrames(int loop)
    {
        // Ends once Destroy clears the downloader or the view, or when a newer loop has raised
        // _frameLoop.
        while (_jpeg != null && _cameraGfx != null && loop == _frameLoop)
        {
            byte[] newest = null;
            byte[] frame;
            // Drains the queue and keeps only the last frame, so a backlog is skipped; three
            // queued frames draw only the third.
            while ((frame = _jpeg.DequeueFrame()) != null)
            {
                newest = frame;
            }
            // An empty byte array counts as no frame.
            if (newest != null && newest.Length > 0)
            {
                if (_texture == null)
                {
                    // The 1×1 size is a starting point; LoadImage resizes the texture to the
                    // decoded picture.
                    _texture = new Texture2D(1, 1);
                }
                _texture.LoadImage(newest);
                _cameraGfx.setImage(_texture);
                // The loader is hidden once, on the first picture drawn.
                if (!_cameraGfx.loaderIsHide)
                {
                    _cameraGfx.HideLoader();
                }
            }
            // Waits one frame before draining the queue again.
            yield return null;
        }
    }

    private void onGuiBehaviourChangeCallback(Base sender)
    {
        // The camera view takes hide and disable only, no blink state.
        _cameraGfx.IsHide = sender.isHide;
        _cameraGfx.IsDisable = sender.isDisable;
    }

    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                // The edit controller's remove callback detaches the node and refreshes the
                // scene's current node.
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
                // Adds the camera node to the current favourites.
                _msSceneController.AddFavoriteToCurrentNode(_cameraNode);
                break;
        }
    }

    private void onChangeEditMode(EEditMode mode)
    {
        // With no view the mode change is ignored.
        if (_cameraGfx != null)
        {
            // Option modes send clicks to onBuildOptions instead of the camera.
            _cameraGfx.isTimerMode = mode == EEditMode.Timer || mode == EEditMode.EditUI || mode == EEditMode.ForceTimer || mode == EEditMode.TimerCalendar || mode == EEditMode.Favorites;
        }
    }
}
