/*
 * Tab list contract. Content items are added with an optional offset and a Y scale that defaults
 * to 1, or are attached to a given tab and later looked up by that tab. Tab size, driver position,
 * content canvas, align mode and overall size are all settable. A camera can be attached for
 * alignment with a mode, and DetachAlignCamera hands back a Camera. ForceUpdate and a tab change
 * callback complete the contract.
 */
using UnityEngine;
using syvelin.Unity;

public interface syvelinIGui3dTabListController : syvelinIGui3dBaseController
{
	#region PROPERTIES
	syvelinIGui3dListController  	tabsList				{ get;  }
	Vector3						tabsSize				{ get; set; }
	Vector3						driverPosition			{ get; set; }
	Vector3						driverLocalPosition		{ get; set; }
	Vector2						tabContentCanvas		{ get; set; }
	syvelinAlignUtility.EMode		alignMode				{ get; set; }
	Vector3						size					{ get; set; }
	#endregion

	#region METHODS
	void AddGui3dItem			(syvelinIGui3dBaseController oItem,  float scaleY = 1.0f);
	void AddGui3dItem			(syvelinIGui3dBaseController oItem, Vector3 offset, float scaleY = 1.0f);
	void AddGui3dItemToTab       (syvelinIGui3dBaseController oItem, syvelinIGui3dBaseController oTab);
	syvelinIGui3dBaseController       Get3dItemTab(syvelinIGui3dBaseController oTab);
	
	void AttachAlignCamera		(Camera oCamera, syvelinAlignUtility.EMode eMode, bool extend = false);
	Camera DetachAlignCamera		();
	
	void ForceUpdate				();
	#endregion
	
	#region CALLBACKS
	syvelinGui3dTabListOnTabChangeCallback		onTabChangeCallback		{ get; set; }
	#endregion
}
