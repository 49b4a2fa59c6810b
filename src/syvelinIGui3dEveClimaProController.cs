/*
 * Describes a climate control built from sub-controls: five drop-downs (mode, fan speed, season,
 * vertical and horizontal vane position), on and off scenario rows, an on/off switch row, a tuner
 * row, a chronothermostat row and a temperature value text. temperatureLabel and
 * isTemperatureEnabled are settable.
 */
using UnityEngine;

public interface syvelinIGui3dEveClimaProController : syvelinIGui3dBaseController
{
    // Properties
    syvelinIGui3dDropDownProController ModeDropDown { get; }
    syvelinIGui3dDropDownProController FanSpeedDropDown { get; }
    syvelinIGui3dDropDownProController SeasonDropDown { get; }
    syvelinIGui3dDropDownProController VerticalVanePositionDropDown { get; }
    syvelinIGui3dDropDownProController HorizontalVanePositionDropDown { get; }

    syvelinIGui3dEveRowScenarioProController SwitchOnScenario { get; }
    syvelinIGui3dEveRowScenarioProController SwitchOffScenario { get; }
    syvelinIGui3dEveRowSwitchProController SwitchOnOff { get; }
    syvelinIGui3dEveRowTunerProController Tuner { get; }

    syvelinIGui3dEveRowChronothermostatProController Chronothermostat { get; }

	syvelinIGui3dTextProController TextTemperatureValue { get; }

    string temperatureLabel { get; set; }

    bool isTemperatureEnabled { get; set; }

	/// <summary>
	/// Every text defaults to an empty string. The parameter order (mode, fan speed, vertical vane,
	/// horizontal vane, season) differs from the property order, so named arguments avoid mix-ups.
	/// </summary>
	void SetDropDownText(string textMode = "", string textFanSpeed = "", string textVerticalVanePos = "", string textHorizontalVanePos = "", string textSeason = "");
	/// <summary>
	/// The seven icons and chronoThermostatState are required and positional. Only switchState has
	/// a default, false.
	/// </summary>
	void SetIcon(IconModel powerOffIcon, IconModel powerOnIcon, IconModel chronoThermostatIcon, IconModel iconCopy, IconModel iconPaste, IconModel iconEdit, IconModel iconSwitch, bool chronoThermostatState, bool switchState = false);
}
