using UnityEngine;

/// <summary>
/// Syvelin gui 3d pop up pro controller event.
/// </summary>
public delegate void syvelinGui3dLoaderProControllerEvent(syvelinIGui3dLoaderProController sender);
