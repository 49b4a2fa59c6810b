/*
 * Declares a message box with left, center and right buttons, a byte selectedButton, an int mask
 * of enabled buttons, and a button callback slot.
 */
using UnityEngine;

public interface syvelinIGui3dMessageBoxController : syvelinIGui3dBaseController
{
    syvelinIGui3dButtonController buttonLeft { get; }
    syvelinIGui3dButtonController buttonCenter { get; }
    syvelinIGui3dButtonController buttonRight { get; }
    //----
    byte selectedButton { get; set; }
    int enableButtonsMask { get; set; }
    // ---
    syvelinMessageBoxOnButtonCallback onButtonCallback { get; set; }
}
