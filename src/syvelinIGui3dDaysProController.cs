/*
 * Describes a day selector that holds its selection as an int mask next to its day buttons. It has
 * toggle, multi-selection and always-one-selected flags.
 */
using UnityEngine;

public interface syvelinIGui3dDaysProController : syvelinIGui3dBaseController
{
	// Properties
	int maskDays { get; set; }
    bool toggle { get; set; }
    bool multiSelection { get; set; }
    bool alwaysOneSelected { get; set; }
	syvelinIGui3dButtonProController[] days { get; }

	// Callbacks
	syvelinGui3dDaysProControllerEvent onChangeCallback { get; set; }
}
