/*
 * Shows a vertical scrolling list of edit rows that fills a button base item. Rows added through
 * AddEditRow are resized to full width and one row tall, and are colored alternately with colors A
 * and B on every layout pass. onAwake installs a default onFoundNewEve handler that adds found
 * names to the drop-down of auto-search rows. onDestroy raises onClose before destroying the base.
 */
using System;
using System.Collections.Generic;

using syvelin.Unity;

[Serializable]
public class syvelinGui3dEveEditLoginProController : syvelinIGui3dEveEditLoginProController {
	#region Protected vars
	// Conroller list
	protected syvelinIGui3dListProController _list;
	protected syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController();
	/// <summary>
	/// Always 0, since onAwake takes it from a zero vector.
	/// </summary>
	protected float _zHeight;
	protected syvelinIGui3dEveEditLoginProAutoSearchEvent _onFoundNewEve;
	protected syvelinIGui3dEveEditLoginProEvent _onClose;
	#endregion

	#region syvelinIGui3dEveEditLoginProController
	public syvelinIGui3dListProController list {
		get { return _list; }
	}

	public syvelinIGui3dItem item {
		get { return _baseItem.item; }
	}
	public syvelinIGui3dMeshText text {
		get { return _baseItem.text; }
	}
	public float zHeight {
		get { return _zHeight; }
	}

	public void Update() {
		update_presentation();
	}

	public System.Collections.Generic.List<syvelinIGui3dBaseController> children {
		get { return _list.children; }
	}

	public syvelinIGui3dEveEditLoginProAutoSearchEvent onFoundNewEve {
		get { return _onFoundNewEve; }
		set { _onFoundNewEve = value; }
	}
	public syvelinIGui3dEveEditLoginProEvent onClose {
		get { return _onClose; }
		set { _onClose = value; }
	}
	#endregion

	#region syvelinIGui3dBaseController
	public void onAwake(UnityEngine.MonoBehaviour behaviour) {
		// 3DGui base controller
		_onFoundNewEve = delegate(string foundEve) {
			addNewFoundEveFromAutoSearch(foundEve);
		};
		UnityEngine.Vector3 zHeight = new UnityEngine.Vector3(0, 0, 0);
		_baseItem.onAwake(behaviour);
		_baseItem.item.onScreenChangedCallback += this.onScreenChanged;
		_baseItem.item.onLayerChangedCallback += this.onLayerChanged;
		_baseItem.item.onSizeChangedCallback += this.onSizeChanged;
		_baseItem.item.onTransparencyCallback += this.onTransparencyChanged;
		_baseItem.item.transform.localPosition = zHeight;
		_baseItem.item.mesh.texture = null;
		_baseItem.item.mesh.color = syvelin.Unity.Gui.System.skin.eveListBackgroundColor;
		// Lowers only the label's z by 0.001, leaving x and y unchanged.
		_baseItem.text.transform.localPosition = new UnityEngine.Vector3(_baseItem.text.transform.localPosition.x, _baseItem.text.transform.localPosition.y, _baseItem.text.transform.localPosition.z - 0.001f);
		_baseItem.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
		};
		_baseItem.text.text = "";
		_baseItem.text.Update();

		_list = syvelin.Unity.Gui.System.CreateList();
		_list.item.mesh.isEmpty = true;
		_list.horizontal = false;
		_list.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
		_list.scrollBar.item.isActive = true;
		_list.outline = false;

		_list.item.name = "list";
		_list.item.transform.parent = _baseItem.item.transform;
		_list.item.transform.localPosition = new UnityEngine.Vector3(zHeight.x, zHeight.y, -0.001f);
		_list.item.mesh.Update();
		// Finally ...
		_zHeight = zHeight.z;
	}
	public void onDestroy() {
		// Raised before the base is destroyed, so handlers still see a live controller.
		if(_onClose != null) {
			_onClose(this);
		}
		_baseItem.onDestroy();
	}

	protected void onScreenChanged(float w, float h) {
		update_presentation();
	}
	protected void onLayerChanged(UnityEngine.GameObject oObj, int previousLayer) {
		_list.item.layer = _baseItem.item.layer = oObj.layer;
	}
	protected void onSizeChanged(syvelinIGui3dItem oObj, UnityEngine.Vector3 newSize, UnityEngine.Vector3 previousSize) {
		update_presentation();
	}
	protected void onTransparencyChanged(float transparency) {
		_list.item.transparency = _baseItem.item.transparency = transparency;
	}
	/// <summary>
	/// Stretches the list over the base item, then colors children from the first one on: A, B, A,
	/// and so on. Reorder and Update run after the sizes are set.
	/// </summary>
	protected void update_presentation() {
		_list.item.size = _baseItem.item.size;
		_list.item.transform.localPosition = new UnityEngine.Vector3(0, 0, _baseItem.item.transform.localPosition.z - 0.001f);

		bool bkgColorB = true;
		foreach(syvelinIGui3dBaseController child in _list.children) {
			child.item.size = new UnityEngine.Vector3(_list.item.size.x, msUtility.CalculateHeightRow(0));
			if(bkgColorB) child.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			else child.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
			bkgColorB = !bkgColorB;
		}
		_list.Reorder(true);
		_list.Update();
	}
	#endregion

	/// <summary>
	/// Adding triggers a full layout pass, so the new row gets its size and alternating color at
	/// once.
	/// </summary>
	public void AddEditRow(syvelinIGui3dBaseController item) {
		if(_list != null) {
			_list.AddItem(item, null, false);
		}
		update_presentation();
	}
	/// <summary>
	/// Names are compared case-insensitively through ToUpper, so "srv" matches "SRV". A duplicate
	/// returns from the whole method, which skips any later auto-search rows. After an add the
	/// label shows the new count, e.g. "3" plus the translated " server found".
	/// </summary>
	protected void addNewFoundEveFromAutoSearch(string foundEve) {
		foreach(syvelinIGui3dBaseController child in _list.children) {
			syvelinIGui3dEveCustomRowProController editRow = child as syvelinIGui3dEveCustomRowProController;
			if(editRow != null) {
				if(editRow.isAutoSearchRow) {
					for(int c = 0; c < editRow.dropDown.countItems; c++) {
						if(editRow.dropDown.GetItem(c).name.ToUpper() == foundEve.ToUpper()) {
							return;
						}
					}
					editRow.dropDown.AddItem(foundEve);
					editRow.dropDown.text.text = "" + editRow.dropDown.countItems + msUtility.Translate(" server found");
					editRow.dropDown.text.Update();
					editRow.Update();
				}
			}
		}
	}
}
