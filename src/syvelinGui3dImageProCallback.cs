/// <summary>
/// Image events: sender with an id, or sender with a preset button graphic state.
/// </summary>
public delegate void syvelinGui3dImageProEvent(syvelinIGui3dEveImageProController sender, int id);
public delegate void syvelinGui3dImageProGfxEvent(syvelinIGui3dEveImageProController sender, syvelinGui3dEveButtonPresetProController.EGfxState eState);
