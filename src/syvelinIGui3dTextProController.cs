/*
 * Styled text field contract. It has background, text and placeholder colors, the text and
 * placeholder strings, an editable switch, and a cursor toggle whose parameter defaults to showing
 * the cursor.
 */
using UnityEngine;

/// <summary>
/// Text field that routes its keyboard events through syvelinKeyboardManagerEvent.
/// </summary>
public interface syvelinIGui3dTextProController : syvelinIGui3dBaseController
{
	#region PROPERTIES
	Color   		backgroundColor     		{ get; set; }
	Color   		textColor     				{ get; set; }
	string  		textValue					{ get; set; }
	Color 		placeholderColor 			{ get; set; }
	string 		placeholderValue			{ get; set; }
	bool 		editable					{ get; set; }
	#endregion
	
	#region METHODS
	void			ShowCursor					(bool bShow = true);
	#endregion
	 
	#region CALLBACKS
	syvelinKeyboardManagerEvent		onKeyboardCallback					{ get; set; }
	#endregion
	 
}
