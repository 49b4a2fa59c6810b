/*
 * Declares a garden row contract with three event slots, a string-to-string zones map, a get-only
 * int for the selected zone, a manualState flag, and get and set calls for GardenModel data.
 */
using UnityEngine;
using System.Collections.Generic;

public interface syvelinIGui3dRowGardenProController : syvelinIGui3dBaseController
{
    syvelinGui3dRowGardenProControllerEvent onManualStateStateChange { get; set; }
    syvelinGui3dRowGardenProControllerEvent onZoneChange { get; set; }
    syvelinGui3dRowGardenProControllerEvent onDeleteClicked { get; set; }
    //---
    Dictionary<string, string> zones { get; set; }
    int selectedZone { get; }
    bool manualState { get; set; }

    GardenModel GetData();
    /// <summary>
    /// SetData defaults both firstCreation and useMinutes to false when they are omitted.
    /// </summary>
    void SetData(GardenModel data, bool firstCreation = false, bool useMinutes = false);
}
