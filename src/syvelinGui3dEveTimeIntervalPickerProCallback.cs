using UnityEngine;

/// <summary>
/// Syvelin gui 3d time interval picker pro controller event.
/// </summary>
public delegate void syvelinGui3dEveTimeIntervalPickerProEvent(syvelinIGui3dEveTimeIntervalPickerProController sender);
