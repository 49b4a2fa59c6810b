using UnityEngine;

/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveForceTimerProEvent(syvelinIGui3dEveForceTimerProController sender);
