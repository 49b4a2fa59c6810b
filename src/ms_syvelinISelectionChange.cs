/*
 * Callback type that receives the newly selected item and the item that lost the selection.
 */
using UnityEngine;

public delegate void						syvelinOnSelectionChangeCallback	(syvelinIGui3dItem selected, syvelinIGui3dItem lost);
