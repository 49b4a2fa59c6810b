/*
 * Callback interface that hands listeners a Unity Texture2D once a player image is ready.
 */
using UnityEngine;

namespace UMP
{
    public interface IPlayerImageReadyListener
    {
        void OnPlayerImageReady(Texture2D videoTexture);
    }
}
