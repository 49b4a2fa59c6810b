/*
 * Exposes an octahedron mesh and an Update method, without extending the base controller.
 */
using UnityEngine;
using syvelin;
using syvelin.Unity;

public interface syvelinIGui3dImage360ProController {

    syvelinGui3dMeshOctahedron mesh { get; }

    void Update();

}
