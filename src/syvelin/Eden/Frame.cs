/*
 * Wraps one protocol frame in a byte buffer. The 9-byte header is laid out as follows: the low
 * nibble of byte 0 holds the scope; the high nibble of byte 0 plus the low nibble of byte 1 hold
 * the value type; the remaining 20 bits of bytes 1–3 hold the parameter id; bytes 4–7 hold either
 * an inline value or a payload length; byte 8 holds an XOR checksum of bytes 0–7. Small types keep
 * a 9-byte buffer with the value inline, while other types grow the buffer to header plus payload.
 * Received headers enter through SetFromHeader, which checks the checksum and sizes the buffer for
 * the payload. The value and field setters build outgoing frames, and each one that writes ends by
 * recomputing byte 8.
 */
using syvelin.Eden;
using System;
using System.Text;




namespace syvelin.Eden
{
    public class Frame : IFrame
    {
        /// <summary>
        /// Header length behind every offset in this class; for big frames the payload starts at
        /// index 9.
        /// </summary>
        static private uint _S_HEADER_SIZE = 9;
        static public uint headerSize { get { return _S_HEADER_SIZE; } }

        #region STATIC
        // вычислить checksum - xor от [0] до [7]
        public static byte GetChk(byte[] p8)
        {
            // Only bytes 0–7 are covered, so payload bytes after the header never affect the
            // checksum. For example, header bytes 01 00 00 00 05 00 00 00 give 0x04.
            return (byte)(p8[0] ^ p8[1] ^ p8[2] ^ p8[3] ^ p8[4] ^ p8[5] ^ p8[6] ^ p8[7]);
        }

        // id фрейма иначе EProtocolDataFrameScope
        public static EProtocolDataFrameScope GetScope(byte byte0)
        {
            // Scope is the low nibble of byte 0, so at most 16 distinct scopes can be encoded.
            return (EProtocolDataFrameScope)(byte0 & 0xF);
        }

        // типа значения - value фрейма иначе EValue
        public static EValue GetTypeValue(byte byte0, byte byte1)
        {
            // The 8-bit type is split across two bytes: its low nibble is the high nibble of byte
            // 0 and its high nibble is the low nibble of byte 1. For example, byte0 0x31 and byte1
            // 0xA2 give type 0x23.
            return (EValue)((byte)((byte0 >> 4) & 0xF) | (byte)((byte1 & 0xF) << 4));
        }

        //id зараметра - parameteID фрейма иначе EProtocolParameterData
        public static uint GetParameterID(byte byte1, byte byte2, byte byte3)
        {
            // The high nibble of byte 1 supplies bits 0–3 and Globals.MakeWord of bytes 2–3
            // supplies the bits above. The result is masked to 20 bits, mirroring the packing in
            // SetParameterID.
            return (((uint)Globals.MakeWord(byte2, byte3) << 4) | (uint)(byte1 >> 4)) & 0xFFFFF;
        }

        public static uint GetDataSize(byte byte4, byte byte5, byte byte6, byte byte7)
        {
            // These bytes mean a payload length only in big frames, where reset_buffer writes the
            // length low byte first; in small frames the same bytes hold the inline value.
            return Globals.MakeDWord(Globals.MakeWord(byte4, byte5), Globals.MakeWord(byte6, byte7));
        }

        public static bool IsSmall(EValue typeValue)
        {
            bool bIsSmall = false;
            // A type counts as small when its numeric code is at or below Float's; such a frame
            // keeps its value in bytes 4–7 and stays 9 bytes long.
            if ((byte)typeValue <= (byte)EValue.Float)
            {
                bIsSmall = true;
            }

            return bIsSmall;
        }
        #endregion

