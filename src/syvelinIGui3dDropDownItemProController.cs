/*
 * Describes a drop-down item with an icon button and a line flag.
 */
using UnityEngine;

public interface syvelinIGui3dDropDownItemProController : syvelinIGui3dBaseController
{
	// Properties
    syvelinIGui3dButtonProController icon { get; }
    bool line { get; set; }
}
