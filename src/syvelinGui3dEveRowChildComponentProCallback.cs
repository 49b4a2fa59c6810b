/// <summary>
/// Event signature with no parameters, named for a row's child component.
/// </summary>
public delegate void syvelinGui3dEveRowChildComponentProEvent();
