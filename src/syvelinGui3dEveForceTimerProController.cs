/*
 * Builds a panel from a base button, a title bar with back and add buttons, and a vertical
 * scrolling list of timer rows, all parented under the base item. onAwake must run before anything
 * else, because it creates the list and title bar that label, the observers, update_presentation,
 * addEvent and GetData all use. Screen and size changes on the base item rerun
 * update_presentation, which puts the title bar at the top, fills the remaining height with the
 * list and restyles every row. Layer and transparency changes are copied to both children, and
 * GetData reads the rows back out as ForceTimerModel entries.
 */
using UnityEngine;
using syvelin.Unity;
using System.Collections.Generic;

public class syvelinGui3dEveForceTimerProController : syvelinIGui3dEveForceTimerProController {

    /// <summary>
    /// Supplies the item, text mesh and gfx-state events that this controller exposes as its own.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
	private syvelinIGui3dListProController _list;
	private syvelinIGui3dTitleBarProController _titleBar;
	/// <summary>
	/// Holds the depth offset added to the base depth; onAwake sets it to -0.001.
	/// </summary>
	private float _zHeight = 0;
	
	/// <summary>
	/// Receives this controller when the title bar's left button is clicked; while it is null, the
	/// click does nothing.
	/// </summary>
	private syvelinGui3dEveForceTimerProEvent _onBackCallback;
	/// <summary>
	/// Receives this controller when the title bar's right button is clicked; while it is null, the
	/// click does nothing.
	/// </summary>
	private syvelinGui3dEveForceTimerProEvent _onAddCallback;
	private bool _useCustomRowStyle = true;
		
	///////////////////////////////////////////////////////////////
	#region INTERFACE IMPLEMENTATION syvelinIGui3dBaseController

	public syvelinIGui3dItem item {
		get {
			return _base.item;
		}
	}

	public syvelinIGui3dMeshText text {
		get {
			return _base.text;
		}
	}

	/// <summary>
	/// Adds the offset to the base depth, so a base zHeight of 0 reports -0.001.
	/// </summary>
	public float zHeight {
		get {
			return _base.zHeight + _zHeight;
		}
	}

	/// <summary>
	/// Delegates to the title bar, so it can only be used after onAwake has created _titleBar.
	/// </summary>
	public string label {
		get {
			return _titleBar.label;
		}
		set {
			_titleBar.label = value;
		}
	}

	public syvelinGui3dEveForceTimerProEvent onBackCallback {
		get {
			return _onBackCallback;
		}
		
		set {
			_onBackCallback = value;
		}
	}

	public syvelinGui3dEveForceTimerProEvent onAddCallback{
		get{
			return _onAddCallback;
		}
		
		set{
			_onAddCallback = value;
		}
	}
	
	// WARNING: it shouldn't be public but we need it for the editor tab/component
	// DO NOT USE IT
	public bool useCustomRowStyle{
		get{
			return _useCustomRowStyle;
		}
		
		set{
			_useCustomRowStyle = value;
		}
	}

	/// <summary>
	/// Updates the base first so that update_presentation reads its current size.
	/// </summary>
	public void Update() {
		_base.Update();
		update_presentation();
	}

