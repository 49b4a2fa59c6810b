/*
 * Builds and lays out a dated chart panel in the 3D GUI: an invisible background item hosting a
 * stencil chart, its axes, previous/next arrows, a date label, a date-picker button that opens a
 * full-screen year calendar, a view drop-down and, once data arrives, a draggable timeline marker
 * with a value popup. onAwake must run first, because it creates the children that the other
 * methods use. update_presentation derives each child's size and position from the background
 * item's size, and it reruns on size, screen and date changes. SetData feeds JSON to the chart and
 * axes. Dragging the marker turns its x offset into an axis value through updateChartInfo, and
 * date changes are reported outward through onDateChange.
 */
using System;
using syvelin.Unity;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Most children sit under _baseItem's transform, either directly or through another child, so they
/// move with the background; the year calendar is placed against the screen instead. _timeLine,
/// _timeLineButton, _charInfo and _datePikerCalendar stay null until first used, which is why the
/// layer, transparency and layout code tests them before touching them.
/// </summary>
public class syvelinGui3dEveChartProController : syvelinIGui3dEveChartProController, syvelinIGui3dBaseController
{
   /** Component wrapper. */
   private syvelinGui3dButtonProController _baseItem = new syvelinGui3dButtonProController(); //background image

   /** Chart controller. */
   private syvelinIGui3dChartProController _chart;

   /** Axes controller.*/
   private syvelinIGui3dEveAxisProController _axis;

   /** Chart info popup.*/
   private syvelinIGui3dEveChartInfoProController _charInfo;

	/** Button that allows user to manipulate the chart. */
	private syvelinIGui3dButtonProController _timeLine;
	/** Button that allows user to select the next date. */
	private syvelinIGui3dButtonProController _arrowNext;
	/** Button that allows user to select the previous date. */
	private syvelinIGui3dButtonProController _arrowPrev;

	/** Background image of _timeLine. */
	private syvelinIGui3dImageProController _timeLineButton;

    /** x years calendar that allows user to select daily dates.*/
    private syvelinIGui3dYearCalendarProController _datePikerCalendar;

	/** Button that show the x years calendar.*/
	private syvelinIGui3dImageProController _datePickerButton;

	/** Button that allows the user to change the chart type.*/
	private syvelinIGui3dDropDownProController _viewSelector;

   /** Date label.*/
   private syvelinIGui3dTextProController _dateLabel;

	/** Line on the timeline button.*/
	private syvelinIGui3dImageProController _timeLineLine;

   /* Week day names.*/
   private string[] weekNames = new string[7];

   /** Current date. */
   private DateTime _currentDate = DateTime.Now;

   /** Local culture info. */
   private CultureInfo oCultureInfo;

   /** Chart default view. */
   private EmsChartViewType _defaultView = EmsChartViewType.Unknown;

   /** Chart date change call back.*/
   private syvelinIGui3dEveChartCalendarProEvent _onDateChange;

   /** Checks if the user is dragging the timeline button.*/
   private bool _isOnDrag = false;

   /** Checks if the chart is in map style mode.*/
   private bool _isMapStyle = false;

   /** Chart z height. */
   private float _zHeight;

	/** Returns the chart's view selector.*/
	public syvelinIGui3dDropDownProController viewSelector
	{
		get { return _viewSelector; }
	}

   /// <summary>
   /// Raised with this controller and a new date by the arrows and by the calendar. The arrows do
   /// not change _currentDate themselves, so after an arrow click the panel's date moves only if
   /// the handler writes it back through currentDate.
   /// </summary>
   public syvelinIGui3dEveChartCalendarProEvent onDateChange { get { return _onDateChange; } set { _onDateChange = value; } }

   /** Current date used by the chart. */
   public DateTime currentDate
   {
      get { return _currentDate; }
      set
      {
         _currentDate = value; 
         // Rewrites the label in the thread culture's short date format, while onAwake first shows
         // the long "D" format; this setter does not re-lay out the axes or chart.
         _dateLabel.text.text = _currentDate.Date.ToShortDateString();
         _dateLabel.text.Update();
      }
   }
   public bool isZoomable
   {
      get { return _chart.isManipulable; }
      // Enabling zoom sets parentNotify on the chart's selectable to false and disabling it sets
      // it to true, so the two flags always end up opposite after this setter.
      set { _chart.isManipulable = value; _chart.item.selectable.parentNotify = !value; }
   }

	/** Enables/disables the chart to be map style or not.*/
	public bool IsMapStyle
   {
      get { return _isMapStyle; }
      set
      {
         _isMapStyle = value;
         // Before onAwake the axes don't exist yet, so the flag is only stored; onAwake copies it
         // to the axes when it creates them.
         if (_axis != null)
         {
            _axis.IsMapStyle = value;
         }
      }
   }

   /** The chart default view.*/
   public EmsChartViewType defaultView { get { return _defaultView; } set { _defaultView = value; } }

   /** Returns the Button wrapper. */
	public syvelinGui3dButtonProController baseItemRow { get { return _baseItem; } }

   /** Returns the item wrapper. */
   public syvelinIGui3dItem item { get { return _baseItem.item; } }

   /** Returns the text wrapper. */
   public syvelinIGui3dMeshText text { get { return _baseItem.text; } }

   /// <summary>
   /// Holds the -0.001 z offset set once at the end of onAwake, and zero before that.
   /// </summary>
   public float zHeight { get { return _zHeight; } }

   public void Update()
	{
		// The whole layout is recomputed on every Update call, not only on change events.
		update_presentation();
	}

   public void onAwake(MonoBehaviour behaviour)
	{
      try
      {
         // Looks up the culture from the GUI locale string; an unknown, invalid or null name
         // throws, and the catch falls back to en-US, so oCultureInfo is set once this block ends.
         oCultureInfo = CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale);
      }
      catch (Exception)
      {
         oCultureInfo = CultureInfo.GetCultureInfo("en-US");
      }

