/*
 * Declares a node with input and output ports: each side offers an Add taking a name and color, a
 * Remove taking an anchor, and a Get by int index, all returning
 * syvelinIGui3dAnchorPointController.
 */
using UnityEngine;

public interface syvelinIGui3dNodeController : syvelinIGui3dBaseController
{
    syvelinIGui3dAnchorPointController AddInputPort(string name, Color color);
    syvelinIGui3dAnchorPointController RemoveInputPort(syvelinIGui3dAnchorPointController anchor);
    syvelinIGui3dAnchorPointController GetInputPort(int index);

    syvelinIGui3dAnchorPointController AddOutputPort(string name, Color color);
    syvelinIGui3dAnchorPointController RemoveOutputPort(syvelinIGui3dAnchorPointController anchor);
    syvelinIGui3dAnchorPointController GetOutputPort(int index);
}
