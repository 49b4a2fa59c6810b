/*
 * Summarises a scheduled event as a day mask, an hour and minute pair, a mode byte and a disable
 * switch. Separate callbacks handle editing the time, editing the value, the state and the mode.
 * Row components are attached through AddComponent, with one overload per row controller type.
 * GetValue returns the summary value as a string, and CloseEditMode ends editing.
 */
using static syvelin.Eden.SceneGraph;
using UnityEngine;

public interface syvelinIGui3dEveEventSummaryProController : syvelinIGui3dBaseController
{
    int maskDays { get; set; }
    /// <summary>
    /// hours and minutes are bytes, so the type accepts 0 to 255; nothing in this contract limits
    /// them to a clock range.
    /// </summary>
    byte hours { get; set; }
    byte minutes { get; set; }
    bool disable { get; set; }
    byte mode { get; set; }
    bool isModeEnable { get; set; }
    syvelinGui3dEveEventSummaryProControllerEvent onEditTimeCallback { get; set; }
    syvelinGui3dEveEventSummaryProControllerEvent onEditValueCallback { get; set; }
    syvelinGui3dEveEventSummaryProControllerEvent onStateCallback { get; set; }
    syvelinGui3dEveEventSummaryProControllerEvent onModeCallback { get; set; }
    void AddComponent(syvelinIGui3dEveRowSwitchProController cmp);
    void AddComponent(syvelinIGui3dEveRowChronothermostatProController cmp);
    void AddComponent(syvelinIGui3dEveRowRemoteScenarioProController cmp);
    /// <summary>
    /// Of the twelve AddComponent overloads, only the RGB one takes extra arguments: a list of
    /// Color32 presets and a title string.
    /// </summary>
    void AddComponent(syvelinIGui3dEveRowRGBProController cmp, System.Collections.Generic.List<UnityEngine.Color32> presetColors, string title);
    void AddComponent(syvelinIGui3dEveRowLockProController cmp);
    void AddComponent(syvelinIGui3dEveRowPulseProController cmp);
    void AddComponent(syvelinIGui3dEveRowDropDownProController cmp);
    void AddComponent(syvelinIGui3dEveRowScenarioProController cmp);
    void AddComponent(syvelinIGui3dEveRowSeekerProController cmp);
    void AddComponent(syvelinIGui3dEveRowShutterProController cmp);
    void AddComponent(syvelinIGui3dEveRowSliderProController cmp);
    void AddComponent(syvelinIGui3dEveRowTunerProController cmp);
    Color32 lineColor { get; set; }

    string GetValue();
    void CloseEditMode();
}
