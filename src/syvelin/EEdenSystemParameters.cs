namespace syvelin
{
    public enum EEdenSystemParameters
    {
        Application = 1000000,
        Monitor = 1000001,
        Command = 1000002,
        Relation = 1000003,
        HeartBeat = 1000004,
        /// <summary>
        /// UserData = 1010000; EEveCommand codes begin at 1010001, just above it.
        /// </summary>
        UserData = 1010000
    }
}
