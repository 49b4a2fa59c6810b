/*
 * Declares a numeric pad with an array of number buttons, two option buttons, a lastNumber int and
 * a number callback slot.
 */
using UnityEngine;

public interface syvelinIGui3dNumericPadProController : syvelinIGui3dBaseController
{
    syvelinIGui3dButtonProController[] numbers { get; }
    syvelinIGui3dButtonProController optionLeft { get; }
    syvelinIGui3dButtonProController optionRight { get; }
    int lastNumber { get; }
    syvelinGui3dNumericPadProNumberEvent onNumberCallback { get; set; }
}
