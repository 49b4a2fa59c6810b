/*
 * Four Unity components drive a 3D GUI button from Eden parameter data. Each one's Awake takes the
 * button controller from its own GameObject and creates a non-interactive background button as a
 * child whose size follows the button. Each also hooks the component GUI view callback, so a
 * parameter change recomputes the hide and interactive flags and redraws. The date picker and the
 * dynamic list also subscribe to Eden data, which they store as their value; user choices come
 * from the shared year calendar or a built menu, each shown over a modal region whose lost-focus
 * callback closes it. Redraws apply graphic state 0, the optional colored circle, then view-mode
 * rules.
 */
using System;
using System.Collections.Generic;
using syvelin;
using syvelin.Eden;
using syvelin.Unity;
using syvelin.Unity.Gui;
using UnityEngine;

/// <summary>
/// Shows one date on the button and lets the user pick a new one from the shared year calendar; the
/// date is read from and sent to the Eden parameter controller as a day/month/year string.
/// </summary>
public class syvelinEdenDatePicker : MonoBehaviour
{
	public syvelinIEdenParameterController syvelinIEdenParameterController
	{
		get { return _edenController; }
	}

	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{
		get { return _componentGui; }
	}

	//
	//-- Unity callbacks --
	//
	void Awake()
	{
		// Skips Unity's OnGUI layout pass for this component; drawing goes through the 3D GUI
		// objects.
		useGUILayout = false;

		// Incoming Eden data is parsed into _value by syvelin_eden_OnData.
		_edenController.onDataCallback += syvelin_eden_OnData;

		// Requires a syvelinGui3dButton component on this GameObject.
		_btn = GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.mesh.onGraphicStateSaved += syvelin_OnSaveCurrentState;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

		// The background is a separate button parented to this transform and offset 0.01 along
		// local z so it sits apart from the button's plane; it never takes input and starts
		// inactive until refresh_gui enables it for enableCircle.
		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = this.transform;
		_background.item.transform.localPosition = new UnityEngine.Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

		// Keeps the background the same size as the button whenever the button is resized.
		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, UnityEngine.Vector3 newSize, UnityEngine.Vector3 previousSize)
		{
			_background.item.size = newSize;
		};

		_background.item.isActive = false;

		// Default until Eden data arrives; _value holds one element so it can be passed as is to
		// the calendar's SelectDays.
		_value[0] = DateTime.Now;

