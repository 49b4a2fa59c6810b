/*
 * Declares a callback type for timer events that takes no arguments and returns nothing.
 */
using UnityEngine;
using syvelin;


namespace Assets.ms.Models.EveTimer
{
    public delegate void msTimerEvent();
}
