// Stand-in for the Universal Media Player asset's helper types that src/UMP's own files name
// (listener interfaces and native-event wrappers). Nothing in src/ reads their members, so they are
// declared without any.
namespace UMP
{
    public class MediaTrackInfo { }

    public enum MediaStates { }

    public enum MediaMetadatas { }

    public class PlayerManagerLogs
    {
        public class PlayerLog { }
    }
}

namespace UMP.Wrappers
{
    internal enum EventTypes { }

    internal struct MediaDescriptorUnion { }
}
