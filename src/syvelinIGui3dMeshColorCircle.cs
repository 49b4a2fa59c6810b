/*
 * Declares a color circle mesh with ushort steps, thickness, Rebuild and Update.
 */
using UnityEngine;

public interface syvelinIGui3dMeshColorCircle
{
    ushort steps { get; set; }
    float thickness { get; set; }
    void Rebuild();
    void Update();
}
