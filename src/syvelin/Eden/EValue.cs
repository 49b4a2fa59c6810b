namespace syvelin.Eden
{
    /// <summary>Type code of a frame's value (4+4 bits in the header). Types up to Float travel inside the 9-byte header.</summary>
    public enum EValue
    {
        UnKnown = 0,
        Bool = 1,
        Char = 2,
        UChar = 3,
        Short = 4,
        UShort = 5,
        Int = 6,
        UInt = 7,
        Long = 8,
        ULong = 9,
        Float = 10,
        Double = 11,
        CharString = 12,
        BinaryData = 13,
    }
}
