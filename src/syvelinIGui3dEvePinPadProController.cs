/*
 * PIN pad that, like the button matrix, has save, delete, close and correct-PIN events, getPin and
 * setPin, plus an int PinDigit setting.
 */
using UnityEngine;

public interface syvelinIGui3dEvePinPadProController : syvelinIGui3dBaseController
{
    syvelinGui3dEvePinPadProEvent onSavePressed { set; get; }
    syvelinGui3dEvePinPadProEvent onDeletePressed { set; get; }
    syvelinGui3dEvePinPadProEvent onClose { set; get; }
    syvelinGui3dEvePinPadProEvent onCorrectInsertPin { set; get; }

    int PinDigit { set; get; }

    bool autoHide { set; get; }

    string getPin();

    void setPin(string md5Pin);
}
