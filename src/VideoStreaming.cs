/*
 * Shows one camera feed on a list of controllers, picking by format between an MJPEG stream, a
 * polled JPEG stream, or a UniversalMediaPlayer component added to the host behaviour's game
 * object. The constructor sets up the player for Mpeg4/Auto and starts preparing it. Update must
 * be called every frame: it starts the source for the current format on first use, decodes at most
 * one dequeued frame into the shared texture, pushes it to the controllers, then runs each
 * controller's Update. In Mpeg4/Auto, while the player is not both playing and ready, still images
 * from the image URL are shown instead. Destroy stops every source and leaves items null, so no
 * other member should be used after it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System;

using syvelin;
using static syvelin.Eden.SceneGraph;
using syvelin.Video;
using UMP;

public class VideoStreaming {
    /// <summary>
    /// Counts addItem calls minus destroy callbacks; when it reaches zero the list is replaced with
    /// a new empty one.
    /// </summary>
    protected int numeberOfItems;

    protected MjpegStream _mjpeg;
    protected ImageStream _imageStream;
    protected UMP.UniversalMediaPlayer _mediaPlayerScript;
    protected MonoBehaviour _behaviour;
    protected msJPEG _jpeg;
    /// <summary>
    /// Valid only before Destroy, which sets items to null.
    /// </summary>
    public int itemsCount { get { return items.Count; } }

    protected AddressFamily _addressFamily = AddressFamily.InterNetwork;

    /// <summary>
    /// _url is the source for every mode, while _url_image is read only as the still-image fallback
    /// in Mpeg4/Auto.
    /// </summary>
    protected string _url = "",
                     _url_image = "";
    protected EIPCameraFormat _eFormat = EIPCameraFormat.Unknown;
    protected Texture2D texture;
    /// <summary>
    /// These connection fields are written only by build_http_get.
    /// </summary>
    protected string _strAuthInfo = "";
    protected string _strUrlNoAuth = "";
    protected string _strHost = "";
    protected ushort _usPort = 80;
    protected string _strUrl = "";
    protected string _strUser = "";
    protected string _strPassword = "";
    /// <summary>
    /// Becomes true on the first Update that has a player, so letterbox activation runs once; it is
    /// reset only if that activation throws.
    /// </summary>
    protected bool isStreamingCorrect = false;

    protected List<syvelinIGui3dEveIPCameraProController> items = new List<syvelinIGui3dEveIPCameraProController>(0);
    /// <summary>
    /// A player is added only for Mpeg4, or for Auto with a behaviour, and only when url is
    /// non-empty; MJPEG and JPEG sources are instead created lazily in Update.
    /// </summary>
    public VideoStreaming(EIPCameraFormat eFormat, string url, string url_image, AddressFamily addressFamily, MonoBehaviour behaviour, bool useTCP = false, int buffer = 500)
    {
        items = new List<syvelinIGui3dEveIPCameraProController>(0);
        _url = url;
        _url_image = url_image;
        _eFormat = eFormat;
        _addressFamily = addressFamily;
        _behaviour = behaviour;

        if (_eFormat == EIPCameraFormat.Mpeg4 || (_eFormat == EIPCameraFormat.Auto && behaviour != null))
        {
            if (!string.IsNullOrEmpty(_url))
            {
                _mediaPlayerScript = _behaviour.gameObject.AddComponent<UMP.UniversalMediaPlayer>();
                if (_mediaPlayerScript != null)
                {
                    _mediaPlayerScript.Path = _url;

                    // Each time change means frames are arriving, so TimeChangedEvent hides the
                    // controllers' loaders.
                    _mediaPlayerScript.AddTimeChangedEvent(TimeChangedEvent);

                    // Playback starts from this prepared handler, so it has to be registered
                    // before Prepare is called below.
                    _mediaPlayerScript.AddPreparedEvent((x, y) => {
                        _mediaPlayerScript.Play();
                    });

                    // Stopping and then playing again retries a stream that ended; the logged path
                    // has its user info removed by StripCredentials.
                    _mediaPlayerScript.AddEndReachedEvent(() => {
                        syvelin.Console.WriteLine("Set streaming: " + StripCredentials(_mediaPlayerScript.Path) + " to play");
                        _mediaPlayerScript.Stop();
                        _mediaPlayerScript.Play();
                    });

                    // Only controllers whose loader is currently hidden get ShowLoader, so
                    // repeated buffering events do not re-show it.
                    _mediaPlayerScript.AddBufferingEvent(value => {
                        foreach (syvelinIGui3dEveIPCameraProController item in items)
                        {
                            if (item.loaderIsHide) item.ShowLoader();
                        }
                    });

                    _mediaPlayerScript.AddEncounteredErrorEvent(() => {
                        foreach (syvelinIGui3dEveIPCameraProController item in items)
                        {
                            if (item.loaderIsHide) item.ShowError();
                        }
                    });

                    _mediaPlayerScript.Mute = true;

                    // Prepare exceptions are swallowed; the player then never reaches playing, and
                    // Update keeps using the still-image fallback.
                    if (!string.IsNullOrEmpty(_mediaPlayerScript.Path))
                        try
                        {
                            _mediaPlayerScript.Prepare();
                        }
                        catch { }
                    syvelin.Console.WriteLine("correct attach UMPJalrovex to gameObject");

                }
                else syvelin.Console.WriteLine("error on attach UMPJalrovex to gameObject");
            }
        }
    }
    void mjpeg_onError(IMjpegStream sender, object info)
    {
        Debug.Log("error: " + info);
    }
    void jpeg_onError(IImageStream sender, object info)
    {
        Debug.Log("error: " + info);
    }
    /// <summary>
    /// Besides storing the controller, this hooks its destroy callback to remove it, and for
    /// Mpeg4/Auto rebuilds the player's render targets. For example, after two calls the player
    /// renders to two letterbox objects; after one of them is destroyed, to one.
    /// </summary>
    public void addItem(syvelinIGui3dEveIPCameraProController item)
    {
        items.Add(item);
        numeberOfItems++;
        item.onDestroyCamera += sender =>
        {
            items.Remove(sender);
            numeberOfItems--;
            if (numeberOfItems == 0) items = new List<syvelinIGui3dEveIPCameraProController>(0);
            if (_eFormat == EIPCameraFormat.Mpeg4 || _eFormat == EIPCameraFormat.Auto) InitMpeg4Streaming();
        };
        if (_eFormat == EIPCameraFormat.Mpeg4 || _eFormat == EIPCameraFormat.Auto)
        {
            InitMpeg4Streaming();
        }
    }
    public Texture2D Texture { get { return texture; } }
    /// <summary>
    /// Changing the format switches the branch that Update runs, but sources already created for
    /// the old format keep running until Destroy.
    /// </summary>
    public EIPCameraFormat EFormat
    {
        get { return _eFormat; }
        set { _eFormat = value; }
    }
    public string url
    {
        get { return _url; }
        set { _url = value; }
    }
    public void Update()
    {
        switch (_eFormat)
        {
            case EIPCameraFormat.Mjpeg:
                if (_mjpeg == null)
                {
                    _mjpeg = new MjpegStream();
                    _mjpeg.onErrorCallback = mjpeg_onError;
                    _mjpeg.source = _url;
                    _mjpeg.Start(_addressFamily);
                }

                // Only the dequeued frame is shown; DeleteAllFrames then discards anything else
                // queued, so the display never works through a backlog.
                byte[] mjpegFrame = _mjpeg.DequeueFrame();
                if (mjpegFrame != null)
                {
                    if (texture == null)
                    {
                        // A 1x1 placeholder is enough because LoadImage resizes the texture to the
                        // decoded image.
                        texture = new UnityEngine.Texture2D(1, 1);
                    }
                    texture.LoadImage(mjpegFrame);
                    // Images 16 px or smaller on either side count as invalid, which also covers
                    // Unity's 8x8 error image after a failed decode; an 8x8 result sets texture to
                    // null, and a new one is created on the next frame.
                    if (texture.width > 16 && texture.height > 16)
                        refreshTexures();
                    else
                    {
                       texture = null;
                    }
                    mjpegFrame = null;
                    _mjpeg.DeleteAllFrames();
                }
                break;
            case EIPCameraFormat.Jpeg:
                if (_imageStream == null)
                {
                    _imageStream = new ImageStream();
                    _imageStream.onErrorCallback = jpeg_onError;
                    _imageStream.source = _url;
                    _imageStream.Start(_addressFamily);
                }

                // Unlike the MJPEG branch, the queue here is cleared on every Update, even when no
                // frame arrived.
                byte[] jpegFrame = _imageStream.DequeueFrame();

                if (jpegFrame != null && jpegFrame.Length>0)
                {
                    if (texture == null)
                    {
                        texture = new UnityEngine.Texture2D(1, 1);
                    }
                    texture.LoadImage(jpegFrame);
                    if (texture.width > 16 && texture.height > 16)
                        refreshTexures();
                    else
                    {
                        texture = null;
                    }
                    jpegFrame = null;
                }
                _imageStream.DeleteAllFrames();
                break;
            case EIPCameraFormat.Mpeg4:
            case EIPCameraFormat.Auto:
                if (_mediaPlayerScript != null)
                {
                    try
                    {
                        // The null check skips controllers already destroyed but still referenced
                        // in the list.
                        if(isStreamingCorrect == false) { 
                            isStreamingCorrect = true;
                            foreach (syvelinIGui3dEveIPCameraProController item in items)
                            {
                                if(item!=null)
                                    item.letterBoxImage.isActive = true;
                            }
                        }
                    }
                    catch(Exception)
                    {
                        isStreamingCorrect = false;
                        foreach (syvelinIGui3dEveIPCameraProController item in items)
                        {
                            if(item != null)
                            item.letterBoxImage.isActive = false;
                        }
                    }
                    // While the player is running, render targets are reassigned every frame and
                    // any still-image fallback is stopped.
                    if (_mediaPlayerScript.IsPlaying && _mediaPlayerScript.IsReady)
                    {
                        InitMpeg4Streaming();
                        if (_jpeg != null)
                        {
                            _jpeg.Stop();
                            _jpeg = null;
                        }
                    }
                    else
                    {
                        Uri uriResult;
                        // The fallback starts only when the image URL parses as an absolute URI;
                        // once started, it is polled every frame until the player is playing and
                        // ready.
                        if (_jpeg == null && !string.IsNullOrEmpty(_url_image) && Uri.TryCreate(_url_image, UriKind.Absolute,out uriResult))
                        {
                            _jpeg = new msJPEG();
                            _jpeg.URL = _url_image;
                            _jpeg.Start();
                        }
                        if (_jpeg != null)
                        {
                            byte[] bin = _jpeg.DequeueFrame();
                            if (bin != null && bin.Length > 0 && bin != null)
                            {
                                if (texture == null)
                                {
                                    texture = new UnityEngine.Texture2D(1, 1);
                                }
                                // Fallback frames skip the size check and refreshTexures, which
                                // does nothing in Mpeg4, and go to the controllers directly.
                                texture.LoadImage(bin);
                                foreach (syvelinIGui3dEveIPCameraProController item in items)
                                {
                                    item.setImage(texture);
                                    if (!item.loaderIsHide)
                                        item.HideLoader();
                                    if (item.errorOnLoadCamera)
                                        item.HideError();
                                }
                            }
                        }
                    }
                }
                break;
        }
        // Controllers are updated every frame whatever the format, after any new texture has been
        // pushed.
        foreach (syvelinIGui3dEveIPCameraProController item in items)
        {
            if(item!=null)
                item.Update();
        }
    }
    /// <summary>
    /// The destroy callbacks are cleared before the list is dropped, so controllers destroyed later
    /// do not touch items or call InitMpeg4Streaming.
    /// </summary>
    public void Destroy()
    {
        if (_mjpeg != null)
        {
            _mjpeg.Stop();
            _mjpeg = null;
        }
        if (_imageStream != null)
        {
            _imageStream.Stop();
            _imageStream = null;
        }
        if (_jpeg != null)
        {
            _jpeg.Stop();
            _jpeg = null;
        }
        foreach (syvelinIGui3dEveIPCameraProController item in items)
        {
            item.onDestroyCamera = null;
        }
        if (_mediaPlayerScript != null)
        {
            _mediaPlayerScript.Stop();
            _mediaPlayerScript.Release();
            UnityEngine.GameObject.Destroy(_mediaPlayerScript);
            _mediaPlayerScript = null;
        }
        if (texture != null)
        {
            GameObject.Destroy(texture);
            texture = null;
        }
        items.Clear();
        items = null;
    }
    /// <summary>
    /// Skipped for Mpeg4, where the player draws straight onto the letterbox objects; Auto still
    /// receives decoded textures.
    /// </summary>
    void refreshTexures()
    {
        if (_eFormat != EIPCameraFormat.Mpeg4)
        {
            foreach (syvelinIGui3dEveIPCameraProController item in items)
            {
                item.setImage(texture);
                if (!item.loaderIsHide) item.HideLoader();
                if (item.errorOnLoadCamera) item.HideError();
            }
        }
    }
    protected void build_http_get(string strSource)
    {
        try
        {
            // Every field is reset first, so an early return or a caught exception leaves them
            // empty or at port 80 rather than holding values from an earlier call.
            _strAuthInfo = "";
            _strUrlNoAuth = "";
            _strHost = "";
            _usPort = 80;
            _strUrl = "";
            _strUser = "";
            _strPassword = "";

            string scheme = "http://";

            int schemePos = strSource.IndexOf(scheme, StringComparison.OrdinalIgnoreCase);
            if (schemePos == -1)
            {
                return;
            }

            string strHostAndUrl = strSource.Substring(schemePos + scheme.Length);

            int firstSlash = strHostAndUrl.IndexOf('/');
            if (firstSlash == -1)
            {
                // A host with no path, such as "cam:8080", gets "/" as its request path.
                _strUrl = "/";
                _strHost = strHostAndUrl;
            }
            else
            {
                _strUrl = strHostAndUrl.Substring(firstSlash);
                _strHost = strHostAndUrl.Substring(0, firstSlash);
            }

            int atPos = _strHost.IndexOf('@');
            if (atPos != -1)
            {
                int colonPos = _strHost.IndexOf(':');
                _strUser = _strHost.Substring(0, colonPos);
                _strPassword = _strHost.Substring(colonPos + 1, atPos - colonPos - 1);
                _strHost = _strHost.Substring(atPos + 1); //takes the host, after the @
            }

            if ((firstSlash = _strHost.IndexOf(':')) != -1)
            {
                // A port that does not parse as a ushort, such as "cam:abc" or "cam:70000", falls
                // back to 80.
                if (!ushort.TryParse(_strHost.Substring(firstSlash + 1), out _usPort))
                    _usPort = 80;
                _strHost = _strHost.Substring(0, firstSlash);
            }
            else
            {
                _usPort = 80;
            }

            // Credentials are encoded only when both user and password are non-empty; otherwise
            // _strUrlNoAuth is the source unchanged.
            if (!string.IsNullOrEmpty(_strUser) && !String.IsNullOrEmpty(_strPassword))
            {
                _strAuthInfo = String.Format("{0}:{1}", _strUser, _strPassword);
                _strAuthInfo = Convert.ToBase64String(Globals.encoding.GetBytes(_strAuthInfo));
                _strUrlNoAuth = strSource.Replace(_strUser + ":" + _strPassword + "@", "");
            }
            else
            {
                _strUrlNoAuth = strSource;
            }
        }
        catch (Exception ex)
        {
            syvelin.Console.WriteLine(ex);
        }
    }
    /// <summary>
    /// Removes "userinfo@" for logging; the input comes back unchanged when it is empty, not an
    /// absolute URI, or has no user info.
    /// </summary>
    static string StripCredentials(string path)
    {
        Uri pathUri;
        if (!string.IsNullOrEmpty(path) && Uri.TryCreate(path, UriKind.Absolute, out pathUri) && !string.IsNullOrEmpty(pathUri.UserInfo))
            return path.Replace(pathUri.UserInfo + "@", "");
        return path;
    }
    /// <summary>
    /// Replaces the player's whole render target array with the current controllers' letterbox
    /// objects, so removed controllers drop out, and names each object after the player's Path.
    /// </summary>
    void InitMpeg4Streaming()
    {
        if(_eFormat == EIPCameraFormat.Mpeg4 || _eFormat == EIPCameraFormat.Auto)
        {
            if (_mediaPlayerScript != null)
            {
                List<GameObject> gameObjects = new List<GameObject>();
                foreach (syvelinIGui3dEveIPCameraProController item in items)
                {
                    item.letterBoxImage.gameObject.name = _mediaPlayerScript.Path;
                    gameObjects.Add(item.letterBoxImage.gameObject);
                }
                _mediaPlayerScript.RenderingObjects = gameObjects.ToArray();
            }
        }
    }
    /// <summary>
    /// Hides loaders only where they are still showing, so most time events do nothing.
    /// </summary>
    void TimeChangedEvent(long time)
    {
        foreach (syvelinIGui3dEveIPCameraProController item in items)
        {
            if (!item.loaderIsHide)
                item.HideLoader();
        }
    }
    /// <summary>
    /// Nothing happens on pause; on resume, each existing source is stopped and restarted in its
    /// own try so that one failing does not block the rest.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            try
            {
                if (_mjpeg != null)
                {
                    _mjpeg.Stop();
                    _mjpeg.Start(_addressFamily);
                }
            }
            catch { }
            try
            {
                if (_imageStream != null)
                {
                    _imageStream.Stop();
                    _imageStream.Start(_addressFamily);
                }
            }
            catch { }
            try
            {
                if (_mediaPlayerScript != null)
                {
                    _mediaPlayerScript.Stop();
                    _mediaPlayerScript.Play();
                }
            }
            catch { }
            try
            {
                if (_jpeg != null)
                {
                    _jpeg.Stop();
                    _jpeg.Start();
                }
            }
            catch { }
        }
    }
}
