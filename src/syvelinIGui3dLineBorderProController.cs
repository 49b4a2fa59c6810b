/*
 * Line border with a corner radius, a step count, a corner mask and a line colour.
 */
using UnityEngine;
using syvelin;

public interface syvelinIGui3dLineBorderProController : syvelinIGui3dBaseController {
    float radius { get; set; }
    int steps { get; set; }
    int cornersMask { get; set; }
    Color32 lineColor { get; set; }
}
