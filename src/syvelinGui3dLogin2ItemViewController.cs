/*
 * Builds and runs an edit panel for one login entry, with captions, editable name, host, user and
 * password fields, two color buttons, an image button, a color picker and a webcam snapshot
 * widget, all parented to the behaviour's GameObject in onAwake. Show copies an entry's properties
 * into those widgets, sizes the panel to the entry's width, places it under the entry's title bar
 * and switches that bar to edit mode. Hide writes the widget values back into the entry's
 * properties and hides everything. Layout is computed in update_presentation, which reruns on
 * Update, screen changes and panel size changes.
 */
using UnityEngine;
using syvelin.Unity;

public class syvelinGui3dLogin2ItemViewController : syvelinIGui3dLogin2ItemViewController, syvelinIGui3dBaseController
{
	// implements syvelinIGui3dBaseController
	public syvelinIGui3dItem					item		{get {return(_baseItem);}}
	public syvelinIGui3dMeshText				text		{get {return(_textItem);}}
	/// <summary>
	/// Always zero for this panel.
	/// </summary>
	public float							zHeight		{get {return(0.0f);}}

	// data
	private MonoBehaviour					_behaviour		= null;
	private syvelinGui3dItem					_baseItem		= null;
	private syvelinGui3dMeshText				_textItem		= null;
	/// <summary>
	/// Entry being edited; set by Show and cleared by Hide, so it is null whenever the panel is not
	/// showing an entry.
	/// </summary>
	private syvelinIGui3dLogin2ItemController	_refItem		= null;

	// items
	private syvelinIGui3dTextController			_txtName		= null;
	private syvelinIGui3dTextController			_txtHost		= null;
	private syvelinIGui3dTextController			_txtUser		= null;
	private syvelinIGui3dTextController			_txtPassword	= null;
	/// <summary>
	/// Caption reading "COLOR IMAGE"; the layout puts it above _bgColor.
	/// </summary>
	private syvelinIGui3dTextController			_txtColor		= null;
	/// <summary>
	/// Caption reading "COLOR TEXT"; the layout puts it above _bgColorText.
	/// </summary>
	private syvelinIGui3dTextController			_txtImage		= null;
	private syvelinIGui3dTextController			_txtNameValue	= null;
	private syvelinIGui3dTextController			_txtHostValue	= null;
	private syvelinIGui3dTextController			_txtUserValue	= null;
	private syvelinIGui3dTextController			_txtPasswordValue	= null;
	/// <summary>
	/// The button meshes' colors and texture hold the edited values; Hide reads them back into the
	/// entry from here.
	/// </summary>
	private syvelinIGui3dButtonController		_bgColor		= null;
	private syvelinIGui3dButtonController		_bgColorText	= null;
	private syvelinIGui3dButtonController		_bgImage		= null;
	private syvelinIGui3dColorController		_colorPiker		= null;
	private syvelinIGui3dWebCameraImageController	_imageSnap	= null;
	
