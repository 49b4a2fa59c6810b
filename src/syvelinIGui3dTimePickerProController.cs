/*
 * Time picker contract that holds hours and minutes as bytes. They can be set directly, from the
 * current time or from a DateTime. It exposes a numeric pad, day time and day selector flags, a
 * title bar height and an int days mask. Callbacks report mask changes, back and delete.
 */
using UnityEngine;
using System;
using syvelin;

public interface syvelinIGui3dTimePickerProController : syvelinIGui3dBaseController
{
	#region PROPERTIES
	syvelinIGui3dNumericPadProController  	numericPad			{ get;  }
	
	byte									hours				{ get; set; }
	byte									minutes				{ get; set; }
	void									SetNowDateTime		();
	void									SetDateTime			(DateTime date);
	bool									useDayTime			{ get; set; }
	bool									useDaysSelector		{ get; set; }
	
	#endregion
	 
	#region CALLBACKS
	syvelinGui3dTimePickerProControllerEvent	onDaysMaskChangeCallback	{ get; set; }
	syvelinGui3dTimePickerProControllerEvent	onBackCallback				{ get; set; }
	syvelinGui3dTimePickerProControllerEvent	onDeleteCallback			{ get; set; }
	#endregion

	float							titleBarSizeY		{ get; set; }

	int								daysMask		{ get; set; }
}
