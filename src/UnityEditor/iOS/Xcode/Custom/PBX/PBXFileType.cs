/*
 * Internal categories of Xcode project file entries, with NotBuildable as the zero value.
 */
namespace UnityEditor.iOS.Xcode.Custom.PBX
{
    internal enum PBXFileType
    {
        NotBuildable,
        Framework,
        Source,
        Resource,
        CopyFile,
        ShellScript,
    }
}
