/*
 * Internal contract for wrappers that expose a read-only integer NativeIndex.
 */
namespace UMP.Wrappers
{
    internal interface IWrapperNative
    {
        int NativeIndex { get; }
    }
}
