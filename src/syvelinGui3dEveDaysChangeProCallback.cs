using UnityEngine;

/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveDaysChangeProEvent(syvelinIGui3dEveDaysProController sender);
