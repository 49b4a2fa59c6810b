/*
 * Label with visibility, disable and text scale settings, map template placement values and a GUI
 * behaviour change handler.
 */
using UnityEngine;

public interface syvelinIGui3dEveLabelProController : syvelinIGui3dBaseController
{
    bool IsHide { set; get; }
    bool IsDisable { set; get; }
    float textScaleFactor { set; get; }
    float mapHSize { set; get; }
    bool isInMapTemplate { set; get; }
    void OnGuiBehaviourChanged(syvelin.Eden.SceneGraph.Base sender);
}
