/*
 * Event payload that holds a native pointer to the player's newly set media.
 */
using System;

namespace UMP.Wrappers
{
    internal struct PlayerMediaChanged
    {
        public IntPtr NewMedia;
    }
}
