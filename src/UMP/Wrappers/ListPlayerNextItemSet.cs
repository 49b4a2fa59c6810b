/*
 * Event payload that holds a native pointer to the item the list player set next.
 */
using System;

namespace UMP.Wrappers
{
    internal struct ListPlayerNextItemSet
    {
        public IntPtr Item;
    }
}
