/*
 * Event payload that holds a native pointer to the snapshot filename, not a managed string.
 */
using System;

namespace UMP.Wrappers
{
    internal struct PlayerSnapshotTaken
    {
        public IntPtr Filename;
    }
}
