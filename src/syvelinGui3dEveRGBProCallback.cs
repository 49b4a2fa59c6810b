/*
 * Color events that pass a color. The preset event adds an id and there is a separate up event. A
 * sender-only RGB row event is also declared.
 */
using UnityEngine;

public delegate void syvelinGui3dEveColorProEvent(syvelinIGui3dEveRGBProController sender, Color color);

public delegate void syvelinGui3dEveColorProPresetEvent(syvelinIGui3dEveRGBProController sender, int id, Color color);

public delegate void syvelinGui3dEveColorUpEvent(syvelinIGui3dEveRGBProController sender, Color color);

public delegate void syvelinGui3dEveRGBRowProEvent(syvelinIGui3dEveRowRGBProController sender);