        /// <summary>
        /// Builds a one-line readable description; SetFromHeader uses it to log a frame with a bad
        /// checksum.
        /// </summary>
        public String Dump(int maxDataLength = 32)
        {
            String sOut = "";

            sOut += "[" + (isSmall ? "Small" : "Big") + "]" +
                "[" + scope + "]" +
                "[" + typeValue + "]";
            uint uiParameterID = parameterID;

            // Ids strictly between 1000000 and 1010000 print as system-parameter names and ids
            // above 1010000 as command names; 1000000 and 1010000 themselves fall through to the
            // raw number.
            if (uiParameterID > 1000000 && uiParameterID < 1010000)
            {
                sOut += "[" + (EEdenSystemParameters)uiParameterID + "]";
            }
            else if (uiParameterID > 1010000)
            {
                sOut += "[" + (EEveCommand)uiParameterID + "]";
            }
            else
            {
                sOut += "[id][" + uiParameterID + "]";
            }

            sOut += "[size][" + dataSize + "]";
            sOut += string.Format("[chk][0x{0:X2}][", chk);

            // Binary payloads print as hex; every other type goes through GetAsObject, so a type
            // it does not list adds nothing between the brackets.
            if (typeValue == EValue.BinaryData)
            {
                uint dataSZ = dataSize;
                for (uint k = 0; k < dataSZ; k++)
                {
                    sOut += string.Format("0x{0:X2} ", bufferPtr[dataPtrIndex + k]);
                    // The byte at index maxDataLength is printed before the cut, so with the
                    // default of 32 up to 33 bytes appear before "...".
                    if (k == maxDataLength)
                    {
                        sOut += "...";
                        break;
                    }
                }
            }
            else
            {
                sOut += GetAsObject();
            }
            sOut += "]";

            return sOut;
        }

        // public methodes
        public byte chk { get { return m_pBuffer[8]; } }

        /// <summary>
        /// Recomputes the XOR over bytes 0–7 and compares it with byte 8; payload bytes are not
        /// part of this check.
        /// </summary>
        public bool hasValidChk
        {
            get
            {
                if (m_pBuffer[8] != GetChk(m_pBuffer))
                {
                    return false;
                }
                return true;
            }
        }

        public bool isSmall { get { return IsSmall(typeValue); } }

        public byte[] bufferPtr { get { return m_pBuffer; } }

        public uint bufferSize { get { return (uint)m_pBuffer.Length; } }

        // id фрейма иначе EProtocolDataFrameScope
        public EProtocolDataFrameScope scope { get { return GetScope(m_pBuffer[0]); } }

        // типа значения - value фрейма иначе EValue
        public EValue typeValue { get { return GetTypeValue(m_pBuffer[0], m_pBuffer[1]); } }

        //id зараметра - parameteID фрейма иначе EProtocolParameterData
        public uint parameterID { get { return GetParameterID(m_pBuffer[1], m_pBuffer[2], m_pBuffer[3]); } }

        /// <summary>
        /// A header-only buffer is a small frame whose value starts at byte 4; a longer buffer has
        /// its payload right after the header at byte 9.
        /// </summary>
        public uint dataPtrIndex
        {
            get
            {
                if (m_pBuffer.Length <= headerSize)
                {
                    return 4;
                }
                return headerSize;
            }
        }

        /// <summary>
        /// A header-only buffer reports 4, the width of the inline value, and a longer one reports
        /// the length stored in bytes 4–7. An empty SetAsData therefore also leaves a frame that
        /// reports 4 here.
        /// </summary>
        public uint dataSize
        {
            get
            {
                if (m_pBuffer.Length <= headerSize)
                {
                    return 4;
                }

                return GetDataSize(m_pBuffer[4], m_pBuffer[5], m_pBuffer[6], m_pBuffer[7]);
            }
        }

        // params
        // array
        public uint[] GetDataAsUInt32Array()
        {
            // Only binary payloads convert, and any other type gives null. Whole 4-byte groups are
            // read in host byte order, and 1–3 trailing bytes are ignored; for example, a 10-byte
            // payload yields 2 values.
            if (typeValue == EValue.BinaryData)
            {
                var pResult = new uint[dataSize / 4];

                for (int i = 0; i < pResult.Length; ++i)
                {
                    pResult[i] = BitConverter.ToUInt32(m_pBuffer, (int)dataPtrIndex + i * 4);
                }

                return pResult;
            }

            return null;
        }
        // values
        public bool GetAsBool()
        {
            // Bool, Char and UChar read byte 4 directly rather than dataPtrIndex, so they assume
            // the inline small-frame layout.
            if (m_pBuffer[4] > 0)
            {
                return true;
            }
            return false;
        }

