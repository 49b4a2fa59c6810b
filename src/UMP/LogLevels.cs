namespace UMP
{
    /// <summary>
    /// Disable is zero; numbers differ from UMP.Wrappers.LogLevels, so never cast between them.
    /// </summary>
    public enum LogLevels : int
    {
        /// <summary>
        /// disable logs
        /// </summary>
        Disable = 0,

        /// <summary>
        /// debug log level
        /// </summary>
        Debug,

        /// <summary>
        /// error log level
        /// </summary>
        Error,

        /// <summary>
        /// warning log level
        /// </summary>
        Warning
    }
}
