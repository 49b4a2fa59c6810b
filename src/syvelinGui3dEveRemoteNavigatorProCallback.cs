/// <summary>
/// Navigator events: sender only, or sender with an ENavigatorCommand.
/// </summary>
public delegate void syvelinGui3dEveRemoteNavigatorEvent(syvelinIGui3dEveRemoteNavigatorProController sender);

public delegate void syvelinGui3dEveRemoteNavigatorCommandEvent(syvelinIGui3dEveRemoteNavigatorProController sender, ENavigatorCommand eCommand);
