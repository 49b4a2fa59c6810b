/*
 * Tab bar contract. Tabs are added by name, each returned as a button, cleared all together and
 * named by index. currentID is settable while previousID and tabsCount are read-only. Callbacks
 * report changes and the start, progress and end of interaction.
 */
using UnityEngine;

public interface syvelinIGui3dTabProController : syvelinIGui3dBaseController
{
	#region PROPERTIES
	syvelinGui3dTabProController.EMode	mode			{ get; set; }
	int								currentID		{ get; set; }
	int								previousID		{ get; }
	int								tabsCount		{ get; }
	Vector3 							visibleSize		{ get; }
	#endregion
	
	#region METHODS
	syvelinIGui3dButtonProController		AddTab			(string name);
	void								ClearAllTabs	();
	string							GetTabName		(int id);
	#endregion
	
	#region CALLBACKS
	syvelinGui3dTabProEvent				onChangedCallback		{ get; set; }
	
	syvelinGui3dTabProChangeEvent		onInteractStartCallback	{ get; set; }
	syvelinGui3dTabProChangeEvent		onInteractCallback		{ get; set; }
	syvelinGui3dTabProChangeEvent		onInteractEndCallback	{ get; set; }
	#endregion
}
