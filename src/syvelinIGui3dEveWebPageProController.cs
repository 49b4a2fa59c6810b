/*
 * Web page view with a title and a back pop-up click callback.
 */
using syvelin;
using UnityEngine;

public interface syvelinIGui3dEveWebPageProController : syvelinIGui3dBaseController {
    syvelinGui3dEveRowWebPageProEvent onClickBackPopUp { get; set; }
    string title { get; set; }
}
