/*
 * Unity component that owns a message-box controller created with each instance. Awake starts it
 * on this game object and OnDestroy forwards teardown, so its lifetime follows the component's.
 */
using UnityEngine;


public class syvelinGui3dMessageBox : MonoBehaviour
{
    public syvelinIGui3dMessageBoxController			syvelinController
    {
        get
        {
            return this._controller;
        }
    }

    void Awake()
    {
        this.useGUILayout               = false;
        // The controller must be woken before anything reads syvelinController's state.
        this._controller.onAwake        (base.gameObject);
    }

    public void OnDestroy()
    {
        this._controller.onDestroy();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    private syvelinGui3dMessageBoxController    _controller     = new syvelinGui3dMessageBoxController();
}
