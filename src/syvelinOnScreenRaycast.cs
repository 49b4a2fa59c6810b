/*
 * Callback types that receive either selection data or a raw raycast hit.
 */
using UnityEngine;

public delegate void						syvelinOnSelectionManageCallBack			(syvelinSelectionManager.SelectionData oData);
public delegate void						syvelinOnSelectionManageHitCallBack			(RaycastHit hit);
