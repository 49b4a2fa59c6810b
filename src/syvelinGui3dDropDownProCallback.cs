/// <summary>
/// M33d drop down pro controller event.
/// </summary>
public delegate void syvelinGui3dDropDownProEvent(syvelinIGui3dDropDownProController sender);
