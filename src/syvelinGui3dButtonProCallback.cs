/// <summary>
/// Button pro events: one passes only the sender, the other also its graphic state.
/// </summary>
public delegate void syvelinGui3dButtonProEvent(syvelinIGui3dButtonProController sender);

public delegate void syvelinGui3dButtonProGfxEvent(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState);
