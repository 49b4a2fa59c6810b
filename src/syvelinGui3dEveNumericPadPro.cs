/*
 * MonoBehaviour host for the numeric pad controller. Awake turns off GUI layout and passes this
 * component to the controller's onAwake, and OnDestroy passes teardown on to the controller. Other
 * code reaches the controller through syvelinController.
 */
using UnityEngine;

public class syvelinGui3dEveNumericPadPro : MonoBehaviour
{
    #region Variables

    private syvelinGui3dEveNumericPadProController _controller = new syvelinGui3dEveNumericPadProController();

    #endregion Variables

    #region Properties

    public syvelinIGui3dEveNumericPadProController syvelinController { get { return _controller; } }

    #endregion Properties

    #region MonoBehaviour Functions

    void Awake()
    {
        useGUILayout = false;

        _controller.onAwake(this);
    }
    void OnDestroy()
    {
        _controller.onDestroy();
    }

    #endregion MonoBehaviour Functions
}
