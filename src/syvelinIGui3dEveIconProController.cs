/*
 * Icon button holding an IconModel, a numeric id and a boolean value that is set with SetValue,
 * read with GetValue and reported through onValueChange. Many boolean switches pick the icon's
 * role and look, such as scenario, timed, logout or map-bar icon, background and text visibility
 * and bold text. Option requests and child-component clicks arrive through their own callbacks.
 */
using static syvelin.Eden.SceneGraph;
using UnityEngine;

public interface syvelinIGui3dEveIconProController : syvelinIGui3dBaseController
{
    IconModel icon { set; get; }
    syvelinIGui3dButtonProController content { get; }
    int iconID { get; set; }
    void setIconState(bool isActive);
    bool isSelectable { set; get; }
    void SetValue(bool newValue);
    bool GetValue();
    syvelinIGui3dButtonProController scenario { get; }
    bool isScenario { set; get; }
    bool isTimed { set; get; }
    bool isEditable { set; get; }
    float fontSize { set; get; }

    bool isLogoutIcon { set; get; }
    bool isTabBarMapIcon { set; get; }
    bool isMainBarMapIcon { set; get; }
    bool withoutBackgroud { set; get; }

    bool withoutText { set; get; }
    bool IsHide { set; get; }
    bool IsDisable { set; get; }
    bool isTimerMode { set; get; }
    bool isAddButton { set; get; }

    bool boldText { set; get; }

    bool isFeedbackBarVisible { set; get; }

    Vector2 iconScale { set; get; }

    syvelinGui3dEveIconProEventOptions onOptionsCallback { set; get; }

    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { set; get; }

    syvelinGui3dEveIconProEvent onValueChange { set; get; }
    bool isConfirmActionBarVisible { set; get; }
}
