/*
 * Camera view that receives frames through setImage and exposes cameraTexture and a letterboxed
 * image item. Callers toggle the loader and error overlays with the Show and Hide methods. Camera
 * click, destroy and child-component click events arrive through callbacks, and an icon setter
 * sits alongside visibility, disable, timer-mode and interactivity switches.
 */
using static syvelin.Eden.SceneGraph;
using UnityEngine;

public interface syvelinIGui3dEveIPCameraProController : syvelinIGui3dBaseController
{
    void setImage(Texture2D texture);
    syvelinGui3dEveIPCameraProControllerEvent onDestroyCamera { set; get; }
    syvelinGui3dEveIPCameraProControllerEvent onClickCamera { set; get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { set; get; }
    syvelinIGui3dItem letterBoxImage { get; }

    bool loaderIsHide { set; get; }
    bool errorOnLoadCamera { get; }

    Texture2D cameraTexture { get; }

    void HideError();
    void ShowError();
    void ShowLoader();
    void HideLoader();

    bool IsHide { set; get; }
    bool IsDisable { set; get; }
    bool isTimerMode { set; get; }
    void setIcon(IconModel icon);

    bool isInteractive { set; get; }
}
