/*
 * Unity component that creates its item view controller when constructed, hands itself to it in
 * Awake and forwards OnDestroy to it.
 */
using UnityEngine;

public class syvelinGui3dLogin2ItemView : MonoBehaviour
{
    public syvelinIGui3dLogin2ItemViewController syvelinController
    {
        get
        {
            return _controller;
        }
    }

    private void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }

    public void OnDestroy()
    {
        _controller.onDestroy();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    syvelinGui3dLogin2ItemViewController _controller = new syvelinGui3dLogin2ItemViewController();
}
