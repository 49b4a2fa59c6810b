/*
 * Shows a scrollable vertical list inside a button-based panel, and switches that list between two
 * views: rows of IDs, or a grid of icons for one chosen ID. showId fills the list with one row per
 * ID from msUtility. Clicking a row calls showIcons, which replaces the rows with icon buttons
 * built by msFactory. Clicking an icon raises onIconSelected with that icon's stored data. The
 * _isInIdView flag is shared by both builders and update_presentation, and decides how every child
 * is resized on each update or size change. onAwake must run before any other member, because it
 * creates the list that every other method uses.
 */
using UnityEngine;
using System.Collections.Generic;


public class syvelinGui3dEveIconsViewerProController : syvelinIGui3dEveIconsViewerProController
{
	/// <summary>
	/// Wrapped button controller that owns the panel's item, text and background; item, text and
	/// the base part of zHeight all forward to it.
	/// </summary>
	private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

	#region syvelinIGui3dEveIconsViewerProController implementation

	private syvelinIGui3dListProController _iconsList;
	/// <summary>
	/// Depth of the icon list relative to the panel, set once in onAwake to the base depth minus
	/// 0.001.
	/// </summary>
	private float _zHeight;
	private bool _isInIdView;

	private syvelinGui3dEveIconsViewerProEvent _onIconSelected;

	public syvelinIGui3dItem item { get { return _base.item; } }
	public syvelinIGui3dMeshText text { get { return _base.text; } }
	/// <summary>
	/// Sum of the wrapped button's depth and the list offset recorded in onAwake.
	/// </summary>
	public float zHeight { get { return _base.zHeight + _zHeight; } }

	public void Update()
	{
		_base.Update();
		// Runs after the base update, so the list and its children follow the panel's current size
		// on every call.
		update_presentation();
	}

	/// <summary>
	/// Setting this only changes how the next update_presentation sizes children; it doesn't
	/// rebuild the list.
	/// </summary>
	public bool isInIdView { get { return _isInIdView; } set { _isInIdView = value; } }
	/// <summary>
	/// Raised by each icon's click handler with that icon's source ID, size, position, map size and
	/// icon ID; with no handler, clicks do nothing beyond the button itself.
	/// </summary>
	public syvelinGui3dEveIconsViewerProEvent onIconSelected { get { return _onIconSelected; }set { _onIconSelected = value; } }

