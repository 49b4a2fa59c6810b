/*
 * Describes a chronothermostat with a value range and step, temperatures as a float array, an
 * on/off state as a bool, four icons, and callbacks for all temperatures, one temperature and the
 * state.
 */
using UnityEngine;

public interface syvelinIGui3dEveChronothermostatProController : syvelinIGui3dBaseController
{
    // Properties
    float valueMin { get; set; }
    float valueMax { get; set; }
    float valueStep { get; set; }

    /// <summary>
    /// SetValue is overloaded by argument type. float[] sets the temperatures, which
    /// GetTemperaturesValue reads back. bool sets the state, which GetStateValue reads back.
    /// </summary>
    void SetValue(float[] value);
    void SetValue(bool newState);
    void SetIcon(IconModel iconEdit, IconModel iconCopy, IconModel iconPaste, IconModel iconSwitch);

    float[] GetTemperaturesValue();
    bool GetStateValue();

    // Callbacks to assign
    syvelinGui3dEveChronothermostatTemperaturesChangeProEvent onTemperaturesChangeCallback { get; set; }

    syvelinGui3dEveChronothermostatTemperatureChangeProEvent onTemperatureChangeCallback { get; set; }

    syvelinGui3dEveChronothermostatStateChangeProEvent onStateChangeCallback { get; set; }
}
