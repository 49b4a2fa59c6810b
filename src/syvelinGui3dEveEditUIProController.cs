/*
 * Builds a dark or blurred button panel holding an editable name field along its bottom edge.
 * `onAwake` must run first: it sets up the button, hooks the button's screen, layer, size and
 * transparency events, and creates the text field as its child. Screen and size changes lead to
 * `update_presentation`, which refreshes the background through `setBlur` and lays out the name
 * field. Pressing Done on the keyboard reports the edited name through `onTextChange`, and
 * clicking the panel destroys its game object.
 */
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveEditUIProController : syvelinIGui3dEveEditUIProController, syvelinIGui3dBaseController
{
	private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();

	public syvelinIGui3dItem item
	{
		get
		{
			return _base.item;
		}
	}
	public syvelinIGui3dMeshText text
	{
		get
		{
			return _base.text;
		}
	}
	public float zHeight
	{
		get
		{
			// Total depth is the button's own depth plus the fixed offset worked out in `onAwake`.
			return _base.zHeight+_zHeight;
		}
	}

	public void Update()
	{
		_base.Update();
		update_presentation();
	}

	public syvelinGui3dEveEditUIIconProEvent onChangeIcon
	{
		get
		{
			return _onChangeIcon;
		}
		set
		{
			_onChangeIcon = value;
		}
	}
	public syvelinGui3dEveEditUITextProEvent onTextChange
	{
		get
		{
			return _onTextChange;
		}
		set
		{
			_onTextChange = value;
		}
	}
	public syvelinGui3dEveEditUIActionProEvent onDeleteClicked
	{
		get
		{
			return _onDeleteClicked;
		}
		set
		{
			_onDeleteClicked = value;
		}
	}
	public bool disableRemoveButton
	{
		get { return true; }
		set {  }
	}

	public void onAwake(MonoBehaviour behaviour)
	{
		_base.onAwake(behaviour);
		_base.onGfxStateCallback += onGfxState;
		_base.item.mesh.texture = null;
		_base.item.mesh.color = Color.black;
		// Any click on the panel destroys the whole panel's game object, which in turn triggers
		// `OnDestroy` on the owning component.
		_base.onClickedCallback += (syvelinIGui3dButtonProController sender) => 
		{
			GameObject.Destroy(item.gameObject);
		};
			
		_base.item.onScreenChangedCallback += onScreenChanged;
		_base.item.onLayerChangedCallback += onLayerChanged;
		_base.item.onSizeChangedCallback += onSizeChanged;
		_base.item.onTransparencyCallback += onTransparencyChanged;
		_base.text.anchor = TextAnchor.MiddleLeft;
		_base.text.text = "";
		_base.text.Update();
		
		_componentName = syvelin.Unity.Gui.System.CreateText();
		_componentName.item.name = "_componentName";
		_componentName.editable = true;
		_componentName.item.transform.parent = _base.item.gameObject.transform;
		_componentName.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
		_componentName.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
		_componentName.text.text = "Component name";
		_componentName.text.anchor = TextAnchor.MiddleCenter;
		// The name is reported only when editing finishes with Done; other keyboard actions send
		// nothing.
		_componentName.onKeyboardCallback += (syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController) => 
		{
			if (eAction == syvelinKeyboardManagerController.EKeybordAction.Done)
			{
				if (_onTextChange != null)
					_onTextChange(this, _componentName.text.text);
			}
		};

		// For example, a button depth of 0.01 gives a local z of 0.009 and an offset of −0.001, so
		// `zHeight` returns 0.009.
		Vector3 localPos = Vector3.zero;
		localPos.z = _base.zHeight + -0.001f;

		_zHeight = localPos.z - _base.zHeight;
	}
	
	public void onDestroy()
	{
		// The pop-up is closed and released before the button is torn down.
		if(_iconsViewerPopUp!=null)
		{
			_iconsViewerPopUp.ClosePopUp(false);
			_iconsViewerPopUp = null;
		}
		_base.onDestroy();
	}
	
	void onScreenChanged(float w,float h)
	{
		update_presentation();
	}
	
	void onLayerChanged(GameObject oObj,int previousLayer)
	{
		_componentName.item.layer = oObj.layer;
	}
	
	void onSizeChanged(syvelinIGui3dItem oObj,Vector3 newSize,Vector3 previousSize)
	{
		update_presentation();
	}

	void onTransparencyChanged(float transparency)
	{
		_componentName.item.transparency = transparency;
	}
	
	void onGfxState(syvelinIGui3dButtonProController sender,syvelinGui3dButtonProController.EGfxState eState)
	{
	}
	
	void update_presentation()
	{
		setBlur();
	    float h = msUtility.CalculateHeightRow();
		// The name field is one row tall and spans the full width, with its centre one row above
		// the panel's centre offset. For example, a panel 1.0 tall with a row height of 0.1 puts
		// it at y = −(0.5 − 0.1) = −0.4. Because its height equals the row height, the texture's
		// vertical tiling works out to 1.
		_componentName.item.size = new Vector3(_base.item.size.x,h);
		_componentName.item.transform.localPosition = new Vector3(0f,-(_base.item.size.y/2f - _componentName.item.size.y),-0.001f);
		_componentName.text.fontSize = msUtility.CalculateFontSize(_componentName.item.size,msUtility.EFontSize.large,1.5f);
		_componentName.text.offset = Vector2.zero;
		_componentName.text.Update();
		_componentName.item.mesh.textureSize = new Vector2(1, _componentName.item.size.y / h);

		// An open pop-up is stretched over the whole app screen and set 0.01 along z from the
		// panel.
		if(_iconsViewerPopUp!=null)
		{
			_iconsViewerPopUp.item.size = new Vector3(msScreen.AppWidth,msScreen.AppHeight);
			_iconsViewerPopUp.item.AlignToScreen(msScreen.AlignmentMode);
			_iconsViewerPopUp.item.transform.localPosition = new Vector3(_iconsViewerPopUp.item.transform.localPosition.x,
			                                                             _iconsViewerPopUp.item.transform.localPosition.y,
			                                                             _base.item.transform.localPosition.z - 0.01f);
		}
	}

	public void SetIcons(List<syvelin.Eden.SceneGraph.Icon> icons)
	{
		update_presentation ();
	}
	
	/// <summary>
	/// Sets the shown name directly, without raising `onTextChange`.
	/// </summary>
	public void SetText(string text)
	{
		_componentName.text.text = text;
		_componentName.text.Update();
	}
	
	void setBlur()
	{
		// With effects on, the panel takes the blurred texture, layer and mapping when they are
		// available, and is drawn white with black text. Otherwise it becomes black at 0.8 alpha.
		if(msUtility.useFX)
		{
			int layer;
			RenderTexture bluredTexture;
			Vector2 offset = Vector2.zero,textureSize = Vector2.zero;
			if(syvelin.Unity.Gui.System.GetBluredTextureSetting(_base,out layer,out bluredTexture,out offset,out textureSize))
			{
				_base.item.layer = layer;
				_base.item.mesh.textureRender = bluredTexture;
				_base.item.mesh.textureOffset = offset;
				_base.item.mesh.textureSize = textureSize;
			}
			_base.item.mesh.color = Color.white;
			_base.text.color = Color.black;
			_base.text.Update();
		}
		else
		{
			_base.item.mesh.color = new Color(0,0,0,0.8f);
			_base.text.Update();
		}
	}

	
	private syvelinGui3dEveEditUIIconProEvent _onChangeIcon;
	private syvelinIGui3dTextProController _componentName;
	private syvelinIGui3dEvePopUpProController _iconsViewerPopUp;
	private float _zHeight;
	private syvelinGui3dEveEditUITextProEvent _onTextChange;
	private syvelinGui3dEveEditUIActionProEvent _onDeleteClicked;
}
