/*
 * Builds a four-digit PIN entry panel with three parts: a base button item as the background, a
 * 3-by-4 button matrix as the keypad, and four small meshes along the top that show how many
 * digits have been entered. onAwake must run first, because it creates every child object, hooks
 * the base item's screen, layer, size and transparency callbacks, and wires click and highlight
 * handlers onto each keypad button. Digit clicks append to the entered string and fill the next
 * indicator, delete clears both, and save compares the MD5 hash of the entered digits with the
 * hash supplied through setPin, ignoring case. update_presentation recomputes sizes and positions
 * from the row height whenever the screen or the item size changes.
 */
using System;
using UnityEngine;

public class syvelinGui3dEvePinButtonMatrixProController : syvelinIGui3dEvePinButtonMatrixProController
{
	// --------------------------------------------------------
	#region Variables

	private syvelinGui3dButtonProController _baseItem					= new syvelinGui3dButtonProController();
	/// <summary>
	/// Keypad created in onAwake; every other method reaches it, so none of them may run before
	/// onAwake.
	/// </summary>
	private syvelinIGui3dEveButtonMatrixProController numPad			= null;
	/// <summary>
	/// Raw digits typed so far, in click order; it is hashed only when compared or returned by
	/// getPin.
	/// </summary>
	private String _insertPin										= "";
	/// <summary>
	/// Expected PIN as a hash string from setPin; it stays empty until setPin is called, so no
	/// entry can match before then.
	/// </summary>
	private String _userPin											= "";
	private syvelinGui3dMesh _button0									= null;
	private syvelinGui3dMesh _button1									= null;
	private syvelinGui3dMesh _button2									= null;
	private syvelinGui3dMesh _button3									= null;

	private syvelinGui3dEvePinButtonMatrixProEvent _onSavePressed		= null;
	private syvelinGui3dEvePinButtonMatrixProEvent _onDeletePressed		= null;
	private syvelinGui3dEvePinButtonMatrixProEvent _onCorrectInsertPin	= null;
	private syvelinGui3dEvePinButtonMatrixProEvent _onClose				= null;
	private bool _autoHide											= false;
	/// <summary>
	/// Count of digits entered, kept between 0 and 4; it picks which indicator to fill next and
	/// gates both digit input and save.
	/// </summary>
	private int _numberOfButtonPressed								= 0;
	private float _zHeight											= 0.0f;

	#endregion


	// --------------------------------------------------------
	#region Properties

	public syvelinGui3dEvePinButtonMatrixProEvent onSavePressed
	{
		get { return _onSavePressed; }
		set { _onSavePressed = value; }
	}

	public syvelinGui3dEvePinButtonMatrixProEvent onDeletePressed
	{
		get { return _onDeletePressed; }
		set { _onDeletePressed = value; }
	}

	public syvelinGui3dEvePinButtonMatrixProEvent onCorrectInsertPin
	{
		get { return _onCorrectInsertPin; }
		set { _onCorrectInsertPin = value; }
	}

	public syvelinGui3dEvePinButtonMatrixProEvent onClose
	{
		get { return _onClose; }
		set { _onClose = value; }
	}

	/// <summary>
	/// When true, pressing delete with nothing entered raises onClose instead of onDeletePressed.
	/// </summary>
	public bool autoHide
	{
		get { return _autoHide; }
		set { _autoHide = value; }
	}

	public syvelinIGui3dItem item
	{
		get { return _baseItem.item; }
	}

	public syvelinIGui3dMeshText text
	{
		get { return _baseItem.text; }
	}

	public float zHeight
	{
		get { return _zHeight; }
	}

	#endregion


	// --------------------------------------------------------
	#region Public methods

    public void Update()
	{
		update_presentation();
	}

    public void onAwake(MonoBehaviour behaviour)
	{
		Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);
		_baseItem.onAwake(behaviour);
		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;

		_baseItem.item.transform.localPosition = pos;
		// Offsets the label 0.001 from the background along z so the two meshes do not share a
		// plane.
		_baseItem.text.transform.localPosition = new Vector3(_baseItem.text.transform.localPosition.x, _baseItem.text.transform.localPosition.y, _baseItem.text.transform.localPosition.z - 0.001f);
		_baseItem.text.text = "";
		_baseItem.text.Update();
		_baseItem.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
		{
			// Nothing to do...
		};

		_baseItem.item.mesh.color =  syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		_baseItem.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_baseItem.item.mesh.textureSize = new Vector2(1.0f, 2.0f / msUtility.CalculateHeightRow(0.0f));
		_baseItem.item.mesh.Update();

