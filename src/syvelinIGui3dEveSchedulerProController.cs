using UnityEngine;

/// <summary>
/// Contract for the scheduler panel; callers use only item, text and Update from the base controller.
/// </summary>
public interface syvelinIGui3dEveSchedulerProController : syvelinIGui3dBaseController
{
}
