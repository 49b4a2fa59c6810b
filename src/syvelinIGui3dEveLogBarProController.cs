/*
 * Bar with two colours and an animation switch.
 */
using UnityEngine;

public interface syvelinIGui3dEveLogBarProController : syvelinIGui3dBaseController
{
    Color colorA { set; get; }
    Color colorB { set; get; }
    bool isAnimated { set; get; }
}