		// Create numpad
		numPad = msFactory.CreateButtonMatrix();
		numPad.item.name = "_numPad";
		// Three columns by four rows gives 12 buttons, which the loop below assigns as 1 to 9,
		// delete, 0 and save.
		numPad.CreateMatrix(3,4);
		numPad.item.transform.parent = this._baseItem.item.transform;
		// Fully transparent with no texture, so only the keypad's buttons are visible over the
		// base background.
		numPad.item.mesh.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		numPad.item.mesh.texture = null;

		// Create button0 on top of the screen
		GameObject goButton0 = new GameObject("_button0");
		goButton0.transform.parent = _baseItem.item.transform;
		_button0 = new syvelinGui3dMesh(0);
		_button0.Init(goButton0);
		_button0.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
		_button0.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		_button0.size = _baseItem.item.size;
		_button0.Update();

		// Create button1 on top of the screen
		GameObject goButton1 = new GameObject("_button1");
		goButton1.transform.parent = _baseItem.item.transform;
		_button1 = new syvelinGui3dMesh(0);
		_button1.Init(goButton1);
		_button1.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
		_button1.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		_button1.size = _baseItem.item.size;
		_button1.Update();

		// Create button2 on top of the screen
		GameObject goButton2 = new GameObject("_button2");
		goButton2.transform.parent = _baseItem.item.transform;
		_button2 = new syvelinGui3dMesh(0);
		_button2.Init(goButton2);
		_button2.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
		_button2.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		_button2.size = _baseItem.item.size;
		_button2.Update();

		// Create button3 on top of the screen
		GameObject goButton3 = new GameObject("_button3");
		goButton3.transform.parent = _baseItem.item.transform;
		_button3 = new syvelinGui3dMesh(0);
		_button3.Init(goButton3);
		_button3.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
		_button3.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
		_button3.size = _baseItem.item.size;
		_button3.Update();

