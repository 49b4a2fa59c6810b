using UnityEngine;

/// <summary>
/// Syvelin gui 3d tab list pro callback.
/// </summary>
public delegate void syvelinGui3dEveTabListProEvent(syvelinIGui3dEveTabListProController sender);

/// <summary>
/// Syvelin gui 3d row list animation pro event.
/// </summary>
public delegate void syvelinGui3dEveTabListAnimationProEvent();