        public char GetAsChar()
        {
            // Only one byte is stored, so just char codes 0–255 round-trip with SetAsChar.
            return (char)(m_pBuffer[4]);
        }

        public byte GetAsUChar()
        {
            return m_pBuffer[4];
        }

        public short GetAsShort()
        {
            // Reads at dataPtrIndex, which is byte 4 for a 9-byte frame and byte 9 otherwise.
            // BitConverter uses host byte order, which matches the setters' low-byte-first writes
            // on a little-endian host.
            return BitConverter.ToInt16(m_pBuffer, (int)dataPtrIndex);
        }

        public ushort GetAsUShort()
        {
            return BitConverter.ToUInt16(m_pBuffer, (int)dataPtrIndex);
        }

        public int GetAsInt()
        {
            return BitConverter.ToInt32(m_pBuffer, (int)dataPtrIndex);
        }

        public uint GetAsUInt()
        {
            return BitConverter.ToUInt32(m_pBuffer, (int)dataPtrIndex);
        }

        public long GetAsLong()
        {
            // SetAsLong stores only 4 bytes, so this reads a signed 32-bit value and widens it to
            // long.
            return BitConverter.ToInt32(m_pBuffer, (int)dataPtrIndex);
        }

        public ulong GetAsULong()
        {
            // Reads 4 bytes as an unsigned 32-bit value and widens it, matching the 4 bytes
            // SetAsULong writes.
            return BitConverter.ToUInt32(m_pBuffer, (int)dataPtrIndex);
        }

        public float GetAsFloat()
        {
            return BitConverter.ToSingle(m_pBuffer, (int)dataPtrIndex);
        }

        public double GetAsDouble()
        {
            // Requires the Double type and room for 8 payload bytes after the header, as
            // SetAsDouble builds them; otherwise it returns 0 without reading.
            if (typeValue == EValue.Double && m_pBuffer.Length >= headerSize + 8)
            {
                return BitConverter.ToDouble(m_pBuffer, (int)headerSize);
            }
            return 0;
        }

        public string GetAsString()
        {
            // Kept for any type the switch does not list.
            string sResult = "UnKnown";

            switch (typeValue)
            {
                case EValue.CharString:
                    {
                        // Decodes everything after the header and strips every NUL, including the
                        // terminator SetAsString appends; a header-only buffer yields an empty
                        // string.
                        sResult = System.Text.Encoding.UTF8.GetString(m_pBuffer, (int)headerSize, m_pBuffer.Length - (int)headerSize).Replace("\0", "");
                    }
                    break;

                case EValue.Bool:
                    {
                        sResult = GetAsBool().ToString();
                    }
                    break;

                case EValue.Char:
                    {
                        sResult = GetAsChar().ToString();
                    }
                    break;

                case EValue.Double:
                    {
                        sResult = GetAsDouble().ToString();
                    }
                    break;

                case EValue.Float:
                    {
                        sResult = GetAsFloat().ToString();
                    }
                    break;

                case EValue.Int:
                    {
                        sResult = GetAsInt().ToString();
                    }
                    break;

                case EValue.Long:
                    {
                        sResult = GetAsLong().ToString();
                    }
                    break;

                case EValue.Short:
                    {
                        sResult = GetAsShort().ToString();
                    }
                    break;

                case EValue.UChar:
                    {
                        sResult = GetAsUChar().ToString();
                    }
                    break;

                case EValue.UInt:
                    {
                        sResult = GetAsUInt().ToString();
                    }
                    break;

                case EValue.ULong:
                    {
                        sResult = GetAsULong().ToString();
                    }
                    break;

                case EValue.UShort:
                    {
                        sResult = GetAsUShort().ToString();
                    }
                    break;

                case EValue.BinaryData:
                    {
                        // Same hex layout as Dump but with no length limit, and each byte is
                        // followed by a space.
                        uint size = dataSize;
                        sResult = "";
                        for (uint i = 0; i < size; ++i)
                        {
                            sResult += string.Format("0x{0:X2} ", bufferPtr[dataPtrIndex + i]);
                        }
                    }
                    break;
            }

            return sResult;
        }

