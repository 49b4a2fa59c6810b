/*
 * Declares a general row controller carrying many bool display flags, a Color32 background colour,
 * an overflow scale and a PercentualAreaRegion float. Click, long-down, show-options and
 * hide-options share one event type, while option element clicks use a separate swipe event.
 * Option entries are supplied as a list of IconModel values through SetOptions.
 */
using System.Collections.Generic;
using UnityEngine;


public interface syvelinIGui3dEveRowProController : syvelinIGui3dBaseController
    {
    #region PROPERTIES
    bool isFeedbackBarVisible { get; set; }

    bool isConfirmActionBarVisible { get; set; }

    bool isArrowSubMenuVisible { get; set; }

    bool isRequiredField { get; set; }
    float PercentualAreaRegion { get; set; }


    syvelinGui3dEveRowProEvent onClickedCallback { get; set; }
    syvelinGui3dEveRowProEvent onLongDownCallback { get; set; }
    syvelinGui3dEveRowProEvent onShowOptions { get; set; }
    syvelinGui3dEveRowProEvent onHideOptions { get; set; }
    syvelinGui3dEveRowProSwipeEvent onOptionElementClicked { get; set; }

    Vector3 overflowScale { get; set; }

    bool ignoreTextOffset { get; set; }

    bool customFont { get; set; }
    bool isTimed { get; set; }
    bool isMapStyle { get; set; }
    bool ignoreOptions { get; set; }
    bool withoutBackground { get; set; }

    bool withTimerBackground { get; set; }

    bool forceCircleBackground { get; set; }

    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool LetterBoxFeedbackBar { get; set; }

    bool disableLines { get; set; }

    /// <summary>
    /// enableLongDown is a flag kept apart from the onLongDownCallback slot, so setting the
    /// callback and enabling long-down are separate steps.
    /// </summary>
    bool enableLongDown { get; set; }

    bool boldText { get; set; }

    Color32 backgroundColor { get; set; }

   #endregion
    #region METHODS
    void SetOptions(List<IconModel> icons);
    #endregion
}
