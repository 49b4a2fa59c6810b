/*
 * Declares a notification viewer with Show, Hide, an item add whose icon defaults to null, and a
 * read event slot.
 */
using UnityEngine;

public interface syvelinIGui3dNotificationViewerProController : syvelinIGui3dBaseController
{
    void Show();
    void Hide();
    void AddNotificationItem(string title, string message, IconModel icon = null);
    syvelinGui3dNotificationViewerProEvent onReadNotification { get; set; }
}
