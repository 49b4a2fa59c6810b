/*
 * Describes a row control whose value is a syvelin.Eden.ESceneRecorderState, read with GetValue
 * and written with SetValue, alongside a play mode pushed in through SetPlayMode. It also keeps a
 * list of child controllers, managed by addItemToList, removeItemToList, removeItemsToList and
 * GetItems. Callbacks cover value change, list opening and closing, play mode, snapshot and
 * component clicks.
 */
using System.Collections.Generic;

public interface syvelinIGui3dEveRowRemoteScenarioProController : syvelinIGui3dBaseController {
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    bool isRemoteScenarioGfxActive { get; }
    bool isRemoteScenarioListGfxActive { get; }
    syvelin.Eden.ESceneRecorderState GetValue();
    syvelinGui3dEveRowRemoteScenarioProValueEvent onValueChangeCallback { get; set; }
    syvelinGui3dEveRowRemoteScenarioProEvent onListButtonClickedCallback { get; set; }
    syvelinGui3dEveRowRemoteScenarioProEvent onCloseListCallback { get; set; }
    /// <summary>
    /// Reports a play mode outward; SetPlayMode below is the matching way to push one in.
    /// </summary>
    syvelinGui3dEveRowRemoteScenarioProModeEvent onPlayModeCallback { get; set; }
    syvelinGui3dEveRowRemoteScenarioProEvent onSnapshotClickedCallback { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    IconModel GetIcon();
    void DisableAllInteraction(bool value);
    void SetValue(syvelin.Eden.ESceneRecorderState Newvalue);
    void SetIcon(IconModel icon);
    syvelinIGui3dMesh remoteScenarioMesh { get; }
    void addItemToList(syvelinIGui3dBaseController item);
    void removeItemToList(syvelinIGui3dBaseController item);
    void removeItemsToList();
    List<syvelinIGui3dBaseController> GetItems();
    void SetPlayMode(syvelin.Eden.ESceneRecorderPlayMode playMode);
}
