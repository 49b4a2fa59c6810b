/// <summary>
/// Syvelin gui 3d date time picker pro controller event.
/// </summary>
public delegate void syvelinGui3dEveDateTimePickerProEvent(syvelinIGui3dEveDateTimePickerProController sender);
