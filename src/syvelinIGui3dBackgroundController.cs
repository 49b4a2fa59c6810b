using UnityEngine;

/// <summary>
/// Contract for a plain background item with a text child; item and text come from the base
/// controller.
/// </summary>
public interface syvelinIGui3dBackgroundController : syvelinIGui3dBaseController
{
}
