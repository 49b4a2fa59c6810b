// Stand-in for the home-automation server: the frame format the client speaks (src/syvelin/Eden/Frame.cs).
// 9-byte header, little-endian: b0 low nibble = scope, value type split over b0 high / b1 low nibble,
// 20-bit parameter id in b1 high nibble, b2, b3; b4..b7 = small value or payload length; b8 = XOR of b0..b7.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace EveServer
{
    enum Scope : byte { Read = 0, Write = 1, Response = 2, Physical = 3 }

    // Value-type codes (the client's EValue); types up to Float travel inside the 9-byte header.
    static class T
    {
        public const byte UnKnown = 0, Bool = 1, Char = 2, UChar = 3, Short = 4, UShort = 5, Int = 6, UInt = 7,
            Long = 8, ULong = 9, Float = 10, Double = 11, CharString = 12, BinaryData = 13;
        public static readonly string[] Names = { "UnKnown", "Bool", "Char", "UChar", "Short", "UShort", "Int", "UInt",
            "Long", "ULong", "Float", "Double", "CharString", "BinaryData" };
        public static byte Parse(string name) { int i = Array.FindIndex(Names, n => n.Equals(name, StringComparison.OrdinalIgnoreCase)); return i < 0 ? UnKnown : (byte)i; }
    }

    // A typed value: 4 bytes for small types, the payload for big ones.
    sealed class Value
    {
        public byte Type;
        public byte[] Data;
        public Value(byte type, byte[] data) { Type = type; Data = data; }

        public static Value Str(string s) { return new Value(T.CharString, Encoding.UTF8.GetBytes(s + "\0")); }
        public static Value Small(byte type, uint v) { return new Value(type, BitConverter.GetBytes(v)); }

        // Text to value of the given type, as the scene JSON and the control commands write it.
        public static Value Parse(byte type, string s)
        {
            var ci = CultureInfo.InvariantCulture;
            switch (type)
            {
                case T.CharString: return Str(s);
                case T.Float: return new Value(type, BitConverter.GetBytes(float.Parse(s, ci)));
                case T.Double: return new Value(type, BitConverter.GetBytes(double.Parse(s, ci)));
                case T.BinaryData: return new Value(type, Convert.FromHexString(s.Replace(" ", "")));
                case T.Bool: return Small(type, s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1u : 0u);
                case T.Char: case T.Short: case T.Int: case T.Long: return Small(type, (uint)int.Parse(s, ci));
                default:
                    // "#RRGGBB": a colour, packed as the client packs colours (red in the low byte).
                    if (s.StartsWith("#")) { uint c = uint.Parse(s.Substring(1), NumberStyles.HexNumber); return Small(type, (c >> 16 & 0xFF) | (c & 0xFF00) | (c & 0xFF) << 16); }
                    return Small(type, uint.Parse(s, ci));
            }
        }

        public override string ToString()
        {
            switch (Type)
            {
                case T.CharString: return Encoding.UTF8.GetString(Data).TrimEnd('\0');
                case T.Float: return BitConverter.ToSingle(Data, 0).ToString(CultureInfo.InvariantCulture);
                case T.Double: return BitConverter.ToDouble(Data, 0).ToString(CultureInfo.InvariantCulture);
                case T.BinaryData: return Convert.ToHexString(Data);
                case T.UChar: case T.Bool: case T.Char: return Data[0].ToString();
                default: return BitConverter.ToUInt32(Data, 0).ToString();
            }
        }
    }

    sealed class Frame
    {
        public Scope Scope;
        public uint Id;
        public Value Val;

        public Frame(Scope scope, uint id, Value val) { Scope = scope; Id = id; Val = val; }
        public static Frame Str(Scope scope, uint id, string s) { return new Frame(scope, id, Value.Str(s)); }
        public static Frame UChar(Scope scope, uint id, byte b) { return new Frame(scope, id, Value.Small(T.UChar, b)); }

        public byte Type { get { return Val.Type; } }
        public string Text { get { return Val.ToString(); } }
        public uint UInt { get { return BitConverter.ToUInt32(Val.Data, 0); } }
        static bool IsSmall(byte type) { return type <= T.Float; }

        public byte[] ToBytes()
        {
            bool small = IsSmall(Val.Type);
            byte[] b = new byte[small ? 9 : 9 + Val.Data.Length];
            b[0] = (byte)(((byte)Scope & 0xF) | ((Val.Type & 0xF) << 4));
            b[1] = (byte)(((Val.Type >> 4) & 0xF) | (int)((Id & 0xF) << 4));
            b[2] = (byte)((Id >> 4) & 0xFF);
            b[3] = (byte)((Id >> 12) & 0xFF);
            if (small) Array.Copy(Val.Data, 0, b, 4, Math.Min(4, Val.Data.Length));
            else { BitConverter.GetBytes((uint)Val.Data.Length).CopyTo(b, 4); Val.Data.CopyTo(b, 9); }
            for (int i = 0; i < 8; i++) b[8] ^= b[i];
            return b;
        }

        // Reads one frame; null when the peer has closed. A bad checksum throws.
        public static Frame Read(Stream s)
        {
            byte[] h = new byte[9];
            if (!Fill(s, h)) return null;
            byte chk = 0;
            for (int i = 0; i < 8; i++) chk ^= h[i];
            if (chk != h[8]) throw new IOException("bad checksum");
            byte type = (byte)(((h[0] >> 4) & 0xF) | ((h[1] & 0xF) << 4));
            uint id = ((uint)(h[2] | (h[3] << 8)) << 4 | (uint)(h[1] >> 4)) & 0xFFFFF;
            byte[] data;
            if (IsSmall(type)) { data = new byte[4]; Array.Copy(h, 4, data, 0, 4); }
            else { data = new byte[BitConverter.ToUInt32(h, 4)]; if (!Fill(s, data)) return null; }
            return new Frame((Scope)(h[0] & 0xF), id, new Value(type, data));
        }

        static bool Fill(Stream s, byte[] buf)
        {
            for (int n = 0; n < buf.Length; )
            {
                int k = s.Read(buf, n, buf.Length - n);
                if (k <= 0) return false;
                n += k;
            }
            return true;
        }

        public override string ToString() { return "[" + Scope + "][" + T.Names[Math.Min((int)Val.Type, 13)] + "][" + Id + "][" + Trim(Text) + "]" + (Val.Type == T.BinaryData ? " " + Val.Data.Length + " bytes" : ""); }
        static string Trim(string s) { return s.Length > 120 ? s.Substring(0, 120) + "…" : s; }
    }
}
