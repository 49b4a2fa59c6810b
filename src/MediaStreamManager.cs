using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// Owns the camera streams of the scene: one VideoStreaming per camera source, shared by every
/// control that shows that camera, driven each frame from here. OnHideRow drops the streams whose
/// controls are all gone; Clean drops them all.
/// </summary>
public class MediaStreamManager : MonoBehaviour
{
    static MediaStreamManager _instance;
    static readonly Dictionary<string, VideoStreaming> _streams = new Dictionary<string, VideoStreaming>();

    /// <summary>
    /// Shows the camera in item, starting its source unless another control already shows it.
    /// </summary>
    public static VideoStreaming AddCamera(syvelin.Eden.SceneGraph.IPCamera camera, syvelinIGui3dEveIPCameraProController item)
    {
        string key = camera.format + "|" + camera.url + "|" + camera.image_url;
        VideoStreaming stream;
        if (!_streams.TryGetValue(key, out stream))
        {
            stream = new VideoStreaming(camera.format, camera.url, camera.image_url, AddressFamily.InterNetwork, _instance, camera.useTCP, camera.buffer);
            _streams.Add(key, stream);
        }
        stream.addItem(item);
        return stream;
    }

    public static void OnHideRow()
    {
        List<string> unused = new List<string>();
        foreach (KeyValuePair<string, VideoStreaming> pair in _streams)
        {
            if (pair.Value.itemsCount == 0) unused.Add(pair.Key);
        }
        foreach (string key in unused)
        {
            _streams[key].Destroy();
            _streams.Remove(key);
        }
    }

    public static void Clean()
    {
        foreach (VideoStreaming stream in _streams.Values)
        {
            stream.Destroy();
        }
        _streams.Clear();
    }

    void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        foreach (VideoStreaming stream in _streams.Values)
        {
            stream.Update();
        }
    }

    void OnApplicationPause(bool pause)
    {
        foreach (VideoStreaming stream in _streams.Values)
        {
            stream.OnApplicationPause(pause);
        }
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            Clean();
            _instance = null;
        }
    }
}
