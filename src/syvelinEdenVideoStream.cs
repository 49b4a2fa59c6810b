/*
 * Shows a video stream on the button of this object, bound to a string Eden parameter. Each data
 * frame is wrapped in a root element and parsed as XML, and its url and format elements go to a
 * video stream controller. In Classic mode the stream plays in place while the renderer is
 * visible. Otherwise the button becomes a clickable launcher, and in Modal mode it opens a
 * near-screen-sized player inside a modal region that stops playing when it loses focus. The
 * stream stops when the object becomes invisible or is disabled, and load progress drives a
 * percentage label and the image alpha.
 */
using syvelin.Unity;
using UnityEngine;
using System.Collections;

using System;
using System.Xml;

using syvelin;
using syvelin.Eden;

public class syvelinEdenVideoStream : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// PRIVATE VARIABLES
	//--------------------------------------------------------------------------
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	/// <summary>
	/// Last parsed values; a frame that lacks an element leaves the earlier value in place.
	/// </summary>
	string _valueUrl = "";
	string _valueFormat = "";
	private syvelinIGui3dButtonController _background;
	private syvelinIGui3dButtonController _btn;
	private syvelinIGui3dVideoStreamController _image;
	
	//--------------------------------------------------------------------------
	// GETTER / SETTER
	//--------------------------------------------------------------------------
	public syvelinIEdenParameterController syvelinIEdenParameterController { get { return _edenController; } }
	public syvelinIEdenConponentGui syvelinIEdenConponentGui { get { return _componentGui; } }

	//--------------------------------------------------------------------------
	// EVENTS
	//--------------------------------------------------------------------------
	void Awake()
	{
		useGUILayout = false;
		
		//----------------------------
		// ADD CALLBACK FOR PARAMETER
		//----------------------------
		_edenController.onDataCallback += syvelin_eden_OnData;

		//-----------------------
		// GET MAIN BUTTON CONTROLLER
		//-----------------------
		_btn = GetComponent<syvelinGui3dButton>().syvelinController;
		// Keeps the video image the same size as the button.
		_btn.item.onSizeChangedCallback += syvelin_on_size_change;
		//-----------------------
		// ADD CALLBACK FOR PICK AND SELECTION
		//-----------------------
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;
		// The button starts non-interactive and with an empty mesh, so only the image shows;
		// OnBecameVisible restores it for non-Classic modes.
		_btn.item.isInteractive = false;
		_btn.item.mesh.isEmpty = true;
		_btn.item.mesh.Update(); 
		 _image = syvelinGui3dSystem.Create3dVideoStream().syvelinController;
		_image.item.isInteractive = false;
		_image.onFirstFrameCallback += syvelin_onFirstFrame;
	 	_image.item.transform.parent = transform;
		// The image sits 0.01 in front of the button in local z, and the background 0.01 behind
		// it.
		_image.item.transform.localPosition = new Vector3(0,0,-0.01f);
		
		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = transform;
		_background.item.transform.localPosition = new Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;
		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
		{
			_background.item.size = newSize;
		};
		_background.item.isActive = false;
		//----------------------------
		// ADD CALLBACK FOR COMPONENT GUI
		//----------------------------
		_componentGui.onViewCallback += delegate(uint prmID, System.Object value) { _componentGui.SetHideData(prmID, value); _componentGui.SetInteractiveData(prmID, value); refresh_status(); };        
	}
	// -----------------------------
	void Start() 
	{ 
		//----------------------------
		// UPDATE GUI
		//----------------------------
		refresh_gui();
	}
	void Update()
	{
	}
	/// <summary>
	/// Unity calls this when the renderer becomes visible to any camera.
	/// </summary>
	void OnBecameVisible() 
	{ 
		if (_componentGui.viewMode == syvelinEEdenConponentGuiViewMode.Classic)
		{
			_image.Start();
		}
		else
		{
			// Outside Classic, the button itself is shown and clickable and the inline image is
			// hidden.
			_btn.item.isInteractive = true;
			_btn.item.mesh.isEmpty = false;
			_btn.item.mesh.Update(); 
			_image.item.isActive = false;
 		}
		//---
		refresh_gui();
	}
	
	/// <summary>
	/// Leaving view stops the stream whatever the mode.
	/// </summary>
	void OnBecameInvisible() 
	{
		//------
		_image.Stop();
	}
	// -----------------------------
	void OnEnable() 
	{ 
		//------------------------
		// UPDATE STATUS
		//------------------------
		refresh_status();
	}
	void OnDisable() 
	{
		_image.Stop();
	}

	//-----------------------------
	void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		// Read-only components ignore clicks, and only Modal reacts to them.
		if (_componentGui.readOnly)
			return;
		switch(_componentGui.viewMode)
		{
		case syvelinEEdenConponentGuiViewMode.Modal:
			{
				//	------------------
				//	MODAL MODE
				//	------------------
				//--------
				_btn.item.mesh.isTrasparent = true;
				_image.item.isActive = true;
				//----------------
				//	SET LOADER SIZE
				//----------------
				Vector3 oWorldScale = _image.item.transform.lossyScale;
				Vector3 oLocalScale = _image.item.transform.localScale;
				oLocalScale.x /= oWorldScale.x;
				oLocalScale.y /= oWorldScale.y;
				oLocalScale.z /= oWorldScale.z;
				_image.item.transform.localScale = oLocalScale;
				// Uses 90% of the view size, for example viewDelta (10, 6) gives 9 by 5.4.
				_image.item.size = new Vector3(syvelinGui3dSystem.viewDelta.x * 0.9f, syvelinGui3dSystem.viewDelta.y * 0.9f, 0);
				//--------
				//	ALIGN TO CENTER
				//--------
				_image.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
				Vector3 v = _image.item.transform.position;
				v.z = 0;
				_image.item.transform.position = v;
				// The image is updated to its new size before it is kept on screen, then started.
				_image.Update();
				_image.item.MoveInsideScreen();
				_image.Start();
				//---------
				syvelinGui3dSystem.ShowModalRegionUnder(_image.item, true, false, delegate()
				{
					syvelin_OnLostFocus();
				});
				//	END MODAL MODE   
			}
			break;
		}
	}
	void syvelin_OnLostFocus()
	{
		//-------
		_image.item.isActive = false;
		// Playback stops as soon as the modal closes.
		_image.Stop();
		//-------
		refresh_gui();
	}
	//----------------------------
	//	RESPONSE
	//----------------------------
	void syvelin_eden_OnData(syvelin.Eden.IFrame iFrame)
	{
		// The wrapper lets several top-level elements parse as one document, for example
		// "<url>a</url><format>b</format>".
		string sResponse = "<a>" + iFrame.GetAsString() + "</a>";
		//----------------------
		//	PARSE XML
		//-----------------------
		try
		{
			XmlDocument xmlDocument = new XmlDocument();
			// With no resolver, external resources named in the text are not fetched.
			xmlDocument.XmlResolver = null;
			//------
			xmlDocument.LoadXml(sResponse);
			//-------
			XmlNode xmlNode = xmlDocument.DocumentElement;
			// Only direct children named url or format are read, each from its first child's
			// value; a later duplicate overwrites an earlier one.
			foreach (XmlNode node in xmlNode.ChildNodes)
			{
				if (node.Name == "url")
				{
					if (node.FirstChild != null)
					{
						_valueUrl = node.FirstChild.Value;
					}
				}
				else
					if (node.Name == "format")
					{
						if (node.FirstChild != null)
							_valueFormat = node.FirstChild.Value;
					}
				 
			}
			//----------
			_image.url = _valueUrl;
			_image.format = _valueFormat;
			// Autoplay happens only in Classic mode while this object's renderer is visible;
			// otherwise a later OnBecameVisible or click starts the stream.
			if (GetComponent<Renderer>().isVisible == true)
			if (_componentGui.viewMode == syvelinEEdenConponentGuiViewMode.Classic)
			{
				_image.Start();
			}
			refresh_gui();
		}
		catch (System.Exception oError)
		{
			// Malformed XML or any other error is logged, and the rest of this frame's handling is
			// skipped.
			syvelin.Console.WriteLine(oError);
		}
	}
	void syvelin_on_size_change(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		_image.item.size = _btn.item.size;
	}
	/// <summary>
	/// Progress runs toward 1: 0.5 shows "50 %" and moves alpha halfway to opaque.
	/// </summary>
	void syvelin_onFirstFrame(syvelinIGui3dVideoStreamController sender, float progress)
	{
		Color c = _image.item.mesh.color;
		c.a = Mathf.Lerp(c.a, 1, progress);
		_image.item.mesh.color = c;
		_image.text.text = (int)(progress*100) + " %";
		// The exact value 1 clears the label and starts the fade.
		if(progress==1)
		{
			_image.text.text = "";
			_image.item.mesh.isTrasparent = true;
			StartCoroutine("co_fade_out");
		}
		_image.text.Update();

	}
	//----------------------------
	//	
	//----------------------------
	void refresh_gui()
	{
		//---------------------------------
		//	_value
		//---------------------------------
		int oGraphicState = 0;
		syvelinGui3dMeshGraphicState oObjGraphicState = _btn.item.mesh.GetGraphicState(oGraphicState);
		if (oObjGraphicState != null)
		{
			_btn.item.mesh.SetGraphicState(oGraphicState);
			// The loader takes the button's state colour, or the background's colour when a
			// coloured circle is shown.
			_image.loader.color = _btn.item.mesh.color;
			_background.item.isActive = _componentGui.enableCircle;
			if (_componentGui.enableCircle)
			{
				if (oObjGraphicState.isColored == true)
				{
					_btn.item.mesh.color = Color.white;
					_image.loader.color = _background.item.mesh.color = new Color(oObjGraphicState.color.r, oObjGraphicState.color.g, oObjGraphicState.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else _background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
			}
		}
		//---------------------------------
		//	EXTERN
		//---------------------------------
		switch(_componentGui.viewMode)
		{
		case syvelinEEdenConponentGuiViewMode.Hidden:
		{
			//--------
			//	NO LABEL MODE
			//--------
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
				//--------
		}
		break;
		// Classic keeps the button non-interactive and shows the inline image unless the component
		// is hidden.
		case syvelinEEdenConponentGuiViewMode.Classic:
		{
			//--------
			//	CLASSIC MODE
			//--------
			_btn.item.isInteractive = false;
			 _btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
			//---------
			_image.item.isActive = !_componentGui.isHide;
			//---------
		}
		break;
		// Modal hides the inline image, which is only shown on a click.
		case syvelinEEdenConponentGuiViewMode.Modal:
		{
			//---------
			_image.item.isActive = false;
			//---------
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
			_btn.item.isInteractive = _componentGui.isInteractive;
			if (_componentGui.isInteractive == false)
			{
				_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
			}
		}
		break;
		default:
		{
			_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
			_btn.item.isInteractive = _componentGui.isInteractive;
			if (_componentGui.isInteractive == false)
			{
				_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
			}
		}
		break;
		}
		//---------------------------------
		//	END EXTERN
		//---------------------------------
	}
	/// <summary>
	/// Has no waiting state; every status change refreshes the full GUI.
	/// </summary>
	void refresh_status()
	{
		//-------------
		refresh_gui();
	}
	//------------------------------------------------------------------
	//	ANIMATION
	//------------------------------------------------------------------
	IEnumerator co_fade_out() 
	{
		Color cOut = new Color(0, 0, 0, 0);
		float time = 0;
		while (true)
		{
			time += Time.deltaTime;
			// The factor is the accumulated time, so the colour moves faster toward transparent
			// black each frame; Color.Lerp clamps the factor at 1, and the loop ends after about
			// one second.
			_image.item.mesh.color = Color.Lerp(_image.item.mesh.color, cOut, time);
			if (time >= 1)
				break;
			yield return null;
		}
	}
}
