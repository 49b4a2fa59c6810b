/*
 * Touch keyboard kinds with explicit values from 0 to 7; warning 0219 is turned off for this file.
 */
#pragma warning disable 0219 // value assigned, but not used, locals first

using UnityEngine;

public enum TouchScreenKeyboardType
{
    Default = 0,
    ASCIICapable = 1,
    NumbersAndPunctuation = 2,
    URL = 3,
    NumberPad = 4,
    PhonePad = 5,
    NamePhonePad = 6,
    EmailAddress = 7,
}
