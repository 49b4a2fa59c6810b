/// <summary>
/// PIN entry grid that raises save, delete, close and correct-PIN events, reads the entered PIN
/// with getPin and takes a PIN through setPin.
/// </summary>
public interface syvelinIGui3dEvePinButtonMatrixProController : syvelinIGui3dBaseController
{
    syvelinGui3dEvePinButtonMatrixProEvent onSavePressed { set; get; }
    syvelinGui3dEvePinButtonMatrixProEvent onDeletePressed { set; get; }
    syvelinGui3dEvePinButtonMatrixProEvent onClose { set; get; }
    syvelinGui3dEvePinButtonMatrixProEvent onCorrectInsertPin { set; get; }

    bool autoHide { set; get; }

    string getPin();

    void setPin(string md5Pin);
}
