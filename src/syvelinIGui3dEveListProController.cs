/*
 * Titled list screen with an icon, a read-only bar height and a back callback. An option button,
 * shown through showOption, has its icon set by SetIconOption and read through iconOption.
 */
using static syvelin.Eden.SceneGraph;
using UnityEngine;

public interface syvelinIGui3dEveListProController : syvelinIGui3dBaseController
{
    syvelinIGui3dListProController list { set; get; }
    syvelinGui3dMesh icon { set; get; }
    string title { get; set; }
    syvelinGui3dEveBarProEvent onBackCallback { get; set; }

    syvelinGui3dEveBarProEvent onOptionClickCallback { set; get; }
    float barHeight { get; }
    bool showOption { get; set; }
    IconModel iconOption { get; }
    void SetIconOption(IconModel icon);
}