	// implements syvelinIGui3dLogin2ItemViewController
	public void Update()
	{
		// Only reruns the layout; no widget values are read or committed.
		update_presentation();
	}
	public string title
	{
		// These setters change the static captions, not the editable fields; Update makes the text
		// mesh rebuild with the new string.
		set	{_txtName.text.text = value; _txtName.Update(); }
		get {return(_txtName.text.text);}
	}
	public string ipAddress
	{
		set	{_txtHost.text.text = value; _txtHost.Update(); }
		get {return(_txtHost.text.text);}
	}
	public string userName
	{
		set	{_txtUser.text.text = value; _txtUser.Update(); }
		get {return(_txtUser.text.text);}
	}
	public string password
	{
		set	{_txtPassword.text.text = value; _txtPassword.Update(); }
		get {return(_txtPassword.text.text);}
	}
	public string titleValue
	{
		// The *Value properties read and write the editable fields, which Hide commits back to the
		// entry.
		set	{_txtNameValue.text.text = value; _txtNameValue.Update(); }
		get {return(_txtNameValue.text.text);}
	}
	public string ipAddressValue
	{
		set	{_txtHostValue.text.text = value; _txtHostValue.Update(); }
		get {return(_txtHostValue.text.text);}
	}
	public string userNameValue
	{
		set	{_txtUserValue.text.text = value; _txtUserValue.Update(); }
		get {return(_txtUserValue.text.text);}
	}
	public string passwordValue
	{
		set	{_txtPasswordValue.text.text = value; _txtPasswordValue.Update(); }
		get {return(_txtPasswordValue.text.text);}
	}
	public Color color
	{
		// Sets the mesh color directly, without calling mesh.Update.
		set	{_bgColor.item.mesh.color = value;}
		get {return(_bgColor.item.mesh.color);}
	}
	public Color nameColor
	{
		set	{_bgColorText.item.mesh.color = value;}
		get {return(_bgColorText.item.mesh.color);}
	}
	public Texture2D image
	{
		set	{_bgImage.item.mesh.texture = value;}
		get {return(_bgImage.item.mesh.texture);}
	}
	public syvelinIGui3dLogin2ItemController currentItem
	{
		get {return(_refItem);}
	}
	public void Show(syvelinIGui3dLogin2ItemController item)
	{
		// Hiding first commits and releases any entry already being edited, so switching entries
		// never drops its edits.
		Hide();
		_refItem	= item;

		// These go through the property setters, so each field's mesh is refreshed as it is
		// filled.
		titleValue			= _refItem.properties.name;
		ipAddressValue		= _refItem.properties.host;
		userNameValue		= _refItem.properties.user;
		passwordValue		= _refItem.properties.password;
		color				= _refItem.properties.color;
		nameColor			= _refItem.properties.nameColor;
		image				= _refItem.properties.texture;

		Vector3 size			= _baseItem.size;
		size.x					= _refItem.item.size.x;
		// Height is whatever is left of 2.0 under the entry's title bar; a 0.25 tall bar gives a
		// 1.75 tall panel.
		size.y					= 2.0f - _refItem.loginItem.titleBar.item.size.y;
		_baseItem.isActive		= true;
		_baseItem.size			= size;
		// Moves the panel down by the title bar's height from the bar's position, so the panel
		// starts right below it.
		_baseItem.transform.position	= _refItem.loginItem.titleBar.item.transform.position + (new Vector3(0,-_refItem.loginItem.titleBar.item.size.y, 0));
		_refItem.loginItem.SetTitleBarMode(ELogin2TitelBarMode.Edit);
	}
	public void Hide()
	{
		// With no entry shown, only the widgets are hidden and nothing is written back.
		if (_refItem != null)
		{
			// The entry leaves edit mode before its properties are replaced.
			_refItem.ExitFromEditMode();
			syvelinLogin2ItemProperties	data	= _refItem.properties;
			data.color						= _bgColor.item.mesh.color;
			data.texture					= _bgImage.item.mesh.texture;
			data.nameColor					= _bgColorText.item.mesh.color;
			data.name						= _txtNameValue.text.text;
			data.host						= _txtHostValue.text.text;
			data.user						= _txtUserValue.text.text;
			data.password					= _txtPasswordValue.text.text;
			// The modified copy is assigned back through the setter, so the entry receives all
			// seven values together.
			_refItem.properties				= data;
			_refItem						= null;
		}
		// The webcam is stopped even when no entry was shown, so a live snapshot never keeps
		// running after the panel closes.
		_imageSnap.Stop();
		_imageSnap.item.isActive	= false;
		_colorPiker.item.isActive	= false;
		_baseItem.isActive			= false;
	}
	
