/*
 * Event payload that holds a native pointer to the newly added child item.
 */
using System;

namespace UMP.Wrappers
{
    internal struct SubitemAdded
    {
        public IntPtr NewChild;
    }
}
