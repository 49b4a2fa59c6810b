/*
 * Declares a date-change delegate, an info panel that adds and clears rows of name and value with
 * their colours, and a chart. The chart takes JSON data and offers a view-selector drop-down, a
 * date-picker button, a current date, and zoom, map-style, colour and default-view settings.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;

public delegate void syvelinIGui3dEveChartCalendarProEvent(syvelinIGui3dEveChartProController sender, DateTime date);

public interface syvelinIGui3dEveChartInfoProController : syvelinIGui3dBaseController {
	void addRow(string chartName, Color chartColor, string chartValue, Color chartValueColor);
	void RemoveAllRow();

}

public interface syvelinIGui3dEveChartProController : syvelinIGui3dBaseController
{


	void SetData(string jsonData);

	syvelinIGui3dDropDownProController viewSelector { get; }
    void SetDatePickerButton(Texture2D texture, Color32 textureColor, Vector3 textureSize, Vector3 textureOffset, Vector2 contentSize);
    syvelinIGui3dEveChartCalendarProEvent onDateChange { get; set; }

    DateTime currentDate { get; set; }
    
	bool isZoomable {  get; set; }
	bool IsMapStyle { get; set; }
	void SetColor(Color32 color);
	EmsChartViewType defaultView { get; set; }

}
