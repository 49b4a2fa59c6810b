/*
 * Loader with an info message setter and a read-only slider.
 */
using UnityEngine;

public interface syvelinIGui3dEveLoginLoaderProController : syvelinIGui3dBaseController
{
    void setInfo(string message);
    syvelinIGui3dSliderProController Slider { get; }
}
