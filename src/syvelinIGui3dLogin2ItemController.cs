/*
 * Declares the contract for one login item: its properties, a reference to a
 * syvelinIGui3dLogin2Controller, an integer ID, and an edit mode flag with an exit call. It also
 * has three button controllers and three callback slots that share one delegate type.
 */
using UnityEngine;

public interface syvelinIGui3dLogin2ItemController : syvelinIGui3dBaseController
{
    syvelinLogin2ItemProperties properties { get; set; }
    syvelinIGui3dLogin2Controller loginItem { get; set; }
    int ID { get; set; }
    bool isInEditMode { get; }

    syvelinIGui3dButtonController slideItem { get; }
    syvelinIGui3dButtonController favoriteItem { get; }
    syvelinIGui3dButtonController editItem { get; }

    syvelinLogin2ItemOnLoginCallback onLoginCallback { get; set; }
    syvelinLogin2ItemOnLoginCallback onStartEditMode { get; set; }
    syvelinLogin2ItemOnLoginCallback onEditClickedCallback { get; set; }

    void ExitFromEditMode();
}
