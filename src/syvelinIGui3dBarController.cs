/*
 * Describes a controller that exposes three read-only sub-buttons: left, center and right.
 */
using UnityEngine;

public interface syvelinIGui3dBarController : syvelinIGui3dBaseController
{
    // Properties
    syvelinIGui3dButtonController left { get;}
    syvelinIGui3dButtonController center { get;}
    syvelinIGui3dButtonController right { get;}
}