        public object GetAsObject()
        {
            // Returns the boxed value matching the frame's type, the counterpart of
            // SetValueWithCast; it stays null for types the switch does not list.
            object obj = null;
            switch (typeValue)
            {
                case EValue.CharString:
                    {
                        // Leaves out the last byte, where SetAsString puts the terminator.
                        // Math.Max keeps the count at 0 for a header-only buffer instead of going
                        // negative, and any remaining NULs are stripped.
                        obj = System.Text.Encoding.UTF8.GetString(m_pBuffer, (int)headerSize, Math.Max(0, m_pBuffer.Length - (int)headerSize - 1)).Replace("\0", "");
                    }
                    break;

                case EValue.Bool:
                    {
                        obj = GetAsBool();
                    }
                    break;

                case EValue.Char:
                    {
                        obj = GetAsChar();
                    }
                    break;

                case EValue.Double:
                    {
                        obj = GetAsDouble();
                    }
                    break;

                case EValue.Float:
                    {
                        obj = GetAsFloat();
                    }
                    break;

                case EValue.Int:
                    {
                        obj = GetAsInt();
                    }
                    break;

                case EValue.Long:
                    {
                        obj = GetAsLong();
                    }
                    break;

                case EValue.Short:
                    {
                        obj = GetAsShort();
                    }
                    break;

                case EValue.UChar:
                    {
                        obj = GetAsUChar();
                    }
                    break;

                case EValue.UInt:
                    {
                        obj = GetAsUInt();
                    }
                    break;

                case EValue.ULong:
                    {
                        obj = GetAsULong();
                    }
                    break;

                case EValue.UShort:
                    {
                        obj = GetAsUShort();
                    }
                    break;

                case EValue.BinaryData:
                    {
                        uint size = dataSize;
                        // Copies into a new array, so changing the result does not touch the
                        // frame's buffer.
                        byte[] arr = new byte[size];
                        for (uint i = 0; i < size; ++i)
                        {
                            arr[i] = bufferPtr[dataPtrIndex + i];
                        }
                        obj = arr;
                    }
                    break;
            }
            return obj;
        }

        // Is
        public bool IsCommand(EEveCommand eCmdType)
        {
            if (parameterID != (uint)eCmdType)
            {
                return false;
            }
            return true;
        }

        public bool IsScope(EProtocolDataFrameScope eScopeType)
        {
            if (scope != eScopeType)
            {
                return false;
            }
            return true;
        }

        // locals
        private byte[] m_pBuffer = new byte[headerSize];

