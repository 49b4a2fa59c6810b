/*
 * Event payload that names which MediaMetadatas entry changed for the media.
 */
namespace UMP.Wrappers
{
    internal struct MetaChanged
    {
        public MediaMetadatas MetaType;
    }
}