      // .NET lists abbreviated day names starting with Sunday; this loop copies Monday to Saturday
      // into slots 0 to 5 and the next line puts Sunday in slot 6, giving a Monday-first array
      // that updateChartInfo indexes by weekday offset. Example: AbbreviatedDayNames[1] ends up in
      // weekNames[0].
      for (int i = 1; i < oCultureInfo.DateTimeFormat.AbbreviatedDayNames.Length; i++)
         weekNames[i - 1] = oCultureInfo.DateTimeFormat.AbbreviatedDayNames[i];
      weekNames[weekNames.Length - 1] = oCultureInfo.DateTimeFormat.AbbreviatedDayNames[0];

		//create main element
		_baseItem.onAwake(behaviour);
		// Screen and size changes rerun the layout, while layer and transparency changes are
		// copied to each child by the handlers below.
		_baseItem.item.onScreenChangedCallback += onScreenChanged;
		_baseItem.item.onLayerChangedCallback += onLayerChanged;
		_baseItem.item.onSizeChangedCallback += onSizeChanged;
		_baseItem.item.onTransparencyCallback += onTransparencyChanged;
      _baseItem.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
      {
      };

      // The background mesh gets no texture and a fully transparent colour, so only the children
      // are visible.
      _baseItem.item.mesh.texture = null;
      _baseItem.item.mesh.color = new Color32(0, 0, 0, 0);
      _baseItem.item.mesh.Update();
		_baseItem.text.anchor = TextAnchor.MiddleLeft;
      _baseItem.item.mesh.textureSize = new Vector2(1, 2);
      _baseItem.text.text = "";
      _baseItem.text.Update();

		//must have - negative z position for appropriate z order rendering
		Vector3 relativePosition = new Vector3(0, 0, -0.001f);

		//create chart element
		_chart = syvelin.Unity.Gui.System.CreateStencilChart();
      _chart.doNotBuildMixedLineAndText = true;
      _chart.item.name = "_stencilChart";
		// Parenting under the background makes the chart follow it; update_presentation sets its
		// size and position later.
		_chart.item.transform.parent = _baseItem.item.transform;
      _chart.isManipulable = true;
      _chart.Update();
      // Each zoom or pan reports the visible min and max, and the axes redraw their lines for that
      // range and the current date; the null check covers reports that arrive while _axis is still
      // unassigned.
      _chart.onManipulationCallback += delegate(syvelinIGui3dChartProController sender, float min, float max)
      {
         if (_axis != null)
         {
            _axis.DrawLines(min, max, _currentDate);
         }
      };

      _axis = msFactory.CreateAxes();
      // Copies whatever IsMapStyle held before onAwake ran.
      _axis.IsMapStyle = _isMapStyle;
      _axis.item.name = "_axis";
		_axis.item.transform.parent = _baseItem.item.transform;
      _axis.item.isInteractive = false;
      _axis.Update();

      //create calendar button
      _datePickerButton = syvelin.Unity.Gui.System.CreateImage();
      _datePickerButton.item.name = "_datePickerButton";
      _datePickerButton.item.transform.parent = _baseItem.item.transform;

      _datePickerButton.item.mesh.color = new Color(0, 0, 0, 0);
      _datePickerButton.item.mesh.texture = null;
      _datePickerButton.item.mesh.Update();

      _datePickerButton.text.text = "";
      _datePickerButton.text.Update();
      _datePickerButton.letterBox = true;

      syvelinSelectionCallbacks yearCalCallback = _datePickerButton.item.selectionCallbacks;
      // Only the first click builds the calendar; later clicks while it is open just move it to
      // the overlay layer again and show the overlay camera.
      yearCalCallback.onClickedCallback += delegate(syvelinSelectionManager.SelectionData oData)
      {

        if (_datePikerCalendar == null)
        {
          _datePikerCalendar = syvelin.Unity.Gui.System.CreateYearCalendar();

          _datePikerCalendar.item.mesh.texture = null;
          _datePikerCalendar.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
          _datePikerCalendar.titleBar.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorC;
          // The calendar covers the whole application area and aligns to the screen rather than to
          // the panel, at z -0.07 so it draws in front of the panel's children.
          _datePikerCalendar.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
          _datePikerCalendar.item.AlignToScreen(msScreen.AlignmentMode);
          _datePikerCalendar.item.transform.localPosition = new Vector3(_datePikerCalendar.item.transform.localPosition.x, _datePikerCalendar.item.transform.localPosition.y, -0.07f);
          _datePikerCalendar.item.layer = _baseItem.item.layer;
          _datePikerCalendar.item.transparency = _baseItem.item.transparency;

          // Opens on the month and year of _currentDate with that day marked.
          _datePikerCalendar.SelectMonthYear(_currentDate);
          _datePikerCalendar.SelectDays(new DateTime[] { _currentDate });
          _datePikerCalendar.onDaySelectedCallback += delegate(syvelinIGui3dYearCalendarProController sender, syvelinIGui3dButtonProController button)
          {

            // A picked day is stored, reported through onDateChange and laid out, then the overlay
            // is hidden and the calendar destroyed; the field is nulled so the next click builds a
            // fresh calendar showing the date current at that time.
            DateTime clickedDate = sender.selectedDate;
            _currentDate = clickedDate;
            if (_onDateChange != null)
            {
              _onDateChange(this, clickedDate);
            }
            update_presentation();

            syvelin.Unity.Gui.System.ShowOverlayCamera(false);

            UnityEngine.Object.Destroy(_datePikerCalendar.item.gameObject);
            _datePikerCalendar = null;

          };

          _datePikerCalendar.Update();
        }
        // Runs after creation and after the layer copy above, so the calendar ends on the overlay
        // layer that the overlay camera renders.
        _datePikerCalendar.item.layer = syvelin.Unity.Gui.System.overlayLayerID;
        //show alpha cover
        syvelin.Unity.Gui.System.ShowOverlayCamera(true, false);

      };

      _datePickerButton.Update();

		//create view selector
      _viewSelector = syvelin.Unity.Gui.System.CreateDropDown();
      _viewSelector.item.name = "_viewSelector";
      _viewSelector.item.transform.parent = _baseItem.item.transform;
		_viewSelector.text.Update();
      _viewSelector.item.mesh.color = new Color(0, 0, 0, 0);
      _viewSelector.item.mesh.texture = null;
      _viewSelector.Arrow.item.isActive = false;

