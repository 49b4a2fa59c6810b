namespace syvelin
{
    /// <summary>
    /// Explicit 0 to 3; a zero-initialized field reads as Read.
    /// </summary>
    public enum EProtocolDataFrameScope
    {
        Read = 0,
        Write = 1,
        Response = 2,
        Physical = 3,
        /// <summary>Any other value of the 4-bit scope field.</summary>
        Invalid = 15
    }
}
