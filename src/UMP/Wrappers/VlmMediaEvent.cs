/*
 * Event payload that holds native pointers to a media name and an instance name.
 */
using System;

namespace UMP.Wrappers
{
    internal struct VlmMediaEvent
    {
        public IntPtr MediaName;
        public IntPtr InstanceName;
    }
}
