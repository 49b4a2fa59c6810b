/*
 * A MonoBehaviour that creates one controller, exposes it through a read-only property, and
 * forwards Unity's Awake and OnDestroy to it. Two coroutines repeatedly step the controller's
 * Tuner value down or up by its increment: each waits one second, then repeats every tenth of a
 * second until it is stopped.
 */
using System.Collections.Generic;
using System.Collections;

using Mono.Data.Sqlite;
using UnityEngine;

public class syvelinGui3dEveClimaPro : MonoBehaviour {

    // ---------------------------------------------------------------------------*/
    // [ PUBLIC] - Attributes                                                     */
    //    -----------                                                             */
    // ---------------------------------------------------------------------------*/
    public syvelinIGui3dEveClimaProController syvelinController { get { return _controller; } }

    // ---------------------------------------------------------------------------*/
    // [PRIVATE] - Attributes                                                     */
    //           ------------                                                     */
    // ---------------------------------------------------------------------------*/
    syvelinGui3dEveClimaProController _controller = new syvelinGui3dEveClimaProController();

    // ---------------------------------------------------------------------------*/
    // [PUBLIC ] - Methods                                                        */
    //           ---------                                                        */
    // ---------------------------------------------------------------------------*/

    // Awake is called when the script instance is being loaded.
    void Awake() {
        
        // Turning off GUI layout makes Unity skip the layout pass for this behaviour's OnGUI
        // calls.
        this.useGUILayout = false;

        // The controller is created with the field, so it exists before Awake; passing this gives
        // it the owning behaviour.
        _controller.onAwake(this);
    }

    // OnDestroy is called when the MonoBehavior will be destroyed.
    void OnDestroy() {
       
        _controller.onDestroy();
    }

    // ---------------------------------------------------------------------------*/
    // [PRIVATE] - Auxiliary                                                      */
    //           -----------                                                      */
    // ---------------------------------------------------------------------------*/

    // Co_Decrement
    IEnumerator co_Decrement() {

        // The first step comes only after this one-second wait.
        yield return new WaitForSeconds(1);

        // The loop has no exit of its own and runs until the coroutine is stopped or the object
        // goes away.
        while (true) {

            double value = _controller.Tuner.GetValue();

            // With value 20 and increment 0.5, this gives 19.5; any limit is up to SetValue.
            value -= _controller.Tuner.increment;

            _controller.Tuner.SetValue(value);

            // After the first step, the value changes ten times a second.
            yield return new WaitForSeconds(0.1f);
        }
    }

    // Co_Increment
    IEnumerator co_Increment() {

        yield return new WaitForSeconds(1);

        while (true) {

            double value = _controller.Tuner.GetValue();

            // This mirrors the decrement loop, adding the increment instead, so 20 becomes 20.5.
            value += _controller.Tuner.increment;

            _controller.Tuner.SetValue(value);

            yield return new WaitForSeconds(0.1f);
        }
    }
}
