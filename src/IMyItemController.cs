/*
 * Adds a settable label and a feedback bar visibility flag to the base 3d GUI controller.
 */
using static syvelin.Eden.SceneGraph;
using UnityEngine;


public interface IMyItemController : syvelinIGui3dBaseController
{
    bool isFeedbackBarVisible { get; set; }
    string label { get; set; }
}
