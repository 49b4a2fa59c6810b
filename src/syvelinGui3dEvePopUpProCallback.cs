/// <summary>
/// Syvelin gui 3d pop up pro controller event.
/// </summary>
public delegate void syvelinGui3dEvePopUpProEvent(syvelinIGui3dEvePopUpProController sender);
