/*
 * A Unity component creates its scheduler controller along with itself, runs the controller's
 * onAwake from Awake with itself as the behaviour, and runs onDestroy from OnDestroy.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;


public class syvelinGui3dEveSchedulerPro : MonoBehaviour
{
    private syvelinGui3dEveSchedulerProController _controller = new syvelinGui3dEveSchedulerProController();

    public syvelinIGui3dEveSchedulerProController syvelinController { get { return _controller; } }

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);
    }
    void OnDestroy()
    {
        _controller.onDestroy();
    }
}
