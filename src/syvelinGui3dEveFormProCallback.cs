/// <summary>
/// Syvelin gui 3d form pro controller event.
/// </summary>
public delegate void syvelinGui3dEveFormProControllerEvent(syvelinIGui3dEveFormProController sender);
