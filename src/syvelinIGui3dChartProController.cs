/*
 * Describes a chart that has the simple chart's members plus a zoom range, a chart count,
 * manipulation with a reset and a callback, and a query for chart values at a delta. It does not
 * extend syvelinIGui3dChartController, so code written against one cannot take the other.
 */
using UnityEngine;
using System.Collections.Generic;

public interface syvelinIGui3dChartProController : syvelinIGui3dBaseController
{
	// Properties
	syvelinIGui3dMeshChart meshChart { get; }
	EChartOrientation eOrientation { get; set; }
	Color backgroundColor { get; set; }
	float scale { get; set; }
	float min { get; set; }
	float max { get; set; }
	float minZoom { get; }
	float maxZoom { get; }
	int chartsCount { get; }
	bool doNotBuildMixedLineAndText { get; set; }
    bool isManipulable { get; set; }

    // Public functions
    void ResetManipulator();
	/// <summary>
	/// Returns a List of chart data for a single float delta, not one value.
	/// </summary>
	List<syvelinGui3dMeshChartData> GetChartValueAtDelta(float delta);
    void SetChartsCount(int count);
    void SetCurrentChart(int id);
    void ClearText();
    void AddText(string strText, Vector3 position, Color color, Vector3 rotation, TextAnchor eAnchor, FontStyle eStyle, int fontSize = -1);
    void BuildFromJsonData(string strJsonData);

    // Callbacks
    syvelinGui3dChartProManipulationEvent onManipulationCallback { get; set; }
}
