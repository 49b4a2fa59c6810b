/*
 * Wraps a pro slider together with a settable int sliderID.
 */
using UnityEngine;

public interface syvelinIGui3dEveChronothermostatSliderProController : syvelinIGui3dBaseController
{
	syvelinIGui3dSliderProController Slider { get; }

	int sliderID { get; set; }
}