	public void onAwake(MonoBehaviour behaviour) {

		_base.onAwake(behaviour);
		_base.onGfxStateCallback += onGfxState;

		_base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		_base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		// Sets the background texture's y size to the number of row heights that fit in the app
		// height, for example 800 / 40 = 20.
		_base.item.mesh.textureSize = new Vector2(1, msScreen.AppHeight / msUtility.CalculateHeightRow(0));
		
		item.onScreenChangedCallback += onScreenChanged;
		item.onLayerChangedCallback += onLayerChanged;
		item.onSizeChangedCallback += onSizeChanged;
		item.onTransparencyCallback += onTransparencyChanged;

		text.anchor = TextAnchor.MiddleLeft;
		text.text = "";
		text.Update();

		// The title bar uses this position, which sits 0.001 below the base depth.
		var oPosition = Vector3.zero;
		oPosition.z = _base.zHeight + -0.001f;
		
		_list = syvelin.Unity.Gui.System.CreateList();
		_list.horizontal = false;
		_list.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
		_list.scrollBar.item.isActive = true;
		_list.outline = false;
		_list.item.name = "list";
		_list.item.transform.parent = _base.item.transform;
		// The list takes the fixed local z of -0.001 instead of oPosition.z.
		_list.item.transform.localPosition = new Vector3(oPosition.x, oPosition.y, -0.001f);
		
		// The list mesh gets no texture and a clear colour, which leaves the panel background as
		// the visible backdrop behind the rows.
		_list.item.mesh.texture = null;
		_list.item.mesh.color = Color.clear;
		_list.item.mesh.Update();
		
		_titleBar = syvelin.Unity.Gui.System.CreateTitleBar();
        _titleBar.label = "FORCE TIMER";
        _titleBar.item.name = "_titleBar";
		_titleBar.item.transform.parent = _base.item.transform;
		_titleBar.item.transform.localPosition = oPosition;
		
		_titleBar.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBarColor;
		_titleBar.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBarBackground;
		_titleBar.text.overflow = false;
		_titleBar.item.mesh.Update();
		
		var oLeft = _titleBar.buttonLeft;
		oLeft.item.isActive = true;
		oLeft.toggle = false;
		// Switches the button between the selected and normal icon atlases whenever its gfx state
		// changes.
		oLeft.onGfxStateCallback += (sender, eState) => {
			if(eState == syvelinGui3dButtonProController.EGfxState.Selected) {
				oLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
			} else {
				oLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
			}
		};
		
		// The icon's UV entry packs its size in x and y and its offset in z and w; the Vector3
		// casts keep only the first two components.
		var oIconUvInfo = syvelin.Unity.Gui.System.skin.icons.Get("arrow_left");
		oLeft.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
		oLeft.item.mesh.textureSize = (Vector2) new Vector3(oIconUvInfo.x, oIconUvInfo.y);
		oLeft.item.mesh.textureOffset = (Vector2) new Vector3(oIconUvInfo.z, oIconUvInfo.w);
		oLeft.item.mesh.scale = new Vector3(0.5f, 0.5f, 0);
		oLeft.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		oLeft.onClickedCallback += (sender) => {
			if(_onBackCallback != null){
				_onBackCallback.Invoke(this);
			}
		};
		
		var oRight = _titleBar.buttonRight;
		oRight.item.isActive = true;
		oRight.toggle = false;
		oRight.onGfxStateCallback += (sender, eState) => {
			if(eState == syvelinGui3dButtonProController.EGfxState.Selected) {
                oRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
			} else {
                oRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
			}
		};

		// The right button is set up the same way as the left one, but shows the add icon and
		// fires _onAddCallback.
		oIconUvInfo = syvelin.Unity.Gui.System.skin.icons.Get("add");
		oRight.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
		oRight.item.mesh.textureSize = (Vector2) new Vector3(oIconUvInfo.x, oIconUvInfo.y);
		oRight.item.mesh.textureOffset = (Vector2) new Vector3(oIconUvInfo.z, oIconUvInfo.w);
		oRight.item.mesh.scale = new Vector3(0.5f, 0.5f, 0);
		oRight.item.mesh.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		oRight.onClickedCallback += (sender) => {
			if(_onAddCallback != null){
				_onAddCallback.Invoke(this);
			}
		};

		// oPosition.z was set to base zHeight - 0.001, so this always stores -0.001.
		_zHeight = oPosition.z - _base.zHeight;
	}

	public void onDestroy() {
        _base.onDestroy();
	}

	#endregion
	///////////////////////////////////////////////////////////////
	#region event OBSERVERS
	
	private void onScreenChanged(float w, float h) {
		update_presentation();
	}
	
	/// <summary>
	/// Copies the new layer to both children so they stay rendered together with the panel.
	/// </summary>
	private void onLayerChanged(GameObject oObj, int previousLayer) {
		_titleBar.item.layer = _list.item.layer = oObj.layer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		update_presentation();
	}
	
	/// <summary>
	/// Copies the transparency to both children so the whole panel fades as one.
	/// </summary>
	private void onTransparencyChanged(float transparency) {
		_titleBar.item.transparency = _list.item.transparency = transparency;
	}
	
