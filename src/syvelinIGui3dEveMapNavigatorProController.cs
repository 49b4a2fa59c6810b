/*
 * Map navigation screen that files child controllers by EComponentType. addItem stores a
 * controller under a type, optionally with a position and size, getComponents returns the list for
 * one type, and removeAllItem clears one type. Layout comes from bar sizes and positions, colours,
 * a tab image and a zoomable area. Show, Hide, Animate and SetMainView change what is on screen,
 * and events report home and exit clicks, cleaning of a type, animation start and end, and hiding
 * of the logout icon.
 */
using static syvelin.Eden.SceneGraph;
using UnityEngine;

public delegate void syvelinIGui3dEveMapNavigatorProEvent(syvelinIGui3dEveMapNavigatorProController sender);
/// <summary>
/// Carries the EComponentType being cleaned along with the sender.
/// </summary>
public delegate void syvelinIGui3dEveMapNavigatorCleanProEvent(syvelinIGui3dEveMapNavigatorProController sender, EComponentType eType);
public delegate void syvelinIGui3dEveMapNavigatorAnimationProEvent(syvelinIGui3dEveMapNavigatorProController sender, bool show);

public interface syvelinIGui3dEveMapNavigatorProController : syvelinIGui3dBaseController
{
    void addItem(syvelinIGui3dBaseController item, EComponentType eType);
    void addItem(syvelinIGui3dBaseController item, EComponentType eType, Vector3 position, Vector2 size);
    System.Collections.Generic.List<syvelinIGui3dBaseController> getComponents(EComponentType eType);


    float mainBarWidth { set; get; }
    float tabBarHeight { set; get; }
    float aspectRatio { set; get; }
    Color32 barsColor { set; get; }
    Color32 backgroundColor { set; get; }
    Texture2D tabImage { set; get; }
    Vector2 zoomableAreaSize { set; get; }


    syvelinIGui3dEveMapNavigatorProEvent onExitIconClicked { get; set; }
    syvelinIGui3dEveMapNavigatorProEvent onLongDownHome { set; get; }
    syvelinIGui3dEveMapNavigatorProEvent onClickHome { set; get; }
    syvelinIGui3dEveMapNavigatorCleanProEvent onClean { get; set; }
    syvelinIGui3dEveMapNavigatorAnimationProEvent onStartAnimation { get; set; }
    syvelinIGui3dEveMapNavigatorAnimationProEvent onEndAnimation { get; set; }
    syvelinIGui3dEveMapNavigatorAnimationProEvent onHideLogoutIcon { set; get; }

    float mainBarFontSize { set; get; }

    void removeAllItem(EComponentType eType);
    int lastMainIconClicked { set; get; }
    int lastTabIconClicked { set; get; }

    bool isZoomableAreaGesturable { set; get; }
    bool isHide { get; }
    bool isInMainView { get; }
    EMainBarPosition mainBarPosition { set; get; }
    ETabBarPosition tabBarPosition { set; get; }
    syvelinIGui3dImageProController homeButton { get; }
    void Hide(bool dispatchEvent = true);
    void Show(bool dispatchEvent = true);
    void Animate(bool show);
    void SetMainView(bool show);
    /// <summary>
    /// Takes a Vector3, whereas the zoomableAreaSize property is a Vector2.
    /// </summary>
    void SetZoomableAreaSize(Vector3 size);
    bool isMainMenuTextVisible { set; get; }
    bool isSubMenuTextVisible { set; get; }
    bool isBarMenuTextVisible { set; get; }
}
