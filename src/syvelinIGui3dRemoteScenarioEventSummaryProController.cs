/*
 * Declares a remote scenario event summary contract with two event slots and an option icon
 * setter. It has AddComponent overloads for twelve row controller types, an id and a component
 * label, a string GetValue, and an offset that can be read and set.
 */
using UnityEngine;
using System;

public interface syvelinIGui3dRemoteScenarioEventSummaryProController : syvelinIGui3dBaseController
{
    syvelinGui3dRemoteScenarioEventSummaryProControllerEvent onOptionClicked { get; set; }
    syvelinGui3dRemoteScenarioEventSummaryProControllerEvent onEditValueCallback { get; set; }
    //---
    void setOptionIcon(IconModel icon);
    void AddComponent(syvelinIGui3dEveRowSwitchProController cmp);
    void AddComponent(syvelinIGui3dEveRowChronothermostatProController cmp);
    void AddComponent(syvelinIGui3dEveRowRemoteScenarioProController cmp);
    /// <summary>
    /// Only the RGB row overload takes extra arguments: a List of Color32 preset colors and a title
    /// string.
    /// </summary>
    void AddComponent(syvelinIGui3dEveRowRGBProController cmp, System.Collections.Generic.List<Color32> presetColors, string title);
    void AddComponent(syvelinIGui3dEveRowLockProController cmp);
    void AddComponent(syvelinIGui3dEveRowPulseProController cmp);
    void AddComponent(syvelinIGui3dEveRowDropDownProController cmp);
    void AddComponent(syvelinIGui3dEveRowScenarioProController cmp);
    void AddComponent(syvelinIGui3dEveRowSeekerProController cmp);
    void AddComponent(syvelinIGui3dEveRowShutterProController cmp);
    void AddComponent(syvelinIGui3dEveRowSliderProController cmp);
    void AddComponent(syvelinIGui3dEveRowTunerProController cmp);
    //---
    string id { get; set; }
    string componentLabel { get; set; }

    string GetValue();
    //---
    void setOffset(TimeSpan offset);
    TimeSpan getOffset();
   
}
