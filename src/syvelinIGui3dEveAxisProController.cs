/*
 * Describes a chart axis: a min–max range, grid lines drawn for a zoom span and a date, and
 * SetData, which takes the name, chart type, range, three colour strings and an axis height.
 */
using UnityEngine;
using System;
using Assets.ms.Extension;

public interface syvelinIGui3dEveAxisProController : syvelinIGui3dBaseController
{
    // Public Functions
    void SetMinMax(double min, double max);
    void DrawLines(float zoomMin, float zoomMax, DateTime date);
    Vector2 scaleAxis { get; }
    void SetData(string name, string charttype, double min, double max, string text_rgba, string grid_rgba, string axis_rgba, float zHeightAxis); // SetData


    /// <summary>
    /// Min and Max read back as float, while SetMinMax and SetData take double.
    /// </summary>
    float Min {get;}
    float Max {get;}
    
    bool IsMapStyle { get; set; }
    EAxisXType AxisType { get; set; }

    DateTime Date { get; set; }
}
