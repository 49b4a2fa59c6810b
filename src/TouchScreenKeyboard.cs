/*
 * Declares a keyboard type in which every member does nothing. Every getter returns a fixed false,
 * empty string or zero-sized Rect, every setter discards its value, the constructor ignores its
 * arguments, and every Open overload returns null.
 */
using UnityEngine;

public sealed class TouchScreenKeyboard
{
    public bool active { get { return false; } set { } }
    public bool done { get { return false; } }
    public string text { get { return ""; } set { } }
    public bool wasCanceled { get { return false; } }
    public TouchScreenKeyboard (string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) { }
    /// <summary>
    /// new Rect() has zero position and size, so area always reports no screen space taken.
    /// </summary>
    public static Rect area { get { return new Rect(); } }
    public static bool hideInput { get { return false; } set { } }
    
    public static bool visible { get { return false; } }

    /// <summary>
    /// Callers need a null check on the result of any Open overload, because each one returns null
    /// and so gives no keyboard whose text or done flag could be read.
    /// </summary>
    public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType) { return null; }
    public static TouchScreenKeyboard Open (string text) { return null; }
    public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder) { return null; }
    public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType, bool autocorrection) { return null; }
    public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert) { return null; }
    public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) { return null; }
    public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline) { return null; }
}
