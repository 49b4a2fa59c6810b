/*
 * Keyboard manager contract. It opens the on-screen keyboard for a text controller, with an
 * optional forced reopen. It closes the keyboard through two methods, CloseKeyboard and
 * CloseKeyboardWithoutDone, each taking an optional lost-focus flag. Settings cover secure input,
 * alerts, multiline, autocorrection and keyboard type. One callback reports each keyboard action
 * together with its text controller.
 */
using UnityEngine;

public delegate void						syvelinKeyboardManagerEvent							(syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController);

public interface syvelinIKeyboardManagerController
{
	#region METHODS
	void                             OpenKeyboard                    (syvelinIGui3dTextProController textController, bool bForceReopen = false);
	void                             CloseKeyboard           	    	(bool bLostFocus = false);
	void                             CloseKeyboardWithoutDone           	(bool bLostFocus = false);
	#endregion
	
	#region PROPERTIES
	bool								secure			{ get; set; }
	bool								alert			{ get; set; }
	bool								multiLine		{ get; set; }
	bool								autocorrection	{ get; set; }
	TouchScreenKeyboardType			eType			{ get; set; }
	#endregion
	 
	#region CALLBACKS
	syvelinKeyboardManagerEvent						onKeyboardCallback				{ get; set;}
	#endregion
	 
}
