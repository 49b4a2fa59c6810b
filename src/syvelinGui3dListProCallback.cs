/*
 * List events for content position updates and for selection changes, which pass both the new and
 * the lost controller.
 */
using UnityEngine;

public delegate void syvelinGui3dListProEvenContentUpdate(syvelinIGui3dListProController sender, Vector3 contentPosition);
public delegate void syvelinGui3dListProEvenSelectionChanged(syvelinIGui3dListProController sender, syvelinIGui3dBaseController selected, syvelinIGui3dBaseController lost);
