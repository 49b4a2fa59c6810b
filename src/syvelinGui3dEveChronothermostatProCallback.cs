/// <summary>
/// Chronothermostat events for a state change, a single temperature change and a change of many
/// temperatures.
/// </summary>
public delegate void syvelinGui3dEveChronothermostatStateChangeProEvent(syvelinIGui3dEveChronothermostatProController sender);

/// <summary>
/// Passes one new value, placed by its day and hour.
/// </summary>
public delegate void syvelinGui3dEveChronothermostatTemperatureChangeProEvent(syvelinIGui3dEveChronothermostatProController sender, int day, int hour, float value);

public delegate void syvelinGui3dEveChronothermostatTemperaturesChangeProEvent(syvelinIGui3dEveChronothermostatProController sender);