	public void onAwake(MonoBehaviour behaviour)
	{
		_base.onAwake(behaviour);
		_base.onGfxStateCallback += new syvelinGui3dButtonProGfxEvent(onGfxState);
		_base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		// Screen and size changes relayout the list, and layer and transparency changes are copied
		// onto it, so it keeps matching the panel.
		item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
		item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
		item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
		item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);
		text.anchor = TextAnchor.MiddleLeft;
		text.text = "";
		text.Update();
		Vector3 rootPos = Vector3.zero;
		rootPos.z = _base.zHeight + -0.001f;
		// The list is parented to the panel with no texture, a clear colour, vertical layout and
		// an active scroll bar, so only its rows and icons show.
		_iconsList = syvelin.Unity.Gui.System.CreateList();
		_iconsList.item.name = "_listIcons";
		_iconsList.item.transform.parent = _base.item.transform;
		_iconsList.item.mesh.texture = null;
		_iconsList.item.mesh.color = Color.clear;
		_iconsList.horizontal = false;
		_iconsList.scrollBar.item.isActive = true;
		_iconsList.outline = false;
		_iconsList.centerItems = false;
		_zHeight = rootPos.z;
	}

	public void onDestroy()
	{
		_base.onDestroy();
	}

	#endregion

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		_iconsList.item.layer = oObj.layer;
	}

	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}

	private void onTransparencyChanged(float transparency)
	{
		_iconsList.item.transparency = transparency;
	}
	
	private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
	{
		
	}

	private void update_presentation()
	{
		// Sets the background texture size's y to the number of row heights that fit: a panel 300
		// units tall with 50-unit rows gives (1, 6).
		_base.item.mesh.textureSize = new Vector2(1, _base.item.size.y / msUtility.CalculateHeightRow());
		_iconsList.item.size = _base.item.size;
		// The list was just given the panel's size, so both offsets evaluate to 0 and only the
		// -0.001 depth step remains.
		_iconsList.item.transform.localPosition = new Vector3(
			(_base.item.size.x - _iconsList.item.size.x) / 2,
			-(_base.item.size.y - _iconsList.item.size.y) / 2,
			-0.001f);
		
		// Size Icon
		foreach(syvelinIGui3dBaseController icon in _iconsList.children)
		{
			// Re-sizes ID rows to a full-width row, and icons to the sixth of the list width used
			// when they are created.
			if (_isInIdView)
				icon.item.size = new Vector3(_iconsList.item.size.x, msUtility.CalculateHeightRow());
			else
				icon.item.size = new Vector3(_iconsList.item.size.x / 6, _iconsList.item.size.x / 6);
		}
		
		// Runs after the resize, so children are reordered using their new sizes.
		_iconsList.Reorder(false);
	}

	/// <summary>
	/// Only reached from an ID row's click handler, always with a single ID, but it accepts several
	/// and appends the icons of all of them.
	/// </summary>
	private void showIcons(string[] ids)
	{
		if (_iconsList.children.Count > 0)
		{
			// Clears the ID rows, or earlier icons, before any icon is added.
			_iconsList.RemoveAllItems(true);
		}
		
		foreach (string finalID in ids)
		{
			List<IconModel> icons = msUtility.GetIcons(finalID);
			// An ID with no icons adds nothing, whether GetIcons returns null or an empty list.
			if (icons == null || icons.Count  < 1)
			{
				continue;
			}
			
			// row is the column index and j the line index of the grid; both restart at zero for
			// each ID, before the Reorder in update_presentation runs.
			int row = 0;
			int j = 0;
			int firstColumnLenght = 6;
			for(int i=0; i<icons.Count; i++)
			{
				// The loop index i is both part of the object name and the last argument, so names
				// and indexes restart at 0 for each ID.
				syvelinIGui3dEveIconProController _iconBtn = msFactory.CreateIcon(
					"_icon_" + i, 
					icons[i].Icon,
					icons[i].IconTextureSize,
					icons[i].IconTextureOffset,
					icons[i].IconTextureColor, 
					icons[i].IconSelected,
					icons[i].IconSelectedTextureSize,
					icons[i].IconSelectedTextureOffset,
					icons[i].IconSelectedTextureColor,
					i);

				
				// Copies the model's source data onto the button so that the click handler can
				// report it later.
				_iconBtn.icon.srcID = icons[i].srcID;
				_iconBtn.icon.size = icons[i].size;
				_iconBtn.icon.position = icons[i].position;
				_iconBtn.icon.mapSize = icons[i].mapSize;
                
				_iconBtn.text.text = "";
				_iconBtn.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
				_iconBtn.withoutBackgroud = true;
                _iconBtn.isScenario = true;
				_iconBtn.text.Update();
				// With a list width of 600, icons are 100x100, and the icon with row 2 and j 1 is
				// placed at (200, -100), with y going down.
				_iconBtn.item.size = new Vector3(_iconsList.item.size.x/firstColumnLenght, _iconsList.item.size.x/firstColumnLenght);                
				_iconBtn.item.transform.localPosition = new Vector3(_iconBtn.item.size.x * row,
				                                                -_iconBtn.item.size.y * j,
				                                                -0.001f);

				// _iconBtn is declared inside the loop, so each lambda captures its own button and
				// reports that button's data.
				_iconBtn.item.selectionCallbacks.onClickedCallback += (data) => {
					if (_onIconSelected != null)
					{
						_onIconSelected(this, _iconBtn.icon.srcID, _iconBtn.icon.size, _iconBtn.icon.position, _iconBtn.icon.mapSize, _iconBtn.iconID);
					}
				};
				_iconsList.AddItem(_iconBtn);
                
				_iconBtn.Update();

				row++;
				// row wraps to 0, and j advances, only once row exceeds firstColumnLenght.
				if (row >	 firstColumnLenght)
				{
					row = 0;
					j++;
				}
			}
		}
		
		// Clearing the flag before update_presentation makes it size every child as a square a
		// sixth of the list width.
		_isInIdView = false;
		update_presentation();
	}

	/// <summary>
	/// Replaces the list contents with one row per ID from msUtility.GetIconsIDs, each the full
	/// list width and one row height; it doesn't call update_presentation, so rows keep these sizes
	/// until the next Update or size change.
	/// </summary>
	public void showId()
	{
		_isInIdView = true;
		_iconsList.RemoveAllItems(true);

		string[] accessIDList = msUtility.GetIconsIDs();
		
		// Alternates row colours starting with colour A: the first row is A, the second B, the
		// third A.
		bool odd = true;
		foreach(string ID in accessIDList)
		{
			syvelinIGui3dEveRowUserProController item = msFactory.CreateRowUser(ID);
			item.item.name = ID;
			item.item.size = new Vector3(_iconsList.item.size.x, msUtility.CalculateHeightRow());
			item.baseItemRow.label = ID;
			item.data = new CheckInUser();
			item.data.ID = ID;
			item.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
			item.item.mesh.textureSize = new Vector2(1, item.item.size.y / msUtility.CalculateHeightRow());
			if (odd) {
				item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
			} else {
				item.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
			}
			odd = !odd;

			// Clicking a row swaps the whole list for that ID's icons through showIcons.
			item.onClickedCallback += (sender) => {
				showIcons(new string[]{sender.data.ID});
			};

			// The sub-menu arrow appears only for IDs that have at least one icon.
			if (msUtility.GetIcons(ID).Count > 0)
			{
				item.baseItemRow.isArrowSubMenuVisible = true;
			}
			item.baseItemRow.Update();
			_iconsList.AddItem(item);
		}
	}

}
