/// <summary>
/// Syvelin gui 3d row server pro controller event.
/// </summary>
public delegate void syvelinGui3dEveRowUserProEvent(syvelinIGui3dEveRowUserProController sender);