	// on
	public void onAwake(MonoBehaviour behaviour)
	{
		_behaviour					= behaviour;
		GameObject go				= _behaviour.gameObject;
		// Every child starts at this local position, offset 0.01 along negative z from the panel;
		// update_presentation later repositions them.
		Vector3		pos				= new Vector3(0, 0, -0.01f);
		// Ten percent white with opacity forced back to 1, giving an opaque dark gray of (0.1,
		// 0.1, 0.1, 1).
		Color		color			= Color.white * 0.1f; color.a = 1.0f;
		Color		text			= Color.white;
		float		fontSize		= syvelinGui3dSystem.fontSize * 0.8f;

		// base item
		_baseItem						= new syvelinGui3dItem();
		// Uses the GameObject's BoxCollider and registers this object as the item's controller.
		_baseItem.Init(go, go.GetComponent<BoxCollider>(), this);
		// These three callbacks are how the layout follows screen, layer and size changes.
		_baseItem.onScreenChangedCallback	+= onScreenChanged;
		_baseItem.onLayerChangedCallback	+= onLayerChanged;
		_baseItem.onSizeChangedCallback		+= onSizeChanged;
		_baseItem.mesh.color			= color;
		_baseItem.mesh.Update();
		
		// text item
		_textItem						= new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.editable				= false;
		_textItem.gameObject.transform.parent	= go.transform;
		_textItem.gameObject.transform.localPosition	= pos;
		// Small horizontal inset applied to the editable value fields' text.
		Vector3			offset			= new Vector3 (0.01f, 0, 0);
		
		// Caption labels are non-interactive and transparent, so only their text shows.
		_txtName					 	= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtName.item.gameObject.name	= "_txtName";
		_txtName.item.isInteractive		= false;
		_txtName.item.mesh.isTrasparent	= true;
		_txtName.item.transform.parent	= go.transform;
		_txtName.item.transform.localPosition	= pos;
		_txtName.text.text				= "TITLE";
		_txtName.text.color				= text;
		_txtName.text.fontSize			= fontSize;

		_txtHost					 	= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtHost.item.gameObject.name	= "_txtHost";
		_txtHost.item.isInteractive		= false;
		_txtHost.item.mesh.isTrasparent	= true;
		_txtHost.item.transform.parent	= go.transform;
		_txtHost.item.transform.localPosition	= pos;
		_txtHost.text.text				= "IP ADDRESS";
		_txtHost.text.color				= text;
		_txtHost.text.fontSize			= fontSize;

		_txtUser					 	= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtUser.item.gameObject.name	= "_txtUser";
		_txtUser.item.isInteractive		= false;
		_txtUser.item.mesh.isTrasparent	= true;
		_txtUser.item.transform.parent	= go.transform;
		_txtUser.item.transform.localPosition	= pos;
		_txtUser.text.text				= "USERNAME";
		_txtUser.text.color				= text;
		_txtUser.text.fontSize			= fontSize;

		_txtPassword					= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtPassword.item.gameObject.name	= "_txtPassword";
		_txtPassword.item.isInteractive	= false;
		_txtPassword.item.mesh.isTrasparent	= true;
		_txtPassword.item.transform.parent	= go.transform;
		_txtPassword.item.transform.localPosition	= pos;
		_txtPassword.text.text			= "PASSWORD";
		_txtPassword.text.color			= text;
		_txtPassword.text.fontSize		= fontSize;


		_txtColor					 	= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtColor.item.gameObject.name	= "_txtColor";
		_txtColor.item.isInteractive	= false;
		_txtColor.item.mesh.isTrasparent	= true;
		_txtColor.item.transform.parent	= go.transform;
		_txtColor.item.transform.localPosition	= pos;
		_txtColor.text.text				= "COLOR IMAGE";
		_txtColor.text.color			= text;
		_txtColor.text.fontSize			= fontSize;

		_txtImage					 	= syvelinGui3dSystem.Create3dText().syvelinController;
		_txtImage.item.gameObject.name	= "_txtImage";
		_txtImage.item.isInteractive		= false;
		_txtImage.item.mesh.isTrasparent	= true;
		_txtImage.item.transform.parent	= go.transform;
		_txtImage.item.transform.localPosition	= pos;
		_txtImage.text.text				= "COLOR TEXT";
		_txtImage.text.color			= text;
		_txtImage.text.fontSize			= fontSize;


		// Value fields are editable; each sets its own on-screen keyboard options and placeholder
		// text.
		_txtNameValue					 = syvelinGui3dSystem.Create3dText().syvelinController;
		_txtNameValue.item.gameObject.name	= "_txtNameValue";
		_txtNameValue.text.text			= "";
		_txtNameValue.text.offset		= offset;
		_txtNameValue.text.textPlaceholder = "Account name";
		_txtNameValue.text.editable		= true;
		_txtNameValue.keyboadAlert		= false;
		_txtNameValue.keyboadSecure		= false;
		_txtNameValue.keyboadAutoCorrection	= true;
		_txtNameValue.keyboadType		= TouchScreenKeyboardType.Default;
		_txtNameValue.item.transform.parent	= go.transform;
		_txtNameValue.item.transform.localPosition	= pos;

		_txtHostValue					 = syvelinGui3dSystem.Create3dText().syvelinController;
		_txtHostValue.item.gameObject.name	= "_txtHostValue";
		_txtHostValue.text.text			= "";
		_txtHostValue.text.offset		= offset;
		_txtHostValue.text.textPlaceholder = "Host name or IP address";
		_txtHostValue.text.editable		= true;
		_txtHostValue.keyboadAlert		= false;
		_txtHostValue.keyboadSecure		= false;
		_txtHostValue.keyboadAutoCorrection	= false;
		// The host field uses the URL keyboard with autocorrection off.
		_txtHostValue.keyboadType		= TouchScreenKeyboardType.URL;
		_txtHostValue.item.transform.parent	= go.transform;
		_txtHostValue.item.transform.localPosition	= pos;

		_txtUserValue					 = syvelinGui3dSystem.Create3dText().syvelinController;
		_txtUserValue.item.gameObject.name	= "_txtUserValue";
		_txtUserValue.text.text			= "";
		_txtUserValue.text.offset		= offset;
		_txtUserValue.text.textPlaceholder = "User's account";
		_txtUserValue.text.editable		= true;
		_txtUserValue.keyboadAlert		= false;
		_txtUserValue.keyboadSecure		= false;
		_txtUserValue.keyboadAutoCorrection	= false;
		_txtUserValue.keyboadType		= TouchScreenKeyboardType.Default;
		_txtUserValue.item.transform.parent	= go.transform;
		_txtUserValue.item.transform.localPosition	= pos;

		_txtPasswordValue					 = syvelinGui3dSystem.Create3dText().syvelinController;
		_txtPasswordValue.item.gameObject.name	= "_txtPasswordValue";
		_txtPasswordValue.text.text			= "";
		_txtPasswordValue.text.offset		= offset;
		_txtPasswordValue.text.textPlaceholder = "User's password";
		_txtPasswordValue.text.editable		= true;
		// The password field masks its text and asks for a secure keyboard.
		_txtPasswordValue.text.password		= true;
		_txtPasswordValue.keyboadAlert		= true;
		_txtPasswordValue.keyboadSecure		= true;
		_txtPasswordValue.keyboadAutoCorrection = false;
		_txtPasswordValue.keyboadType		= TouchScreenKeyboardType.Default;
		_txtPasswordValue.item.transform.parent	= go.transform;
		_txtPasswordValue.item.transform.localPosition	= pos;

		_bgColor						= syvelinGui3dSystem.Create3dButton().syvelinController;
		_bgColor.item.gameObject.name	= "_bgColor";
		_bgColor.item.mesh.color		= syvelinGui3dSystem.backgroundColorWidget;
		_bgColor.item.mesh.cornerResolution	= syvelinGui3dSystem.cornerResolutionWidget;
		_bgColor.item.mesh.cornerRadius	= syvelinGui3dSystem.cornerRadiusWidget;
		_bgColor.item.mesh.Update();
		// A drag over the button does not count as a click.
		_bgColor.item.selectionCallbacks.lostClickIfDragged = true;
		// Both color buttons share onColorPiker, which tells them apart by the button passed in.
		_bgColor.onClickedCallback		+= onColorPiker;
		_bgColor.item.transform.parent	= go.transform;
		_bgColor.item.transform.localPosition	= pos;

		_bgColorText					= syvelinGui3dSystem.Create3dButton().syvelinController;
		_bgColorText.item.gameObject.name	= "_bgColorText";
		_bgColorText.item.mesh.color	= syvelinGui3dSystem.backgroundColorWidget;
		_bgColorText.item.mesh.cornerResolution	= syvelinGui3dSystem.cornerResolutionWidget;
		_bgColorText.item.mesh.cornerRadius	= syvelinGui3dSystem.cornerRadiusWidget;
		_bgColorText.item.mesh.Update();
		_bgColorText.item.selectionCallbacks.lostClickIfDragged = true;
		_bgColorText.onClickedCallback	+= onColorPiker;
		_bgColorText.item.transform.parent	= go.transform;
		_bgColorText.item.transform.localPosition	= pos;

		_bgImage						= syvelinGui3dSystem.Create3dButton().syvelinController;
		_bgImage.item.gameObject.name	= "_bgImage";
		_bgImage.item.mesh.color		= syvelinGui3dSystem.backgroundColorWidget;
		_bgImage.item.mesh.cornerResolution	= syvelinGui3dSystem.cornerResolutionWidget;
		_bgImage.item.mesh.cornerRadius	= syvelinGui3dSystem.cornerRadiusWidget;
		_bgImage.item.mesh.Update();
		_bgImage.item.transform.parent	= go.transform;
		_bgImage.item.transform.localPosition	= pos;
		_bgImage.item.selectionCallbacks.lostClickIfDragged = true;
		// The image button subscribes through its selection callbacks, so its handler receives
		// SelectionData rather than the button.
		_bgImage.item.selectionCallbacks.onClickedCallback	+= onImagePiker;

		_colorPiker						= syvelinGui3dSystem.Create3dColor().syvelinController;
		_colorPiker.item.gameObject.name	= "_colorPiker";
		// Picker and snapshot start hidden and appear only when their buttons are clicked.
		_colorPiker.item.isActive		= false;
		_colorPiker.item.transform.parent	= go.transform;
		_colorPiker.item.transform.localPosition	= pos;
		// The snapshot widget is placed a further 0.01 along negative z than the color picker.
		pos.z							-= 0.01f;

		_imageSnap						= syvelinGui3dSystem.Create3dWebCameraImage().syvelinController;
		_imageSnap.item.gameObject.name=	"_imageSnap";
		_imageSnap.Resize(320, 240, 30);
		_imageSnap.colorBars			= Color.black * 0.9f;
		_imageSnap.item.isActive		= false;
		_imageSnap.item.transform.parent	= go.transform;
		_imageSnap.item.transform.localPosition	= pos;
	}
	public void onDestroy()
	{
		// Only the base item is terminated here.
		_baseItem.Term();
	}
	
