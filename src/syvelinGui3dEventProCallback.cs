/*
 * Event signature for the event controller, passing only the sender.
 */
using UnityEngine;

public delegate void syvelinGui3dEventProControllerEvent(syvelinIGui3dEventProController sender);
