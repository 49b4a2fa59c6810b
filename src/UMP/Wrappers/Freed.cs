/*
 * Event payload that carries a single native pointer field named Md.
 */
using System;

namespace UMP.Wrappers
{
    internal struct Freed
    {
        public IntPtr Md;
    }
}
