/*
 * Numeric pad that takes a double through SetText and returns one from GetValue, whose out flag
 * reports whether the value is correct, with close and save events.
 */
using static syvelin.Eden.SceneGraph;

public interface syvelinIGui3dEveNumericPadProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveNumericPadProEvent onCloseNumericPad { set; get; }
    syvelinGui3dEveNumericPadProEvent onSaveNumericPad { set; get; }
    double GetValue(out bool correctValue);
    void SetText(double value);
    bool withBlur { set; get; }
}
