/*
 * Shows a string parameter as the button's text. When textFormats exist, numbers are reformatted
 * first: the count of integer digits picks a format entry, the value is divided by its divisor,
 * and it is written with N-style grouping, the entry's decimals and a suffix. Text that does not
 * parse, or a number below every entry's digit threshold, is shown unchanged. refresh_gui applies
 * layout for TextOnly or the default mode, then graphic state 0, then hide and interactive flags.
 * While a response is pending, the text and mesh are only dimmed.
 */
using UnityEngine;
using System.Globalization;
using syvelin.Unity.Gui;

public class syvelinEdenInfoText:MonoBehaviour
{
	//======================================== public properties set / get

	public syvelinIEdenParameterController syvelinIEdenParameterController
	{
		get{return _edenController;}
	}
	
	//----------------------------------------
	
	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{
		get{return _componentGui;}
	}
	
	//======================================== private properties

	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	
	//----------------------------------------
	
	private syvelinIGui3dButtonController _background;
	/// <summary>
	/// Unlike the byte-driven indicators, this keeps no value field; the frame's text is written
	/// straight into _btn.text.
	/// </summary>
	private syvelinIGui3dButtonController _btn;

	//======================================== MonoBehaviour delegates
	
	private void Awake()
	{
		useGUILayout = false;

		//---		

		_edenController.onDataCallback += syvelin_eden_OnData;

		//---
		
		_btn = GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.isInteractive = false;
		
		//---

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		_background.item.transform.localPosition = new Vector3(0, 0, (float)0.01);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize) 
		{
			_background.item.size = newSize;
		};
		_background.item.isActive = false;
		
		//---
		
		_componentGui.onViewCallback += delegate(uint prmID, object value) 
		{
			_componentGui.SetHideData(prmID, value);
			_componentGui.SetInteractiveData(prmID, value);
			refresh_status();
		};
		
		//---
	}
	
	//------------------------------
	
	private void Start()
	{
		refresh_gui();
	}

	//------------------------------
	
	private void Update()
	{
	}
	
	//------------------------------
	
	private void OnEnable()
	{
		refresh_status();
	}
	
	//---
	
	private void OnDisable()
	{
	}
	
	//======================================== Eden protocol data

	private void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
	{
		// The frame is read as a string whatever numeric form it carries.
		string value = iFrame.GetAsString();
		
		if(_componentGui.textFormats.Count > 0)
		{
			
			//---
		
			string valueFormatted = value;
			
			//---
			
			double numDouble = 0;
			if(syvelin.Utility.StringToDouble(value, out numDouble))
			{
				//number of digits without sign
				double unit = numDouble < 0 ? -1 : 1; 
				// Counts integer digits of the absolute value: -12345.6 becomes 12345, which has 5
				// digits; 0.5 becomes 0, which counts as 1 digit.
				byte numDigits = (byte)(((long)(numDouble * unit)).ToString().Length);
				
				syvelinEdenConponentGui.TextFormat textFormat = null;
				
				//-
				
				for(int i=0; i < _componentGui.textFormats.Count; ++i)
				{
					syvelinEdenConponentGui.TextFormat curr = _componentGui.textFormats[i];
					
					//-
					
					syvelinEdenConponentGui.TextFormat next = null;
					if(i < _componentGui.textFormats.Count - 1)
					{
						next = _componentGui.textFormats[i + 1];
					}
					
					//-
					
					if(next == null)
					{
						// Example: with thresholds 1, 4 and 7, a count of 5 skips entry 1 (5 is
						// not below 4), takes entry 4, and stops.
						if(numDigits >= curr.digits)
						{
							textFormat = curr;
							break;
						}
						else
						{
							continue;
						}
					}
					
					//-
					
					else if(numDigits >= curr.digits && numDigits < next.digits)
					{
						textFormat = curr;
						break;
					}
				}
				
				//-
				
				if(textFormat != null)
				{
					// Example: 12345 with divisor 1000 and 1 decimal becomes 12.345, formatted as
					// "12.3" followed by the suffix in en-us.
					numDouble /= textFormat.divisor;
					
					try 
					{
						valueFormatted = numDouble.ToString("N" + textFormat.decimals, CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale)) + " " + textFormat.suffix;
					}
					catch(System.Exception)
					{
						// If the configured locale name is rejected by GetCultureInfo, the same
						// format is retried with en-us.
						valueFormatted = numDouble.ToString("N" + textFormat.decimals, CultureInfo.GetCultureInfo("en-us")) + " " + textFormat.suffix;
					}
				}
			}
			
			//----
			
			_btn.text.text = valueFormatted;
		}
		
		else
		{
			// With no formats configured, the raw string is shown even when it is numeric.
			_btn.text.text = value; //no format
		}
		
		//---
		
		refresh_status();
	}
	
	//======================================== private methods

	private void waiting_state()
	{
		//alpha text
		Color color = _btn.item.mesh.color;
		Color textColor = _btn.text.color;
		color.a = textColor.a = 0.25f;
		_btn.item.mesh.color = color;
		_btn.text.color = textColor;
	}
	
	//---
	
	private void refresh_gui()
	{
		//alpha text
		Color textColor = _btn.text.color;
		textColor.a = 1;
		_btn.text.color = textColor;
		
		//---
		
		switch(_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.TextOnly:
				_btn.item.mesh.isEmpty = true;
				_btn.item.isInteractive = false;
				// The mesh is updated right after the isEmpty change so that the mesh is rebuilt
				// either empty or full before the text is laid out.
				_btn.item.mesh.Update();
				_btn.text.anchor = TextAnchor.UpperLeft;
				_btn.text.offset = Vector3.zero;
				_background.item.mesh.isTrasparent = true;
				break;
				
			default:
				_btn.item.mesh.isEmpty = false;
				_btn.item.isInteractive = false;
				_btn.item.mesh.Update();
				_btn.text.anchor = TextAnchor.LowerCenter;
				// Hangs the text one text-height below the item. textBounds depends on the current
				// string, so the offset follows each new value.
				_btn.text.offset = new Vector3(0, -_btn.text.textBounds.size.y, 0);
				_background.item.mesh.isTrasparent = false;
				break;
		}
		
		_btn.text.Update();
		
		//---
	
		syvelinGui3dMeshGraphicState state = _btn.item.mesh.GetGraphicState(0);
		if(state != null)
		{
			_btn.item.mesh.SetGraphicState(0);
			
			//----
			
			_background.item.isActive = _componentGui.enableCircle;
			if(_componentGui.enableCircle)
			{
				if(state.isColored)
				{
					_btn.item.mesh.color = Color.white;
					_background.item.mesh.color = new Color(state.color.r, state.color.g, state.color.b, 
						syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else
				{
					_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
				}
			}
		}
		
		//----
			
		switch(_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.Hidden:
				_btn.item.isActive = false;
				break;
				
			default:
				// Default mode shows the item unless the hide flag is set; this can reactivate an
				// item deactivated by Hidden.
				_btn.item.isActive = !_componentGui.isHide;
				
				if(!_componentGui.isInteractive)
				{
					// Disabled items take the skin's disabled color on both text and mesh,
					// overriding the state color set above.
					_btn.text.color = _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
				}
				break;
		}
	}
	
	//---
	
	private void refresh_status()
	{
		if(_edenController.waitingResponse)
		{
			waiting_state();
		}
		else
		{
			refresh_gui();
		}
	}
}
