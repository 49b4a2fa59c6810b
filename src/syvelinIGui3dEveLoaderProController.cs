using UnityEngine;

/// <summary>
/// Contract for a full-screen loader; callers use only item, text and Update from the base controller.
/// </summary>
public interface syvelinIGui3dEveLoaderProController : syvelinIGui3dBaseController
{
}
