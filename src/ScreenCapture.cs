using System;
using syvelin.Unity;
using UnityEngine;
using Gui = syvelin.Unity.Gui;

public class ScreenCapture : MonoBehaviour
{
    /// <summary>
    /// Only CaptureMethod.RenderToTex_Synch produces a texture; any other value returns null. The
    /// caller owns the returned texture. The temporary RenderTexture is destroyed before returning.
    /// </summary>
    [Obsolete("This method assigns properties of the main camera !!")]
    public Texture2D GetScreenshot(CaptureMethod method)
    {
        if (method == CaptureMethod.RenderToTex_Synch)
        {
            RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
            Texture2D screenShot = new Texture2D(Screen.width, Screen.height);

            Gui.System.mainCamera.camera.targetTexture = rt;
            Gui.System.mainCamera.camera.Render();

            Gui.System.mainCamera.camera.targetTexture = null;
            // ReadPixels reads from the active RenderTexture, so this must be set before the read.
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);

            Camera.main.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            return screenShot;
        }
        else
            return null;
    }
}
