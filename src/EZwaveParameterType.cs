/// <summary>
/// Kinds of Zwave parameter; Unknown is first, so it is the default value.
/// </summary>
public enum EZwaveParameterType
{
    Unknown,
    RangeMapped,
    Constant,
    Bitset,
    Range,
    BitRange
}
