/*
 * Callback type that receives a message box button id as a byte.
 */
using UnityEngine;
	
public delegate void syvelinMessageBoxOnButtonCallback			(byte id);
