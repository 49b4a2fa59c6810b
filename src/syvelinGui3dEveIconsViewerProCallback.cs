/*
 * Icons viewer event carrying a new source id, size, position, map size and id.
 */
using UnityEngine;

public delegate void syvelinGui3dEveIconsViewerProEvent(syvelinIGui3dEveIconsViewerProController sender, string newSrcID, Vector3 size, Vector3 position, Vector3 mapSize, int id);
