using syvelin.Eden;

/// <summary>
/// All four callbacks are settable, so a caller can replace any of them between builds.
/// </summary>
public interface syvelinIEdenScenePlantController
{
    // Access
    syvelinEdenScenePlantController.PtrOnNavigatorChangeCallback onNavigatorChangeCallback { get; set; }
    syvelinEdenScenePlantController.PtrOnStartBuildCallback onStartBuildCallback { get; set; }
    syvelinEdenScenePlantController.PtrOnEndBuildCallback onEndBuildCallback { get; set; }
    syvelinEdenScenePlantController.PtrOnLogoutCallback onLogoutCallback { get; set; }

    // Public functions
    void StartBuild(syvelinIEdenClientController client, string strDbPath, string strUser);
    void StopBuild();
    void DispatchData(IFrame iFrame);
    void RefreshValues();
    /// <summary>
    /// The same call pauses when given true and resumes when given false.
    /// </summary>
    void Pause(bool bPause);
    void SetStateMode(string strMode);
}
