/*
 * Pop-up with a title, a list and an icon texture with colour, size, offset and scale. An optional
 * option button has its own icon. Close, back and option clicks raise callbacks, and ClosePopUp
 * takes a fireEvent flag that defaults to false.
 */
using static syvelin.Eden.SceneGraph;
using UnityEngine;

public interface syvelinIGui3dEvePopUpProController : syvelinIGui3dBaseController
{
    Texture2D iconTexture { set; get; }
    Color32 iconColor { set; get; }
    Vector2 iconTextureSize { set; get; }
    Vector2 iconTextureOffset { set; get; }
    Vector2 iconTextureScale { set; get; }


    string title { set; get; }
    syvelinIGui3dListProController list { get; }
    syvelinGui3dEvePopUpProEvent onClosePopUp { set; get; }
    syvelinGui3dEvePopUpProEvent onClickBack { set; get; }
    syvelinGui3dEvePopUpProEvent onClickOptionButton { set; get; }
    bool oneItem { set; get; }
    bool closeOnClick { set; get; }
    bool customSize { set; get; }


    bool centerMode { set; get; }


    void ClosePopUp(bool fireEvent = false);

    bool showOptionButton { set; get; }

    void setOptionIcon(IconModel icon);
}
