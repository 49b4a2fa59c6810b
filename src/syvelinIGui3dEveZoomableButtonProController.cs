/*
 * Zoomable button holding child controllers, added plain or with a position and size, listed
 * through allItems and cleared by removeAllComponents.
 */
using static syvelin.Eden.SceneGraph;
using UnityEngine;

public interface syvelinIGui3dEveZoomableButtonProController : syvelinIGui3dBaseController {
    void addChildren(syvelinIGui3dBaseController children);
    void addChildren(syvelinIGui3dBaseController children, Vector3 position, Vector2 size);
    void removeAllComponents();
    bool IsMapComponents { get; set; }
    Texture2D backgroundImage { get; set; }
    bool isZoomableAreaGesturable { get; set; }
    System.Collections.Generic.List<syvelinIGui3dBaseController> allItems { get; }

}
