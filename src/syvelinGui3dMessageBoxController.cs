/*
 * Builds and lays out a message box: a rounded background item, a text block and up to three
 * buttons in a row along one edge of the box. onAwake creates every part and hooks the base item's
 * screen, layer and size callbacks. Size changes and each Update call rerun update_presentation,
 * which sizes and places the buttons enabled in the mask and re-anchors the text. A button click
 * first highlights that button through select_button, then reports its index 0, 1 or 2 to
 * onButtonCallback. onAwake must run before the other members, since nearly all of them read the
 * parts it creates.
 */
using UnityEngine;

public class syvelinGui3dMessageBoxController : syvelinIGui3dMessageBoxController, syvelinIGui3dBaseController
{
	private syvelinGui3dItem	_baseItem;
	private syvelinGui3dMeshText _textItem;

	public syvelinIGui3dItem item {
		get { return _baseItem; }
	}

	public syvelinIGui3dMeshText text {
		get { return _textItem; }
	}

	public float zHeight {
		get { return 0.0f; }
	}

	//------ buttons
	private syvelinIGui3dButtonController _buttonLeft;
	private syvelinIGui3dButtonController _buttonCenter;
	private syvelinIGui3dButtonController _buttonRight;
	
	/// <summary>
	/// Index of the highlighted button: 0 left, 1 center, 2 right. select_button keeps it at most
	/// 2.
	/// </summary>
	private byte	_selectedButton;
	/// <summary>
	/// Bit 0 enables the left button, bit 1 the center and bit 2 the right. A new mask takes effect
	/// only at the next update_presentation, which runs from Update or a size change.
	/// </summary>
	private int		_buttonsMask;

	public syvelinIGui3dButtonController buttonLeft {
		get { return _buttonLeft; }
	}
	
	public syvelinIGui3dButtonController buttonCenter {
		get { return _buttonCenter; }
	}

	public syvelinIGui3dButtonController buttonRight {
		get { return _buttonRight; }
	}

	public byte selectedButton {
		get { return _selectedButton; }
		// Setting goes through select_button, so values above 2 select the right button and the
		// colors are refreshed at once.
		set { select_button(value); }
	}

	public int enableButtonsMask {
		get { return _buttonsMask; }
		set { _buttonsMask = value; }
	}

	//-----
	private syvelinMessageBoxOnButtonCallback _onButtonCallback;
	public syvelinMessageBoxOnButtonCallback onButtonCallback {
		get { return _onButtonCallback; }
		set { _onButtonCallback = value; }
	}

	public void Update() {
		update_presentation();
	}

	//----------------------------------------------------------------------------------------------
	//------ callback
	//----------------------------------------------------------------------------------------------
	
