namespace UMP.Wrappers
{
    /// <summary>
    /// Explicit values 0 to 3; ParsedChanged.NewStatus holds them as a raw int.
    /// </summary>
    internal enum ParsedStatus : int
    {
        /// status value (for input item parsed)
        /// preparsing was skipped for this item (e.g. not local file)

        Skipped = 0,

        /// preparsing failed for this item (e.g. invalid)
        Failed = 1,

        /// preparsing timed out for this item
        Timeout = 2,

        /// preparsing was successful for this item
        Done = 3,
    }
}
