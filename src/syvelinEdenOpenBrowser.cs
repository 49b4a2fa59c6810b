/*
 * Opens the URL in syvelinUrl when its button is clicked, unless readOnly is set. Pressing the
 * button drops its alpha to 0.5 and releasing restores it to 1. A background button sits behind it
 * and follows its size. refresh_gui always draws graphic state 0 and then applies the view-mode
 * visibility and interactivity.
 */
using UnityEngine;

public class syvelinEdenOpenBrowser:MonoBehaviour
	{
	private syvelinIGui3dButtonController _background;
	private syvelinIGui3dButtonController _btn;
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	/// <summary>
	/// Passed as-is to Application.OpenURL.
	/// </summary>
	private string m_url="";

	public syvelinIEdenConponentGui syvelinIEdenConponentGui{get{return _componentGui;}}
	public string syvelinUrl{get{return m_url;}set{m_url = value;}}
	void Awake()
		{
		useGUILayout = false;
		_btn = GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.onClickedCallback	+= delegate(syvelinIGui3dButtonController oBtn)
			{
			if(_componentGui.readOnly)return;
			Application.OpenURL(m_url);
			};
		_btn.onDownCallback	+= delegate(syvelinIGui3dButtonController oBtn)
			{
			// Only alpha changes on press and release; the RGB values are kept.
			Color c = oBtn.item.mesh.color;
			c.a = 0.5f;
			oBtn.item.mesh.color = c;
			};
		_btn.onUpCallback		+= delegate(syvelinIGui3dButtonController oBtn)
			{
			Color c = oBtn.item.mesh.color;
			c.a = 1;
			oBtn.item.mesh.color = c;
			};

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		_background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback	+= delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize){_background.item.size = newSize;};
		_background.item.isActive = false;

		// View changes redraw at once, since this class has no pending-response state.
		_componentGui.onViewCallback += delegate(uint prmID, System.Object value){
			_componentGui.SetHideData(prmID,value);
			_componentGui.SetInteractiveData(prmID,value);
			refresh_gui();
			};
		}
#region UNITY
	void Start(){refresh_gui();}
	void Update(){}
	void OnEnable(){refresh_gui();}

#endregion
	void refresh_gui()
		{
		// Fixed at state 0 because this component holds no parameter value.
		int state = 0;
		syvelinGui3dMeshGraphicState gs = _btn.item.mesh.GetGraphicState(state);
		if(gs!=null)
            {
			_btn.item.mesh.SetGraphicState(state);
			_background.item.isActive = _componentGui.enableCircle;
			if (_componentGui.enableCircle)
				{
				if (gs.isColored)
					{
					_btn.item.mesh.color = Color.white;
					_background.item.mesh.color = new Color(gs.color.r, gs.color.g, gs.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
					}
				else
					{
					_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
					}
				}
			}
		switch (_componentGui.viewMode)
			{
		case syvelinEEdenConponentGuiViewMode.Hidden:
			{
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
			break;
			}
		default:
			{
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
			_btn.item.isInteractive = _componentGui.isInteractive;
			// The disabled colour overrides the state colour applied above.
			if(!_componentGui.isInteractive)_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
			}break;
			}
		}
	}
