/*
 * Event record: an EventTypes tag, an object pointer, then a MediaDescriptorUnion payload.
 */
using System;

namespace UMP.Wrappers
{
    internal struct EventStruct
    {
        public EventTypes Type;

        public IntPtr PObj;

        public MediaDescriptorUnion MediaDescriptor;
    }
}
