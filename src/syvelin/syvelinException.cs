using System;

namespace syvelin
{
    /// <summary>An error of the Eden layer, carrying its EError code.</summary>
    public class syvelinException : Exception
    {
        public EError errorNumber { get; private set; }

        public syvelinException(EError error, string message) : base(message)
        {
            errorNumber = error;
        }
    }
}
