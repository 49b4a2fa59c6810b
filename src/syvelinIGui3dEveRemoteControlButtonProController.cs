/*
 * Declares a remote-control button made of a button controller and an image controller. It adds an
 * int ID, a minimum width, a pulse flag, and separate click, up and down callbacks that share one
 * event type.
 */
using UnityEngine;
public interface syvelinIGui3dEveRemoteControlButtonProController : syvelinIGui3dBaseController
    {

    #region PROPERTIES
    syvelinIGui3dButtonProController button { get; }
    syvelinIGui3dImageProController icon { get; }

    Vector3 iconTextureSize { get; set; }
    Vector3 iconTextureOffset { get; set; }


    /// <summary>
    /// The second icon is described by plain properties: texture, size, offset and Color32 tint.
    /// The first icon is reached through the icon controller, with only its size and offset exposed
    /// here.
    /// </summary>
    Texture2D icon2 { get; set; }
    Vector3 iconTextureSize2 { get; set; }
    Vector3 iconTextureOffset2 { get; set; }
    Color32 iconColor2 { get; set; }



    bool isPulse { get; set; }

    int ID { get; set; }

    float minWidth { get; set; }

    syvelinGui3dEveRemoteControlButtonProEvent onClickedCallback { get; set; }
    syvelinGui3dEveRemoteControlButtonProEvent onUpCallback { get; set; }
    syvelinGui3dEveRemoteControlButtonProEvent onDownCallback { get; set; }
    #endregion
    #region METHODS
    #endregion
}