	public void onAwake(GameObject oObj) {
		// Shared offset of 0.01 along negative local z that keeps the text and buttons at a
		// separate depth from the background.
		Vector3	depthOffset		= new Vector3(0,0,-0.01f);

		//----
		_baseItem	= new syvelinGui3dItem();
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback	+= onScreenChanged;
		_baseItem.onLayerChangedCallback	+= onLayerChanged;
		_baseItem.onSizeChangedCallback		+= onSizeChanged;
		
		//----
		_baseItem.mesh.color							= syvelinGui3dSystem.backgroundColor;
		_baseItem.mesh.cornerResolution					= syvelinGui3dSystem.cornerResolutionWidget;
		_baseItem.mesh.cornerRadius						= syvelinGui3dSystem.cornerRadiusWidget;
		_baseItem.mesh.Update(); //need to be updated before creating children

		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.editable								= false;
		_textItem.anchor								= TextAnchor.UpperCenter;
		_textItem.text									= "";
		_textItem.color									= syvelinGui3dSystem.fontColor;
		_textItem.gameObject.transform.parent			= oObj.transform;
		_textItem.gameObject.transform.localPosition	= depthOffset;
		_textItem.Update();

		//----- create children
		syvelinGui3dButton	btn;

		btn							= syvelinGui3dSystem.Create3dButton();
		btn.name					= "_buttonLeft";
		btn.transform.parent		= oObj.transform;
		btn.transform.localPosition	= depthOffset;
		_buttonLeft					= btn.syvelinController;
		// The outer buttons get their own corner mask and the widget corner settings. The center
		// button keeps the mesh corners Create3dButton gives it.
		_buttonLeft.item.mesh.cornerMask			= (1 << 3);
		_buttonLeft.item.mesh.cornerResolution		= syvelinGui3dSystem.cornerResolutionWidget;
		_buttonLeft.item.mesh.cornerRadius			= syvelinGui3dSystem.cornerRadiusWidget;
		_buttonLeft.text.color						= syvelinGui3dSystem.fontColor;
		_buttonLeft.onClickedCallback				+= onL_Clicked;

		btn							= syvelinGui3dSystem.Create3dButton();
		btn.name					= "_buttonCenter";
		btn.transform.parent		= oObj.transform;
		btn.transform.localPosition	= depthOffset;
		_buttonCenter				= btn.syvelinController;
		_buttonCenter.text.color					= syvelinGui3dSystem.fontColor;
		_buttonCenter.onClickedCallback				+= onC_Clicked;

		btn							= syvelinGui3dSystem.Create3dButton();
		btn.name					= "_buttonRight";
		btn.transform.parent		= oObj.transform;
		btn.transform.localPosition	= depthOffset;
		_buttonRight				= btn.syvelinController;
		_buttonRight.item.mesh.cornerMask			= (1<<2);
		_buttonRight.item.mesh.cornerResolution		= syvelinGui3dSystem.cornerResolutionWidget;
		_buttonRight.item.mesh.cornerRadius			= syvelinGui3dSystem.cornerRadiusWidget;
		_buttonRight.text.color						= syvelinGui3dSystem.fontColor;
		_buttonRight.onClickedCallback				+= onR_Clicked;
	}

	public void onDestroy() {
		_baseItem.Term();
	}

	//------
	private void onScreenChanged(float w, float h) {
		// The text's container follows the box size so that its wrapping and anchoring fit the
		// current box. This hook does not reposition the buttons.
		_textItem.containerSize		= _baseItem.size;
		_textItem.Update();
	}

	private void onLayerChanged(GameObject oObj, int previousLayer) {
		// The layer is read from the box and pushed to the text and all three buttons, so every
		// part stays on the box's layer.
		int	layer = oObj.layer;
		_textItem.gameObject.layer              = layer;
		_buttonLeft.item.layer                  = layer;
		_buttonCenter.item.layer                = layer;
		_buttonRight.item.layer                 = layer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
		update_presentation();
	}

	//------ called from buttons
	private void onL_Clicked(syvelinIGui3dButtonController oBtn) {
		// Highlighting comes before the notification, so a callback that reads selectedButton
		// already sees 0.
		select_button(0);
		if (_onButtonCallback != null) _onButtonCallback(0);
	}
	
	private void onC_Clicked(syvelinIGui3dButtonController oBtn) {
		select_button(1);
		if (_onButtonCallback != null) _onButtonCallback(1);
	}
	
	private void onR_Clicked(syvelinIGui3dButtonController oBtn) {
		select_button(2);
		if (_onButtonCallback != null) _onButtonCallback(2);
	}

