using UnityEngine;

/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveRowRemoteScenarioProEvent(syvelinIGui3dEveRowRemoteScenarioProController sender);

/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveRowRemoteScenarioProValueEvent(syvelinIGui3dEveRowRemoteScenarioProController sender, syvelin.Eden.ESceneRecorderState eState);

/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveRowRemoteScenarioProModeEvent(syvelinIGui3dEveRowRemoteScenarioProController sender, syvelin.Eden.ESceneRecorderPlayMode eState);
