/*
 * Builds a layered element on the host GameObject: a skinned background item, a centred text, a
 * main button the size of the item and a smaller, input-free notification button tinted with the
 * selection colour. onAwake must run first, since it creates every child and subscribes to the
 * background item's screen, size, layer and transparency callbacks. Screen and size changes rerun
 * update_presentation, which derives each child's size and x/y from the background size. Layer and
 * transparency changes are copied onto the three children.
 */
using UnityEngine;

public class syvelinGui3dEveItemProController : syvelinIGui3dEveItemProController, syvelinIGui3dBaseController
{
	private MonoBehaviour 								_behaviour;

	private syvelinGui3dItem 								_baseItem;
	private syvelinGui3dMeshText 							_textItem;

	private syvelinIGui3dButtonProController 				_mainButton;
	/// <summary>
	/// Depth reached by the stacked children, set once at the end of onAwake and reported through
	/// zHeight.
	/// </summary>
	private float 										_zHeight;
	private syvelinIGui3dButtonProController 				_timerNotificationButton;
	/// <summary>
	/// Fraction of the background size given to the notification button on each axis; with 0.25, a
	/// 4 by 2 item yields a 1 by 0.5 button.
	/// </summary>
	private float 										_relativeNotificationSize = 0.25f;

	public syvelinIGui3dItem 								item 							{ get { return _baseItem; } }
	public syvelinIGui3dMeshText 							text 							{ get { return _textItem; } }
	public float 										zHeight 						{ get { return _zHeight; } }

	public syvelinIGui3dButtonProController					mainButton						{ get { return _mainButton; } }
	public syvelinIGui3dButtonProController					timerNotificationButton			{ get { return _timerNotificationButton; } }

	public void 										Update()
	{
		update_presentation();
	}

	public void 										onAwake(MonoBehaviour behaviour)
	{
		_behaviour = behaviour;

		GameObject 										oObj = _behaviour.gameObject;
		
		_baseItem = new syvelinGui3dItem();
		// GetComponent returns null when the host has no BoxCollider; the item is initialised with
		// whatever it finds and with this controller.
		_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
		_baseItem.onScreenChangedCallback += onScreenChanged;
		_baseItem.onLayerChangedCallback += onLayerChanged;
		_baseItem.onSizeChangedCallback += onSizeChanged;
		_baseItem.onTransparencyCallback += onTransparencyChanged;
		_baseItem.isInteractive = false;

		_baseItem.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_baseItem.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

		// Depth cursor: the text sits at z -0.001, the main button one step further at -0.002, and
		// the notification button a further main-button zHeight beyond that.
		Vector3 										vP = new Vector3(0.0f, 0.0f, -0.001f);

		// item main string renderer
		_textItem = new syvelinGui3dMeshText();
		_textItem.Init();
		_textItem.gameObject.name = "_textItem";
		_textItem.text = "";
		_textItem.anchor = TextAnchor.MiddleCenter;
		_textItem.color = syvelinGui3dSystem.skin.textColor;
		_textItem.gameObject.transform.parent = oObj.transform;
		_textItem.gameObject.transform.localPosition = vP;

		// main button
		vP.z += -0.001f;
		{
			syvelinIGui3dButtonProController 					syvelinButtonController = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
			_mainButton = syvelinButtonController;
			
			_mainButton.item.name = "_mainButton";
			_mainButton.label = "";
			_mainButton.item.transform.parent = oObj.transform;
			_mainButton.item.transform.localPosition = vP;
			
			_mainButton.onGfxStateCallback = onMainButtonGfxState;

		}


		// Advancing by the main button's own depth keeps the notification button off its z; if
		// that zHeight is -0.001, the notification button lands at -0.003.
		vP.z += _mainButton.zHeight;
		// timer button
		{
			syvelinIGui3dButtonProController 					syvelinButtonController = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
			_timerNotificationButton = syvelinButtonController;
			
			_timerNotificationButton.item.name = "_timerNotificationButton";
			_timerNotificationButton.label = "";
			_timerNotificationButton.item.transform.parent = oObj.transform;
			_timerNotificationButton.item.transform.localPosition = vP;
			// The notification button ignores input and is drawn as a flat tint with no texture.
			_timerNotificationButton.item.isInteractive = false;

			_timerNotificationButton.item.mesh.color = syvelinGui3dSystem.skin.selectionColor;
			_timerNotificationButton.item.mesh.texture = null;
			
			_timerNotificationButton.onGfxStateCallback = onTimerGfxState;
		}

		// zHeight reports the cursor after the notification button, -0.003 in the case above.
		_zHeight = vP.z;

		vP.z += -0.002f;
	}

	public void 										onDestroy()
	{
		_baseItem.Term();
	}



	private void 										onScreenChanged(
		float 												screenWidth, 
		float 												screenHeight)
	{
		update_presentation();
	}
	
	private void 										onLayerChanged(
		GameObject 											oObj,
		int 												previousLayer)
	{	
		// Chained assignment copies the host's new layer to the main button, the notification
		// button and the text.
		_mainButton.item.layer = _timerNotificationButton.item.layer = 
			_textItem.gameObject.layer = oObj.layer;
	}

	private void 										onSizeChanged(
		syvelinIGui3dItem 										oObj,
		Vector3 											newSize,
		Vector3 											previousSize)
	{
		update_presentation();
	}

	private void 										onTransparencyChanged(
		float 												transparency)
	{
		_mainButton.item.transparency = _timerNotificationButton.item.transparency = _textItem.transparency = 
			transparency;
	}

	private void 										onTimerGfxState(
		syvelinIGui3dButtonProController 						sender,
		syvelinGui3dButtonProController.EGfxState 				eState)
	{
	}

	private void 										onMainButtonGfxState(
		syvelinIGui3dButtonProController						sender,
		syvelinGui3dButtonProController.EGfxState				eState)
	{
	}



	/// <summary>
	/// Layout depends only on the background size: the text container and the main button match it,
	/// and the notification button gets the scaled size.
	/// </summary>
	private void 										update_presentation()
	{
		_textItem.containerSize = _baseItem.size;
		_textItem.Update();

		// main button
		{
			Vector3 										vS = _baseItem.size;
			Vector3 										vP = _mainButton.item.transform.localPosition;
			// Only x and y are reset; z keeps the depth set in onAwake, so the stacking survives
			// every relayout.
			vP.x = 0.0f;
			vP.y = 0.0f;
			_mainButton.item.size = vS;
			_mainButton.item.transform.localPosition = vP;
		}
		
		// timer button
		{
			Vector3 										vS = _baseItem.size * _relativeNotificationSize;
			Vector3 										vP = _timerNotificationButton.item.transform.localPosition;
			// Offsets the notification button by the width left over beside it: background width 4
			// and button width 1 give x = 3.
			vP.x = _baseItem.size.x - vS.x;
			vP.y = 0.0f;
			_timerNotificationButton.item.size = vS;
			_timerNotificationButton.item.transform.localPosition = vP;
		}
	}
}
