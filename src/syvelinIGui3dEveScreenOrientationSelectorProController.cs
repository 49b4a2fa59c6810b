/*
 * Screen orientation selector whose only member is onChangeRotation, plus the delegate that passes
 * the sender and an EMsScreenOrientation.
 */
using syvelin;
using UnityEngine;

public interface syvelinIGui3dEveScreenOrientationSelectorProController : syvelinIGui3dBaseController {
    syvelinIGui3dEveScreenOrientationSelectorProEvent onChangeRotation { get; set; }
}


public delegate void syvelinIGui3dEveScreenOrientationSelectorProEvent(syvelinIGui3dEveScreenOrientationSelectorProController sender, EMsScreenOrientation eOrientation);