	//
	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}
	/// <summary>
	/// Every child widget must follow the panel onto its layer, or a camera that renders that layer
	/// would not show it.
	/// </summary>
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		// The text item's GameObject takes the new layer first and is then used as the source for
		// every child widget.
		GameObject				go			= _textItem.gameObject;
		go.layer							= oObj.layer;
		_txtName.item.layer					= go.layer;
		_txtHost.item.layer					= go.layer;
		_txtUser.item.layer					= go.layer;
		_txtPassword.item.layer				= go.layer;
		_txtColor.item.layer				= go.layer;
		_txtImage.item.layer				= go.layer;
		_txtNameValue.item.layer			= go.layer;
		_txtHostValue.item.layer			= go.layer;
		_txtUserValue.item.layer			= go.layer;
		_txtPasswordValue.item.layer		= go.layer;
		_bgColor.item.layer					= go.layer;
		_bgColorText.item.layer				= go.layer;
		_bgImage.item.layer					= go.layer;
		_colorPiker.item.layer				= go.layer;
		_imageSnap.item.layer				= go.layer;
	}
	private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation();
	}
	private void onColorPiker(syvelinIGui3dButtonController oBtn)
	{
		// A running snapshot is captured into the image button's texture and stopped before the
		// picker toggles, so switching tools keeps the photo.
		if (_imageSnap.item.isActive)
		{
			_bgImage.item.mesh.texture	= _imageSnap.CreateTexture2D(true);
			_imageSnap.Stop();
			_imageSnap.item.isActive	= false;
		}
		// Removes every earlier subscriber, so the picker only recolors the button that opened it
		// this time.
		_colorPiker.onChangeCallback	= null;
		// Clicking a color button while the picker is open closes it.
		if (_colorPiker.item.isActive)
		{
			_colorPiker.item.isActive	= false;
		}
		else
		{
			_colorPiker.item.isActive	= true;
			// Square picker at 80 percent of the panel width, e.g. 1.6 by 1.6 for a panel 2.0
			// wide.
			_colorPiker.item.size		= new Vector3(_baseItem.size.x *0.8f, _baseItem.size.x *0.8f, 0);
			_colorPiker.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
			Vector3		cp				= _colorPiker.item.transform.position;
			// Raises the picker above the clicked button by its own height plus 0.01.
			cp.y						= oBtn.item.transform.position.y + _colorPiker.item.size.y + 0.01f;
			_colorPiker.item.transform.position	= cp;
			if (oBtn == _bgColor)
			{
				_colorPiker.onChangeCallback	+= onChangeColorImage;
			}
			else if (oBtn == _bgColorText)
			{
				_colorPiker.onChangeCallback	+= onChangeColorText;
			}
			// Seeds the picker with the button's current color before it is drawn.
			_colorPiker.SetColor(oBtn.item.mesh.color);
			_colorPiker.Update();
		}
	}
	private void onChangeColorImage(Color color)
	{
		_bgColor.item.mesh.color				= color;
	}
	private void onChangeColorText(Color color)
	{
		_bgColorText.item.mesh.color				= color;
	}
	private void onImagePiker(syvelinSelectionManager.SelectionData oData)
	{
        // The picker is closed whenever the image button is used.
        if (_colorPiker.item.isActive)
        {
            _colorPiker.item.isActive	= false;
        }
        // Second click of the toggle: the current camera frame becomes the image button's texture
        // and the camera stops.
        if (_imageSnap.item.isActive)
        {
            _bgImage.item.mesh.texture	= _imageSnap.CreateTexture2D(true);
            _imageSnap.Stop();
            _imageSnap.item.isActive	= false;
        }
        else
        {
            _imageSnap.item.isActive	= true;
            // Reads _refItem, so this needs an entry shown by Show; the snapshot takes the entry's
            // width and a height of 1.0.
            _imageSnap.item.size		= new Vector3(_refItem.item.size.x, 1.0f, 0);
            _imageSnap.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
            {   // change visualRatio
                // Visible area takes the entry's height in y, with zero in x.
                _imageSnap.visibleArea  = new Vector2(0, _refItem.item.size.y);
                _imageSnap.Update();
                _imageSnap.Play();
            }
        }
    }

	//
	private void update_presentation()
	{
		_baseItem.mesh.Update();
		// The text item is resized to the panel before it updates.
		_textItem.containerSize			= _baseItem.size;
		_textItem.Update();
		
		float		boundary			= _baseItem.mesh.cornerRadius;
		// One row is a sixteenth of the panel height and the gap between groups is half a row; a
		// 1.75 tall panel gives rows of 0.109375 and gaps of 0.0546875.
		float		itemHeight			= ((_baseItem.size.y)/8.0f) * 0.5f;
		float		spacingTop			= itemHeight *0.5f;
		// Rows span the panel width minus the corner radius on each side.
		Vector3		itemSize			= new Vector3(_baseItem.size.x - _baseItem.mesh.cornerRadius *2.0f, itemHeight, 0);
		// Layout starts at the top-left inset by the corner radius and moves down by decreasing y.
		Vector3		pos					= new Vector3(boundary, -boundary, -0.01f);

        // All eight caption and value rows share one size.
        _txtName.item.size              = _txtHost.item.size = _txtUser.item.size = _txtPassword.item.size			= itemSize;
        _txtNameValue.item.size         = _txtHostValue.item.size    = _txtUserValue.item.size   = _txtPasswordValue.item.size	= itemSize;
		
		// Each caption sits directly above its value field, and each pair is followed by one gap.
		_txtName.item.transform.localPosition	= pos;
		pos.y									-= _txtName.item.size.y;
        _txtNameValue.item.transform.localPosition  = pos;
		pos.y                                   -= _txtNameValue.item.size.y;
		pos.y									-= spacingTop;
		_txtHost.item.transform.localPosition	= pos;
		pos.y									-= _txtHost.item.size.y;
        _txtHostValue.item.transform.localPosition  = pos;
		pos.y                                   -= _txtHostValue.item.size.y;
		pos.y									-= spacingTop;
		_txtUser.item.transform.localPosition	= pos;
		pos.y									-= _txtUser.item.size.y;
        _txtUserValue.item.transform.localPosition  = pos;
		pos.y                                   -= _txtUserValue.item.size.y;
		pos.y									-= spacingTop;
		_txtPassword.item.transform.localPosition	= pos;
		pos.y									-= _txtPassword.item.size.y;
        _txtPasswordValue.item.transform.localPosition  = pos;
		pos.y                                   -= _txtPasswordValue.item.size.y;

        // The color section splits into two columns of half width.
        itemSize.x *=0.5f;
		_txtColor.item.size					= _txtImage.item.size	= itemSize;
		// Buttons are half a boundary narrower so two buttons plus a boundary gap fill the row:
		// width 1.8 and boundary 0.1 give buttons of 0.85 with the second starting 0.95 in.
		itemSize.x							-= boundary * 0.5f;

		pos.y								-= spacingTop;
		_txtColor.item.transform.localPosition	= pos;
		pos.y								-= _txtColor.item.size.y;

		_bgColor.item.transform.localPosition	= pos;
		_bgColor.item.size					= itemSize;

		// Steps back up to the caption row and over to the right column for the second caption and
		// button.
		pos.y								+= _txtColor.item.size.y;
		pos.x								+= itemSize.x + boundary;

		_txtImage.item.transform.localPosition	= pos;
		pos.y								-= _txtImage.item.size.y;
		_bgColorText.item.transform.localPosition	= pos;
		_bgColorText.item.size				= itemSize;
		
		// Returns to the left column and moves below the button row plus one gap for the image
		// button.
		pos.x					-= itemSize.x + boundary;
		pos.y					-= itemSize.y + spacingTop;
		_bgImage.item.transform.localPosition	= pos;
		{
			itemSize.x	= _baseItem.size.x - _baseItem.mesh.cornerRadius*2.0f;
			// The image button fills the remaining height down to a bottom margin of one corner
			// radius; height 1.75, pos.y −1.2 and boundary 0.1 give 0.45.
			itemSize.y	= _baseItem.size.y + pos.y - boundary;
		}
		_bgImage.item.size		= itemSize;
        // The color picker is resized to the full panel size on every layout pass.
        _colorPiker.item.size   = _baseItem.size;
    }
}