	private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
	}
	#endregion

	/// <summary>
	/// Worked example with a base of 400x600 and a row height of 40: the title bar becomes 400x40
	/// at local (0,0,-0.05). The list becomes 400x560 at y = -40, and its texture y is 560 / 40 =
	/// 14. Each row becomes 400x80.
	/// </summary>
	private void update_presentation() {
		_titleBar.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0));
		_titleBar.item.transform.localPosition = new Vector3((_base.item.size.x - _titleBar.item.size.x) / 2, 0, -0.05f);
		_titleBar.text.fontSize = msUtility.CalculateFontSize(_titleBar.item.size, msUtility.EFontSize.large, 1);
		_titleBar.text.Update();
		
		var tempSize = new Vector3(_base.item.size.x, _base.item.size.y - _titleBar.item.size.y);
		_list.item.size = tempSize;
		_list.item.transform.localPosition = new Vector3((_base.item.size.x - _list.item.size.x) / 2, _titleBar.item.transform.localPosition.y - _titleBar.item.size.y, -0.001f);

		_list.item.mesh.textureSize = new Vector2(1, _list.item.size.y / msUtility.CalculateHeightRow(0));
		_list.item.mesh.Update();

		// Alternates the row colours: the first row gets colour A, the second gets colour C, and
		// so on.
		var toogle = true;

		foreach (syvelinIGui3dEveRowForceTimerProController oItem in _list.children) {
			oItem.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.RowStyle;
            oItem.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0) * 2);
			// When this is false, rows keep their own colours, but their style, size and Update
			// are still applied.
			if(useCustomRowStyle){
				if(toogle == true) {
	            	oItem.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
	        	} else {
	            	oItem.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
	        	}
	
	        	oItem.item.mesh.Update();
	        	toogle = !toogle;
			}
			
	        oItem.Update();
		}
		
		// The list is reordered and updated only after every row has been resized, so positions
		// come from the final sizes.
		_list.Reorder(true);
		_list.Update();
	}

	public void addItemToList(syvelinIGui3dEveRowForceTimerProController item) {
		_list.AddItem(item, null, false);
		update_presentation();
	}
	
	/// <summary>
	/// Clears the list without calling update_presentation; the layout is refreshed on the next
	/// Update or size change.
	/// </summary>
	public void removeAllItemToList() {
		_list.RemoveAllItems(true);
	}
	
	/// <summary>
	/// Creates a row whose default window starts one minute from now and ends two hours from now.
	/// Its delete callback removes that row and lays the list out again.
	/// </summary>
	public syvelinIGui3dEveRowForceTimerProController addEvent(EForceTimerRowStyle rowStyle =  EForceTimerRowStyle.StartEndDate)
	{
		var oNewTimer = msFactory.CreateRowForceTimer("_rowForceTimer");
		oNewTimer.uiStyle = rowStyle;
		oNewTimer.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0) * 2);
        // This later assignment wins, so the row is one row height tall until update_presentation
        // at the end resizes it to two.
        oNewTimer.item.size = new Vector3(_base.item.size.x, msUtility.CalculateHeightRow(0));
		oNewTimer.startDateTime = System.DateTime.Now.AddMinutes(1);
		oNewTimer.endDateTime = System.DateTime.Now.AddHours(2);
		oNewTimer.onDeleteCallback += (sender) => {
			_list.RemoveItem(sender, true);
			update_presentation();
		};
		oNewTimer.Update();
		_list.AddItem(oNewTimer, null, false);
		_list.Reorder(true);
		_list.Update();
		update_presentation();
		
		return oNewTimer;
	}

	/// <summary>
	/// Returns one entry per non-null list child, in list order, and an empty list when there are
	/// no rows; the fourth argument is always an empty string.
	/// </summary>
	public List<ForceTimerModel> GetData(){

		var allEvents = new List<ForceTimerModel>();

		foreach (syvelinIGui3dEveRowForceTimerProController oItem in _list.children) {
			if(oItem != null){
				allEvents.Add(new ForceTimerModel(oItem.startDateTime, oItem.endDateTime, oItem.componentValue, ""));
			}
		}
		return allEvents;
	}

}
