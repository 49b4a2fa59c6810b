/*
 * Remote player events: browse by id, selection by id with a flag, a plain event, and a list of
 * downloaded images.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void syvelinGui3dEveRemotePlayerProBrowseEvent(int id);
public delegate void syvelinGui3dEveRemotePlayerProSelectionEvent(int id, bool selected);
public delegate void syvelinGui3dEveRemotePlayerProEvent();

public delegate void syvelinGui3dEveRemotePlayerProDownloadImageEvent(List<Texture2D> images);
