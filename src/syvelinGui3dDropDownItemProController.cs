/*
 * Builds and lays out one row of a drop-down list. The row has a background item with a press
 * highlight, a left-aligned label, a square non-interactive icon button, and a line drawn by a
 * chart mesh. onAwake creates every part and must run first. update_presentation re-lays them out
 * from the background size on each Update, screen change and size change. A press stores the
 * current colours and applies the skin's selection colours, and the release restores them, so onUp
 * relies on an earlier onDown.
 */
using UnityEngine;

public class syvelinGui3dDropDownItemProController : syvelinIGui3dDropDownItemProController, syvelinIGui3dBaseController
{
	private MonoBehaviour				_behaviour;
	private syvelinGui3dItem				_baseItem;
	private syvelinGui3dMeshText			_textItem;
	private syvelinIGui3dButtonProController _icon;
	private syvelinGui3dMeshChart			_lines;
	private Vector3[]					_linesPoints				= new Vector3[2];
	private Color[]						_linesColors				= new Color[2];
	/// <summary>
	/// Slot 0 holds the background colour, slot 1 the icon colour and slot 2 the text colour;
	/// onDown writes them and onUp reads them.
	/// </summary>
	private Color[]						_colorsCache				= new Color[3];
	private float						_zHeight;

	public syvelinIGui3dItem				item { get { return _baseItem; } }
	public syvelinIGui3dMeshText			text { get { return _textItem; } }
	public float						zHeight { get { return _zHeight; } }

	public syvelinIGui3dButtonProController	icon { get { return _icon; } }
	/// <summary>
	/// Shows or hides the line by toggling its GameObject's active state.
	/// </summary>
	public bool							line { get { return _lines.gameObject.activeSelf; } set { _lines.gameObject.SetActive(value); } }

	public void Update()
	{
		update_presentation();
	}

	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;
		var oObj = _behaviour.gameObject;

		// The text, icon and line all use this -0.01 local z offset from the background, and
		// _zHeight keeps it.
		var _textItemLocalPosition		= new Vector3(0, 0, -0.01f);
		
		_baseItem						= new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this, 0);
		_baseItem.onScreenChangedCallback		+= onScreenChanged;
		_baseItem.onLayerChangedCallback		+= onLayerChanged;
		_baseItem.onSizeChangedCallback			+= onSizeChanged;
		_baseItem.onTransparencyCallback		+= onTransparencyChanged;

		_baseItem.selectionCallbacks.onDownCallback += onDown;
		_baseItem.selectionCallbacks.onUpCallback	+= onUp;

		_baseItem.mesh.color			= syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture			= syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		
		_textItem						= new syvelinGui3dMeshText(0);
		_textItem.Init();
		_textItem.gameObject.name		= "_textItem";
		_textItem.text					= "Item";
		_textItem.anchor				= TextAnchor.MiddleLeft;
		_textItem.color					= syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = _textItemLocalPosition;
		
		_icon = syvelin.Unity.Gui.System.CreateButton();
		_icon.item.name = "_icon";
		_icon.text.text = "";
		_icon.item.mesh.color = Color.white;
		// The icon is display-only; onDown and onUp set its colour.
		_icon.item.isInteractive = false;
		_icon.onGfxStateCallback = (sender, eState) => {};
		_icon.item.transform.parent = oObj.transform;
		_icon.item.transform.localPosition = _textItemLocalPosition;
		_icon.Update();

		_lines								= new syvelinGui3dMeshChart(0);
		_lines.Init();
		_lines.gameObject.name				= "_lines";
		_lines.gameObject.transform.parent	= oObj.transform;
		_lines.gameObject.transform.localPosition	= _textItemLocalPosition;
		// The chart is turned 90 degrees about z, so the points set in update_presentation are
		// read in that rotated local frame.
		_lines.gameObject.transform.Rotate(0, 0, 90);
		_lines.eType						= EChartType.MixedLine;
		_lines.color						= Color.white;
		
		// The loop bound comes from _linesColors but the loop also fills _linesPoints, which works
		// only while both arrays have two entries.
		for(int i = 0; i < _linesColors.Length; ++i)
		{
			_linesColors[i] = syvelin.Unity.Gui.System.skin.eveLineColor;
			_linesPoints[i] = Vector3.zero;
		}
		
		_zHeight = _textItemLocalPosition.z;
	}
	
	public void onDestroy()
	{
		_lines.Term();
		_textItem.Term();
		_baseItem.Term();
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		_textItem.gameObject.layer = _icon.item.layer = _lines.gameObject.layer = oObj.layer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	
	private void onTransparencyChanged(float transparency)
	{
		
		_textItem.transparency = _lines.transparency = _icon.item.transparency = transparency;
	}

	private void onDown(syvelinSelectionManager.SelectionData oData)
	{
		// Saves the background, icon and text colours so that onUp can restore them. The text colour is
		// saved separately from the icon's colour.
		_colorsCache[0] = _baseItem.mesh.color;
		_colorsCache[1] = _icon.item.mesh.color;
		_colorsCache[2] = _textItem.color;

		_textItem.color = _icon.item.mesh.color = syvelin.Unity.Gui.System.skin.textSelectedColor;
		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.selectionColor;

		_textItem.Update();
	}
	
	private void onUp(syvelinSelectionManager.SelectionData oData)
	{
		_baseItem.mesh.color		= _colorsCache[0];
		_icon.item.mesh.color		= _colorsCache[1];
		_textItem.color				= _colorsCache[2];
	
		_textItem.Update();
	}

	
	private void update_presentation()
	{
		// The icon is a square as tall as the row, and the label starts just past it. Example: a
		// 200 by 30 row gives a 30 by 30 icon, a text offset of 30, and a line from x 0 to 200 at
		// y -30.
		var fIconWidth = _baseItem.size.y;
		_textItem.containerSize = _baseItem.size;
		_textItem.offset = new Vector3(fIconWidth, 0, 0);
		_textItem.Update();
		
		_icon.item.mesh.scale		= new Vector3(0.9f, 0.9f, 1);
		_icon.item.size				= new Vector3(fIconWidth, fIconWidth, 0);
		// An icon without a texture is hidden, while the label keeps its offset.
		_icon.item.isActive			= _icon.item.mesh.texture != null;
		
		_linesPoints[0].x			= 0;
		_linesPoints[1].x			= _baseItem.size.x;
		
		_linesPoints[0].y			= _linesPoints[1].y	= -_baseItem.size.y;
		
		_lines.SetMixedLine(_linesPoints, _linesColors);
		_lines.Update();
	}
}
