using UnityEngine;

/// <summary>
/// Hue type.
/// </summary>
public enum HueLightType
{
    /// <summary>
    /// Choose White for lights that only change intensity.
    /// </summary>
    RGB,
    White,
}

/// <summary>
/// Syvelin gui 3d row RGB pro callback.
/// </summary>
public delegate void syvelinGui3dEveHUERowProEvent(syvelinIGui3dEveRowHUEProController sender);
