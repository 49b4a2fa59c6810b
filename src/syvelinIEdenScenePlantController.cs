/*
 * Declares the calls a scene controller exposes: build start and stop, frame dispatch, refresh,
 * pause, state mode, init, teardown and per-frame update.
 */
using UnityEngine;
using syvelin.Eden;
using syvelin.Unity.Gui;

public partial interface syvelinIEdenScenePlantController
{
    void StartBuild(syvelinIEdenClientController client, string strDbPath, string strUser);

    void StopBuild();
    
    void DispatchData(IFrame iFrame);
    
    void RefreshValues();
    
    void Pause(bool bPause);

    void SetStateMode(string strMode);

    void Init(Transform oParent);

    void Term();

    void Update();
}
