/*
 * Describes a colour picker whose color, hue, saturation and brightness are read-only and changed
 * only through SetColor or SetHSB. Presets are set by int id and have their own callback.
 */
using UnityEngine;

public interface syvelinIGui3dColorProController : syvelinIGui3dBaseController
{
	// Properties
	Color color { get; }
	float hue { get; }
	float saturation { get; }
	float brightness { get; }

	// Public Function
	void SetColor(Color color);
	void SetHSB(float h, float s, float b);
	void SetPresetColor(int id, Color color);

	// Callback
	syvelinGui3dColorProEvent onColorChangeCallback { get; set; }
	syvelinGui3dColorProPresetEvent onColorPresetChangeCallback { get; set; }
}
