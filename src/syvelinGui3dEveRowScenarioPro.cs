/*
 * Hosts a scenario row controller on a Unity object and runs a blinking effect on its scenario
 * mesh. Awake hands the component to the controller's onAwake, and OnDestroy forwards teardown.
 * Each time the object is enabled, isScenarioGfxActive and GetValue decide once whether the blink
 * coroutine runs.
 */
using UnityEngine;
using syvelin.Unity.Gui;
using System.Collections;

public class syvelinGui3dEveRowScenarioPro : MonoBehaviour
{
    syvelinGui3dEveRowScenarioProController _controller = new syvelinGui3dEveRowScenarioProController();
    #region Public_syvelinGui3dEveRowScenarioPro

    public syvelinIGui3dEveRowScenarioProController syvelinController { get { return _controller; } }

    #endregion

    #region Monobehaviour

    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake(this);

    }

    void OnEnable()
    {
        if (_controller.isScenarioGfxActive && _controller.GetValue())
        {
            // Stopping first keeps only one blink running when the object is enabled again and
            // again.
            StopAllCoroutines();
            StartCoroutine("co_Blink");
        }
        else
        {
            StopAllCoroutines();
        }
    }
    void OnDestroy()
    {
        _controller.onDestroy();
    }

    IEnumerator co_Blink()
    {
        Color32 cl = _controller.scenarioMesh.color;
        while (true)
        {
            if(_controller.scenarioMesh.color.a == 0)
            {
                cl.a = 255;
            }
            // The decrement is stored back into cl, so each step continues from the previous
            // alpha, 10 lower every 0.04 seconds.
            _controller.scenarioMesh.color = new Color32(cl.r, cl.g, cl.b,cl.a -= 10);

            yield return new WaitForSeconds(0.04f);
        }
    }
    #endregion
}
