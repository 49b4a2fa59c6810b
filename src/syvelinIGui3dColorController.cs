/*
 * Describes a colour picker with white and black buttons and Color get and set. Its up, down and
 * change callbacks share one delegate type.
 */
using UnityEngine;

public interface syvelinIGui3dColorController : syvelinIGui3dBaseController
{
	// Callback
	syvelinColorOnChangeCallback onChangeUpCallback { get; set; }
	syvelinColorOnChangeCallback onChangeDownCallback { get; set; }
	syvelinColorOnChangeCallback onChangeCallback { get; set; }

	// Properties
	syvelinIGui3dButtonController white { get; }
	syvelinIGui3dButtonController black { get; }

	// Public Function
	Color GetColor();
	void SetColor(Color color);
}
