/*
 * Declares a circle mesh contract whose only member is Update.
 */
using UnityEngine;

public interface syvelinIGui3dMeshCircle
{
    void Update();
}
