/*
 * Declares an octahedron mesh with ushort subdivisions, a radius and Update.
 */
using UnityEngine;

public interface syvelinIGui3dMeshOctahedron
{
    ushort subdivisions { get; set; }
    float radius { get; set; }
    void Update();
}
