/*
 * Image view that shows a Texture2D or a WebCamTexture with colour, background colour, scale,
 * rotation, texture offset and size, and an exposed transform. Letter-boxing has its own flag,
 * anchor and content size, plus an item and a size that can only be read.
 */
using syvelin;
using syvelin.Unity;
using UnityEngine;

public interface syvelinIGui3dImageProController : syvelinIGui3dBaseController {

    bool letterBox { get; set; }
    UnityEngine.Color backgroundColor { get; set; }
    UnityEngine.Color imageColor { get; set; }
    UnityEngine.Vector3 imageScale { get; set; }
    float imageRotation { get; set; }
    UnityEngine.Texture2D image { get; set; }
    UnityEngine.WebCamTexture imageWebCam { get; set; }
    UnityEngine.Vector3 imageTextureOffset { get; set; }
    UnityEngine.Vector3 imageTextureSize { get; set; }
    UnityEngine.Vector3 imageLetterBoxSize { get; }
    UnityEngine.Transform imageTrasform { get; }
    EImageLetterBoxAnchor letterBoxAnchor { get; set; }
    syvelinIGui3dItem letterBoxImage { get; }
    UnityEngine.Vector2 letterBoxContentSize { get; set; }

}
