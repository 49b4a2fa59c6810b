/*
 * Describes a controller that refers to a node and to another anchor point as its source.
 */
using UnityEngine;

public interface syvelinIGui3dAnchorPointController : syvelinIGui3dBaseController
{
    syvelinIGui3dNodeController node { get; set; }
    syvelinIGui3dAnchorPointController anchorSource { get; set; }
}
