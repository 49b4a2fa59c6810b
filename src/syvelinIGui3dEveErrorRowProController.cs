/*
 * Error row with feedback and arrow visibility switches, a click callback, an area percentage and
 * an overflow scale.
 */
using UnityEngine;

public interface syvelinIGui3dEveErrorRowProController : syvelinIGui3dBaseController
{
    bool isFeedbackBarVisible { set; get; }
    bool isArrowSubMenuVisible { set; get; }
    float PercentualAreaRegion { set; get; }
    syvelinGui3dEveErrorRowProEvent onClickedCallback { set; get; }
    Vector3 overflowScale { set; get; }
}
