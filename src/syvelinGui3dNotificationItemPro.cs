/*
 * Hosts a notification item controller and animates it with coroutines based on frame time.
 * co_InitPose slides the item's x to the controller's initPosition.x while easing its transparency
 * toward 0. co_ExitLeft and co_ExitRight slide it off to the left or to the right, and then pass
 * the controller to onDeleteItem when that callback is set. Each animation changes only the local
 * x, and keeps y and z at their values at each frame.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


#region Generic class.
public class syvelinGui3dNotificationItemPro : MonoBehaviour
{    
    /// <summary>Returns item interface (Only readonly).</summary>
    public syvelinIGui3dNotificationItemProController syvelinController
    {    
        get
        {
            return _controller;
        }
    }

    /// <summary>Awake. Please, don't change the code only re-write in your code.</summary>
    void Awake()
    {
        useGUILayout = false;
        _controller.onAwake (this);
    }

    /// <summary>Destroy. Please, don't change the code only re-write in your code.</summary>
    void OnDestroy()
    {        
        _controller.onDestroy ();
    }

    #region Co Translate.
    private IEnumerator co_InitPose()
    {                  
        float time = 0f;
        float delta = 0f;
        Vector3 startPos = _controller.item.transform.localPosition;
        // The loop runs until the elapsed fraction exceeds 1. Vector3.Lerp clamps t to 1 on that
        // last frame, so the item lands exactly on its target. At 60 fps, 0.15 s takes about 9 or
        // 10 frames.
        while(delta <= 1f)
        {
            time += Time.deltaTime;
            delta = time / ms_init_pos_time;

            _controller.item.transform.localPosition = Vector3.Lerp(startPos, new Vector3(_controller.initPosition.x,                                                                                    
                                                                                           _controller.item.transform.localPosition.y,
                                                                                           _controller.item.transform.localPosition.z), delta);
            float d = delta;
            if(d > 1)
            {
                d = 1;
            }
            else if(d < 0)
            {
                d = 0;
            }
            // Each frame lerps from the current transparency rather than a fixed start, so the
            // value approaches 0 faster than linearly.
            _controller.item.transparency = Mathf.Lerp(_controller.item.transparency, 0f, d);                
            yield return null;        
        }

        yield return null;
    }

    private IEnumerator co_ExitLeft()
    {                  
        float time = 0f;
        float delta = 0f;
        Vector3 startPos = _controller.item.transform.localPosition;
        while(delta <= 1f)
        {
            time += Time.deltaTime;
            delta = time / ms_exit_time;
            
            // The target x is the negative of the item's width, which puts the item's full width
            // to the left of the local origin.
            _controller.item.transform.localPosition = Vector3.Lerp(startPos, new Vector3(-_controller.item.size.x,                                                                                        
                                                                                           _controller.item.transform.localPosition.y,
                                                                                           _controller.item.transform.localPosition.z), delta);
            
            yield return null;        
        }
        
        // The delete callback runs only after the slide has finished, so the item is removed only
        // once it is off screen.
        if(_controller.onDeleteItem != null)
        {
            _controller.onDeleteItem(_controller);
        }                

        yield return null;
    }

    private IEnumerator co_ExitRight()
    {                  
        float time = 0f;
        float delta = 0f;
        Vector3 startPos = _controller.item.transform.localPosition;
        while(delta <= 1f)
        {
            time += Time.deltaTime;
            delta = time / ms_exit_time;
            
            // The right-hand target is the item's width plus twice its initial x offset.
            _controller.item.transform.localPosition = Vector3.Lerp(startPos, new Vector3(_controller.item.size.x + _controller.initPosition.x * 2f,                                                                                    
                                                                                           _controller.item.transform.localPosition.y,
                                                                                           _controller.item.transform.localPosition.z), delta);
            
            yield return null;        
        }
        
        if(_controller.onDeleteItem != null)
        {
            _controller.onDeleteItem(_controller);
        }                
        
        yield return null;
    }
    #endregion

    private syvelinGui3dNotificationItemProController _controller = new syvelinGui3dNotificationItemProController();
    /// <summary>
    /// Duration in seconds of the entry slide; the exit slides use ms_exit_time (0.05 s).
    /// </summary>
    private float ms_init_pos_time = 0.15f;
    private float ms_exit_time = 0.05f;
}
#endregion
