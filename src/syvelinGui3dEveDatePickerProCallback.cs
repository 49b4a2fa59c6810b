/// <summary>
/// Syvelin gui 3d date picker pro controller event.
/// </summary>
public delegate void syvelinGui3dEveDatePickerProEvent(syvelinIGui3dEveDatePickerProController sender);
