/*
 * Read-only view of a protocol data frame. It exposes the checksum byte and its validity, a
 * small-frame flag, the raw buffer and its size, the scope, the value type, the parameter id, and
 * where the data lies in the buffer. Typed getters and a dump method read that data.
 */
namespace syvelin.Eden
{
    public interface IFrame
    {
        byte   chk          { get; }
        bool   hasValidChk  { get; }
        bool   isSmall      { get; }

        byte[]   bufferPtr  { get; }
        uint     bufferSize { get; }
        EProtocolDataFrameScope    scope      { get; }
        EValue                      typeValue  { get; }
        uint     parameterID{ get; }
        /// <summary>
        /// This is an index into bufferPtr, a byte array, not a native pointer.
        /// </summary>
        uint     dataPtrIndex { get; }
        uint     dataSize   { get; }

        string  Dump        ( int maxDataLength = 32 );
        uint[]  GetDataAsUInt32Array();

        bool    GetAsBool   ();
        char    GetAsChar   ();
        byte    GetAsUChar  ();
        short   GetAsShort  ();
        ushort  GetAsUShort ();
        int     GetAsInt    ();
        uint    GetAsUInt   ();
        long    GetAsLong   ();
        ulong   GetAsULong  ();
        string  GetAsString ();
        float   GetAsFloat  ();
        double  GetAsDouble ();
        object  GetAsObject ();
    }
}
