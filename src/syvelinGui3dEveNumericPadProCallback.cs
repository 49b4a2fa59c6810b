using UnityEngine;

/// <summary>
/// Syvelin gui 3d pad pro callback.
/// </summary>
public delegate void syvelinGui3dEveNumericPadProEvent(syvelinIGui3dEveNumericPadProController sender);
