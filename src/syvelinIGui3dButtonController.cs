/*
 * Describes a simple button with a selected flag, normal and selected textures, and down, up, lost
 * and clicked callbacks. Each callback has its own delegate type.
 */
using UnityEngine;

public interface syvelinIGui3dButtonController : syvelinIGui3dBaseController
{
    bool selected { get; set;}
    Texture2D texture { get; set; }
    Texture2D textureSelected { get; set; }

    syvelinButtonOnDownCallback onDownCallback { get; set; }
    syvelinButtonOnUpCallback onUpCallback { get; set; }
    syvelinButtonOnLostCallback onLostCallback { get; set; }
    syvelinButtonOnClickedCallback onClickedCallback { get; set; }
}
