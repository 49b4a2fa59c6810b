/*
 * Describes a controller that exposes a bar-graph mesh with float min, max and value.
 */
using UnityEngine;

public interface syvelinIGui3dBarGraphController : syvelinIGui3dBaseController
{
    syvelinIGui3dMeshBarGraph meshBarGraph { get; }
    float min { get; set; }
    float max { get; set; }
    float value { get; set; }
}
