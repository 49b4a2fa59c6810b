/*
 * Holds a list of force-timer rows. Rows are added either as ready controllers or through
 * addEvent, which takes a row style and returns a row controller. removeAllItemToList clears the
 * list, and GetData returns ForceTimerModel entries.
 */
using static syvelin.Eden.SceneGraph;
using System.Collections.Generic;
using UnityEngine;

public interface syvelinIGui3dEveForceTimerProController : syvelinIGui3dBaseController
{
    void addItemToList(syvelinIGui3dEveRowForceTimerProController item);
    /// <summary>
    /// rowStyle defaults to StartEndDate when omitted.
    /// </summary>
    syvelinIGui3dEveRowForceTimerProController addEvent(EForceTimerRowStyle rowStyle = EForceTimerRowStyle.StartEndDate);
    void removeAllItemToList();

    syvelinGui3dEveForceTimerProEvent onBackCallback { set; get; }
    syvelinGui3dEveForceTimerProEvent onAddCallback { set; get; }

    string label { get; set; }

    bool useCustomRowStyle { get; set; }

    List<ForceTimerModel> GetData();
}
