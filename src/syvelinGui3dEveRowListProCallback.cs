/// <summary>
/// Signatures for row list and row list view events, and an animation event with no parameters.
/// </summary>
public delegate void syvelinGui3dEveRowListProEvent(syvelinIGui3dEveRowListProController sender);

public delegate void syvelinGui3dEveRowListAnimationProEvent();

public delegate void syvelinGui3dEveRowListViewProEvent(syvelinIGui3dEveRowListViewProController sender);
