/// <summary>
/// Preset button events: sender only, or sender with its graphic state.
/// </summary>
public delegate void syvelinGui3dButtonPresetProEvent(syvelinIGui3dEveButtonPresetProController sender);

public delegate void syvelinGui3dButtonPresetProGfxEvent(syvelinIGui3dEveButtonPresetProController sender, syvelinGui3dEveButtonPresetProController.EGfxState eState);
