using UnityEngine;

/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveBarProEvent(syvelinIGui3dEveListProController sender);
