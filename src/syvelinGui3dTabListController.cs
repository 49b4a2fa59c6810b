/*
 * Combines a tab strip, held as a list controller, with a content area in which each tab
 * controller can be linked to one content item parented under a driver GameObject. Init must run
 * first to supply the tab list item, the driver and the tab list controller. When the selection
 * changes, onTabSelectionChange hides the content of the tab that lost it, shows and resizes the
 * content of the new one, then reports both to onTabChangeCallback. An attached align camera
 * repositions the whole item on screen changes, and ForceUpdate resizes the tab strip.
 */
using System.Collections.Generic;
using syvelin.Unity;

using UnityEngine;

public class syvelinGui3dTabListController : syvelinIGui3dTabListController, syvelinIGui3dBaseController
{
	private syvelinIGui3dItem				_tab3dList;
	private syvelinGui3dMeshText			_textItem;

	private GameObject	_driver;
    private Camera		_alignCamera;
	private bool		_alignCameraExend;
	private syvelinAlignUtility.EMode _eAlignMode		= syvelinAlignUtility.EMode.Center;

	private syvelinIGui3dListController _list_controller;
	/// <summary>
	/// Tab strip size. Its y is also the scale factor for items added to the strip and the height
	/// taken from the content area.
	/// </summary>
	private Vector3	_list_size						= Vector3.one;
	private syvelinAlignUtility.EMode _list_eAlignMode	= syvelinAlignUtility.EMode.TopLeft;
	private Vector2 _tabContentCanvas				= Vector2.zero;


	/// <summary>
	/// Maps a tab to its content item, with at most one entry per tab.
	/// </summary>
	private Dictionary<syvelinIGui3dBaseController, syvelinIGui3dBaseController> _tabLinks = new Dictionary<syvelinIGui3dBaseController, syvelinIGui3dBaseController>();

	//------
	public syvelinIGui3dItem item {
		get { return _tab3dList; }
	}
	
	public syvelinIGui3dMeshText text {
		get { return _textItem; }
	}
	
	public float zHeight {
		get { return 0.0f; }
	}

	public void Update(){
	}

	public syvelinIGui3dListController tabsList {
		get { return _list_controller; }
	}

	public Vector3 tabsSize {
		get { return _list_size; }
		set { _list_size = value; }
	}

	public Vector3 driverPosition {
		get { return _driver.transform.position; }
		set { _driver.transform.position = value; }
	}

	public Vector3 driverLocalPosition {
		get { return _driver.transform.localPosition; }
		set { _driver.transform.localPosition = value; }
	}

	public Vector2 tabContentCanvas {
		get { return _tabContentCanvas; }
		set { _tabContentCanvas = value; }
	}

	public syvelinAlignUtility.EMode alignMode {
		get { return _list_eAlignMode; }
		set { _list_eAlignMode = value; }
	}


	public Vector3 size {
		get { return _tab3dList.size; }
		set { _tab3dList.size = value; }
	}


	//------
	private syvelinGui3dTabListOnTabChangeCallback _onTabChangeCallback;
	public syvelinGui3dTabListOnTabChangeCallback onTabChangeCallback {
		get { return _onTabChangeCallback; }
		set { _onTabChangeCallback = value; }
	}

	public void AddGui3dItem(syvelinIGui3dBaseController oItem, float scaleY = 1.0f) {
		// Example: item size (2, 1, 0) with tabsSize.y 0.5 and scaleY 1 becomes (1, 0.5, 0). The
		// item is placed at the list's current driverSize.x.
		Vector3 nsize			= oItem.item.size * _list_size.y* scaleY;
		oItem.item.size			= nsize;
		_list_controller.AddGui3dItem(oItem, new Vector3(_list_controller.driverSize.x, 0, 0), nsize, false);
	}

	public void AddGui3dItem(syvelinIGui3dBaseController oItem, Vector3 offset, float scaleY = 1.0f) {
		// offset.x is the slot width. nw.y uses the item's height from before the in-place scaling
		// below, times tabsSize.y.
		Vector3 nw				= new Vector3(offset.x, oItem.item.size.y * _list_size.y, 0);
		oItem.item.size			*= _list_size.y * scaleY;

		//from left side of box
		nw.x					-= (offset.x - oItem.item.size.x) * 0.5f;
		// Both x values center the item in its slot. A slot of 2 with a scaled item width of 1
		// gives placement at driverSize.x + 0.5 and nw.x = (2 + 1) / 2 = 1.5.
		_list_controller.AddGui3dItem(oItem, new Vector3(_list_controller.driverSize.x + (offset.x - oItem.item.size.x) * 0.5f, 0, 0), nw, false);
	}

	//----
	public void AddGui3dItemToTab(syvelinIGui3dBaseController oItem, syvelinIGui3dBaseController oTab) {
		//----
		//add child
		oItem.item.gameObject.transform.parent			= _driver.transform;
		// Content sits 0.1 along negative local z under the driver.
		oItem.item.gameObject.transform.localPosition	= new Vector3(0,0,-0.1f);

		//----
		if (_tabLinks.ContainsKey(oTab) == false) {
			// A tab that already has content keeps it. A second item for the same tab is still
			// reparented to the driver but stays unlinked and keeps its active state.
			_tabLinks.Add(oTab, oItem);
			//initial state
			oItem.item.gameObject.SetActive(false);
		}
	}

