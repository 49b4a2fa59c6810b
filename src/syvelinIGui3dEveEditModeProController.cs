/*
 * Edit-mode controller that is given a list of icon options and reports when it closes.
 */
using static syvelin.Eden.SceneGraph;
using System.Collections.Generic;

public interface syvelinIGui3dEveEditModeProController : syvelinIGui3dBaseController
{
    void setOptions(List<IconModel> icons);
    syvelinGui3dEveEditModeProEvent onCloseCallback { set; get; }
}
