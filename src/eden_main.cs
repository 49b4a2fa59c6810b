/// <summary>
/// Version of the Eden client, shown in the about and info screens. syvelin/Main.cs holds the
/// Unity start class of that name only in editor and device builds.
/// </summary>
public static class eden_main
{
    public static string VERSION = "1.5.5 (14/04/2016) 22:10";
}