	public syvelinIGui3dBaseController Get3dItemTab(syvelinIGui3dBaseController oTab) {
		syvelinIGui3dBaseController ret = null;
		// A null or unlinked tab gives null.
		if (oTab != null && _tabLinks.ContainsKey(oTab) == true) ret = _tabLinks[oTab];
		return ret;
	}

	//------ align and movement methods
    public void AttachAlignCamera(Camera oCamera, syvelinAlignUtility.EMode eMode, bool extend = false) {
		// Aligns at once using the camera's pixel size, without waiting for the next screen
		// change.
		_alignCamera				= oCamera;
		_eAlignMode					= eMode;
		_alignCameraExend			= extend;
		if (_alignCamera != null) this.onScreenChanged(_alignCamera.pixelWidth, _alignCamera.pixelHeight);
	}

	public Camera DetachAlignCamera(){
		// Returns the previous camera. The item's position and size stay as they were last
		// aligned.
		Camera tmpCamera	= _alignCamera;
		_alignCamera		= null;
		return tmpCamera;
	}


	//force update
	public void ForceUpdate() {
		update_list_view();
	}

	//----------------------------------------------------------------------------------------------
	//------ callback
	//----------------------------------------------------------------------------------------------
	
	public void Init(syvelinIGui3dItem oTabList, GameObject oDriver, syvelinIGui3dListController oTabs) {
		//---
		_tab3dList				= oTabList;
		// The driver parents every content item, so moving it through driverPosition moves all tab
		// contents together.
		_driver					= oDriver;
		_list_controller		= oTabs;

		//---
		_textItem				= new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.color			= syvelinGui3dSystem.fontColor;
		_textItem.gameObject.transform.parent			= oTabList.transform;
		_textItem.gameObject.transform.localPosition	= new Vector3(0,0,-0.01f);
	}

	public void Term() {
		_textItem.Term();
	}
	
	public void onTabSelectionChange(syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost) {
		syvelinIGui3dBaseController lostContent = null;
		// Either tab may be null or unlinked. That side is then skipped and reported to the
		// callback as null.
		if (lost != null && _tabLinks.ContainsKey(lost) == true) {
			syvelinIGui3dBaseController ilostContent = _tabLinks[lost];
			ilostContent.item.gameObject.SetActive(false);
			lostContent = ilostContent;
		}

		syvelinIGui3dBaseController selectedContent = null;
		if (selected != null && _tabLinks.ContainsKey(selected) == true) {
			syvelinIGui3dBaseController iselectedContent = _tabLinks[selected];
			iselectedContent.item.gameObject.SetActive(true);
			// Content is resized each time it is shown, so canvas or size changes take effect at
			// the next selection.
			update_tab_content(iselectedContent);
			selectedContent = iselectedContent;
		}

		if (_onTabChangeCallback != null) _onTabChangeCallback(this, selectedContent, lostContent);
	}

	public void onScreenChanged(float w, float h) {
		if (_alignCamera != null) {
			//---
			Vector3	pointOnScreen;
            // Moves the item so that its bounds land where the align mode places them on the
            // camera's screen.
            pointOnScreen = syvelinAlignUtility.ObjectBoundsToScreen(_eAlignMode, _alignCamera, _tab3dList.gameObject.transform.position, _tab3dList.bounds);
			this._tab3dList.gameObject.transform.position = pointOnScreen;

			//---
			if (_alignCameraExend == true) {
				// Viewport corners (0,0) and (1,1) converted to world points give the visible
				// area's world extent. With TopLeft, the item's height is set to that extent while
				// its width and depth are kept.
				Vector3 nPointOnScreen = _alignCamera.ViewportToWorldPoint(new Vector3(0,0,0));
				Vector3 nB		= _alignCamera.ViewportToWorldPoint(new Vector3(1,1,0));
				nPointOnScreen	= nB - nPointOnScreen;
				switch (_eAlignMode) {
				case syvelinAlignUtility.EMode.Center:
					Debug.LogError("MUST BE IMPLEMENTED");
					break;

				case syvelinAlignUtility.EMode.TopLeft:
					size = new Vector3(_tab3dList.mesh.size.x, nPointOnScreen.y, _tab3dList.mesh.size.z);
					_tab3dList.mesh.Update();
					break;

				default:
					Debug.LogError("MUST BE IMPLEMENTED");
					break;
				}
			}
		}
	}

	//----
	private void update_tab_content(syvelinIGui3dBaseController oItem) {
		Vector3		csz		= Vector3.zero;
		// The canvas is used only when both of its components are nonzero. Otherwise the content
		// fills the item below the tab strip: item (4, 3) with tabsSize.y 0.5 gives (4, 2.5). The
		// z component stays 0.
		if (_tabContentCanvas.x != 0 && _tabContentCanvas.y != 0) {
			csz			= _tabContentCanvas;
		} else {
			csz.x		= _tab3dList.size.x;
			csz.y		= _tab3dList.size.y - _list_size.y;
		}
		oItem.item.size			= csz;

	}

	private void update_list_view() {
		Vector3		nsz		= _list_size;
		nsz.z				= 0;
		// With TopLeft, the strip stretches to the item's width. The height comes from tabsSize,
		// and the depth is forced to 0.
		switch (_list_eAlignMode) {
		case syvelinAlignUtility.EMode.TopLeft:
			nsz.x				= _tab3dList.size.x;
			break;

		default:
			Debug.LogError("MUST BE IMPLEMENTED");
			break;
		}

		_list_controller.size = nsz;
		
	}

}
