/*
 * Unity component that creates its controller when the object is constructed and hands the
 * controller its Awake and OnDestroy calls, with the GUI layout pass turned off.
 */
using UnityEngine;

public class syvelinGui3dEveRowMapTemplatePro : MonoBehaviour
{
    public syvelinIGui3dEveRowMapTemplateProController syvelinController
    {
        get { return _controller; }
    }

    void Awake()
    {
        useGUILayout = false;

        _controller.onAwake(this);
    }

    void OnDestroy()
    {
        _controller.onDestroy();
    }

    private syvelinGui3dEveRowMapTemplateProController _controller = new syvelinGui3dEveRowMapTemplateProController();
}
