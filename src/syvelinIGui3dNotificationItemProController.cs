/*
 * Declares a notification item with an icon setter, a title, a message, an initial position, and
 * delete, start-move and end-move event slots.
 */
using UnityEngine;

public interface syvelinIGui3dNotificationItemProController : syvelinIGui3dBaseController
{
    void setIcon(IconModel icon);

    string title { get; set; }
    string message { get; set; }
    Vector3 initPosition { get; set; }

    syvelinGui3dNotificationItemProEvent onDeleteItem { get; set; }
    syvelinGui3dNotificationItemProEvent onStartMoveItem { get; set; }
    syvelinGui3dNotificationItemProEvent onEndMoveItem { get; set; }
}
