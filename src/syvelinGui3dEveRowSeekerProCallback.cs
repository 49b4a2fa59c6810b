/// <summary>
/// Seeker row event passing the sender and an ESeekerValue.
/// </summary>
public delegate void syvelinGui3dEveRowSeekerProEvent(syvelinIGui3dEveRowSeekerProController sender, syvelin.Eden.SceneGraph.ESeekerValue eValue);
