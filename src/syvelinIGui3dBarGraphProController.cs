using UnityEngine;

/// <summary>
/// It has the same members as syvelinIGui3dBarGraphController but is a separate type, so one
/// cannot stand in for the other.
/// </summary>
public interface syvelinIGui3dBarGraphProController : syvelinIGui3dBaseController
{
    syvelinIGui3dMeshBarGraph meshBarGraph { get; }
    float min { get; set; }
    float max { get; set; }
    float value { get; set; }
}
