/*
 * Callback type with no arguments for modal region focus events.
 */
using UnityEngine;

public delegate void syvelinModalRegionFocusCallback            ();
