/*
 * Item made of a main button and a timer notification button, both read-only.
 */
using UnityEngine;

public interface syvelinIGui3dEveItemProController : syvelinIGui3dBaseController
{
    syvelinIGui3dButtonProController mainButton { get; }
    syvelinIGui3dButtonProController timerNotificationButton { get; }
}
