/*
 * Describes a pro button with label, toggle, selected, disable and long-down flags and a Draw
 * call. It has seven event callbacks that share syvelinGui3dButtonProEvent, plus a separate
 * graphic-state callback.
 */
using UnityEngine;

public interface syvelinIGui3dButtonProController : syvelinIGui3dBaseController
{
	// Properties
	string label { get; set; }
    bool toggle { get; set; }
    bool selected { get; set; }
    bool disable { get; set; }
    bool longDown { get; set; }

    // Public functions
    void Draw();

    // Callbacks
    syvelinGui3dButtonProEvent onDownCallback { get; set; }
    syvelinGui3dButtonProEvent onLongDownCallback { get; set; }
	syvelinGui3dButtonProEvent onClickedCallback { get; set; }
	syvelinGui3dButtonProEvent onLostClickCallback { get; set; }
    syvelinGui3dButtonProEvent onUpCallback { get; set; }
    syvelinGui3dButtonProEvent onSelectCallback { get; set; }
    syvelinGui3dButtonProEvent onDisableCallback { get; set; }
    /// <summary>
    /// This callback uses a different delegate type, syvelinGui3dButtonProGfxEvent, so a handler
    /// written for the other seven cannot be assigned here.
    /// </summary>
    syvelinGui3dButtonProGfxEvent onGfxStateCallback { get; set; }
}
