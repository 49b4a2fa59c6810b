using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace syvelin
{
    /// <summary>File, hash, text and buffer helpers shared by the client.</summary>
    public static class Utility
    {
        // Key of the stored account fields: the MD5 of this constant (two-key TripleDES).
        const string CRYPT_KEY = "syvelin.Storage.Data.Setting";

        public static bool FileExists(string path) { return File.Exists(path); }

        public static void FileDelete(string path) { File.Delete(path); }

        public static void FileMove(string source, string destination) { File.Move(source, destination); }

        /// <summary>MD5 of a file's content as lowercase hex.</summary>
        public static string GetMD5File(string path)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                return Convert.ToHexString(md5.ComputeHash(stream)).ToLowerInvariant();
            }
        }

        public static string Base64Encode(string text)
        {
            return Convert.ToBase64String(Globals.encoding.GetBytes(text));
        }

        public static string Base64Decode(string base64)
        {
            return Globals.encoding.GetString(Convert.FromBase64String(base64));
        }

        static TripleDES crypt_algorithm()
        {
            TripleDES des = TripleDES.Create();
            using (MD5 md5 = MD5.Create())
                des.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(CRYPT_KEY));
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.PKCS7;
            return des;
        }

        /// <summary>Reversible encryption of a stored text field (base64 output). The same input always gives the same output, so encrypted names can be looked up.</summary>
        public static string CryptMD5String(string text)
        {
            if (text == null) return null;
            using (TripleDES des = crypt_algorithm())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string DecryptMD5String(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            using (TripleDES des = crypt_algorithm())
            {
                byte[] data = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>The bytes of a value sent as BinaryData.</summary>
        public static byte[] BinaryFormatter(object value)
        {
            byte[] bytes = value as byte[];
            if (bytes != null) return bytes;
            return Globals.encoding.GetBytes(value.ToString());
        }

        /// <summary>A short text describing an exception, handed to error callbacks.</summary>
        public static string SynthesizeException(Exception e)
        {
            return e.GetType().Name + ": " + e.Message;
        }

        public static bool StringToDouble(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>Index of the first occurrence of pattern in buffer[start, end), or -1.</summary>
        public static int Find(byte[] buffer, byte[] pattern, int start, int end)
        {
            for (int i = start; i <= end - pattern.Length; i++)
            {
                int k = 0;
                while (k < pattern.Length && buffer[i + k] == pattern[k]) k++;
                if (k == pattern.Length) return i;
            }
            return -1;
        }
    }
}