		// Configure numpad buttons
		int index = 0;
		// Buttons are labelled by enumeration order: index 0..8 become "1".."9", 9 is delete, 10
		// is "0" and 11 is save. The ID set here is what the handlers below branch on.
		foreach (syvelinIGui3dEveButtonPresetProController button in numPad.buttons)
		{
			if(index == 9 || index == 11)
			{
				if (index == 9) // Delete
				{
					button.secondImage.texture = syvelin.Unity.Gui.System.skin.trashTexture;
					button.secondImage.Update();
					button.secondImage.scale = msUtility.CalculateScale(button.item.size, 0.5f);
					button.secondImage.Update();
					button.text.text = "";
					button.text.Update();
					button.ID = "delete";
				}
				else if (index == 11) // Save
				{
					button.secondImage.texture = syvelin.Unity.Gui.System.skin.eveConfirmTexture;
					button.secondImage.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
					button.secondImage.Update();
					button.secondImage.scale = msUtility.CalculateScale(button.item.size, 0.5f);
					button.secondImage.Update();
					button.text.text = "";
					button.text.Update();
					button.ID = "save";
				}
			}
			else
			{
				button.secondImage.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
				button.secondImage.color = syvelin.Unity.Gui.System.skin.eveDefaultIconColor;
				// Small placeholder scale for the circle behind each digit.
				button.secondImage.scale = new Vector3(0.1f, 0.1f);
				if (index == 10)
				{
					button.text.text = "0";
					button.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.5f;
					button.text.Update();
					button.ID = "0";
				}
				else
				{
					button.text.text = "" + (index + 1);
					button.text.fontSize = msUtility.CalculateHeightRow(0.0f) * 0.5f;
					button.text.Update();
					button.ID = "" + (index + 1);
				}
			}

			// Highlight handling: digit buttons only highlight while fewer than four digits are
			// entered, save only tints when exactly four are entered, and delete always turns red.
			button.onGfxStateCallback += delegate (syvelinIGui3dEveButtonPresetProController sender, syvelinGui3dEveButtonPresetProController.EGfxState eState)
			{
				switch (eState)
				{
					case syvelinGui3dEveButtonPresetProController.EGfxState.Selected:
						{
							if (sender.ID != "save" && sender.ID != "delete")
							{
								if (_numberOfButtonPressed < 4)
								{
									// Unity subtracts colours per component, so alpha becomes 1 -
									// textColor.a and is then replaced with the selection alpha.
									// For example, textColor (0.2, 0.2, 0.2, 1) gives (0.8, 0.8,
									// 0.8, 0) before the alpha is set.
									Color _secondImageColor = Color.white - syvelin.Unity.Gui.System.skin.textColor;
									_secondImageColor.a = syvelin.Unity.Gui.System.skin.eveSelectionColor.a;

									sender.secondImage.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
									sender.secondImage.Update();
									sender.text.color = _secondImageColor;
									sender.text.Update();
								}
							}
							else // save or delete
							{
								if (sender.ID == "save")
								{
									if (_numberOfButtonPressed == 4)
									{
										sender.secondImage.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
									}
								}
								else
								{
									if (sender.ID == "delete") // delete
									{
										sender.secondImage.color = Color.red;
									}
								}
							}

							break;
						}
					case syvelinGui3dEveButtonPresetProController.EGfxState.NotSelected:
						{
							if (sender.ID != "save" && sender.ID != "delete")
							{
								sender.secondImage.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
								sender.text.color = syvelin.Unity.Gui.System.skin.textColor;
								sender.secondImage.Update();
								sender.text.Update();
							}
							else
							{
								sender.secondImage.color = syvelin.Unity.Gui.System.skin.textColor;
								sender.secondImage.Update();
							}

							break;
						}
				}
			};
			// Clears the button's own background so only its second image and label show.
			button.item.mesh.texture = null;
			button.item.mesh.color = new Color32(0, 0, 0, 0);
			button.item.mesh.Update();
			button.secondImage.Update();

			++index;
			// Click handling. The handler reads sender.ID rather than the loop's index, so it does
			// not depend on the ++index just above.
			button.onClickedCallback += delegate (syvelinIGui3dEveButtonPresetProController sender)
			{
				if (sender.ID != "save" && sender.ID != "delete")
				{
					if (_numberOfButtonPressed < 4)
					{
						// The counter names the next empty indicator, so the first digit fills
						// _button0 and the fourth fills _button3; further digits are ignored.
						if (_numberOfButtonPressed == 0) { _button0.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture; }
						if (_numberOfButtonPressed == 1) { _button1.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture; }
						if (_numberOfButtonPressed == 2) { _button2.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture; }
						if (_numberOfButtonPressed == 3) { _button3.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture; }
						_insertPin += sender.ID;
						++_numberOfButtonPressed;
					}
				}
				else
				{
					if (sender.ID == "delete") // delete
					{
						_numberOfButtonPressed = 0;
						_button0.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
						_button1.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
						_button2.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;
						_button3.texture = syvelin.Unity.Gui.System.skin.eveCircleEmptyBackground;

						// The _autoHide check inside repeats the outer one, so onClose fires only
						// when nothing is entered and autoHide is set; otherwise onDeletePressed
						// fires, even with an empty entry.
						if (string.IsNullOrEmpty(_insertPin) && _autoHide == true)
						{
							if(_onClose != null && _autoHide)
							{
								_onClose(this);
							}
						}
						else
						{
							if(_onDeletePressed != null)
							{
								_onDeletePressed(this);
							}
						}

						// Cleared after the callbacks run, so onDeletePressed handlers can still
						// read the digits, for example through getPin.
						_insertPin = "";
					}
					else
					{
						if (sender.ID == "save") // save
						{
							// Save does nothing until all four digits are entered. onSavePressed
							// then fires first, whether or not the PIN matches.
							if (_numberOfButtonPressed == 4)
							{
								if(_onSavePressed != null)
								{
									_onSavePressed(this);
								}

								// Both sides are uppercased, so a hash passed to setPin in either
								// letter case matches the hash of the entered digits.
								if (_userPin.ToUpper() == msUtility.CalculateMD5Hash(_insertPin).ToUpper())
								{
									if(_onCorrectInsertPin != null)
									{
										_onCorrectInsertPin(this);
									}
								}
							}
						}
					}
				}
			};
		}

