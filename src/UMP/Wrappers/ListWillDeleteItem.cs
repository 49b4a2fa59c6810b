/*
 * Event payload: the native pointer and list index of an item about to be deleted.
 */
using System;

namespace UMP.Wrappers
{
    internal struct ListWillDeleteItem
    {
        public IntPtr Item;
        public int Index;
    }
}
