using System;

/// <summary>
/// Android storage paths. Android publishes the shared storage root in EXTERNAL_STORAGE; elsewhere
/// there is none and reading the path throws.
/// </summary>
public static class AndroidUtility
{
    public static string CurrentSDCardPath
    {
        get
        {
            string path = Environment.GetEnvironmentVariable("EXTERNAL_STORAGE");
            if (string.IsNullOrEmpty(path)) throw new PlatformNotSupportedException("No external storage");
            return path;
        }
    }
}
