/*
 * Declares an event row with three strings, a base row, an icon that is set from a string and read
 * back as an image controller, and a blink flag.
 */
using UnityEngine;

public interface syvelinIGui3dRowEventListProController : syvelinIGui3dBaseController
{
    string Description { get; set; }
    string DateTimeLog { get; set; }
    string User { get; set; }
    syvelinGui3dEveRowProController baseItemRow { get; }
    void SetIcon(string icon);
    syvelinIGui3dImageProController Icon { get; }
    bool Blink { get; set; }
}