		// When a watched parameter changes, the hide and interactive flags are recomputed from its
		// id and value, then the button is redrawn, or dimmed if a response is still pending.
		_componentGui.onViewCallback += delegate(UInt32 prmID, object value)
			{
				_componentGui.SetHideData(prmID, value);
				_componentGui.SetInteractiveData(prmID, value);

				refresh_status();
			};
	}


	void Start()
	{
		refresh_gui();
	}


	void Update()
	{
	}


	/// <summary>
	/// Redraws on every enable so changes made while disabled show up.
	/// </summary>
	void OnEnable()
	{
		refresh_status();
	}


	void OnDisable()
	{
	}

	//
	//-- syvelinGui3dButton callbacks --
	//
	void syvelin_OnSaveCurrentState(syvelinIGui3dMesh sender, Int32 state)
	{
	}

	/// <summary>
	/// Opens the shared year calendar for the four listed view modes; clicks are ignored when
	/// readOnly or in any other mode.
	/// </summary>
	void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		if (_componentGui.readOnly == true)
			return;

		switch (_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.TextOnly:
			case syvelinEEdenConponentGuiViewMode.Widget:
			case syvelinEEdenConponentGuiViewMode.Recipe:
			case syvelinEEdenConponentGuiViewMode.Hidden:
			{
				var mainCamera = syvelin.Unity.Gui.System.mainCamera;
				UnityEngine.Vector3 vDelta = mainCamera.worldViewDelta;


				{
					var controller = syvelinGui3dSystem.sharedYearCalendarPro;
					// Assigned rather than added, because the calendar is shared: only the picker
					// opened last receives the selected day.
					controller.onDaySelectedCallback = new syvelinGui3dYearCalendarProControllerDaySelectedEvent(syvelin_OnSelectDay);

					// Adjust scale
					UnityEngine.Vector3 vGlobalScale = controller.item.transform.lossyScale;
					UnityEngine.Vector3 vLocalScale = controller.item.transform.localScale;
					// Dividing each local axis by the world scale makes the calendar's world scale
					// 1: with a parent scale of 2 and a local scale of 1, lossyScale is 2, the new
					// local scale is 0.5, and the world scale becomes 2 × 0.5 = 1.
					vLocalScale.x /= vGlobalScale.x;
					vLocalScale.y /= vGlobalScale.y;
					vLocalScale.z /= vGlobalScale.z;
					controller.item.transform.localScale = vLocalScale;

					// Width spans the camera's world view delta in x and height is fixed at 1.5;
					// the calendar is then centered on screen.
					controller.item.size = new UnityEngine.Vector3(vDelta.x, 1.5f, 0);
					controller.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

					var position = controller.item.transform.position;
					// World z is reset to 0 after alignment, so the calendar sits on the z = 0
					// plane wherever AlignToScreen placed it.
					position.z = 0;
					controller.item.transform.position = position;

					// Highlights the current value before the calendar is shown.
					controller.SelectDays(_value);
					controller.Update();
					controller.item.Show(true, true);

					// The modal region gets syvelin_OnLostFocus as its lost-focus callback, which
					// hides the calendar and redraws.
					syvelinGui3dSystem.ShowModalRegionUnder(controller.item, true, false, syvelin_OnLostFocus);
				}
			}
			break;

			default:
				break;
		}
	}

	/// <summary>
	/// Hides the shared calendar and redraws the button with the unchanged value.
	/// </summary>
	void syvelin_OnLostFocus()
	{
		syvelinGui3dSystem.sharedYearCalendarPro.item.Show(false, true);
		refresh_gui();
	}

	void syvelin_OnUp(syvelinSelectionManager.SelectionData oData)
	{
	}

	//
	//-- menu callbacks --
	//
	void syvelin_OnSelectDay(syvelinIGui3dYearCalendarProController sender, syvelinIGui3dButtonProController button)
	{
		// Closes the modal region and the calendar before storing the chosen date, so set_value's
		// redraw runs with the calendar already hidden.
		syvelinGui3dSystem.HideModalRegion();
		sender.item.Show(false, true);

		set_value(sender.selectedDate);
	}

	//
	//-- Eden callbacks --
	//
	void syvelin_eden_OnData(IFrame iFrame)
	{
		// The string is read at fixed offsets: characters 0-1 are the day, 3-4 the month and 6-9
		// the year, and the characters at 2 and 5 are not checked. A short string, non-digits or
		// an impossible date throw and fall back to the current date and time.
		string strDate = iFrame.GetAsString();

		int year = 0, month = 0, day = 0;

		try
		{
			day = Int32.Parse(strDate.Substring(0, 2));
			month = Int32.Parse(strDate.Substring(3, 2));
			year = Int32.Parse(strDate.Substring(6, 4));

			_value[0] = new DateTime(year, month, day);
		}
		catch (Exception)
		{
			_value[0] = DateTime.Now;
		}

		// Redraws, or dims the button if the controller is waiting for a response.
		refresh_status();
	}

	//
	//-- private methods --
	//
	private void set_value(DateTime oDate)
	{
		// Only a changed value is stored and sent; the stored value keeps the date part and drops
		// any time of day.
		if (oDate != _value[0])
		{
			_value[0] = new DateTime(oDate.Year, oDate.Month, oDate.Day);

			// Zero-padded so that the fixed offsets in syvelin_eden_OnData can read it back.
			_edenController.SendValue(_value[0].Day.ToString("D2") + "/" +
				_value[0].Month.ToString("D2") + "/" +
				_value[0].Year.ToString("D4"));

			// Goes through refresh_status rather than refresh_gui, so that if SendValue left the
			// controller waiting for a response the button shows the dimmed waiting look.
			refresh_status();
		}
	}

	/// <summary>
	/// Dims both the button mesh and its text to alpha 0.25 while keeping their colors; refresh_gui
	/// sets the text alpha back to 1.
	/// </summary>
	private void waiting_state()
	{
		var color = _btn.item.mesh.color;
		var txtColor = _btn.text.color;
		color.a = txtColor.a = 0.25f;

		_btn.item.mesh.color = color;
		_btn.text.color = txtColor;
	}

	/// <summary>
	/// Rebuilds the look in a fixed order: text alpha back to 1, graphic state 0 and the optional
	/// circle background, then view-mode rules that may override transparency, interactivity and
	/// colors.
	/// </summary>
	private void refresh_gui()
	{
		var txtColor = _btn.text.color;
		txtColor.a = 1;
		_btn.text.color = txtColor;

		int stateId = 0;
		var state = _btn.item.mesh.GetGraphicState(stateId);

		if (state != null)
		{
			//Set visual data
			_btn.item.mesh.SetGraphicState(stateId);

			// With enableCircle and a colored state, the color moves from the button to the
			// background circle: the button mesh turns white and the background takes the state's
			// RGB with the skin background alpha.
			_background.item.isActive = _componentGui.enableCircle;
			if (_componentGui.enableCircle == true)
			{
				if (state.isColored == true)
				{
					_btn.item.mesh.color = UnityEngine.Color.white;
					_background.item.mesh.color = new UnityEngine.Color(state.color.r, state.color.g, state.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else
				{
					_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
				}
			}
		}

		// The text is cleared for every mode; only TextOnly writes the date back.
		_btn.text.text = "";

		switch (_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.TextOnly:
				{
					_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;

					try
					{
						// Formats as a two-digit day, full month name and four-digit year in the
						// GUI text locale; GetCultureInfo throws for an unknown culture name, and
						// the fallback below uses en-us.
						_btn.text.text = _value[0].ToString("dd MMMM yyyy", System.Globalization.CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale));
					}
					catch (System.Exception)
					{
						_btn.text.text = _value[0].ToString("dd MMMM yyyy", System.Globalization.CultureInfo.GetCultureInfo("en-us"));
					}

					_btn.text.anchor = UnityEngine.TextAnchor.UpperLeft;
					_btn.text.offset = UnityEngine.Vector3.zero;
					// Transparency is 1 when the component is hidden and 0 otherwise.
					_btn.text.transparency = _componentGui.isHide == true ? 1 : 0;

					_btn.item.isInteractive = _componentGui.isInteractive;
					if (_componentGui.isInteractive == false)
						_btn.text.color = syvelinGui3dSystem.skin.textDisabledColor;

					_btn.text.Update();
					break;
				}

			case syvelinEEdenConponentGuiViewMode.Hidden:
				{
					_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
					break;
				}

			default:
				{
					// Widget, Recipe and any other mode show only the mesh, transparent when
					// hidden, with the disabled skin color on the mesh when not interactive.
					_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
					_btn.item.isInteractive = _componentGui.isInteractive;

					if (_componentGui.isInteractive == false)
						_btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
					break;
				}
		}
	}

	/// <summary>
	/// Callers that may run while a sent value awaits its response use this, so the waiting look is
	/// shown instead of a full redraw.
	/// </summary>
	private void refresh_status()
	{
		if (_edenController.waitingResponse == true)
		{
			waiting_state();
			return;
		}

		refresh_gui();
	}


	//
	//-- private data members --
	//
	private syvelinIGui3dButtonController _background;
	/// <summary>
	/// _btn is the button on this GameObject; _background is the child created in Awake.
	/// </summary>
	private syvelinIGui3dButtonController _btn;
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	/// <summary>
	/// One-element array holding the shown date; index 0 is the only slot used.
	/// </summary>
	private DateTime[] _value = new DateTime[1];
}


