/*
 * Callback types that receive a login panel and one of its items; the changed variant also passes
 * that item's previous properties.
 */
using UnityEngine;
using static syvelin.Eden.SceneGraph;
using syvelin;

public delegate void                                    syvelinLogin2OnCallback                 (syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item);
public delegate void                                    syvelinLogin2OnChangedCallback          (syvelinIGui3dLogin2Controller sender, syvelinIGui3dLogin2ItemController item, syvelinLogin2ItemProperties oldProperties);
