/*
 * Callback signatures for 3d GUI parts. Button up, down, lost and click callbacks pass the button
 * controller, and button box selection adds an id. The rest cover dimmer and color value changes
 * and list content and selection updates.
 */
using static syvelin.Eden.SceneGraph;

public delegate void syvelinButtonOnUpCallback(syvelinIGui3dButtonController oBtn);
public delegate void syvelinButtonOnDownCallback(syvelinIGui3dButtonController oBtn);
public delegate void syvelinButtonOnLostCallback(syvelinIGui3dButtonController oBtn);
public delegate void syvelinButtonOnClickedCallback(syvelinIGui3dButtonController oBtn);
public delegate void syvelinButtonsBoxSelectCallback(syvelinIGui3dButtonController oBtn, int id);
public delegate void syvelinButtonsBoxDeselectCallback(syvelinIGui3dButtonController oBtn, int id);
/// <summary>
/// The switch callback passes a byte, while the intensity callbacks pass a float.
/// </summary>
public delegate void syvelinDimmerSwitchOnChangedCallback(byte newValue);
public delegate void syvelinDimmerOnIntensityChangedCallback(float newValue);
public delegate void syvelinDimmerOnIntensityChangedEndCallback(float newValue);
public delegate void syvelinColorOnChangeCallback(UnityEngine.Color color);
public delegate void syvelinGui3dListOnContentUpdateChangeCallback(syvelinIGui3dListController sender, UnityEngine.Vector3 normalizedPosition);
/// <summary>
/// Passes both the newly selected controller and the one that lost selection.
/// </summary>
public delegate void syvelinGui3dListOnSelectionChangeCallback(syvelinIGui3dListController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost);
