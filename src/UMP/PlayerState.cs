namespace UMP
{
    /// <summary>
    /// Members take consecutive implicit values from Empty = 0 up to SnapshotTaken = 12.
    /// </summary>
    public enum PlayerState : int
    {
        // Note: You should never change the order and number of this enum

        /// <summary>
        /// The initial state of every player object
        /// does not mean stopped, but that the object is empty
        /// </summary>
        Empty = 0,

        /// <summary>
        /// Opening (Loading) state between Stopped or Ended and Open
        /// </summary>
        Opening,

        /// <summary>
        /// Buffering state between Open and Stopped
        /// </summary>
        Buffering,

        /// <summary>
        /// ImageReady = 3, so Prepared is 4 and Playing is 5.
        /// </summary>
        ImageReady,

        /// <summary>
        /// Prepared state between Opening and Playing
        /// </summary>
        Prepared,

        /// <summary>
        /// Playing state between Open and Paused, Stopped or Ended
        /// </summary>
        Playing,

        /// <summary>
        /// Paused state between Playing and Open
        /// </summary>
        Paused,

        /// <summary>
        /// Stopped state between Opening, Playing or Ended and Open
        /// </summary>
        Stopped,

        /// <summary>
        /// The video playback has reached the end and has stopped
        /// </summary>
        EndReached,

        /// <summary>
        /// EncounteredError = 9, then TimeChanged = 10, PositionChanged = 11, SnapshotTaken = 12.
        /// </summary>
        EncounteredError,

        TimeChanged,

        PositionChanged,

        SnapshotTaken
    }
}
