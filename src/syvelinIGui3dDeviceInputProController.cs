/*
 * Describes a mouse input control with an EMode setting and a double-click time as a double. Its
 * seven mouse callbacks share one delegate type: up, down, left click, right click, move, drag and
 * scroll.
 */
using UnityEngine;

public interface syvelinIGui3dDeviceInputProController : syvelinIGui3dBaseController
{
	// properties
	syvelinGui3dDeviceInputProController.EMode eMode { get; set; }
    double doubleClickTime { get; set; }

    // Callbacks
    syvelinGui3dDeviceInputProEvent onMouseUpCallback { get; set; }
    syvelinGui3dDeviceInputProEvent onMouseDownCallback { get; set; }
    syvelinGui3dDeviceInputProEvent onMouseLeftClickCallback { get; set; }
    syvelinGui3dDeviceInputProEvent onMouseRightClickCallback { get; set; }
    syvelinGui3dDeviceInputProEvent onMouseMoveCallback { get; set; }
    syvelinGui3dDeviceInputProEvent onMouseDragCallback { get; set; }
    syvelinGui3dDeviceInputProEvent onMouseScrollCallback { get; set; }
}
