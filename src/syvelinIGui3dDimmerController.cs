/*
 * Describes a dimmer with on and off switch buttons, an intensity slider and a byte
 * selectedSwitch. Callbacks cover switch change, intensity change and intensity change end.
 */
using UnityEngine;

public interface syvelinIGui3dDimmerController : syvelinIGui3dBaseController
{
    syvelinIGui3dButtonController switchOn { get; }
    syvelinIGui3dButtonController switchOff { get; }
    syvelinIGui3dSliderController intensity { get; }
    syvelinDimmerSwitchOnChangedCallback onSwitchChanged { get; set; }
    syvelinDimmerOnIntensityChangedCallback onIntensityChanged { get; set; }
    syvelinDimmerOnIntensityChangedEndCallback onIntensityChangedEnd { get; set; }
    byte selectedSwitch { get; set; }
}
