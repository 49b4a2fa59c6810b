/*
 * Builds and lays out a title bar: a background item with a centered bold text and four square
 * buttons in front of it. onAwake wraps the host GameObject and its BoxCollider in a base item,
 * subscribes to its screen, layer, size and transparency callbacks, and creates the text and
 * buttons as its children. The buttons start inactive with empty labels. Screen and size changes
 * rerun update_presentation, which places the buttons and narrows the text between them. Layer and
 * transparency changes are copied onto the text and every button. onAwake must run before any
 * other member, since all of them use the objects it creates.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dTitleBarProController : syvelinIGui3dTitleBarProController
{
	//////////////////////////////////////////////////////////////////////////////// from syvelinIGui3dTitleBarProController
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
			// The depth is fixed at 0, while the window controller reports a depth for placing its
			// children.
			return 0f;
		}
	}
	public string label
	{
		get {
			return _textItem.text;
		}
		set {
			// Only a changed label rebuilds the text mesh, so assigning the same string every
			// frame does no extra work.
			if (_textItem.text != value) {
				_textItem.text = value;
				_textItem.Update();
			}
		}
	}
	public syvelinIGui3dButtonProController buttonLeft
	{
		get {
			return _btnLeft;
		}
	}
	public syvelinIGui3dButtonProController buttonRight
	{
		get {
			return _btnRight;
		}
	}
	public syvelinIGui3dButtonProController buttonOption
	{
		get {
			return _btnOption;
		}
	}
	public syvelinIGui3dButtonProController buttonCommand
	{
		get {
			return _btnCommand;
		}
	}
	public void Update()
	{
		update_presentation();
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

		// A z of -0.001 puts the text and buttons just in front of the background so they draw
		// over it.
		Vector3 pos = new Vector3(0f, 0f, -0.001f);

		_textItem = new syvelinGui3dMeshText(0);
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = "Title";
		_textItem.fontStyle = FontStyle.Bold;
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelin.Unity.Gui.System.skin.textColor;
		_textItem.gameObject.transform.parent = gameObj.transform;
		_textItem.gameObject.transform.localPosition = pos;

		_textItem.overflow = false;
		_textItem.Update();

		_btnLeft = syvelin.Unity.Gui.System.CreateButton();
		_btnLeft.item.gameObject.name = "_btnLeft";
		_btnLeft.item.gameObject.transform.parent = gameObj.transform;
		_btnLeft.item.gameObject.transform.localPosition = pos;
		// Hidden buttons are still sized and placed by update_presentation, but option and command
		// only take width from the text while active.
		_btnLeft.item.isActive = false;
		_btnLeft.label = "";

		_btnOption = syvelin.Unity.Gui.System.CreateButton();
		_btnOption.item.gameObject.name = "_btnOption";
		_btnOption.item.gameObject.transform.parent = gameObj.transform;
		_btnOption.item.gameObject.transform.localPosition = pos;
		_btnOption.item.isActive = false;
		_btnOption.label = "";

		_btnCommand = syvelin.Unity.Gui.System.CreateButton();
		_btnCommand.item.gameObject.name = "_btnCommand";
		_btnCommand.item.gameObject.transform.parent = gameObj.transform;
		_btnCommand.item.gameObject.transform.localPosition = pos;
		_btnCommand.item.isActive = false;
		_btnCommand.label = "";

		_btnRight = syvelin.Unity.Gui.System.CreateButton();
		_btnRight.item.gameObject.name = "_btnRight";
		_btnRight.item.gameObject.transform.parent = gameObj.transform;
		_btnRight.item.gameObject.transform.localPosition = pos;
		_btnRight.item.isActive = false;
		_btnRight.label = "";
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
		// The text and all four buttons take the base item's new layer; the previous layer is not
		// used.
		_btnLeft.item.layer = _textItem.gameObject.layer = oObj.layer;
		_btnRight.item.layer = oObj.layer;
		_btnCommand.item.layer = oObj.layer;
		_btnOption.item.layer = oObj.layer;
	}
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	private void onTransparencyChanged(float transparency)
	{
		_btnLeft.item.transparency = _textItem.transparency = transparency;
		_btnRight.item.transparency = transparency;
		_btnCommand.item.transparency = transparency;
		_btnOption.item.transparency = transparency;
	}

	//////////////////////////////////////////////////////////////////////////////// private
	private void update_presentation()
	{
		Vector3 size = Vector3.zero;
		Vector3 pos = Vector3.zero;

		// btnLeft
		size.x = size.y = _baseItem.size.y;
		// Buttons are square, with a side equal to the bar height. For a bar 10 wide and 1 high,
		// left sits at x 0, right at 9, option at 8 and command at 7.
		_btnLeft.item.size = size;
		// pos keeps the left button's current z, which is -0.001 from onAwake. That z is reused
		// for the other three buttons, and only x changes.
		pos = _btnLeft.item.transform.localPosition;
		pos.x = 0f;
		pos.y = 0f;
		_btnLeft.item.transform.localPosition = pos;

		// btnRight
		_btnRight.item.size = size;
		pos.x = _baseItem.size.x - size.x;
		_btnRight.item.transform.localPosition = pos;

		// btnOption
		_btnOption.item.size = size;
		pos.x = _baseItem.size.x - size.x * 2;
		_btnOption.item.transform.localPosition = pos;

		// btnCommand
		_btnCommand.item.size = size;
		// Command is placed relative to option's new position, so option must be positioned first.
		pos.x = _btnOption.item.transform.localPosition.x - size.x;
		_btnCommand.item.transform.localPosition = pos;

		// textItem
		if (_btnOption.item.isActive) {
			if (_btnCommand.item.isActive) {
				_textItem.containerSize = new Vector3(_baseItem.size.x - _btnLeft.item.size.x - _btnRight.item.size.x - _btnOption.item.size.x - _btnCommand.item.size.x, _baseItem.size.y);
			}
			else {
				_textItem.containerSize = new Vector3(_baseItem.size.x - _btnLeft.item.size.x - _btnRight.item.size.x - _btnOption.item.size.x, _baseItem.size.y);
			}
		}
		else if (_btnCommand.item.isActive) {
			_textItem.containerSize = new Vector3(_baseItem.size.x - _btnLeft.item.size.x - _btnRight.item.size.x - _btnCommand.item.size.x, _baseItem.size.y);
		}
		else {
			_textItem.containerSize = new Vector3(_baseItem.size.x - _btnLeft.item.size.x - _btnRight.item.size.x, _baseItem.size.y);
		}

		// Shifting the text by the left button's width makes its container start right after that
		// button.
		_textItem.offset = new Vector3(_btnLeft.item.size.x, 0f);
		_textItem.Update();
	}

	//////////////////////////////////////////////////////////////////////////////// private members
	private MonoBehaviour _behaviour = null;
	private syvelinGui3dItem _baseItem = null;
	private syvelinGui3dMeshText _textItem = null;
	private syvelinIGui3dButtonProController _btnLeft = null;
	private syvelinIGui3dButtonProController _btnOption = null;
	private syvelinIGui3dButtonProController _btnCommand = null;
	private syvelinIGui3dButtonProController _btnRight = null;
}
