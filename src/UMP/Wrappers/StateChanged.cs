/*
 * Event payload that carries the new MediaStates value of a state change.
 */
namespace UMP.Wrappers
{
    internal struct StateChanged
    {
        public MediaStates NewState;
    }
}
