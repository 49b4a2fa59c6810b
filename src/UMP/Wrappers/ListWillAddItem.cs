/*
 * Event payload: the native pointer and list index of an item about to be added.
 */
using System;

namespace UMP.Wrappers
{
    internal struct ListWillAddItem
    {
        public IntPtr Item;
        public int Index;
    }
}
