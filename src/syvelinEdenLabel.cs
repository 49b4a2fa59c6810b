/*
 * Keeps a static text label in step with the view settings only; it has no parameter controller
 * and receives no data frames. refresh_gui runs at Start and on every view-data change. It applies
 * text graphic state 0 when one exists. Hidden mode deactivates the item, and any other mode shows
 * or hides the text through transparency.
 */
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinEdenLabel:MonoBehaviour
{
	//======================================== public properties set / get
	
	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{
		get{return _componentGui;}
	}
	
	//======================================== private properties

	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	
	//----------------------------------------

	private syvelinIGui3dButtonController _btn;
	
	//======================================== MonoBehaviour delegates
	
	private void Awake()
	{
		useGUILayout = false;
		
		//---		

		_btn = GetComponent<syvelinGui3dButton>().syvelinController;
			
		//---
		
		_componentGui.onViewCallback += delegate(uint prmID, object value) 
		{
			_componentGui.SetHideData(prmID, value);
			_componentGui.SetInteractiveData(prmID, value);
			// Redraws directly because there is no waiting state to check.
			refresh_gui();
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
	
	//======================================== private methods

	private void refresh_gui()
	{
		// The key is fixed at 0, so only one text state is ever used.
		int key = 0;

		syvelinGui3dMeshTextGraphicState state = _btn.text.GetGraphicState(key);
		if(state != null)
		{
			_btn.text.SetGraphicState(key);
		}

		switch(_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.Hidden:
				_btn.item.isActive = false;
				break;
				
			default:
				// Other modes only change transparency and never set isActive, so an item
				// deactivated by Hidden stays inactive.
				_btn.text.transparency = _componentGui.isHide ? 1 : 0;
				break;
		}
	}
}
