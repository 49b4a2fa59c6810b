using UnityEngine;
using static syvelin.Eden.SceneGraph;

public delegate void editorUIMVControllerActionEvent(editUIMVController sender);
/// <summary>
/// Passes the full replacement array of icons.
/// </summary>
public delegate void editorUIMVControllerIconEvent(editUIMVController sender, Icon[] newIcons);
public delegate void editorUIMVControllerTextEvent(editUIMVController sender, string text);
