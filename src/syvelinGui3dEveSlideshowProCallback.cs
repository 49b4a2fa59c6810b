using UnityEngine;

/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveSlideshowProEvent(syvelinIGui3dEveSlideshowProController sender);

/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveSlideshowProChangeEvent(syvelinIGui3dEveSlideshowProController sender, int[] indices, float[] deltas, float[] positions, Quaternion[] rotations);
