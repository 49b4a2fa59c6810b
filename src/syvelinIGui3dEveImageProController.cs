/*
 * Image button with two parallel sets of appearance properties. One set is for the normal state;
 * the other, prefixed imageSelected, is for the selected state. Each set has a colour, scale,
 * texture, texture offset and texture size. isSwitch and SetSwitchState govern switch behaviour.
 * Pointer callbacks cover down, long down, click, lost click, up, select and disable, while
 * onGfxStateCallback uses its own delegate type.
 */
using UnityEngine;

public interface syvelinIGui3dEveImageProController : syvelinIGui3dBaseController
{
    bool letterBox { set; get; }
    Color backgroundColor { set; get; }
    Color imageColor { set; get; }
    Vector3 imageScale { set; get; }
    Texture2D image { set; get; }
    Vector3 imageTextureOffset { set; get; }
    Vector3 imageTextureSize { set; get; }
    Color imageSelectedColor { set; get; }
    Vector3 imageSelectedScale { set; get; }
    Texture2D imageSelected { set; get; }
    Vector3 imageSelectedTextureOffset { set; get; }
    Vector3 imageSelectedTextureSize { set; get; }
    bool isSwitch { set; get; }
    void SetSwitchState(bool state);

    syvelinIGui3dButtonProController imageItem { get; }
    syvelinGui3dImageProEvent onDownCallback { set; get; }
    syvelinGui3dImageProEvent onLongDownCallback { set; get; }
    syvelinGui3dImageProEvent onClickedCallback { set; get; }
    syvelinGui3dImageProEvent onLostClickCallback { set; get; }
    syvelinGui3dImageProEvent onUpCallback { set; get; }
    syvelinGui3dImageProEvent onSelectCallback { set; get; }
    syvelinGui3dImageProEvent onDisableCallback { set; get; }
    syvelinGui3dImageProGfxEvent onGfxStateCallback { set; get; }

    int ID { set; get; }
    bool IsHide { set; get; }
    bool IsDisable { set; get; }

    /// <summary>
    /// True to enable blinking, false to disable it.
    /// </summary>
    bool isBlinking { set; get; }
}
