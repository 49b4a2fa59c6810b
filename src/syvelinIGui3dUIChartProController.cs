using UnityEngine;

/// <summary>
/// Contract for the UI chart panel; callers use only item, text and Update from the base controller.
/// </summary>
public interface syvelinIGui3dUIChartProController : syvelinIGui3dBaseController
{
}
