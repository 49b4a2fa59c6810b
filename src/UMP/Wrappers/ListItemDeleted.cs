/*
 * Event payload: a native pointer to the deleted item and its index in the list.
 */
using System;

namespace UMP.Wrappers
{
    internal struct ListItemDeleted
    {
        public IntPtr Item;
        public int Index;
    }
}
