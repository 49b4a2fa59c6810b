/*
 * Smaller video stream contract: a url and format, with Start and Stop.
 */
using UnityEngine;

public interface syvelinIGui3dVideoStreamProController : syvelinIGui3dBaseController
{
	#region PROPERTIES
	string							url						{ get; set; }
	string							format					{ get; set; }
	#endregion
	 
	#region METHODS
	void								Start					();
	void								Stop					();
	#endregion
	 
}
