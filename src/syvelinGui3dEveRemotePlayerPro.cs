/*
 * Owns a controller object, passes Awake and OnDestroy to it, and while enabled calls the
 * controller's refresh callback in a loop, waiting the controller's refresh interval between
 * calls. It also downloads image URLs into textures and hands the list to the controller's
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveRemotePlayerPro : MonoBehaviour
{
    
    /// <summary>
    /// Created with the component and exposed through syvelinController as its interface type.
    /// </summary>
    syvelinGui3dEveRemotePlayerProController _controller = new syvelinGui3dEveRemotePlayerProController();

    bool altRefresh;

    public syvelinIGui3dEveRemotePlayerProController syvelinController { get { return _controller; } }

    private void Awake()
    {
        useGUILayout = false;


        _controller.onAwake(this);
    }
   
    private void OnDestroy()
    {
        StopAllCoroutines();
        _controller.onDestroy();
    }
    private void OnEnable()
    {
        altRefresh = false;
        // Started by name, so StopCoroutine in OnDisable can stop this same loop.
        StartCoroutine("refreshPlayer");
    }
    private void OnDisable()
    {
        altRefresh = true;
        StopCoroutine("refreshPlayer");
    }



    IEnumerator downloadImg(string [] url)
    {
        // Compares array references, so a new array holding the same URLs still downloads again.
        if (url != _controller.lastAlbumImageUrls)
        {
            List<Texture2D> images = new List<Texture2D>();
            foreach (string c in url)
            {
                if (!string.IsNullOrEmpty(c))
                {
                    Texture2D texture = new Texture2D(1, 1);
                    WWW w = new WWW(c);
                    yield return w;

                    if (w.isDone && string.IsNullOrEmpty(w.error))
                    {
                        w.LoadImageIntoTexture(texture); w.Dispose(); w = null;
                        images.Add(texture);

                    }
                    else if (!string.IsNullOrEmpty(w.error))
                    {
                        // A failed download adds null in its place; empty URLs add nothing.
                        images.Add(null);
                    }


                }
            }

            if (_controller.onEndDownloadImages != null)
            {
                _controller.onEndDownloadImages(images);
            }
            _controller.lastAlbumImageUrls = url;
        }



    }

    IEnumerator refreshPlayer()
    {
        while (!altRefresh)
        {
            if (_controller.onRefreshPlayerInfo != null)
                _controller.onRefreshPlayerInfo();
            // The interval is read on each pass, so a change applies from the next wait.
            yield return new WaitForSeconds(_controller.refreshPlayerInfoTime);
        }
    }

}
