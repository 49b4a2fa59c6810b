/*
 * Declares a password box with a string GetValue and a confirm event slot.
 */
using UnityEngine;

public interface syvelinIGui3dPasswordMessageBoxProController : syvelinIGui3dBaseController
{
    string GetValue();
    syvelinGui3dPasswordMessageBoxProEvent onConfirmPassword{ get; set; }
}
