/*
 * MonoBehaviour host for the main list controller. Awake turns off GUI layout and passes this
 * component to the controller's onAwake, and OnDestroy passes teardown on to the controller. Other
 * code reaches the controller through syvelinController.
 */
using UnityEngine;

public class syvelinGui3dEveMainListPro : MonoBehaviour
{
    #region Variables

    private syvelinGui3dEveMainListProController _controller = new syvelinGui3dEveMainListProController();

    #endregion Variables

    #region Properties

    public syvelinIGui3dEveMainListProController syvelinController { get { return _controller; } }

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
