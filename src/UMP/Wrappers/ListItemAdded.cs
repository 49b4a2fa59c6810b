/*
 * Event payload: a native pointer to the added item and its index in the list.
 */
using System;

namespace UMP.Wrappers
{
    internal struct ListItemAdded
    {
        public IntPtr Item;
        public int Index;
    }
}
