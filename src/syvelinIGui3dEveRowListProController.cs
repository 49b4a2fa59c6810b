/*
 * Declares a list container row holding a settable list controller, an icon mesh and a title.
 * Items are added as base controllers. Animate takes a bool for show or hide, and Hide needs no
 * argument. Start of show, end of hide and end of animation each have a callback, next to back and
 * option click callbacks.
 */
using UnityEngine;

public interface syvelinIGui3dEveRowListProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    syvelinIGui3dListProController list { get; set; }

    syvelinGui3dMesh icon { get; set; }
    string titleList { get; set; }
    float barHeight { get; }

    syvelinGui3dEveBarProEvent onBackCallback { get; set; }
    syvelinGui3dEveRowListAnimationProEvent onEndAnimation { get; set; }
    syvelinGui3dEveRowListAnimationProEvent onEndHide { get; set; }
    syvelinGui3dEveRowListAnimationProEvent onStartShow { get; set; }
    syvelinGui3dEveRowListProEvent onOptionClickedCallback { get; set; }
    bool isHide { get; }

    bool showOption { get; set; }

    #endregion
    #region METHODS
    void AddItem(syvelinIGui3dBaseController item);
    /// <summary>
    /// destroy defaults to true, so omitting it passes true.
    /// </summary>
    void RemoveAllItems(bool destroy = true);
    void Animate(bool show);
    void Hide();

    IconModel optionIcon { get; }
    void setOptionIcon(IconModel icon);
    #endregion
}