/// <summary>
/// Display-only variant: no Eden parameter controller and no click handling; it only applies
/// graphic state 0, the circle background and the hide and interactive flags.
/// </summary>
public class syvelinEdenDummy : MonoBehaviour
{
	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{
		get { return _componentGui; }
	}

	//
	//-- Unity callbacks --
	//
	void Awake()
	{
		useGUILayout = false;

		_btn = GetComponent<syvelinGui3dButton>().syvelinController;

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = this.transform;
		_background.item.transform.localPosition = new UnityEngine.Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, UnityEngine.Vector3 newSize, UnityEngine.Vector3 previousSize)
			{
				_background.item.size = newSize;
			};

		_background.item.isActive = false;

		_componentGui.onViewCallback += delegate(UInt32 prmID, object value)
			{
				_componentGui.SetHideData(prmID, value);
				_componentGui.SetInteractiveData(prmID, value);

				refresh_gui();
			};
	}


	void Start()
	{
		refresh_gui();
	}


	void Update()
	{
	}


	void OnEnable()
	{
		refresh_gui();
	}

	//
	//-- private methods --
	//
	private void refresh_gui()
	{
		int stateId = 0;
		var state = _btn.item.mesh.GetGraphicState(stateId);
		// Text graphic state 0 is applied as well, since this component never writes the text
		// itself.
		var textState = _btn.text.GetGraphicState(stateId);

		if (state != null)
		{
			//Set visual data
			_btn.item.mesh.SetGraphicState(stateId);

			_background.item.isActive = _componentGui.enableCircle;
			if (_componentGui.enableCircle == true)
			{
				if (state.isColored == true)
				{
					_btn.item.mesh.color = UnityEngine.Color.white;
					_background.item.mesh.color = new UnityEngine.Color(state.color.r, state.color.g, state.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else
				{
					_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
				}
			}
		}

		if (textState != null)
		{
			_btn.text.SetGraphicState(stateId);
		}

		switch (_componentGui.viewMode)
		{
			// Hidden forces both meshes transparent and the text fully transparent, and leaves
			// interactivity unchanged.
			case syvelinEEdenConponentGuiViewMode.Hidden:
			{
				_btn.text.transparency = 1.0f;
				_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;

				break;
			}

			default:
			{
				_btn.text.transparency = _componentGui.isHide == true ? 1 : 0;
				_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;

				_btn.item.isInteractive = _componentGui.isInteractive;
				if (_componentGui.isInteractive == false)
				{
					// The disabled color goes on both the text and the mesh, and the text is
					// updated to show it.
					_btn.text.color = _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
					_btn.text.Update();
				}
				break;
			}
		}
	}

	//
	//-- private data members --
	//
	private syvelinIGui3dButtonController _background;
	private syvelinIGui3dButtonController _btn;
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
}


/// <summary>
/// Shows a name chosen from a list that arrives as JSON Eden data, and opens a scrollable menu of
/// the entries when clicked.
/// </summary>
public class syvelinEdenDynamic : MonoBehaviour
{
	public syvelinIEdenParameterController syvelinIEdenParameterController
	{
		get { return _edenController; }
	}

	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{
		get { return _componentGui; }
	}

	//
	//-- Unity callbacks --
	//
	void Awake()
	{
		useGUILayout = false;

		_edenController.onDataCallback += syvelin_eden_OnData;

		_btn = GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = this.transform;
		_background.item.transform.localPosition = new UnityEngine.Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, UnityEngine.Vector3 newSize, UnityEngine.Vector3 previousSize)
		{
			_background.item.size = newSize;
		};

		_background.item.isActive = false;

		_componentGui.onViewCallback += delegate(UInt32 prmID, object value)
		{
			_componentGui.SetHideData(prmID, value);
			_componentGui.SetInteractiveData(prmID, value);

			refresh_gui();
		};
	}


	void Start()
	{
		refresh_gui();
	}

	void OnEnable()
	{
		refresh_gui();
	}

	//
	//-- Eden callbacks --
	//
	void syvelin_eden_OnData(IFrame iFrame)
	{
		// The raw string is kept and parsed only on click; the shown text is _name, which this
		// does not change.
		_value = iFrame.GetAsString();
		refresh_gui();
	}

	//
	//-- syvelinGui3dButton callbacks --
	//
	void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		if (_componentGui.readOnly == true)
			return;

		try
		{
			List<object> stringList = null;
			// Expected shape is an object whose type is stringlist and whose data is an array of
			// alternating ids and names; any other shape throws, the catch below logs it, and no
			// menu opens.
			Dictionary<string, object> d = fastJSON.JSON.Parse(_value) as Dictionary<string, object>;
			if (d == null)
				throw new syvelinException(EError.InvalidArgument, "Root node not found");

			if (d.ContainsKey("type") == false)
				throw new syvelinException(EError.InvalidArgument, "Type node not found");
			if (d.ContainsKey("data") == false)
				throw new syvelinException(EError.InvalidArgument, "Data node not found");

			string dataType = d["type"].ToString();
			if (dataType == "stringlist")
				stringList = d["data"] as List<object>;
			else
				throw new syvelinException(EError.InvalidArgument, "Unknown type " + dataType);

			if (stringList != null)
			{
				_stringlist.Clear();

				_menu = syvelin.Unity.Factory.CreateMenu(_btn.item.transform, true);
				_menu.titleBar.label = this.name;
				_menu.horizontal = false;
				_menu.scrollBar.item.isActive = true;
				_menu.scrollBar.orientation = EScrollBarOrientation.LeftVertical;
				// Entries are read in pairs, id then name: data [a, Alpha, b, Beta] gives two
				// buttons labelled Alpha and Beta, named a|Alpha and b|Beta.
				for (int i = 0; i < stringList.Count; i += 2)
				{
					var data = new StringListData();
					data.id = stringList[i].ToString();
					data.name = stringList[i + 1].ToString();

					var controller = syvelinGui3dSystem.Create3dButtonPro().syvelinController;
					controller.item.name = data.id + "|" + data.name;
					controller.label = data.name;
					controller.item.size = new UnityEngine.Vector3(1, 0.25f, 0);

					_menu.AddItem(controller);

					// This map from button to entry lets the selection handler get back the id and
					// name.
					_stringlist.Add(controller, data);
				}

				// The viewport is created after all items are added, and is destroyed again in
				// syvelin_OnLostFocus.
				_menu.CreateViewPort();

				var vPosition = _btn.item.transform.position;
				// Placed at the button's x and y on the z = 0 plane and given a 1 by 1 size, then
				// moved inside the screen below.
				_menu.item.transform.position = new UnityEngine.Vector3(vPosition.x, vPosition.y, 0);

				_menu.item.size = new UnityEngine.Vector3(1, 1, 0);

				_menu.Update();

				// A selection stores the entry's id and name, closes the modal region and tears
				// the menu down through syvelin_OnLostFocus, whose redraw shows the new name.
				_menu.onSelectionChangedCallback += delegate (syvelinIGui3dListProController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost)
				{
					if (selected != null)
					{
						var data = _stringlist[selected];

						_id = data.id;
						_name = data.name;

						syvelinGui3dSystem.HideModalRegion();
						syvelin_OnLostFocus();
					}
				};

				_menu.item.MoveInsideScreen();
				syvelinGui3dSystem.ShowModalRegionUnder(_menu.item, true, true, syvelin_OnLostFocus);
			}
		}
		catch (Exception ex)
		{
			syvelin.Console.WriteLine(ex);
		}
	}

	/// <summary>
	/// The modal region and the selection handler both call this: it clears the entry map, destroys
	/// the menu's viewport and GameObject, and drops the reference so the next click builds a new
	/// menu, then redraws.
	/// </summary>
	void syvelin_OnLostFocus()
	{
		_stringlist.Clear();

		_menu.item.isActive = false;
		_menu.DestroyViewPort();
		GameObject.Destroy(_menu.item.gameObject);
		_menu = null;
		refresh_gui();
	}

	//
	//-- private methods --
	//
	private void set_value(string value)
	{
		if (value != _value)
		{
			_value = value;
			_edenController.SendValue(_value);
			refresh_gui();
		}
	}

	/// <summary>
	/// Sets the text to the chosen name before states are applied, and finishes by shifting the
	/// text down by its own measured height.
	/// </summary>
	private void refresh_gui()
	{
		_btn.text.text = _name;
		_btn.text.Update();

		int stateId = 0;
		var state = _btn.item.mesh.GetGraphicState(stateId);
		var textState = _btn.text.GetGraphicState(stateId);

		if (state != null)
		{
			//Set visual data
			_btn.item.mesh.SetGraphicState(stateId);

			_background.item.isActive = _componentGui.enableCircle;
			if (_componentGui.enableCircle == true)
			{
				if (state.isColored == true)
				{
					_btn.item.mesh.color = UnityEngine.Color.white;
					_background.item.mesh.color = new UnityEngine.Color(state.color.r, state.color.g, state.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else
				{
					_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
				}
			}
		}

		if (textState != null)
		{
			_btn.text.SetGraphicState(stateId);
		}


		switch (_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.Hidden:
				{
					_btn.text.transparency = 1.0f;
					_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
					break;
				}

			default:
				{
					_btn.text.transparency = _componentGui.isHide == true ? 1 : 0;
					_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
					_btn.item.isInteractive = _componentGui.isInteractive;
					if (_componentGui.isInteractive == false)
					{
						_btn.text.color = _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
						_btn.text.Update();
					}
					break;
				}
		}

		// Measures the current text and sets its y offset to minus that height, then updates the
		// text again.
		var size = _btn.text.MeasureText(_btn.text.text);
		_btn.text.offset = new UnityEngine.Vector3(0, -size.y, 0);
		_btn.text.Update();
	}


	//
	//-- private classes --
	//
	class StringListData
	{
		public string id = "";
		public string name = "";

	};

	//
	//-- private data members --
	//
	private syvelinIGui3dButtonController _background;
	private syvelinIGui3dButtonController _btn;
	private syvelinEdenParameterController _edenController = new syvelinEdenParameterController();
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
	private string _value = "";
	/// <summary>
	/// Filled only while a menu is open; cleared on each new menu and on lost focus.
	/// </summary>
	private Dictionary<syvelinIGui3dBaseController, StringListData> _stringlist = new Dictionary<syvelinIGui3dBaseController, StringListData>();
	private string _id = "";
	private string _name = "";
	/// <summary>
	/// Null whenever no menu is open.
	/// </summary>
	private syvelinIGui3dMenuProController _menu;
}


/// <summary>
/// Button with the shared background and the hide and interactive handling; clicks are ignored when
/// readOnly.
/// </summary>
public class syvelinEdenGoTo : MonoBehaviour
{
	public syvelinIEdenConponentGui syvelinIEdenConponentGui
	{
		get { return _componentGui; }
	}

	//
	//-- Unity callbacks --
	//
	void Awake()
	{
		useGUILayout = false;

		_btn = GetComponent<syvelinGui3dButton>().syvelinController;
		_btn.item.selectionCallbacks.onClickedCallback += syvelin_OnClicked;

		_background = syvelinGui3dSystem.Create3dButton().syvelinController;
		_background.item.gameObject.name = "_background";
		_background.item.transform.parent = this.transform;
		_background.item.transform.localPosition = new UnityEngine.Vector3(0, 0, 0.01f);
		_background.item.isInteractive = false;
		_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
		_background.item.mesh.texture = syvelinGui3dSystem.skin.itemBackgroundTexture;

		_btn.item.onSizeChangedCallback += delegate(syvelinIGui3dItem oObj, UnityEngine.Vector3 newSize, UnityEngine.Vector3 previousSize)
		{
			_background.item.size = newSize;
		};

		_background.item.isActive = false;

		_componentGui.onViewCallback += delegate(UInt32 prmID, object value)
		{
			_componentGui.SetHideData(prmID, value);
			_componentGui.SetInteractiveData(prmID, value);

			refresh_gui();
		};
	}


	void Start()
	{
		refresh_gui();
	}


	void Update()
	{
	}


	void OnEnable()
	{
		refresh_gui();
	}

	//
	//-- syvelinGui3dButton callbacks --
	//
	void syvelin_OnClicked(syvelinSelectionManager.SelectionData oData)
	{
		if (_componentGui.readOnly == true)
			return;

		switch (_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.TextOnly:
			case syvelinEEdenConponentGuiViewMode.Recipe:
				{
					break;
				}

			default:
				break;
		}
	}

	//
	//-- private methods --
	//
	private void refresh_gui()
	{
		int stateId = 0;
		var state = _btn.item.mesh.GetGraphicState(stateId);
		var textState = _btn.text.GetGraphicState(stateId);

		if (state != null)
		{
			//Set visual data
			_btn.item.mesh.SetGraphicState(stateId);

			_background.item.isActive = _componentGui.enableCircle;
			if (_componentGui.enableCircle == true)
			{
				if (state.isColored == true)
				{
					_btn.item.mesh.color = UnityEngine.Color.white;
					_background.item.mesh.color = new UnityEngine.Color(state.color.r, state.color.g, state.color.b, syvelinGui3dSystem.skin.itemBackgroundColor.a);
				}
				else
				{
					_background.item.mesh.color = syvelinGui3dSystem.skin.itemBackgroundColor;
				}
			}
		}

		if (textState != null)
		{
			_btn.text.SetGraphicState(stateId);
		}

		switch (_componentGui.viewMode)
		{
			case syvelinEEdenConponentGuiViewMode.Hidden:
				{
					_btn.text.transparency = 1.0f;
					_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = true;
					break;
				}

			default:
				{
					_btn.text.transparency = _componentGui.isHide == true ? 1 : 0;
					_btn.item.mesh.isTrasparent = _background.item.mesh.isTrasparent = _componentGui.isHide;
					_btn.item.isInteractive = _componentGui.isInteractive;
					if (_componentGui.isInteractive == false)
					{
						_btn.text.color = _btn.item.mesh.color = syvelinGui3dSystem.skin.textDisabledColor;
						_btn.text.Update();
					}
					break;
				}
		}
	}


	//
	//-- private data members --
	//
	private syvelinIGui3dButtonController _background;
	private syvelinIGui3dButtonController _btn;
	private syvelinEdenConponentGui _componentGui = new syvelinEdenConponentGui();
}
