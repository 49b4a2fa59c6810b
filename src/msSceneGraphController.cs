/// <summary>
/// Shared GUI mode flag: a tab-bar click sets it online, a main-bar click sets it back to offline.
/// </summary>
public static class msSceneGraphController
{
    public static bool OnlineGui { get; set; }
}
