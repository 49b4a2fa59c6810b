/*
 * Xcode source tree kinds that a project path can be based on, with Absolute as zero.
 */
namespace UnityEditor.iOS.Xcode.Custom
{
    public enum PBXSourceTree
    {
        Absolute,
        Source,
        Group,
        Build,
        Developer,
        Sdk
    }
}
