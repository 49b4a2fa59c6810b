using UnityEngine;

/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveRowProEvent(syvelinIGui3dEveRowProController sender);

/// <summary>
/// Also passes the edit mode the swipe applies to.
/// </summary>
public delegate void syvelinGui3dEveRowProSwipeEvent(syvelinIGui3dEveRowProController sender, EEditMode editMode);
