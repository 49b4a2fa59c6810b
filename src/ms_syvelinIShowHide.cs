/*
 * Callback type that is told whether something is being shown or hidden.
 */
using UnityEngine;

public delegate void                               syvelinOnShowCallback                               (bool bShow);
