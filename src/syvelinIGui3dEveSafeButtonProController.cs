/*
 * Safe button with an ESafeButtonMode, a blur flag and a logout callback.
 */
using UnityEngine;
using syvelin;
using syvelin.Eden;

public interface syvelinIGui3dEveSafeButtonProController : syvelinIGui3dBaseController {
    ESafeButtonMode mode { get; set; }
    syvelinGui3dEveSafeButtonProControllerEvent onLogoutCallback { get; set; }
    bool haveBlur { get; set; }

}
