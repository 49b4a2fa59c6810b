/*
 * Holds chart data: a chart keeps a list of data sets, and each data set has a name and its own
 * list of points.
 */
using UnityEngine;
using System.Collections.Generic;


using Base = syvelin.Eden.SceneGraph.Base;
 
internal class UIChartData
 {
  private List<UIChartPoint> _points;
  private string _dataSetName = "";
  public UIChartData(string name)
  {
   _dataSetName = name;
   
   _points = new List<UIChartPoint>();
  }
 }
internal class UIChart
 {
  private List<UIChartData> dataset;
  public UIChart() { }
 }
