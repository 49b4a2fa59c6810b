/*
 * A Unity component that owns a user-row controller created with the field, forwards Awake and
 * OnDestroy to it, exposes it as syvelinController, and turns off useGUILayout on Awake.
 */
using UnityEngine;

public class syvelinGui3dEveRowUserPro : MonoBehaviour
{
    #region Public - Implementation
    public syvelinIGui3dEveRowUserProController syvelinController { get { return _controller; } }
    #endregion
    #region Private - Vars
    private syvelinGui3dEveRowUserProController _controller = new syvelinGui3dEveRowUserProController();
    #endregion
    #region Private - MonoBehaviours methods
    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }
    void OnDestroy()
    {
        _controller.onDestroy();
    }
    #endregion
}
