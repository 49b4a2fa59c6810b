/*
 * Declares a login list control with a shared item view, current and previous login items and a
 * title bar. It has six callback slots, a title bar mode setter, and calls to mark a favorite, add
 * a login and remove a login.
 */
using UnityEngine;

public interface syvelinIGui3dLogin2Controller : syvelinIGui3dBaseController
{
    syvelinIGui3dLogin2ItemViewController sharedItemView { get; }
    syvelinIGui3dLogin2ItemController currentLogin { get; }
    syvelinIGui3dLogin2ItemController previousLogin { get; }
    syvelinIGui3dBarController titleBar { get; }

    syvelinLogin2OnCallback onAddCallback { get; set; }
    syvelinLogin2OnCallback onRemoveCallback { get; set; }
    syvelinLogin2OnChangedCallback onChangedCallback { get; set; }
    syvelinLogin2OnCallback onFavoriteCallback { get; set; }
    syvelinLogin2OnCallback onStartLoginCallback { get; set; }
    syvelinLogin2OnCallback onStopLoginCallback { get; set; }

    void SetTitleBarMode(ELogin2TitelBarMode eMode);
    void SetLoginFavorite(syvelinIGui3dLogin2ItemController oItem);
    /// <summary>
    /// AddLogin takes item properties and returns an item controller, while RemoveLogin is keyed by
    /// a name string and returns a bool.
    /// </summary>
    syvelinIGui3dLogin2ItemController AddLogin(syvelinLogin2ItemProperties itemProperties);
    bool RemoveLogin(string name);
}
