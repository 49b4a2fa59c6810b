using UnityEngine;

/// <summary>
/// Contract for the float (radial) menu; callers use only item, text and Update from the base controller.
/// </summary>
public interface syvelinIGui3dFloatMenuProController : syvelinIGui3dBaseController
{
}
