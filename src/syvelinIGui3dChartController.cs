/*
 * Describes a chart with orientation, background colour, scale and a min–max range. It holds
 * several charts chosen by id, free text labels, and can be built from JSON text.
 */
using UnityEngine;

public interface syvelinIGui3dChartController : syvelinIGui3dBaseController
{
    syvelinIGui3dMeshChart meshChart { get; }
    EChartOrientation eOrientation { get; set; }
    Color backgroundColor { get; set; }
    float scale { get; set; }
    float min { get; set; }
    float max { get; set; }

    void SetChartsCount(int count);
    void SetCurrentChart(int id);
    void ClearText();
    /// <summary>
    /// fontSize defaults to -1. The position, colour, rotation, anchor and style arguments are all
    /// required.
    /// </summary>
    void AddText(string strText, Vector3 position, Color color, Vector3 rotation, TextAnchor eAnchor, FontStyle eStyle, int fontSize = -1);
    void BuildFromJsonData(string strJsonData);
}
