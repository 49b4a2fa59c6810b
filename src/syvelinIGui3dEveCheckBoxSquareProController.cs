/*
 * Describes a checkbox with a bool value, a text flag, text and icon setters and a value-change
 * callback.
 */
using UnityEngine;

public interface syvelinIGui3dEveCheckBoxSquareProController : syvelinIGui3dBaseController
{
    // Properties
    bool value { get; set; }
    bool enableText { get; set; }

	void setText(string text);
	void setIcon(IconModel icon);

    // Callback
    syvelinGui3dEveCheckBoxSquareProControllerEvent onFlagValueChange { get; set; }  
}
