/*
 * Declares the event raised when a list row's graphic state changes.
 */
using UnityEngine;


#region Side Bar Component

public delegate void syvelinGui3dEveRowListProGfxEvent(syvelinIGui3dEveRowListProController sender, syvelinGui3dEveRowListProController.EGfxState eState);
#endregion
