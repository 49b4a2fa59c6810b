/*
 * Declares a plain scene event callback and a button callback. The button callback takes a node
 * and a user-click flag; it defaults to no goto callback, password use on and -1 coordinates.
 */
using UnityEngine;
using static syvelin.Eden.SceneGraph;

public delegate void mSceneControllerEvent();
public delegate void msButtonProEvent(syvelin.Eden.SceneGraph.Base node, bool isUserClick, bool isGoToCallback = false, bool usePassword = true, int pos_x = -1, int pos_y = -1);
