/*
 * Declares a resize control that attaches to another base controller through AttachTo.
 */
using UnityEngine;

public interface syvelinIGui3dResizeProController : syvelinIGui3dBaseController
{
    void AttachTo(syvelinIGui3dBaseController oItem);
}
