/*
 * Icon picker that reports the selected icon and can switch to an id view.
 */
using UnityEngine;

public interface syvelinIGui3dEveIconsViewerProController : syvelinIGui3dBaseController
{
    void showId();
    bool isInIdView { set; get; }
    syvelinGui3dEveIconsViewerProEvent onIconSelected { set; get; }
}