		_zHeight = pos.z;
	}

	/// <summary>
	/// Releases the four indicator meshes and then the base item. Like the other methods, it
	/// expects onAwake to have run.
	/// </summary>
	public void onDestroy()
	{
		_button0.Term();
		_button1.Term();
		_button2.Term();
		_button3.Term();
		_baseItem.onDestroy();
	}

    #endregion


	// --------------------------------------------------------
	#region Private methods

	private void onScreenChanged(float w, float h)
	{
		update_presentation();
	}

	/// <summary>
	/// Copies the new layer to the base item, the keypad and each indicator's GameObject so they
	/// render together.
	/// </summary>
	private void onLayerChanged(GameObject oObj, int previousLayer)
	{
		GameObject goButton0 = _button0.gameObject;
		GameObject goButton1 = _button1.gameObject;
		GameObject goButton2 = _button2.gameObject;
		GameObject goButton3 = _button3.gameObject;
		numPad.item.layer = _baseItem.item.layer = oObj.layer;
		goButton0.layer = goButton1.layer = goButton2.layer = goButton3.layer = _baseItem.item.layer;
	}

	private void onSizeChanged(
		syvelinIGui3dItem oObj,
		Vector3 newSize,
		Vector3 previousSize)
	{
		update_presentation();
    }

    /// <summary>
    /// Applies one transparency value to the keypad, all four indicators and the base item.
    /// </summary>
    private void onTransparencyChanged(float transparency)
	{
		numPad.item.transparency = _button0.transparency = _button1.transparency = _button2.transparency = _button3.transparency = _baseItem.item.transparency = transparency;
	}

    /// <summary>
    /// Lays out children from the row height h. The keypad is placed h/2 in from the left and two
    /// rows down, leaving the top strip for the indicators.
    /// </summary>
    private void update_presentation()
	{
		// Keypad size is (width - h, height - 2h). For example, width 10, height 8 and h 1 give
		// (9, 6) at local position (0.5, -2, -0.001).
		numPad.item.size = new Vector3(_baseItem.item.size.x - msUtility.CalculateHeightRow(0.0f), _baseItem.item.size.y - msUtility.CalculateHeightRow(0.0f) * 2.0f);
		numPad.item.transform.localPosition = new Vector3(msUtility.CalculateHeightRow(0.0f) / 2.0f, -(_baseItem.item.size.y - numPad.item.size.y), -0.001f);

		// Button0
		_button0.size = new Vector3(msUtility.CalculateHeightRow(0.0f), msUtility.CalculateHeightRow(0.0f));
		_button0.scale = msUtility.CalculateScale(_button0.size, 0.5f);
		// Indicators sit half a row below the top edge at x = width/2 - 2h, -h, 0 and +h; with
		// width 10 and h 1 that is 3, 4, 5 and 6.
		_button0.gameObject.transform.localPosition = new Vector3(_baseItem.item.size.x / 2.0f - (_button0.size.x * 2.0f), - _button0.size.y / 2.0f, -0.001f);
		_button0.Update();

		// Button1
		_button1.size = new Vector3(msUtility.CalculateHeightRow(0.0f), msUtility.CalculateHeightRow(0.0f));
		_button1.scale = msUtility.CalculateScale(_button1.size, 0.5f);
		_button1.gameObject.transform.localPosition = new Vector3(_baseItem.item.size.x / 2.0f - (_button0.size.x), -_button1.size.y / 2.0f, -0.001f);
		_button1.Update();

		// Button2
		_button2.size = new Vector3(msUtility.CalculateHeightRow(0.0f), msUtility.CalculateHeightRow(0.0f));
		_button2.scale = msUtility.CalculateScale(_button2.size, 0.5f);
		_button2.gameObject.transform.localPosition = new Vector3(_baseItem.item.size.x / 2.0f, -_button2.size.y / 2.0f, -0.001f);
		_button2.Update();

		// Button3
		_button3.size = new Vector3(msUtility.CalculateHeightRow(0.0f), msUtility.CalculateHeightRow(0.0f));
		_button3.scale = msUtility.CalculateScale(_button3.size, 0.5f);
		_button3.gameObject.transform.localPosition = new Vector3(_baseItem.item.size.x / 2.0f + (_button0.size.x), -_button3.size.y / 2.0f, -0.001f);
		int index = 0;
		// Only the delete and save icons (index 9 and 11) are rescaled to half of their button's
		// new size; digit circles keep their scale.
		foreach (syvelinIGui3dEveButtonPresetProController button in numPad.buttons)
		{
			if (index == 9) // Delete
			{
				button.secondImage.scale = msUtility.CalculateScale(button.item.size, 0.5f);
				button.secondImage.Update();
			} 
			else if (index == 11) // Save
			{
				button.secondImage.scale = msUtility.CalculateScale(button.item.size, 0.5f);
				button.secondImage.Update();
			}
			++index;
		}

		_button3.Update();
	}

	#endregion

	// ------------------------------------------------------------------------
	#region Publici methods

	public string getPin()
	{
		// Returns the MD5 hash of the digits entered so far, in the same form that setPin expects.
		// It returns the hash of an empty string when nothing has been entered.
		return (msUtility.CalculateMD5Hash(_insertPin));
	}

	/// <summary>
	/// Stores the expected hash; it is compared with the entered digits only when save is pressed
	/// with four digits.
	/// </summary>
	public void setPin(string md5Pin)
	{
		_userPin = md5Pin;
	}

	#endregion
}
