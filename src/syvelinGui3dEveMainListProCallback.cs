using UnityEngine;

/// <summary>
/// Syvelin gui 3d main list pro callback.
/// </summary>
public delegate void syvelinGui3dEveMainListProEvent(syvelinIGui3dEveMainListProController sender);

/// <summary>
/// Syvelin gui 3d row list animation pro event.
/// </summary>
public delegate void syvelinGui3dEveMainListAnimationProEvent();
