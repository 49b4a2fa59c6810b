/*
 * Unity component that holds a slider controller created with each instance. Awake turns off GUI
 * layout and starts the controller on this game object, and OnDestroy forwards teardown, so the
 * controller's lifetime follows the component's.
 */
using UnityEngine;

public class syvelinGui3dSlider : MonoBehaviour
{
    public syvelinIGui3dSliderController			syvelinController
    {
        get
        {
            return this._controller;
        }
    }

    void Awake()
    {
        this.useGUILayout               = false;
        // Wakes the controller before other scripts read syvelinController.
        this._controller.onAwake        (base.gameObject);
    }

    void OnDestroy()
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

    private syvelinGui3dSliderController    _controller                 = new syvelinGui3dSliderController();
}
