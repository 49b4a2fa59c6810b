/*
 * Declares a cursor animation delegate that passes a bool value, and a cursor with Start, Stop,
 * Hide, a colour, a blink mode, a texture and GetValue.
 */
using UnityEngine;

public delegate void syvelinIGui3dEveCursorProAnimationEvent(syvelinIGui3dEveCursorProController sender, bool value);


public interface syvelinIGui3dEveCursorProController : syvelinIGui3dBaseController 
{
    void Start();
    void Stop();
	void Hide();

    UnityEngine.Color32 colorA { get; set; }
    EBlinkType blinkMode { get; set; }
    UnityEngine.Texture2D cursorTexture { get; set; }
    bool GetValue();

}
