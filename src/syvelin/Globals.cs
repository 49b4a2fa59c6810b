using System;
using System.IO;
using System.Text;

namespace syvelin
{
    /// <summary>Process-wide settings: the per-user data folder, path separator, text encoding and byte helpers.</summary>
    public static class Globals
    {
        static string s_directoryUserData = null;

        /// <summary>The folder where setting.eden and the downloaded projects live; the host or tests may point it elsewhere.</summary>
        public static string DirectoryUserData
        {
            get
            {
                if (s_directoryUserData == null)
                {
                    s_directoryUserData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "jalrovex");
                    Directory.CreateDirectory(s_directoryUserData);
                }
                return s_directoryUserData;
            }
            set { s_directoryUserData = value; }
        }

        public static char DirectorySeparatorChar { get { return Path.DirectorySeparatorChar; } }

        public static Encoding encoding { get { return Encoding.UTF8; } }

        /// <summary>Little-endian word: low byte first.</summary>
        public static ushort MakeWord(byte low, byte high)
        {
            return (ushort)(low | (high << 8));
        }

        public static uint MakeDWord(ushort low, ushort high)
        {
            return (uint)low | ((uint)high << 16);
        }
    }
}
