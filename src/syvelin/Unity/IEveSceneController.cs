namespace syvelin.Unity
{
    /// <summary>What EveScene exposes of its EveSceneController.</summary>
    public interface IEveSceneController
    {
    }
}
