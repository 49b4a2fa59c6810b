using UnityEngine;

/// <summary>
/// Syvelin device input.
/// </summary>
public delegate void syvelinGui3dDeviceInputProEvent(syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition);
