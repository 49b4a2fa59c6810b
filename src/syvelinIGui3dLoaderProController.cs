/*
 * Declares a loader control with color, message and speed, a SetTimeout taking seconds, and a
 * timeout callback slot.
 */
using UnityEngine;

public interface syvelinIGui3dLoaderProController : syvelinIGui3dBaseController
{
    Color color { get; set; }
    string message { get; set; }
    float speed { get; set; }

    void SetTimeout(float seconds);

    syvelinGui3dLoaderProControllerEvent onTimeoutCallback { get; set; }
}
