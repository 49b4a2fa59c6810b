/*
 * Callback type that is told whether something became interactive or stopped being interactive.
 */
using UnityEngine;

public delegate void                                syvelinOnInteractiveCallback                            (bool bInteractive);
