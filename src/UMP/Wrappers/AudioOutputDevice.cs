/*
 * Sequential native audio output device record: a NextDevice pointer, then Device and Description
 * marshalled as ANSI strings.
 */
using System;
using System.Runtime.InteropServices;

namespace UMP.Wrappers
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct AudioOutputDevice
    {
        public IntPtr NextDevice;

        [MarshalAs(UnmanagedType.LPStr)]
        public string Device;

        [MarshalAs(UnmanagedType.LPStr)]
        public string Description;
    }
}
