/*
 * Irrigation row that wraps a base row and keeps garden rows, added with AddNewGardenRow, removed
 * with RemoveGardenRow and exposed as base controllers through garderRows. GetData returns
 * GardenModel entries. Events report the pop-up opening and closing, child-component clicks and
 * clicks on the add-row control.
 */
using static syvelin.Eden.SceneGraph;
using System.Collections.Generic;
using UnityEngine;

public interface syvelinIGui3dEveIrrigationRowProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveIrrigationRowProEvent onIrrigationPopUpClick { set; get; }
    syvelinGui3dEveIrrigationRowProEvent onIrrigationPopUpClose { set; get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { set; get; }
    syvelinGui3dEveRowChildComponentProEvent onAddRowClickedCallback { set; get; }
    bool isArrowSubMenuVisible { set; get; }
    bool isTimerMode { set; get; }
    bool isDisable { set; get; }
    bool isHide { set; get; }
    void SetIcon(IconModel icon);
    void AddNewGardenRow(syvelinIGui3dRowGardenProController item);
    void RemoveGardenRow(syvelinIGui3dRowGardenProController item);

    List<syvelinIGui3dBaseController> garderRows { get; }
    List<GardenModel> GetData();
}
