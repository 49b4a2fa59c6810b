/*
 * Scheduler view contract. It has a label, a custom row style switch, a days switch and an int for
 * the selected options. Child items can be added, removed one at a time or all at once, and read
 * back as a list. Icons can be set for the option and command bars. Callbacks report back and
 * clicks on the option bar, options and commands buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public interface syvelinIGui3dTimingSchedulerProController : syvelinIGui3dBaseController
{
    #region PROPERTIES
	string				label					{ get; set; }
	bool   				useCustomRowStyle		{ get; set; }
	bool					enableDays				{ get; set; }
	int					optionsSelected			{ get; set; }
	#endregion
	 
	#region METHODS
	void					addItem					(syvelinIGui3dBaseController item);
	void					removeItem				(syvelinIGui3dBaseController item);
	void					removeItems				();
	void					setOptionIcon			(IconModel icon);
	void					setOptionsIcon			(List<IconModel> icons);
	void					setCommandIcon			(IconModel icon);
	List<syvelinIGui3dBaseController>	GetItems		();
	#endregion
	
	#region CALLBACKS
	syvelinGui3dTimingSchedulerProControllerEvent 	onBackCallback						{ get; set; }
	syvelinGui3dTimingSchedulerProControllerEvent 	onOptionBarButtonClickedCallback	{ get; set; }
	syvelinGui3dTimingSchedulerProControllerEvent 	onOptionsButtonClickedCallback		{ get; set; }
	syvelinGui3dTimingSchedulerProControllerEvent 	onCommandsButtonClickedCallback		{ get; set; }
	#endregion
}
