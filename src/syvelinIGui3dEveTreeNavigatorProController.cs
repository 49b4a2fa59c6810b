/*
 * Navigator that receives a Tree with a ResourcesManager and an EInterfaceLayer through setTree,
 * exposes the current node, and reports clicks with the clicked Base node.
 */
using syvelin;
using UnityEngine;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using static msUtility;

public interface syvelinIGui3dEveTreeNavigatorProController : syvelinIGui3dBaseController {
    void setTree(Tree tree, ResourcesManager resources, EInterfaceLayer interfaceLayer);
    syvelinIGui3dEveTreeNavigatorProEvent onElementClicked { get; set; }
    Tree currentNode { get; }
}

public delegate void syvelinIGui3dEveTreeNavigatorProEvent(syvelinIGui3dEveTreeNavigatorProController sender, Base node);
