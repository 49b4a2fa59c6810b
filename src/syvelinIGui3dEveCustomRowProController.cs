/*
 * Describes a configurable row whose boolean switches pick its mode, such as plain text, editable
 * or password text, flag or dropdown, and whose events report flag changes, text edits and clicks
 * on the row or on its component. Callers push content through setText, setFlagValue and the two
 * icon setters. They read it back through getText and flagValue.
 */
using static syvelin.Eden.SceneGraph;
using UnityEngine;

public interface syvelinIGui3dEveCustomRowProController : syvelinIGui3dBaseController
{
    object userData { set; get; }

    bool isOnlyText { set; get; }
    bool isTextEditable { set; get; }
    bool isPassword { set; get; }
    bool flag { set; get; }
    bool flagValue { get; }

    bool isDropDown { set; get; }
    bool isArrowSubMenuVisible { set; get; }
    bool isConfirmActionBarVisible { set; get; }
    bool isComponentClickable { set; get; }
    bool isGesturable { set; get; }
    bool isAutoSearchRow { set; get; }

    bool withoutIcon { set; get; }
    bool isRequiredField { set; get; }

    /// <summary>
    /// scale defaults to 1f when omitted, here and in setRowIcon.
    /// </summary>
    void setComponentIcon(IconModel icon, float scale = 1f);
    void setRowIcon(IconModel icon, float scale = 1f);

    /// <summary>
    /// textAnchor defaults to MiddleCenter when omitted.
    /// </summary>
    void setText(string value, string placeholder, TextAnchor textAnchor = TextAnchor.MiddleCenter);
    void setFlagValue(bool value);

    string getText();
    
    syvelinGui3dEveCustomRowFlagProEvent onFlagValueChange { set; get; }
    syvelinGui3dEveCustomRowProEvent onClickedComponent { set; get; }
    syvelinGui3dEveCustomRowProEvent onClickedRow { set; get; }



    syvelinGui3dEveCustomRowTextChangeProEvent onTextChange { set; get; }

    syvelinIGui3dDropDownProController dropDown { get; }

    EEditLoginRow rowType { set; get; }
}
