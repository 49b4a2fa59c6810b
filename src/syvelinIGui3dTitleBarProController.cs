/*
 * Title bar contract with a settable label and four fixed buttons: left, right, option and
 * command.
 */
using UnityEngine;

public interface syvelinIGui3dTitleBarProController : syvelinIGui3dBaseController
{
	#region PROPERTIES
	string   					label					{ get; set; }
	syvelinIGui3dButtonProController	buttonLeft				{ get; }
	syvelinIGui3dButtonProController	buttonRight				{ get; }
	syvelinIGui3dButtonProController	buttonOption			{ get; }
	syvelinIGui3dButtonProController	buttonCommand			{ get; }
	#endregion
}