	//------
	private void select_button(byte id) {
		// A byte cannot be negative, so clamping the top is the whole range check: 7 becomes 2.
		if (id > 2) id = 2;

		_selectedButton		= id;

		switch (id) {
		case 0:
			// Each case paints the chosen button with the skin's selection colors and resets the
			// other two to the normal font and background colors, so exactly one button stays
			// highlighted.
			_buttonLeft.item.mesh.color		= syvelinGui3dSystem.skin.selectionColor;

			_buttonLeft.text.color			= syvelinGui3dSystem.selectionFontColor;

			_buttonCenter.text.color		= syvelinGui3dSystem.fontColor;
			_buttonRight.text.color			= syvelinGui3dSystem.fontColor;

			_buttonCenter.item.mesh.color	= syvelinGui3dSystem.backgroundColor;
			_buttonRight.item.mesh.color	= syvelinGui3dSystem.backgroundColor;
			break;

		case 1:
			_buttonCenter.item.mesh.color	= syvelinGui3dSystem.skin.selectionColor;
			
			_buttonCenter.text.color		= syvelinGui3dSystem.selectionFontColor;
			
			_buttonLeft.text.color			= syvelinGui3dSystem.fontColor;
			_buttonRight.text.color			= syvelinGui3dSystem.fontColor;

			_buttonLeft.item.mesh.color		= syvelinGui3dSystem.backgroundColor;
			_buttonRight.item.mesh.color	= syvelinGui3dSystem.backgroundColor;
			break;

		case 2:
			_buttonRight.item.mesh.color	= syvelinGui3dSystem.skin.selectionColor;
			
			_buttonRight.text.color			= syvelinGui3dSystem.selectionFontColor;
			
			_buttonCenter.text.color		= syvelinGui3dSystem.fontColor;
			_buttonLeft.text.color			= syvelinGui3dSystem.fontColor;
			
			_buttonLeft.item.mesh.color		= syvelinGui3dSystem.backgroundColor;
			_buttonCenter.item.mesh.color	= syvelinGui3dSystem.backgroundColor;
			break;
		}

		// The text meshes are rebuilt so the new font colors show.
		_buttonLeft.text.Update();
		_buttonCenter.text.Update();
		_buttonRight.text.Update();
	}
	
	private void update_presentation() {
		_textItem.containerSize         = _baseItem.size;
		_textItem.Update();

		// Buttons have a fixed height of 0.15. bpR is half the corner radius and serves as the
		// margin between the row and the box's edges.
		float		bW		= 0.15f;
		float		bpR		= _baseItem.mesh.cornerRadius * 0.5f;

		// Three equal widths fill the box minus both side margins. Box width 3 with corner radius
		// 0.2 gives bpR 0.1 and buttons 0.9333 wide.
		Vector3		sz		= new Vector3((_baseItem.size.x - bpR*2.0f)/3.0f, bW, 0);

		// Local y is minus (box height - bpR - 0.15). For example, height 2 with bpR 0.1 gives
		// -1.75.
		Vector3		off		= new Vector3(bpR, -(_baseItem.size.y - (bpR + sz.y)), 0);

		//-------------
		if ((_buttonsMask & (1<<0)) == (1<<0)) {
			_buttonLeft.item.gameObject.SetActive(true);
			_buttonLeft.item.size					= sz;

			// Keeping the button's current z preserves the depthOffset set in onAwake while x and
			// y are replaced.
			off.z									= _buttonLeft.item.gameObject.transform.localPosition.z;
			_buttonLeft.item.gameObject.transform.localPosition	= off;
		} else {
			_buttonLeft.item.gameObject.SetActive(false);
		}

		if ((_buttonsMask & (1<<1)) == (1<<1)) {
			_buttonCenter.item.gameObject.SetActive(true);
			_buttonCenter.item.size					= sz;

			// Each slot's x is computed from the margin, so disabling a button leaves a gap
			// instead of shifting the others. The center sits at bpR + width and the right at bpR
			// + 2 widths.
			off.x                                   = bpR + sz.x;
			off.z									= _buttonCenter.item.gameObject.transform.localPosition.z;
			_buttonCenter.item.gameObject.transform.localPosition	= off;
		} else {
			_buttonCenter.item.gameObject.SetActive(false);
		}

		if ((_buttonsMask & (1<<2)) == (1<<2)) {
			_buttonRight.item.gameObject.SetActive(true);
			_buttonRight.item.size					= sz;

			off.x                                   = bpR + sz.x*2.0f;
			off.z									= _buttonRight.item.gameObject.transform.localPosition.z;
			_buttonRight.item.gameObject.transform.localPosition	= off;
		} else {
			_buttonRight.item.gameObject.SetActive(false);
		}

		// Any nonzero mask, even one with only bits above 2 set, counts as having buttons. The
		// text then anchors to the upper center, moved bpR inward. With no buttons it is centered
		// in the box.
		if (_buttonsMask != 0) {
			_textItem.anchor	= TextAnchor.UpperCenter;
			_textItem.offset	= new Vector3(0, -bpR, 0);
		} else {
			_textItem.anchor	= TextAnchor.MiddleCenter;
			_textItem.offset	= new Vector3(0, 0, 0);
		}
		_textItem.Update();
	}
	
}
