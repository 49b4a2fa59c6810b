/*
 * Window contract with a title bar, child items that are added and removed, and a resize callback.
 */
using UnityEngine;

public interface syvelinIGui3dWindowProController : syvelinIGui3dBaseController
{
	#region PROPERTIES
	syvelinIGui3dTitleBarProController  	titleBar					{ get;  }
	#endregion
	#region METHODS
	void  AddChild					(syvelinIGui3dItem child);
	void  RemoveChild				(syvelinIGui3dItem child);
	#endregion
	 
	#region CALLBACKS
	syvelinGui3dWindowProResizeEvent		onResizeCallback				{ get; set; }
	#endregion	
}
