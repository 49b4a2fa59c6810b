/*
 * Event signature for the event summary controller, passing only the sender.
 */
using UnityEngine;

public delegate void syvelinGui3dEventSummaryProControllerEvent(syvelinIGui3dEventSummaryProController sender);