		_arrowNext = syvelin.Unity.Gui.System.CreateButton();
		_arrowNext.item.transform.parent = _baseItem.item.transform;
		_arrowNext.item.name = "_arrowNext";

		// Swaps between the selected and normal icon atlases when the button state changes; the
		// atlas region set below stays, so both atlases are read at the same offset and size.
		_arrowNext.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
			if (eState == syvelinGui3dButtonProController.EGfxState.Selected) {
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
				sender.item.mesh.Update ();
			} else {
				sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
				sender.item.mesh.Update ();
			}
		};
		_arrowNext.item.mesh.color = Color.white;
		// The icon lookup packs the region size in x,y and the offset in z,w, which the next lines
		// split into textureOffset and textureSize.
		Vector4 iconPosition = syvelin.Unity.Gui.System.skin.icons.Get ("arrow_right");
		_arrowNext.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
		_arrowNext.item.mesh.textureOffset = new Vector2 (iconPosition.z, iconPosition.w);
		_arrowNext.item.mesh.textureSize = new Vector2 (iconPosition.x, iconPosition.y);
		_arrowNext.item.mesh.scale = new Vector3 (0.8f, 0.8f);
		_arrowNext.item.mesh.Update ();

		_arrowNext.text.text = "";
		_arrowNext.text.Update ();

		// Steps the date by the span of the shown view: drop-down index 0 adds a day, 1 a week, 2
		// a month and 3 a year. Any other index falls back to defaultView with the same spans, and
		// an Unknown default reports nothing. With index 2, the 31st of a month moves to the last
		// day of a shorter next month, because AddMonths clamps the day.
		_arrowNext.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
         if (_viewSelector != null)
         {
            switch (_viewSelector.selectedItem)
            {
               case 0:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddDays(1));
                  }
                  break;
               case 1:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddDays(7));
                  }
                  break;
               case 2:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddMonths(1));
                  }
                  break;
               case 3:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddYears(1));
                  }
                  break;
               default:
                  switch (_defaultView)
                  {
                     case EmsChartViewType.Day:
                        if (_onDateChange != null)
                        {
                           _onDateChange(this, _currentDate.AddDays(1));
                        }
                        break;
                     case EmsChartViewType.Week:
                        if (_onDateChange != null)
                        {
                           _onDateChange(this, _currentDate.AddDays(7));
                        }
                        break;
                     case EmsChartViewType.Month:
                        if (_onDateChange != null)
                        {
                           _onDateChange(this, _currentDate.AddMonths(1));
                        }
                        break;
                     case EmsChartViewType.Year:
                        if (_onDateChange != null)
                        {
                           _onDateChange(this, _currentDate.AddYears(1));
                        }
                        break;
                  }
                  break;
            }

            // The re-layout reads _currentDate, which holds the new date only if the onDateChange
            // handler wrote it back.
            update_presentation();
         }
         else
         {
            // Without a drop-down, defaultView alone chooses the step.
            switch (_defaultView)
            {
               case EmsChartViewType.Day:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddDays(1));
                  }
                  break;
               case EmsChartViewType.Week:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddDays(7));
                  }
                  break;
               case EmsChartViewType.Month:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddMonths(1));
                  }
                  break;
               case EmsChartViewType.Year:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddYears(1));
                  }
                  break;
            }
         }
		};

      _arrowPrev = syvelin.Unity.Gui.System.CreateButton();
      _arrowPrev.item.transform.parent = _baseItem.item.transform;
      _arrowPrev.item.name = "_arrowPrev";

      _arrowPrev.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
         if (eState == syvelinGui3dButtonProController.EGfxState.Selected) {
            sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.iconsSelected.texture;
            sender.item.mesh.Update ();
         } else {
            sender.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
            sender.item.mesh.Update ();
         }
      };
      _arrowPrev.item.mesh.color = Color.white;
      Vector4 prevIconPosition = syvelin.Unity.Gui.System.skin.icons.Get ("arrow_left");
      _arrowPrev.item.mesh.texture = syvelin.Unity.Gui.System.skin.icons.texture;
      _arrowPrev.item.mesh.textureOffset = new Vector2 (prevIconPosition.z, prevIconPosition.w);
      _arrowPrev.item.mesh.textureSize = new Vector2 (prevIconPosition.x, prevIconPosition.y);
      _arrowPrev.item.mesh.scale = new Vector3 (0.8f, 0.8f);
      _arrowPrev.item.mesh.Update ();

      _arrowPrev.text.text = "";
      _arrowPrev.text.Update ();

      // Mirrors the next arrow with negative spans: index 0 goes back a day, 1 a week, 2 a month
      // and 3 a year, and any other index defers to defaultView. Example: with index 3, 29
      // February of a leap year becomes 28 February of the year before.
      _arrowPrev.onClickedCallback += delegate(syvelinIGui3dButtonProController sender) {
         if (_viewSelector != null)
         {
            switch (_viewSelector.selectedItem)
            {
               case 0:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddDays(-1));
                  }
                  break;
               case 1:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddDays(-7));
                  }
                  break;
               case 2:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddMonths(-1));
                  }
                  break;
               case 3:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddYears(-1));
                  }
                  break;
               default:
                  switch (_defaultView)
                  {
                     case EmsChartViewType.Day:
                        if (_onDateChange != null)
                        {
                           _onDateChange(this, _currentDate.AddDays(-1));
                        }
                        break;
                     case EmsChartViewType.Week:
                        if (_onDateChange != null)
                        {
                           _onDateChange(this, _currentDate.AddDays(-7));
                        }
                        break;
                     case EmsChartViewType.Month:
                        if (_onDateChange != null)
                        {
                           _onDateChange(this, _currentDate.AddMonths(-1));
                        }
                        break;
                     case EmsChartViewType.Year:
                        if (_onDateChange != null)
                        {
                           _onDateChange(this, _currentDate.AddYears(-1));
                        }
                        break;
                  }
                  break;
            }

            // As with the next arrow, the layout shows _currentDate as the handler left it.
            update_presentation();
         }
         else
         {
            switch (_defaultView)
            {
               case EmsChartViewType.Day:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddDays(-1));
                  }
                  break;
               case EmsChartViewType.Week:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddDays(-7));
                  }
                  break;
               case EmsChartViewType.Month:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddMonths(-1));
                  }
                  break;
               case EmsChartViewType.Year:
                  if (_onDateChange != null)
                  {
                     _onDateChange(this, _currentDate.AddYears(-1));
                  }
                  break;
            }
         }
      };


		/** CALENDAR */
		_dateLabel = syvelin.Unity.Gui.System.CreateText();
      _dateLabel.item.name = "_dateLabel";
		_dateLabel.item.transform.parent = _baseItem.item.transform;

      try
      {
         // The first label text uses the long "D" date pattern of the GUI locale, falling back to
         // en-us when the locale lookup throws.
         _dateLabel.text.text = _currentDate.ToString("D", CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale));
      }
      catch (Exception)
      {
         _dateLabel.text.text = _currentDate.ToString("D", CultureInfo.GetCultureInfo("en-us"));
      }

		_dateLabel.text.fontSize = msUtility.CalculateHeightRow (0.0f) * 0.3f;
		_dateLabel.text.Update ();
		_dateLabel.item.mesh.color = new Color(0, 0, 0, 0);
		_dateLabel.item.mesh.texture = null;
      _dateLabel.text.anchor = TextAnchor.MiddleRight;
		_dateLabel.item.mesh.Update ();

		_timeLineLine = syvelin.Unity.Gui.System.CreateImage ();
		_timeLineLine.item.transform.parent = _baseItem.item.transform;
		// The line starts with an empty mesh; update_presentation activates and sizes it only once
		// the timeline button exists.
		_timeLineLine.item.mesh.isEmpty = true;
		_timeLineLine.text.text = "";
      _timeLineLine.text.Update ();
      _timeLineLine.image = null;
      _timeLineLine.imageColor = syvelin.Unity.Gui.System.skin.textDisabledColor;

      // Only the z of relativePosition is kept, and zHeight reports it.
      this._zHeight = relativePosition.z;
	}

   public void onDestroy()
	{
      // The calendar is not parented under the panel, so an open one is destroyed explicitly here.
      if (_datePikerCalendar != null)
      {
         UnityEngine.Object.Destroy(_datePikerCalendar.item.gameObject);
      }
		_baseItem.onDestroy();
	}

	private void onScreenChanged(float w, float h)
	{
		update_presentation ();
	}

   private void onLayerChanged(GameObject oObj, int previousLayer)
	{
      // The lazily created children are skipped while they are null; the children made in onAwake
      // all get the new layer in one chained assignment.
      if (_charInfo != null)
      {
         _charInfo.item.layer = oObj.layer;
      }
      if (_timeLine != null)
      {
         _timeLine.item.layer = oObj.layer;
      }
      if (_datePikerCalendar != null)
      {
         _datePikerCalendar.item.layer = oObj.layer;
      }
		_timeLineLine.item.layer = _dateLabel.item.layer = _arrowNext.item.layer = _arrowPrev.item.layer = _viewSelector.item.layer = _datePickerButton.item.layer = _chart.item.layer = _axis.item.layer = _baseItem.item.layer = oObj.layer;
	}

   private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
	{
		update_presentation ();
	}

   private void onTransparencyChanged(float transparency)
	{
      // Same pattern as onLayerChanged: optional children are checked for null, and the fixed ones
      // share one chained assignment.
      if (_charInfo != null)
      {
         _charInfo.item.transparency = transparency;
      }
      if (_timeLine != null)
      {
         _timeLine.item.transparency = transparency;
      }
      if (_datePikerCalendar != null)
      {
         _datePikerCalendar.item.transparency = transparency;
      }
		_timeLineLine.item.transparency = _dateLabel.item.transparency = _arrowNext.item.transparency = _arrowPrev.item.transparency = _viewSelector.item.transparency = _datePickerButton.item.transparency = _axis.item.transparency = _chart.item.transparency = _baseItem.item.transparency = transparency;
	}

   private void update_presentation()
	{
      // The axes are laid out first: they get the current date, are sized to the background
      // divided by 1.2, and are offset so their scaled plot area sits centred. Example: a 12 by 6
      // background gives 10 by 5 axes; with scaleAxis 0.9 by 0.8 the x is (12-10)/2 - 10*0.1/2 =
      // 0.5 and the y is -(0.5 + 5*0.2/2) = -1.
      _axis.Date = _currentDate;
      _axis.Update();
      _axis.item.size = new Vector3(_baseItem.item.size.x / 1.2f, _baseItem.item.size.y / 1.2f);
      _axis.item.transform.localPosition = new Vector3((_baseItem.item.size.x - _axis.item.size.x) / 2.0f - _axis.item.size.x * (1.0f - _axis.scaleAxis.x) / 2, -(((_baseItem.item.size.y - _axis.item.size.y) / 2.0f) + (_axis.item.size.y * (1.0f - _axis.scaleAxis.y)) / 2), _baseItem.item.transform.localPosition.z - 0.002f);

		// The chart fills the axes' scaled plot area and is shifted right by the unscaled part of
		// the axes' width. In the example it is 9 by 4 at x 0.5 + 10*0.1 = 1.5, 0.002 further
		// forward in z than the axes.
		_chart.item.size = new Vector3 (_axis.item.size.x * _axis.scaleAxis.x, _axis.item.size.y * _axis.scaleAxis.y);
		_chart.item.transform.localPosition = new Vector3 (_axis.item.transform.localPosition.x + (_axis.item.size.x * (1.0f - _axis.scaleAxis.x)), _axis.item.transform.localPosition.y, _baseItem.item.transform.localPosition.z - 0.004f);
		// gapVal is the smaller of the vertical and horizontal margins around the chart, here
		// min((6-4)/2, (12-9)/2) = 1. It becomes the side of the square picker button and
		// drop-down and the height of the date label.
		float gapVal = (_baseItem.item.size.y - _chart.item.size.y) / 2f;
		if ((_baseItem.item.size.y - _chart.item.size.y) / 2f > (_baseItem.item.size.x - _chart.item.size.x) / 2f) {
			gapVal = (_baseItem.item.size.x - _chart.item.size.x) / 2f;
		}

      _datePickerButton.item.size = new Vector3(gapVal, gapVal);
      // The picker goes in the top right corner and the drop-down in the bottom right; downward
      // placement uses negative y, as everywhere in this layout.
      _datePickerButton.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _datePickerButton.item.size.x, 0, _axis.item.transform.localPosition.z);
      
      _viewSelector.item.size = new Vector3(gapVal, gapVal);
      _viewSelector.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _viewSelector.item.size.x, -(_baseItem.item.size.y - _viewSelector.item.size.y), _datePickerButton.item.transform.localPosition.z);
      
      // Each arrow is a square whose side is half the width the axes leave free, 1 in the example.
      // The arrows are centred vertically at the left and right edges, 0.001 in front of the axes.
      _arrowPrev.item.size = new Vector3((_baseItem.item.size.x - _axis.item.size.x) / 2f, (_baseItem.item.size.x - _axis.item.size.x) / 2f);
      _arrowPrev.item.transform.localPosition = new Vector3(0, -(_baseItem.item.size.y - _arrowPrev.item.size.y) / 2f, _axis.item.transform.localPosition.z - 0.001f);

      _arrowNext.item.size = _arrowPrev.item.size;
      _arrowNext.item.transform.localPosition = new Vector3(_baseItem.item.size.x - _arrowNext.item.size.x, -(_baseItem.item.size.y - _arrowPrev.item.size.y) / 2f, _axis.item.transform.localPosition.z - 0.001f);
      
      // The label spans the width left of the picker and ends at the picker's left side, and its
      // font size is computed from that box.
      _dateLabel.item.size = new Vector3((_baseItem.item.size.x - _datePickerButton.item.size.x), gapVal);
      _dateLabel.item.transform.localPosition = new Vector3((_baseItem.item.size.x - _dateLabel.item.size.x - _datePickerButton.item.size.x), 0, -0.001f);
      _dateLabel.text.fontSize = msUtility.CalculateFontSize((Vector2)_dateLabel.item.size, msUtility.EFontSize.large, 1);
      _dateLabel.text.Update();

      // While the marker is being dragged, the popup and timeline keep the positions the drag
      // handlers gave them, so this pass does not snap them back.
      if (!_isOnDrag)
      {
         if (_charInfo != null)
         {
            // The popup is a third of the background wide and one row per chart tall, both scaled
            // by the panel's world scale, and it is centred at the bottom of the panel.
            Vector3 chartInfoSize = new Vector3(_baseItem.item.size.x / 3 * _baseItem.item.transform.lossyScale.x, msUtility.CalculateHeightRow(0) * _chart.chartsCount * _baseItem.item.transform.lossyScale.y);
            _charInfo.item.size = chartInfoSize;
            _charInfo.item.transform.localPosition = new Vector3((_baseItem.item.size.x - _charInfo.item.size.x) / 2f, -(_baseItem.item.size.y - _charInfo.item.size.y) / 2f, _axis.zHeight - 0.005f);
         }
         if (_timeLine != null && _timeLineButton != null)
         {
            // The timeline bar is twice the camera's pixel width wide and as tall as the axes. The
            // marker button is one row wide, sits at the bottom at z -0.04, and its x is derived
            // from the chart's left edge and the button and bar widths.
            _timeLine.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 2, _axis.item.size.y);
            _timeLineButton.item.size = new Vector3(msUtility.CalculateHeightRow(0), _baseItem.item.size.y - _chart.item.size.y + _axis.item.transform.localPosition.y);
            _timeLineButton.item.transform.localPosition = new Vector3(_chart.item.transform.localPosition.x - (_timeLineButton.item.size.x - _timeLine.item.size.x) / 2.0f, -_baseItem.item.size.y + _timeLineButton.item.size.y, -0.04f);
            _timeLine.item.transform.localPosition = new Vector3((_timeLineButton.item.size.x - _timeLine.item.size.x) / 2f, _axis.item.size.y, _chart.zHeight - 0.004f);
         }
      }
      // An open calendar is refitted to the whole application area after screen changes, at z
      // -0.065.
      if (_datePikerCalendar != null)
      {
         _datePikerCalendar.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
         _datePikerCalendar.item.AlignToScreen(msScreen.AlignmentMode);
         _datePikerCalendar.item.transform.localPosition = new Vector3(_datePikerCalendar.item.transform.localPosition.x, _datePikerCalendar.item.transform.localPosition.y, -0.065f);
      }
      if (_timeLineButton != null)
      {
         _timeLineLine.item.isActive = true;
         // Once the timeline exists, a line as wide as the chart is drawn a quarter as tall as the
         // scaled marker image, just above the image's half-height from the panel's bottom;
         // otherwise the line is collapsed to zero size and hidden.
         _timeLineLine.item.size = new Vector3(_chart.item.size.x, (_timeLineButton.imageLetterBoxSize.y * _timeLineButton.imageScale.y) / 4f);
         _timeLineLine.item.transform.localPosition = new Vector3(_chart.item.transform.localPosition.x, -_baseItem.item.size.y + _timeLineButton.imageLetterBoxSize.y / 2f + _timeLineLine.item.size.y / 2f, _chart.item.transform.localPosition.z);
      }
      else
      {
         _timeLineLine.item.size = Vector2.zero;
         _timeLineLine.item.isActive = false;
      }
	}

   public void SetData(string jsonData)
	{
		// An empty string is ignored. The timeline is created on the first data, before SetAxis
		// runs, so SetAxis can colour the marker and bar.
		if (jsonData != "") {
         if (_timeLine == null) {
				CreateTimeLine ();
			}

         // The chart is built first, then the axes from the same JSON, then one layout pass places
         // the result.
         _chart.BuildFromJsonData(jsonData);
         SetAxis(jsonData);
			update_presentation ();
		}
	}

   private void SetAxis(string jsonData)
	{
      try
      {
         // Reads only the first element of the root object's "data" list. The name, charttype,
         // min, max and three rgba keys must all be present, and min and max must use
         // invariant-culture number format.
         var parsed = (((Dictionary<string, object>)fastJSON.JSON.Parse(jsonData))["data"] as List<object>)[0] as Dictionary<string, object>;
         string attribute = parsed["name"].ToString();
         string type = parsed["charttype"].ToString();
         float min = float.Parse(parsed["min"].ToString(), CultureInfo.InvariantCulture);
         float max = float.Parse(parsed["max"].ToString(), CultureInfo.InvariantCulture);
         string textColor = parsed["text_rgba"].ToString();
         string gridColor = parsed["grid_rgba"].ToString();
         string axisColor = parsed["axis_rgba"].ToString();
         // Keeps the axis colour's first six hex digits and forces alpha to ff, giving an opaque
         // colour for the marker and bar; for example "33669980" becomes "336699ff".
         string buttonColor = axisColor.Substring(0, 6) + "ff";
         if (_timeLineButton != null)
           _timeLineButton.imageColor = syvelinMathUtility.ColorFromHex(buttonColor);
         if (_timeLine != null) {
           _timeLine.item.mesh.color = syvelinMathUtility.ColorFromHex(buttonColor);
         }
         // The axes draw 0.001 in front of the chart. Any missing key, failed cast or bad number
         // throws into the empty catch, leaving the axes as they were.
         _axis.SetData(attribute, type, min, max, textColor, gridColor, axisColor, _chart.zHeight - 0.001f);
      }
      catch (Exception)
      {
      }
	}

	private void CreateTimeLine()
	{
      // The layout runs once before the timeline exists and again at the end, so the new button
      // and bar get their positions in the second pass.
      update_presentation();

      _timeLineButton = syvelin.Unity.Gui.System.CreateImage();
		_timeLineButton.item.name = "_timeLineButton";
		_timeLineButton.item.transform.parent = _baseItem.item.transform;
      // Dragging is enabled on the first axis only, and the drag handler clamps the marker's x to
      // the chart.
      _timeLineButton.item.isDraggable = true;
      _timeLineButton.item.SetDragAxes(true, false, false);
      _timeLineButton.item.transparency = _baseItem.item.transparency;
      _timeLineButton.item.layer = _baseItem.item.layer;
      _timeLineButton.item.mesh.color = new Color(0, 0, 0, 0);
		_timeLineButton.item.mesh.texture = null;
		_timeLineButton.item.mesh.Update();
		_timeLineButton.image = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
		_timeLineButton.letterBox = true;
		_timeLineButton.letterBoxAnchor = EImageLetterBoxAnchor.LowerCenter;
      _timeLineButton.imageScale = new Vector3(0.15f, 0.15f);
		_timeLineButton.text.text = "";
		_timeLineButton.text.Update();
		_timeLineButton.Update();

      _timeLineButton.item.selectable.parentNotify = false;

		_timeLine = syvelin.Unity.Gui.System.CreateButton ();
        _timeLine.item.name = "_timeLine";
        // The bar is a child of the marker button, so it moves with the button during a drag.
        _timeLine.item.transform.parent = _timeLineButton.item.transform;
		_timeLine.item.transparency = _baseItem.item.transparency;
		_timeLine.item.layer = _baseItem.item.layer;

		_timeLine.onGfxStateCallback += delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {
		};

		_timeLine.item.mesh.color = _timeLineButton.imageColor;
		_timeLine.item.mesh.texture = null;
		_timeLine.item.mesh.Update ();

		_timeLine.text.text = "";
		_timeLine.text.Update ();

		// The bar stays hidden until the marker is pressed.
		_timeLine.item.isActive = false;

      _timeLineButton.item.selectionCallbacks.onDownCallback += delegate(syvelinSelectionManager.SelectionData oData)
		{

			// Pressing shows the bar only when the axes hold a non-zero min or max, which happens
			// once SetAxis has given them data.
			if (_timeLine != null && !_timeLine.item.isActive)
         {
            if (_axis.Min != 0f || _axis.Max != 0f)
            {
               _timeLine.item.isActive = true;
            }
         }
		};

      // Releasing ends the drag, destroys the popup so the next move rebuilds it, and hides the
      // bar.
      _timeLineButton.item.selectionCallbacks.onUpCallback += delegate(syvelinSelectionManager.SelectionData oData) {
         _isOnDrag = false;
         if (_charInfo != null)
         {
            UnityEngine.Object.Destroy(_charInfo.item.gameObject);
            _charInfo = null;
         }
			if (_timeLine != null) {
				_timeLine.item.isActive = false;
			}
		};

      _timeLineButton.item.selectionCallbacks.onMoveCallback += delegate(syvelinSelectionManager.SelectionData oData)
		{
         // Each move flags the drag so update_presentation leaves the popup and bar alone, then
         // refreshes the popup values.
         _isOnDrag = true;
         updateChartInfo();
      };

		_timeLineButton.item.selectionCallbacks.onDragCallback += delegate(syvelinSelectionManager.SelectionData oData)
      {
         // leftBound and rightBound are the marker's left and right extents around its centre; the
         // marker is clamped only when either falls outside the chart.
         float leftBound = _timeLineButton.item.transform.localPosition.x + _timeLineButton.item.size.x / 2 - _timeLine.item.size.x;
         float rightBound = _timeLineButton.item.transform.localPosition.x + _timeLineButton.item.size.x / 2 + _timeLine.item.size.x;
         // The popup goes left of the bar when its scaled width fits between leftBound and the
         // chart's left edge; otherwise it starts at the bar. In both cases its z is set 0.02 in
         // front of the chart.
         if (leftBound - _charInfo.item.size.x * _charInfo.item.transform.localScale.x > _chart.item.transform.localPosition.x)
         {
            _charInfo.item.transform.position = new Vector3(_timeLine.item.transform.position.x - _charInfo.item.size.x, _charInfo.item.transform.position.y, _charInfo.item.transform.position.z);
            _charInfo.item.transform.localPosition = new Vector3(_charInfo.item.transform.localPosition.x, _charInfo.item.transform.localPosition.y, _chart.zHeight - 0.02f);
         }
         else
         {
            _charInfo.item.transform.position = new Vector3(_timeLine.item.transform.position.x, _charInfo.item.transform.position.y, _charInfo.item.transform.position.z);
            _charInfo.item.transform.localPosition = new Vector3(_charInfo.item.transform.localPosition.x, _charInfo.item.transform.localPosition.y, _chart.zHeight - 0.02f);
         }
         // When the marker leaves the chart, the button is moved back to the chart's left or right
         // limit, and the popup is pinned to the chart's far side or its left edge to match.
         if (!(leftBound >= _chart.item.transform.localPosition.x && rightBound < _chart.item.transform.localPosition.x + _chart.item.size.x))
         {
            if (_timeLineButton.item.transform.localPosition.x - (_timeLineButton.item.size.x - _timeLine.item.size.x) / 2.0f < _chart.item.transform.localPosition.x)
            {
              _timeLineButton.item.transform.localPosition = new Vector3(_chart.item.transform.localPosition.x - (_timeLineButton.item.size.x - _timeLine.item.size.x) / 2.0f, _timeLineButton.item.transform.localPosition.y, _timeLineButton.item.transform.localPosition.z);
            }
            else if (_timeLineButton.item.transform.localPosition.x + _timeLineButton.item.size.x > _chart.item.transform.localPosition.x + _chart.item.size.x)
            {
              _timeLineButton.item.transform.localPosition = new Vector3(_chart.item.transform.localPosition.x + _chart.item.size.x - (_timeLineButton.item.size.x - _timeLine.item.size.x) / 2.0f, _timeLineButton.item.transform.localPosition.y, _timeLineButton.item.transform.localPosition.z);
            }

            if (_charInfo != null)
            {
               if (leftBound - _charInfo.item.size.x * _charInfo.item.transform.localScale.x > _chart.item.transform.localPosition.x)
               {
                  _charInfo.item.transform.localPosition = new Vector3(_chart.item.size.x - _charInfo.item.size.x * _charInfo.item.transform.localScale.x, _charInfo.item.transform.localPosition.y, _chart.zHeight - 0.02f);
               }
               else
               {
                  _charInfo.item.transform.localPosition = new Vector3(0, _charInfo.item.transform.localPosition.y, _chart.zHeight - 0.02f);
               }
            }
         }
      };

      update_presentation();
	}

   /// <summary>
   /// Has an effect only after onAwake has created the button; changing the texture does not re-lay
   /// out the panel.
   /// </summary>
   public void SetDatePickerButton(Texture2D texture, Color32 textureColor, Vector3 textureSize, Vector3 textureOffset, Vector2 contentSize)
	{
      if (_datePickerButton != null)
      {
         _datePickerButton.image = texture;
         _datePickerButton.imageTextureSize = textureSize;
         _datePickerButton.imageTextureOffset = textureOffset;
         _datePickerButton.imageColor = textureColor;
         _datePickerButton.letterBoxContentSize = contentSize;
         _datePickerButton.Update();
      }
	}

   /// <summary>
   /// Turns the marker position into a fraction of the chart width and maps it through the chart's
   /// zoom window to an x-axis value. It then fills the popup with a date or time row plus one row
   /// per series value, and moves the popup vertically to the series' average highest point.
   /// </summary>
   private void updateChartInfo()
   {
      // Marker x relative to the chart's left edge, using the same offset as leftBound in the drag
      // handler; dividing by the chart width gives a fraction where 0 is the left edge.
      float localPosition = _timeLineButton.item.transform.localPosition.x + _timeLineButton.item.size.x / 2 - _timeLine.item.size.x - _chart.item.transform.localPosition.x;
      float deltaP = localPosition / _chart.item.size.x;
      // The popup is built on the first move of a drag and kept until release, parented to the
      // chart. Its size shrinks with the panel's world scale only when that scale is below 1: a 12
      // wide panel at scale 0.5 gives a width of 2, while at scale 2 the width stays 4.
      if (_charInfo == null)
      {
        _charInfo = msFactory.CreateChartInfo("");
        _charInfo.item.name = "_chartInfo";
        _charInfo.item.transform.parent = _chart.item.transform;
        _charInfo.item.layer = _baseItem.item.layer;
        _charInfo.item.transparency = _baseItem.item.transparency;

        Vector3 chartInfoSize = new Vector3(_baseItem.item.size.x / 3, msUtility.CalculateHeightRow(0) * 0.8f * _chart.chartsCount);
        Vector3 itemWorldScale = _baseItem.item.transform.lossyScale;
        if (itemWorldScale.x < 1)
        {
          chartInfoSize.x *= itemWorldScale.x;
        }
        if (itemWorldScale.y < 1)
        {
          chartInfoSize.y *= itemWorldScale.y;
        }

        _charInfo.item.size = chartInfoSize;
        _charInfo.Update();

        // When the axes have no range, the popup is created hidden.
        if (_axis.Min == 0 && _axis.Max == 0)
        {
          _charInfo.item.isActive = false;
        }
        _charInfo.item.transform.position = new Vector3(_timeLine.item.transform.position.x, _charInfo.item.transform.position.y, _charInfo.item.transform.position.z);
      }

      float delta = deltaP;
      if (_charInfo != null)
      {
         // The rows are rebuilt from scratch on every move.
         _charInfo.RemoveAllRow();
      }

      string sDate = "";
      int iMinDischargs;
      int iMaxDischargs;
      // The x-axis type picks the value range: day of year 0 to 365, hour 0 to 24, day of month 0
      // to 31, weekday 0 to 7, and -1 to -1 for any other type, which adds no date row.
      switch (_axis.AxisType)
      {
         case Assets.ms.Extension.EAxisXType.Annual:
            iMinDischargs = 0;
            iMaxDischargs = 365;
            break;
         case Assets.ms.Extension.EAxisXType.Daily:
            iMinDischargs = 0;
            iMaxDischargs = 24;
            break;
         case Assets.ms.Extension.EAxisXType.Monthly:
            iMinDischargs = 0;
            iMaxDischargs = 31;
            break;
         case Assets.ms.Extension.EAxisXType.Weekly:
            iMinDischargs = 0;
            iMaxDischargs = 7;
            break;
         default:
            iMinDischargs = -1;
            iMaxDischargs = -1;
            break;
      }
      // The fraction is first mapped into the chart's visible zoom window and then into that
      // range. Example: weekly, zoom 0 to 1, marker at half width gives 3.5, shown as
      // weekNames[3], Thursday.
      float value = Mathf.Lerp(iMinDischargs, iMaxDischargs, Mathf.Lerp(_chart.minZoom, _chart.maxZoom, delta));
      switch (_axis.AxisType)
      {
         case Assets.ms.Extension.EAxisXType.Annual:
            // Annual values count days from 1 January of the current year, so 40 lands in
            // February, and the row shows the abbreviated month name and the year.
            DateTime tempDate = new DateTime(_currentDate.Year, 1, 1).AddDays((int)value - 1);
            sDate = oCultureInfo.DateTimeFormat.AbbreviatedMonthNames[tempDate.Month - 1] + " " + tempDate.Year;
            _charInfo.addRow("Date", syvelin.Unity.Gui.System.skin.textColor, sDate, syvelin.Unity.Gui.System.skin.textColor);
            break;
         case Assets.ms.Extension.EAxisXType.Daily:
            // For daily values the whole part is the hour and the fraction is spread over 0 to 59
            // minutes; 12.5 gives 29.5, shown as "12:29".
            float minutes = Mathf.Lerp(0, 59, (float)(value - Math.Truncate(value)));
            sDate = ((int)value).ToString() + ":" + ((int)minutes).ToString("D2");
            _charInfo.addRow("Time", syvelin.Unity.Gui.System.skin.textColor, sDate, syvelin.Unity.Gui.System.skin.textColor);
            break;
         case Assets.ms.Extension.EAxisXType.Monthly:
            // Monthly values are zero-based, so 14.3 shows day "15"; values past the current
            // month's length add no row.
            sDate = ((int)value + 1).ToString();
            if (Math.Truncate(value) < DateTime.DaysInMonth(_currentDate.Year, _currentDate.Month))
            { 
              _charInfo.addRow("Date", syvelin.Unity.Gui.System.skin.textColor, sDate, syvelin.Unity.Gui.System.skin.textColor);
            }
            break;
         case Assets.ms.Extension.EAxisXType.Weekly:
            sDate = weekNames[(int)value];
            _charInfo.addRow("Date", syvelin.Unity.Gui.System.skin.textColor, sDate, syvelin.Unity.Gui.System.skin.textColor);
            break;
      }
      if (_chart.chartsCount > 0)
      {
        float axisHeightPositions = 0;
        for (int i = 0; i < _chart.chartsCount; i++)
         {
            // Each series is selected in turn and sampled at the same fraction of its own zoom
            // window.
            _chart.SetCurrentChart(i);
            Vector2 zoomRange = new Vector2(_chart.minZoom, _chart.maxZoom);
            float mag = Mathf.Lerp(zoomRange.x, zoomRange.y, delta);
            List<syvelinGui3dMeshChartData> chartsValues = _chart.GetChartValueAtDelta(mag);
            // A series with no value at that point hides the popup, and a series with values shows
            // it again when the axes have a range, so a later series overrides an earlier one.
            if (chartsValues.Count == 0)
            {
              _charInfo.item.isActive = false;
            }
            else
            {
               if (_axis.Min != 0f || _axis.Max != 0f)
               {
                 _charInfo.item.isActive = true;
               }
            }
            float[] yPositions = new float[chartsValues.Count];
            for (int j = 0; j < chartsValues.Count; j++)
            {
               string rowValue = System.Math.Round(chartsValues[j].y, 2).ToString();
               try
               {
                  // Each row is labelled with the text after the last '|' in the series name, or
                  // the whole name when there is none, and shows the value rounded to two
                  // decimals. A row that fails is logged and the loop goes on.
                  _charInfo.addRow(chartsValues[j].name.Split('|').Last(), chartsValues[j].color, rowValue, syvelin.Unity.Gui.System.skin.textColor);
               }
               catch (Exception e)
               {
                  syvelin.Console.WriteLine(e.Message);
               }
               // Each value is stored as NormalizedValueInRange returns it for the axis min and
               // max; the largest per series is then averaged across series.
               yPositions[j] = syvelinMathUtility.NormalizedValueInRange(chartsValues[j].y, _axis.Min, _axis.Max);
            }
            float axisHeight = yPositions.Length == 0 ? 0 : yPositions.Max();
            axisHeightPositions += axisHeight;
         }
         axisHeightPositions /= _chart.chartsCount > 0 ? _chart.chartsCount : 1;
         Vector3 position = Vector3.zero;
         // Example: an average of 0.75 on a chart 4 tall puts the popup at y -1. If less than the
         // popup's height remains below that point, the popup is raised so it ends at the chart's
         // bottom, dividing by world scale y to undo the scale folded into its size.
         position.y = -(1 - axisHeightPositions) * _chart.item.size.y;
         if (_chart.item.size.y - -position.y < _charInfo.item.size.y)
         {
            position.y = -(_chart.item.size.y - _charInfo.item.size.y / _charInfo.item.transform.lossyScale.y);
         }
         // x keeps what the drag handler set; only y and z change here.
         position.x = _charInfo.item.transform.localPosition.x;
         position.z = _chart.zHeight - 0.02f;
         if (_axis.Min != 0f || _axis.Max != 0f)
         {
           _charInfo.item.transform.localPosition = position;
         }
      }
   }

	public void SetColor(Color32 color)
	{
		// One colour tints both arrows and the date label text; the drop-down and the picker keep
		// their own colours.
		_arrowNext.item.mesh.color = _arrowPrev.item.mesh.color = _dateLabel.text.color = color;
		_arrowNext.item.mesh.Update ();
		_arrowPrev.item.mesh.Update ();
		_dateLabel.text.Update ();
	}
}
