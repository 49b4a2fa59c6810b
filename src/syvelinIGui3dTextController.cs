/*
 * Text field contract with on-screen keyboard settings and four edit callbacks for begin, change,
 * end and cancel. The four delegate types share one signature that receives the text controller,
 * but they are distinct types. A delegate instance of one type therefore cannot be assigned to
 * another property without wrapping it.
 */
using UnityEngine;

public delegate void syvelinTextOnEditBeginCallback		(syvelinIGui3dTextController oText);
public delegate void syvelinTextOnEditChangeCallback	(syvelinIGui3dTextController oText);
public delegate void syvelinTextOnEditEndCallback		(syvelinIGui3dTextController oText);
public delegate void syvelinTextOnEditCancelCallback	(syvelinIGui3dTextController oText);

public interface syvelinIGui3dTextController : syvelinIGui3dBaseController
{
	#region PROPERTIES
	TouchScreenKeyboardType  	keyboadType			{ get; set; }
	bool							keyboadSecure		{ get; set; }
	bool							keyboadAlert		{ get; set; }
	bool							keyboadAutoCorrection 	{ get; set; }
	#endregion
	 
	#region CALLBACKS
	syvelinTextOnEditBeginCallback		onEditBeginCallback		{ get; set; }
	syvelinTextOnEditChangeCallback		onEditChangeCallback	{ get; set; }
	syvelinTextOnEditEndCallback			onEditEndCallback		{ get; set; }
	syvelinTextOnEditCancelCallback		onEditCancelCallback	{ get; set; }
	#endregion
}
