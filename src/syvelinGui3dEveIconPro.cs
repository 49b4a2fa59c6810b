/*
 * MonoBehaviour host for an icon controller: it forwards Awake and OnDestroy, and on each enable
 * it starts a blink coroutine only when the scenario item is active in the hierarchy and GetValue
 * returns true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveIconPro : MonoBehaviour
{
  private syvelinGui3dEveIconProController _controller = new syvelinGui3dEveIconProController();
  public syvelinIGui3dEveIconProController syvelinController
  {
    get
    {
      return _controller;
    }
  }

  private void Awake()
  {
    // desactivamos la creacion de GUI_Layers para mejorar el rendimiento
    useGUILayout = false;

    _controller.onAwake(this);
  }

  private void OnDestroy()
  {
    _controller.onDestroy();
  }

  private void OnEnable()
  {
    if (_controller.scenario.item.gameObject.activeInHierarchy
		&& _controller.GetValue())
    {
      // Any running coroutine is stopped first, so repeated enables never stack blink loops.
      StopAllCoroutines();
      StartCoroutine("co_Blink");
    }
    else
    {
      StopAllCoroutines();
    }
  }

  /// <summary>
  /// Every 0.04 s the alpha of a local copy drops by 10 and is written to the scenario mesh. When
  /// the mesh alpha reads 0, the copy's alpha is reset to 255.
  /// </summary>
  IEnumerator co_Blink()
  {
    Color32 cl = _controller.scenario.item.mesh.color;
    
    while (true)
    {
      // reset
      if (_controller.scenario.item.mesh.color.a == 0)
      {
        cl.a = 255;
      }

      _controller.scenario.item.mesh.color = new Color32(cl.r, cl.g, cl.b, cl.a-=10);



      yield return new WaitForSeconds(0.04f);
    }
  }
}
