/*
 * Unity component that owns a seeker row controller, forwards Awake and OnDestroy to it, and runs
 * the blink animation for its next and previous buttons. OnEnable, only in blink interaction mode,
 * starts the coroutine for the direction that matches the controller's current value when that
 * button's graphics are active, and stops the other.
 */
using static syvelin.Eden.SceneGraph;
using syvelin.Unity.Gui;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveRowSeekerPro : MonoBehaviour
{
    syvelinGui3dEveRowSeekerProController _controller = new syvelinGui3dEveRowSeekerProController();
    public syvelinIGui3dEveRowSeekerProController syvelinController
    {
        get
        {
            return ( _controller );
        }
    }

    private void Awake()
    {
        // This turns off Unity's GUILayout pass for this component's OnGUI.
        useGUILayout = false;

        _controller.onAwake( this );
    } // Awake
    private void OnDestroy()
    {
        _controller.onDestroy();
    } // OnDestroy

    #region Blink
    IEnumerator co_BlinkNext()
    {
        // The color is read once, so rgb stays as it was at start while only alpha changes.
        Color32 cl = ( Color32 )_controller.buttonNextMesh.color;
        while( true )
        {
            if( _controller.buttonNextMesh.color.a == 0.0f )
            {
                // Alpha goes back to 255 only when the mesh alpha reads exactly 0; otherwise each
                // 0.04 s step writes cl.a lowered by 10 (255, 245, 235, …).
                cl.a = 255;
            }
            _controller.buttonNextMesh.color = new Color32( cl.r,
                                                            cl.g,
                                                            cl.b,
                                                            cl.a -= 10 );
            yield return new WaitForSeconds( 0.04f );
        }
    }
    IEnumerator co_BlinkPrev()
    {
        // Same loop as co_BlinkNext, driven by the previous button's mesh.
        Color32 cl = ( Color32 )_controller.buttonPrevMesh.color;
        while( true )
        {
            if( _controller.buttonPrevMesh.color.a == 0.0f )
            {
                cl.a = 255;
            }
            _controller.buttonPrevMesh.color = new Color32( cl.r,
                                                            cl.g,
                                                            cl.b,
                                                            cl.a -= 10 );
            yield return new WaitForSeconds( 0.04f );
        }
    }
    /// <summary>
    /// Blinking is only re-evaluated on enable and in blink mode. A change of seeker value later is
    /// not picked up here.
    /// </summary>
    private void OnEnable()
    {
        if( _controller.interactionMode == ESeekerInteractionMode.Blink )
        {
            // At most one of these two flags is set, so at most one direction blinks.
            bool isNextPlay = false;
            bool isPrevPlay = false;

            var seekerValue = _controller.GetValue();

            if( seekerValue == ESeekerValue.PrevPlay ) { isPrevPlay = true; }
            else if( seekerValue == ESeekerValue.NextPlay ) { isNextPlay = true; }

            if( _controller.isButtonNextGfxActive == true && isNextPlay == true )
            {
                // Stopping by name before starting keeps a repeated enable from running two copies
                // of the same blink.
                StopCoroutine( "co_BlinkNext" );
                StartCoroutine( "co_BlinkNext" );
            }
            else
            {
                StopCoroutine( "co_BlinkNext" );
            }

            if( _controller.isButtonPrevGfxActive == true && isPrevPlay == true )
            {
                StopCoroutine( "co_BlinkPrev" );
                StartCoroutine( "co_BlinkPrev" );
            }
            else
            {
                StopCoroutine( "co_BlinkPrev" );
            }
        } // if
    } // OnEnable
    #endregion // Blink
} // syvelinGui3dEveRowSeekerPro
