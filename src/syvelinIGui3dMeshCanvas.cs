/*
 * Declares a contract exposing a GameObject and its Unity Canvas.
 */
using UnityEngine;

public interface syvelinIGui3dMeshCanvas
{
    GameObject gameObject { get; }
    //----
    Canvas canvas { get; }
}
