/*
 * Declares a 3D GUI button controller with a replaceable icon, a read-only inner button and a
 * click event.
 */
using static syvelin.Eden.SceneGraph;
using UnityEngine;

public interface syvelinIGui3dEveCustomButtonProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveCustomButtonProEvent onClickedComponent { set; get; }
    syvelinIGui3dButtonProController icon { set; get; }
    syvelinIGui3dButtonProController button { get; }
}