        public Frame()
        {
            // задать начальное значение фрейма
            reset_buffer(headerSize);
            // An all-zero header has checksum 0, stored so that hasValidChk holds from
            // construction.
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void Reset()
        {
            // Any big frame shrinks back to 9 zero bytes, clearing scope, type and id, and the
            // matching checksum 0 is stored.
            reset_buffer(headerSize);
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        // Setters
        // Из 9-ти байт, попавших в сеть, вычислить фрейм
        public int SetFromHeader(byte[] p9bytes)
        {
            // Only an exact 9-byte header is accepted; any other length leaves the frame untouched
            // and returns BadSize.
            if (p9bytes.Length == headerSize)
            {
                // задать начальное значение фрейма
                reset_buffer(headerSize);
                // скопировать 9 байт в фрейм 
                System.Buffer.BlockCopy(p9bytes, 0, m_pBuffer, 0, (int)headerSize);
                // проверить этот пока неизвестный фрейм
                if (!hasValidChk)
                {
                    // On a bad checksum the received bytes stay in the 9-byte buffer as they are,
                    // and Chk is returned without resizing.
                    Console.WriteLine("[Invalid Checksum][" + Dump() + "]");
                    return (int)EError.Chk;
                }
                // интерпретируем пришедшие данные в соответстиве со спецификацией фрейма
                reinterpret_frame();

                // A big frame now has a zero-filled payload area of the announced size; nothing in
                // this method reads payload bytes from the network.
                return (int)EError.Ok;
            }
            return (int)EError.BadSize;
        }

        public void SetFrameScope(EProtocolDataFrameScope scope)
        {
            // Replaces only the low nibble of byte 0 and keeps the type's low nibble in the high
            // nibble.
            m_pBuffer[0] = (byte)(((byte)scope & 0xF) | (m_pBuffer[0] & 0xF0));
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        /// <summary>
        /// Rewrites only the type nibbles without resizing, so value setters size the buffer first.
        /// For example, type 0x2B puts B in the high nibble of byte 0 and 2 in the low nibble of
        /// byte 1.
        /// </summary>
        public void SetTypeValue(byte type)
        {
            m_pBuffer[0] = (byte)((m_pBuffer[0] & 0xF) | ((type & 0xF) << 4));
            m_pBuffer[1] = (byte)((m_pBuffer[1] & 0xF0) | ((type >> 4) & 0xF));
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetParameterID(uint prmID)
        {
            // BitConverter returns host byte order, and the packing below treats aBytes[0] as the
            // lowest byte.
            byte[] aBytes = BitConverter.GetBytes(prmID);

            // Each byte shifted left by 4 is truncated by the byte cast, so only its low nibble
            // reaches the high half, and bits above 19 of prmID are dropped. For example, 0x12345
            // gives byte 1 a high nibble of 5, byte 2 the value 0x34 and byte 3 the value 0x12.
            m_pBuffer[1] = (byte)((m_pBuffer[1] & 0xF) | (aBytes[0] << 4));
            m_pBuffer[2] = (byte)( ((aBytes[0] >> 4) & 0xF) | (aBytes[1] << 4));
            m_pBuffer[3] = (byte)( ((aBytes[1] >> 4) & 0xF) | (aBytes[2] << 4));
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetParameterID(EEdenSystemParameters sysParameterID)
        {
            SetParameterID((uint)sysParameterID);
        }

        // Values
        public void SetAsData(byte[] pData)
        {
            // данные могут быть любого размера, но
            // если меньше 4-х байт, то сделает "большой фрейм"
            uint size = (uint)(headerSize + pData.Length);
            // Sizes the buffer to header plus data, keeping bytes 0–3 and writing the length into
            // bytes 4–7 when the size changes. An empty array leaves a 9-byte buffer, which
            // dataSize and dataPtrIndex read as a 4-byte inline value.
            adjust_buffer(size);
            SetTypeValue((byte)EValue.BinaryData);
            System.Buffer.BlockCopy(pData, 0, m_pBuffer, (int)headerSize, pData.Length);
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsBool(bool val)
        {
            // When the buffer is already 9 bytes, adjust_buffer leaves it as it is, so the unused
            // bytes 5–7 are zeroed explicitly to clear any wider earlier value.
            adjust_buffer(headerSize);
            SetTypeValue((byte)EValue.Bool);
            m_pBuffer[4] = (byte)(val ? 1 : 0);
            m_pBuffer[5] = m_pBuffer[6] = m_pBuffer[7] = 0;
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsChar(char val)
        {
            adjust_buffer(headerSize);
            SetTypeValue((byte)EValue.Char);
            m_pBuffer[4] = (byte)val;
            m_pBuffer[5] = m_pBuffer[6] = m_pBuffer[7] = 0;
            m_pBuffer[8] = GetChk(m_pBuffer); 
        }

        public void SetAsUChar(byte val)
        {
            adjust_buffer(headerSize);
            SetTypeValue((byte)EValue.UChar);
            m_pBuffer[4] = val;
            m_pBuffer[5] = m_pBuffer[6] = m_pBuffer[7] = 0;
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsShort(short val)
        {
            adjust_buffer(headerSize);
            SetTypeValue((byte)EValue.Short);
            // Writes the low byte first into byte 4 and clears the upper two value bytes.
            m_pBuffer[4] = (byte)((val) & 0xFF);
            m_pBuffer[5] = (byte)((val >> 8) & 0xFF);
            m_pBuffer[6] = m_pBuffer[7] = 0;
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsUShort(ushort val)
        {
            adjust_buffer(headerSize);
            SetTypeValue((byte)EValue.UShort);
            m_pBuffer[4] = (byte)((val) & 0xFF);
            m_pBuffer[5] = (byte)((val >> 8) & 0xFF);
            m_pBuffer[6] = m_pBuffer[7] = 0;
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsInt(int val)
        {
            adjust_buffer(headerSize);
            SetTypeValue((byte)EValue.Int);
            m_pBuffer[4] = (byte)((val) & 0xFF);
            m_pBuffer[5] = (byte)((val >> 8) & 0xFF);
            m_pBuffer[6] = (byte)((val >> 16) & 0xFF);
            m_pBuffer[7] = (byte)(val >> 24);
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsUInt(uint val)
        {
            adjust_buffer(headerSize);
            SetTypeValue((byte)EValue.UInt);
            m_pBuffer[4] = (byte)((val) & 0xFF);
            m_pBuffer[5] = (byte)((val >> 8) & 0xFF);
            m_pBuffer[6] = (byte)((val >> 16) & 0xFF);
            m_pBuffer[7] = (byte)(val >> 24);
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsLong(long val)
        {
            adjust_buffer(headerSize);
            SetTypeValue((byte)EValue.Long);
            // Only the low 32 bits of val are written; for example, 0x1_0000_0005 is stored as 5.
            m_pBuffer[4] = (byte)((val) & 0xFF);
            m_pBuffer[5] = (byte)((val >> 8) & 0xFF);
            m_pBuffer[6] = (byte)((val >> 16) & 0xFF);
            m_pBuffer[7] = (byte)(val >> 24);
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsULong(ulong val)
        {
            adjust_buffer(headerSize);
            SetTypeValue((byte)EValue.ULong);
            // As with Long, only the low 32 bits of val reach bytes 4–7.
            m_pBuffer[4] = (byte)((val) & 0xFF);
            m_pBuffer[5] = (byte)((val >> 8) & 0xFF);
            m_pBuffer[6] = (byte)((val >> 16) & 0xFF);
            m_pBuffer[7] = (byte)(val >> 24);
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsFloat(float val)
        {
            adjust_buffer(headerSize);
            SetTypeValue((byte)EValue.Float);
            // Host byte order from BitConverter matches the BitConverter read in GetAsFloat.
            byte[] aBytes = BitConverter.GetBytes(val);
            m_pBuffer[4] = aBytes[0];
            m_pBuffer[5] = aBytes[1];
            m_pBuffer[6] = aBytes[2];
            m_pBuffer[7] = aBytes[3];
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsDouble(double val)
        {
            // Double is stored as a big frame with 8 bytes after the header, so reset_buffer
            // writes the length 8 into bytes 4–7 whenever the size changes.
            adjust_buffer(headerSize + 8);
            SetTypeValue((byte)EValue.Double);
            byte[] aBytes = BitConverter.GetBytes(val);
            m_pBuffer[headerSize + 0] = aBytes[0];
            m_pBuffer[headerSize + 1] = aBytes[1];
            m_pBuffer[headerSize + 2] = aBytes[2];
            m_pBuffer[headerSize + 3] = aBytes[3];
            m_pBuffer[headerSize + 4] = aBytes[4];
            m_pBuffer[headerSize + 5] = aBytes[5];
            m_pBuffer[headerSize + 6] = aBytes[6];
            m_pBuffer[headerSize + 7] = aBytes[7];
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        public void SetAsString(string str)
        {
            // A NUL terminator is appended before encoding, so "ab" becomes 3 bytes, a 12-byte
            // buffer and a stored length of 3; GetAsObject drops that last byte again.
            byte[] abStr = new System.Text.UTF8Encoding().GetBytes(str + '\0');
            adjust_buffer(headerSize + (uint)abStr.Length);
            SetTypeValue((byte)EValue.CharString);
            System.Buffer.BlockCopy(abStr, 0, m_pBuffer, (int)headerSize, abStr.Length);
            m_pBuffer[8] = GetChk(m_pBuffer);
        }

        /// <summary>
        /// Converts val according to the frame's current type, so that type must already be set,
        /// for example by SetFromHeader or SetTypeValue. Unboxing casts need the exact boxed type,
        /// so a boxed long given to an Int frame throws InvalidCastException rather than
        /// converting.
        /// </summary>
        public int SetValueWithCast(System.Object val)
        {
            if (val == null)
            {
                // A null value returns BadParam before anything is written.
                return (int)EError.BadParam;
            }
            switch (typeValue)
            {
                case EValue.CharString:
                    SetAsString(val.ToString());
                    break;
                case EValue.Bool:
                    SetAsBool((bool)val);
                    break;
                case EValue.Char:
                    SetAsChar((char)val);
                    break;
                case EValue.Double:
                    SetAsDouble((double)val);
                    break;
                case EValue.Float:
                    SetAsFloat((float)val);
                    break;
                case EValue.Int:
                    SetAsInt((int)val);
                    break;
                case EValue.Long:
                    SetAsLong((long)val);
                    break;
                case EValue.Short:
                    SetAsShort((short)val);
                    break;
                case EValue.UChar:
                    SetAsUChar((byte)val);
                    break;
                case EValue.UInt:
                    SetAsUInt((uint)val);
                    break;
                case EValue.ULong:
                    SetAsULong((ulong)val);
                    break;
                case EValue.UShort:
                    SetAsUShort((ushort)val);
                    break;

                case EValue.BinaryData:
                    {
                        // Binary frames store whatever bytes Utility.BinaryFormatter returns for
                        // val.
                        SetAsData(Utility.BinaryFormatter(val));
                    }
                    break;

                // Unlisted types return BadParam and leave the buffer unchanged.
                default: return (int)EError.BadParam;
            }

            return (int)EError.Ok;
        }

        // privats methodes
        private byte[] reset_buffer(uint size)
        {
            // At the same length the existing array is zeroed in place, length bytes included, and
            // kept.
            if (size == m_pBuffer.Length)
            {
                for (uint index = 0; index < size; ++index)
                {
                    m_pBuffer[index] = 0;
                }

                return m_pBuffer;
            }

            //если размер не отстойный, то
            if (size < headerSize)
            {
                // Sizes below the header are raised to 9, so the buffer always holds a full
                // header.
                size = headerSize;
            }

            // создать новый массив нужного размера
            m_pBuffer = new byte[size];
            // и заполнить его 0
            for (uint index = 0; index < size; ++index)
            {
                m_pBuffer[index] = 0;
            }

            // Only a big buffer gets a payload length, stored low byte first; for example, size 12
            // writes 03 00 00 00 into bytes 4–7.
            if (size > headerSize)
            {
                // уже в новом массиве ставим размер данных
                uint dataSize = size - headerSize;
                m_pBuffer[4] = (byte)((dataSize) & 0xFF);
                m_pBuffer[5] = (byte)((dataSize >> 8) & 0xFF);
                m_pBuffer[6] = (byte)((dataSize >> 16) & 0xFF);
                m_pBuffer[7] = (byte)(dataSize >> 24);
            }

            return m_pBuffer;
        }

        private byte[] adjust_buffer(uint size)
        {
            // Equal length changes nothing, not even bytes 4–8, so an existing payload or inline
            // value survives.
            if (size == m_pBuffer.Length)
            {
                return m_pBuffer;
            }

            // Bytes 0–3 hold scope, type and id, so they are saved across reset_buffer. Bytes 4–8
            // and the payload come back zeroed apart from the new length, which leaves the
            // checksum stale until the caller recomputes byte 8.
            byte[] aScope = new byte[4];
            aScope[0] = m_pBuffer[0];
            aScope[1] = m_pBuffer[1];
            aScope[2] = m_pBuffer[2];
            aScope[3] = m_pBuffer[3];

            reset_buffer(size);

            m_pBuffer[0] = aScope[0];
            m_pBuffer[1] = aScope[1];
            m_pBuffer[2] = aScope[2];
            m_pBuffer[3] = aScope[3];

            return m_pBuffer;
        }

        // интерпретируем пришедшие данные в соответстиве со спецификацией фрейма
        private bool reinterpret_frame()
        {
            // A small frame is complete within its 9 header bytes, so nothing needs resizing.
            if (isSmall)
            {
                return true;
            }

            uint dataSize = GetDataSize(m_pBuffer[4], m_pBuffer[5], m_pBuffer[6], m_pBuffer[7]);
            // checked throws OverflowException if 9 plus the announced length exceeds uint. Bytes
            // 0–3 are kept and bytes 4–7 are rewritten with the same length, so the recomputed
            // checksum equals the received one.
            adjust_buffer(checked(headerSize + dataSize));
            m_pBuffer[8] = GetChk(m_pBuffer);

            return true;
        }
    }
}
