/// <summary>
/// Event passing the sender together with an EEditMode value.
/// </summary>
public delegate void syvelinGui3dEveEditModeProEvent(syvelinIGui3dEveEditModeProController sender, EEditMode editMode);
