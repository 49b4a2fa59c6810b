/*
 * Callback type that receives the login item it concerns.
 */
using UnityEngine;
using syvelin;
using static syvelin.Eden.SceneGraph;
public delegate void                                     syvelinLogin2ItemOnLoginCallback                (syvelinIGui3dLogin2ItemController oItem);
