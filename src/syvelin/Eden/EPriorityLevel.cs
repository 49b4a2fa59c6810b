namespace syvelin.Eden
{
    /// <summary>Priority of a client (server reply to the level query) and of a broadcast message.</summary>
    public enum EPriorityLevel : byte
    {
        Level_UnKnown = 0,
        Level_Info = 1,
        Level_Warning = 2,
        Level_Alert = 3,
    }
}
