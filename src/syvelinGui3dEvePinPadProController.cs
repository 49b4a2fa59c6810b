/*
 * Runs a PIN entry pad: a 3-by-4 key grid sits below a row of up to six dot meshes, and the dots
 * fill in as digits are typed. onAwake must run first. It sets up the base item, creates the grid
 * and the dots, gives each key a role by its index, and hooks highlight and click handlers that
 * share _numberOfButtonPressed and _insertPin. Clicks append digits up to PinDigit. Delete resets
 * the entry and raises onDeletePressed or onClose, and save raises onSavePressed and then
 * onCorrectInsertPin when the hashed entry matches the value given to setPin. Screen, size and
 * PinDigit changes all go through update_presentation, which lays out the grid and the dots.
 */
using System;
using generic = System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEvePinPadProController : syvelinIGui3dEvePinPadProController, syvelinIGui3dBaseController
{
	/// <summary>
	/// Base button that supplies the panel's item, background mesh and text; the grid and every dot
	/// are parented to its transform and sized from its item size.
	/// </summary>
	private syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController (); // Item - Text
	/// <summary>
	/// Key grid created in onAwake; update_presentation reads it, so that method and the PinDigit
	/// setter need onAwake to have run first.
	/// </summary>
	private syvelinIGui3dEveButtonMatrixProController numPad;
	/// <summary>
	/// One dot mesh per possible digit; dot N is filled when the Nth digit is entered, and dots
	/// past PinDigit are hidden by update_presentation.
	/// </summary>
	private syvelinGui3dMesh _button0;
	private syvelinGui3dMesh _button1;
	private syvelinGui3dMesh _button2;
	private syvelinGui3dMesh _button3;
	private syvelinGui3dMesh _button4;
	private syvelinGui3dMesh _button5;

	/// <summary>
	/// Digits needed before save is accepted; the PinDigit setter keeps it within 4 to 6, matching
	/// the six dot meshes.
	/// </summary>
	private int _pinDigit = 6;
	/// <summary>
	/// Digits typed so far, as the key IDs joined together, e.g. keys 7 then 0 give "70"; only
	/// delete clears it, save leaves it in place.
	/// </summary>
	private string _insertPin = "";
	/// <summary>
	/// Value from setPin, compared upper-cased against the hash of _insertPin when save is pressed.
	/// </summary>
	private string _userPin = "";
	private syvelinGui3dEvePinPadProEvent _onSavePressed;
	private syvelinGui3dEvePinPadProEvent _onDeletePressed;
	private syvelinGui3dEvePinPadProEvent _onCorrectInsertPin;
	private syvelinGui3dEvePinPadProEvent _onClose;
	private bool _autoHide;
	/// <summary>
	/// Count of accepted digits; it stays equal to _insertPin's length, since a digit click changes
	/// both together and delete resets both.
	/// </summary>
	private int _numberOfButtonPressed;
	private float _zHeight;

	public syvelinGui3dEvePinPadProEvent onSavePressed
	{
		set
		{
			_onSavePressed = value;
		}
		
		get
		{
			return _onSavePressed;
		}
	}

	public syvelinGui3dEvePinPadProEvent onDeletePressed
	{
		set
		{
			_onDeletePressed = value;
		}
		
		get
		{
			return _onDeletePressed;
		}
	}

	public syvelinGui3dEvePinPadProEvent onCorrectInsertPin
	{
		set
		{
			_onCorrectInsertPin = value;
		}
		
		get
		{
			return _onCorrectInsertPin;
		}
	}

	public syvelinGui3dEvePinPadProEvent onClose
	{
		set
		{
			_onClose = value;
		}
		
		get
		{
			return _onClose;
		}
	}

	public bool autoHide
	{
		set
		{
			_autoHide = value;
		}
		
		get
		{
			return _autoHide;
		}
	}

	public int PinDigit
	{
		set
		{
			// Values outside 4 to 6 are dropped without change, e.g. 7 keeps the old length; a
			// valid value lays the pad out again at once.
			if(value >= 4 && value <= 6)
			{
				_pinDigit = value;
				update_presentation();
			}
		}
		
		get
		{
			return _pinDigit;
		}
	}

	public syvelinIGui3dItem item
	{
		get
		{
			return _baseItem.item;
		}
	}

	public syvelinIGui3dMeshText text
	{
		get
		{
			return _baseItem.text;
		}
	}
	
	public float zHeight
	{
		get
		{
			return _zHeight;
		}
	}
	
	public void Update()
	{
		update_presentation();
	}
	
	public void onAwake(MonoBehaviour behaviour)
	{
		Vector3 v3Local = new Vector3(0, 0, 0);
		_baseItem.onAwake(behaviour);
		// These callbacks make the dots and the key grid follow the base item's screen, layer,
		// size and transparency changes.
		_baseItem.item.onScreenChangedCallback += new syvelinOnScreenChangedCallback(onScreenChanged);
		_baseItem.item.onLayerChangedCallback += new syvelinOnLayerChangedCallback(onLayerChanged);
		_baseItem.item.onSizeChangedCallback += new syvelinOnSizeChangedCallback(onSizeChanged);
		_baseItem.item.onTransparencyCallback += new syvelinOnTransparencyCallback(onTransparencyChanged);
		
		_baseItem.item.transform.localPosition = v3Local;
		
		//text
		_baseItem.text.transform.localPosition = new Vector3(_baseItem.text.transform.localPosition.x, _baseItem.text.transform.localPosition.y, _baseItem.text.transform.localPosition.z - 0.001f); //spinta nearest
		_baseItem.text.text = "";
		_baseItem.text.Update();
		
		//button
		_baseItem.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState){
		};
		_baseItem.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		_baseItem.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_baseItem.item.mesh.textureSize = new Vector2(1, 2.0f / msUtility.CalculateHeightRow(0));
		_baseItem.item.mesh.Update();
		
		//NumPad
		numPad = msFactory.CreateButtonMatrix();
		numPad.item.name = "_numPad";
		// The loop below gives roles to indexes 0 to 11 of numPad.buttons, so the keys it yields
		// must come from this matrix in that order.
		numPad.CreateMatrix(3, 4);
		numPad.item.transform.parent = _baseItem.item.transform;
		// Alpha 0, so only the keys' own images and labels show.
		numPad.item.mesh.color = new Color(0, 0, 0, 0F);
		numPad.item.mesh.texture = null;
		
		
		GameObject objectButton0;
		objectButton0 = new GameObject("_button0");
		objectButton0.transform.parent = _baseItem.item.transform;
		// Each dot starts as an empty circle in the icon colour; update_presentation later gives
		// it its real size and position.
		_button0 = new syvelinGui3dMesh (0);
		_button0.Init (objectButton0);
		_button0.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
		_button0.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		_button0.size = _baseItem.item.size;
		_button0.Update ();
		
		GameObject objectButton1;
		objectButton1 = new GameObject("_button1");
		objectButton1.transform.parent = _baseItem.item.transform;
		_button1 = new syvelinGui3dMesh (0);
		_button1.Init (objectButton1);
		_button1.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
		_button1.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		_button1.size = _baseItem.item.size;
		_button1.Update ();
		
		
		GameObject objectButton2;
		objectButton2 = new GameObject("_button2");
		objectButton2.transform.parent = _baseItem.item.transform;
		_button2 = new syvelinGui3dMesh (0);
		_button2.Init (objectButton2);
		_button2.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
		_button2.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		_button2.size = _baseItem.item.size;
		_button2.Update ();
		
		
		GameObject objectButton3;
		objectButton3 = new GameObject("_button3");
		objectButton3.transform.parent = _baseItem.item.transform;
		_button3 = new syvelinGui3dMesh (0);
		_button3.Init (objectButton3);
		_button3.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
		_button3.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		_button3.size = _baseItem.item.size;
		_button3.Update ();
		
		
		GameObject objectButton4;
		objectButton4 = new GameObject("_button4");
		objectButton4.transform.parent = _baseItem.item.transform;
		_button4 = new syvelinGui3dMesh (0);
		_button4.Init (objectButton4);
		_button4.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
		_button4.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		_button4.size = _baseItem.item.size;
		_button4.Update ();
		
		
		GameObject objectButton5;
		objectButton5 = new GameObject("_button5");
		objectButton5.transform.parent = _baseItem.item.transform;
		_button5 = new syvelinGui3dMesh (0);
		_button5.Init (objectButton5);
		_button5.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
		_button5.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		_button5.size = _baseItem.item.size;
		_button5.Update ();
		
		
		// Indexes 0 to 8 become keys "1" to "9", 9 is delete, 10 is "0" and 11 is save; the ID set
		// here is what the click handler appends or tests.
		int buttonId = 0;
		foreach(syvelinIGui3dEveButtonPresetProController presetButtons in numPad.buttons)
		{
			if(buttonId < 9 || buttonId == 10)
			{
				presetButtons.secondImage.color = Color.clear;
				
				if(buttonId == 10)
				{
					presetButtons.text.text = "0";
					presetButtons.text.fontSize = msUtility.CalculateHeightRow(0) * 0.5f;
					presetButtons.text.Update();
					presetButtons.ID = "0";
				}
				else
				{
					presetButtons.text.text = (buttonId + 1).ToString();
					presetButtons.text.fontSize = msUtility.CalculateHeightRow(0) * 0.5f;
					presetButtons.text.Update();
					presetButtons.ID = (buttonId + 1).ToString();
				}
			}
			else
			{
				if(buttonId == 9)
				{
					presetButtons.secondImage.texture = syvelin.Unity.Gui.System.skin.trashTexture;
					presetButtons.secondImage.Update();
					presetButtons.text.text = "";
					presetButtons.text.Update();
					presetButtons.ID = "delete";
				}
				else if(buttonId == 11)
				{
					presetButtons.secondImage.texture = syvelin.Unity.Gui.System.skin.eveConfirmTexture;
					presetButtons.secondImage.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
					presetButtons.secondImage.Update();
					presetButtons.text.text = "";
					presetButtons.text.Update();
					presetButtons.ID = "save";
				}
			}
			
			// On Selected, a digit key shows the item background with inverted text only while
			// more digits can be entered; save lights up only once the entry is full, and delete
			// turns red.
			presetButtons.onGfxStateCallback += delegate(syvelinIGui3dEveButtonPresetProController sender, syvelinGui3dEveButtonPresetProController.EGfxState eState){

				switch (eState)
				{
				case syvelinGui3dEveButtonPresetProController.EGfxState.Selected:
					if(sender.ID != "save" && sender.ID != "delete" && _numberOfButtonPressed < _pinDigit)
					{
						// White minus the skin text colour inverts it, e.g. text (0.2, 0.2, 0.2,
						// 1) gives (0.8, 0.8, 0.8, 0); the zeroed alpha is then replaced by the
						// selection colour's alpha.
						Color targetColor = Color.white - syvelin.Unity.Gui.System.skin.textColor;
						targetColor.a = syvelin.Unity.Gui.System.skin.eveSelectionColor.a;
						
						sender.secondImage.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
						sender.secondImage.Update();
						
						sender.text.color = targetColor;
						sender.text.Update();
					}
					else if(sender.ID == "save")
					{
						if(_numberOfButtonPressed == _pinDigit)
							sender.secondImage.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
						sender.secondImage.Update();
					}
					else if(sender.ID == "delete")
					{
						sender.secondImage.color = Color.red;
						sender.secondImage.Update();
					}
					break;
					
				// NotSelected restores the default look; save and delete reset their icon tint to
				// the text colour instead of clearing a texture.
				case syvelinGui3dEveButtonPresetProController.EGfxState.NotSelected:
					if(sender.ID != "save" && sender.ID != "delete"){
						sender.secondImage.texture = null;
						sender.text.color = syvelin.Unity.Gui.System.skin.textColor;
						sender.secondImage.Update();
						sender.text.Update();
					}
					else{
						sender.secondImage.color = syvelin.Unity.Gui.System.skin.textColor;
						sender.secondImage.Update();
					}
					break;
				}
				
			};
			
			// Each key's own mesh is made transparent so that only secondImage and the label show.
			presetButtons.item.mesh.texture = null;
			presetButtons.item.mesh.color = new Color32(0, 0, 0, 0);
			presetButtons.item.mesh.Update();
			presetButtons.secondImage.Update();
			buttonId += 1;
			
			
			presetButtons.onClickedCallback += delegate(syvelinIGui3dEveButtonPresetProController sender) {
				// A digit is taken only while the count is below PinDigit; the dot at the current
				// count is filled before the count rises, e.g. with 0 digits entered, a press
				// fills _button0 and sets the count to 1.
				if(sender.ID != "save" && sender.ID != "delete" && _numberOfButtonPressed < _pinDigit)
				{
					
					if(_numberOfButtonPressed == 0)
						_button0.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
					
					if(_numberOfButtonPressed == 1)
						_button1.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
					
					if(_numberOfButtonPressed == 2)
						_button2.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
					
					if(_numberOfButtonPressed == 3)
						_button3.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
					
					if(_numberOfButtonPressed == 4)
						_button4.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
					
					if(_numberOfButtonPressed == 5)
						_button5.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
					
					_insertPin += sender.ID;
					_numberOfButtonPressed += 1;
				}
				else if(sender.ID == "delete")
				{
					// Delete empties all six dots, whatever PinDigit is.
					_numberOfButtonPressed = 0;
					_button0.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
					_button1.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
					_button2.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
					_button3.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
					_button4.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
					_button5.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
					
					// With autoHide on, delete on an empty entry raises onClose; in every other
					// case it raises onDeletePressed. The test runs before _insertPin is cleared
					// below, so it sees the entry as it was.
					if(string.IsNullOrEmpty(_insertPin) == false || _autoHide == false)
					{
						if(_onDeletePressed != null)
							_onDeletePressed(this);
					}
					else
					{
						if(_onClose != null && _autoHide)
							_onClose(this);
					}
					_insertPin = "";
				}
				else if(sender.ID == "save" && _numberOfButtonPressed == _pinDigit)
				{
					// Save does nothing until exactly PinDigit digits are in; onSavePressed fires
					// first, then onCorrectInsertPin fires only on a hash match.
					if(_onSavePressed != null)
						_onSavePressed(this);					
					
					// Both sides are upper-cased, so a stored hash in either letter case matches.
					if(_userPin.ToUpper() == msUtility.CalculateMD5Hash(_insertPin).ToUpper() && _onCorrectInsertPin != null)
						_onCorrectInsertPin(this);
				}
			};
			
		}
		// v3Local is still all zeros, so zHeight reads 0 after onAwake.
		_zHeight = v3Local.z;
	}
	
	public void onDestroy()
	{
		_button0.Term();
		_button1.Term();
		_button2.Term();
		_button3.Term();
		_button4.Term();
		_button5.Term();
		_baseItem.onDestroy();
	}
	
	private void onScreenChanged(float w,float h)
	{
		update_presentation();
	}
	
	private void onLayerChanged(GameObject oObj,int previousLayer)
	{
		// The chained assignment copies the new layer to every dot, the key grid and the base
		// item.
		_button0.gameObject.layer =
		_button1.gameObject.layer =
		_button2.gameObject.layer =
		_button3.gameObject.layer =
		_button4.gameObject.layer =
		_button5.gameObject.layer =
		numPad.item.layer =
		_baseItem.item.layer = oObj.layer;
	}
	
	private void onSizeChanged(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize)
	{
		update_presentation();
	}
	
	private void onTransparencyChanged(float transparency)
	{
		// The chained assignment gives every dot, the grid and the base item the same
		// transparency.
		_button0.transparency =
			_button1.transparency =
				_button2.transparency =
				_button3.transparency =
				_button4.transparency =
				_button5.transparency =
				numPad.item.transparency =
				_baseItem.item.transparency = transparency;
	}
	
	private void update_presentation()
	{
		// The grid is one row height narrower and two row heights shorter than the panel, shifted
		// half a row right and pushed to the bottom, e.g. a 6 by 8 panel with row height 1 gives a
		// 5 by 6 grid at (0.5, -2).
		numPad.item.size = new Vector3(_baseItem.item.size.x - msUtility.CalculateHeightRow(0), _baseItem.item.size.y - msUtility.CalculateHeightRow(0) * 2);
		numPad.item.transform.localPosition = new Vector3(msUtility.CalculateHeightRow(0) / 2, -(_baseItem.item.size.y - numPad.item.size.y), -0.001f);
		
		// The dot strip is half the panel wide and as tall as the space above the grid; each dot
		// gets an equal share of its width, e.g. width 3 over 6 digits gives 0.5 per dot.
		Vector3 buttonArea = new Vector3(_baseItem.item.size.x / 2, _baseItem.item.size.y - numPad.item.size.y);
		
		_button0.size = new Vector3(buttonArea.x / _pinDigit, buttonArea.y);
		_button0.scale = msUtility.CalculateScale(_button0.size, 0.5f);
		// The first dot starts where the centred strip begins, (6 - 3) / 2 = 1.5 in the example;
		// each following dot is one dot width further right, and y is 0 because the dot is as tall
		// as the strip.
		_button0.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - buttonArea.x) / 2, -(buttonArea.y - _button0.size.y) / 2, -0.001f);
		_button0.Update();
		
		_button1.size = new Vector3(buttonArea.x / _pinDigit, buttonArea.y);
		_button1.scale = msUtility.CalculateScale(_button1.size, 0.5f);
		_button1.gameObject.transform.localPosition = new Vector3(_button0.gameObject.transform.localPosition.x + _button1.size.x, -(buttonArea.y - _button0.size.y) / 2, -0.001f);
		_button1.Update();
		
		_button2.size = new Vector3(buttonArea.x / _pinDigit, buttonArea.y);
		_button2.scale = msUtility.CalculateScale(_button2.size, 0.5f);
		_button2.gameObject.transform.localPosition = new Vector3(_button1.gameObject.transform.localPosition.x + _button3.size.x, -(buttonArea.y - _button0.size.y) / 2, -0.001f);
		_button2.Update();
		
		_button3.size = new Vector3(buttonArea.x / _pinDigit, buttonArea.y);
		_button3.scale = msUtility.CalculateScale(_button3.size, 0.5f);
		_button3.gameObject.transform.localPosition = new Vector3(_button2.gameObject.transform.localPosition.x + _button3.size.x, -(buttonArea.y - _button0.size.y) / 2, -0.001f);
		_button3.Update();
		
		_button4.size = new Vector3(buttonArea.x / _pinDigit, buttonArea.y);
		_button4.scale = msUtility.CalculateScale(_button4.size, 0.5f);
		_button4.gameObject.transform.localPosition = new Vector3(_button3.gameObject.transform.localPosition.x + _button4.size.x, -(buttonArea.y - _button0.size.y) / 2, -0.001f);
		_button4.Update();
		
		_button5.size = new Vector3(buttonArea.x / _pinDigit, buttonArea.y);
		_button5.scale = msUtility.CalculateScale(_button5.size, 0.5f);
		_button5.gameObject.transform.localPosition = new Vector3(_button4.gameObject.transform.localPosition.x + _button5.size.x, -(buttonArea.y - _button0.size.y) / 2, -0.001f);
		_button5.Update();
		
		// Only the first PinDigit dots are shown: 4 hides the last two, 5 hides the last one, and
		// any other value shows all six.
		if(_pinDigit == 4)
		{
			_button4.gameObject.SetActive(false);
			_button5.gameObject.SetActive(false);
		}
		else if(_pinDigit == 5)
		{
			_button4.gameObject.SetActive(true);
			_button5.gameObject.SetActive(false);
		}
		else
		{
			_button4.gameObject.SetActive(true);
			_button5.gameObject.SetActive(true);
		}
		
	}
	
	/// <summary>
	/// Returns the typed digits in plain form, not hashed.
	/// </summary>
	public string getPin()
	{
		return _insertPin;
	}
	
	/// <summary>
	/// Sets the value that save compares with; it must be in the form msUtility.CalculateMD5Hash
	/// returns, since the typed entry is hashed before the comparison.
	/// </summary>
	public void setPin(string pin) // pin utente
	{
		_userPin = pin;
	}
	
	
}
