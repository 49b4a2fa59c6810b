/*
 * Builds a window from a background item, a full-size centered text and a title bar created
 * through the GUI system, and hosts child items below the bar. onAwake stacks these toward the
 * viewer in 0.001 steps and records the next depth as zHeight for children. Size and screen
 * changes resize the text and title bar, then invoke onResizeCallback with the child list so the
 * owner can lay the children out. Layer and transparency changes are copied onto the title bar,
 * the text and every child.
 */
using System.Collections.Generic;
using System;

using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dWindowProController : syvelinIGui3dWindowProController
{
	//////////////////////////////////////////////////////////////////////////////// from syvelinIGui3dWindowProController
	public syvelinIGui3dItem item
	{
		get {
			return _baseItem;
		}
	}
	public syvelinIGui3dMeshText text
	{
		get {
			return _textItem;
		}
	}
	public float zHeight
	{
		get {
			return _zHeight;
		}
	}
	public syvelinIGui3dTitleBarProController titleBar
	{
		get {
			return _titleBar;
		}
	}
	public void AddChild(syvelinIGui3dItem child)
	{
		// Adding an item twice is ignored. A new child is placed just under the title bar, at y
		// equal to minus the bar height and at zHeight. It takes the window's layer and
		// transparency so it matches its siblings.
		if (!_children.Contains(child)) {
			child.transform.parent = _baseItem.transform;
			child.transform.localPosition = new Vector3(0f, -_titleBar.item.size.y, _zHeight);
			child.layer = _baseItem.layer;
			child.transparency = _baseItem.transparency;

			_children.Add(child);
		}
	}
	public void RemoveChild(syvelinIGui3dItem child)
	{
		if (_children.Contains(child)) {
			// A removed child goes back under the GUI system root, on the main layer, with
			// transparency 0. Removing an item that is not in the list does nothing.
			child.transform.parent = syvelin.Unity.Gui.System.transform;
			child.layer = syvelin.Unity.Gui.System.mainLayerID;
			child.transparency = 0f;

			_children.Remove(child);
		}
	}
	public void Update()
	{
		update_presentation();
	}
	public syvelinGui3dWindowProResizeEvent onResizeCallback
	{
		get {
			return _onResizeCallback;
		}
		set {
			_onResizeCallback = value;
		}
	}
	//////////////////////////////////////////////////////////////////////////////// from MonoBehaviour
	public void onAwake(MonoBehaviour behaviour)
	{
		// get
		_behaviour = behaviour;
		GameObject gameObj = _behaviour.gameObject;

		// create
		_baseItem = new syvelinGui3dItem();
		_baseItem.Init(gameObj, gameObj.GetComponent<BoxCollider>(), this, 0);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;

		_baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
		_baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

		Vector3 pos = new Vector3(0f, 0f, -0.001f);

		_textItem = new syvelinGui3dMeshText(0);
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = "";
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = gameObj.transform;
		_textItem.gameObject.transform.localPosition = pos;

		// Depth steps: the text sits at z -0.001, the title bar at -0.002 and children at _zHeight
		// -0.003, each in front of the last.
		pos.z += -0.001f;

		_titleBar = syvelin.Unity.Gui.System.CreateTitleBar();
		_titleBar.label = "Window";
		_titleBar.item.gameObject.name = "_titleBar";
		_titleBar.item.gameObject.transform.parent = gameObj.transform;
		_titleBar.item.gameObject.transform.localPosition = pos;

		pos.z += -0.001f;
		_zHeight = pos.z;
	}
	public void onDestroy()
	{
		_textItem.Term();
		_baseItem.Term();
	}

	//////////////////////////////////////////////////////////////////////////////// callbacks
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		_titleBar.item.layer = _textItem.gameObject.layer = oObj.layer;
		for (int i = 0; i < _children.Count; i++) {
			_children[i].layer = oObj.layer;
		}
	}
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	private void onTransparencyChanged(float transparency)
	{
		_titleBar.item.transparency = _textItem.transparency = transparency;
		for (int i = 0; i < _children.Count; i++) {
			_children[i].transparency = transparency;
		}
	}

	//////////////////////////////////////////////////////////////////////////////// private
	private void update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		Vector3 size = _baseItem.size;
		// The title bar spans the window width and takes its height from the skin, not from the
		// window.
		size.y = syvelinGui3dSystem.skin.titelBarHeight;
		_titleBar.item.size = size;
		// Only the bar's size follows the window; its position is written back unchanged.
		Vector3 pos = _titleBar.item.transform.localPosition;
		_titleBar.item.transform.localPosition = pos;

		// The callback receives the live child list, not a copy. It runs after the text and title
		// bar are resized, so it sees their new sizes.
		if (_onResizeCallback != null)
			_onResizeCallback(this, _children);
	}

	//////////////////////////////////////////////////////////////////////////////// private members
	private MonoBehaviour _behaviour = null;
	private syvelinGui3dItem _baseItem = null;
	private syvelinGui3dMeshText _textItem = null;
	private syvelinIGui3dTitleBarProController _titleBar = null;
	private float _zHeight = 0f;
	private syvelinGui3dWindowProResizeEvent _onResizeCallback = null;
	private List<syvelinIGui3dItem> _children = new List<syvelinIGui3dItem>();
}
