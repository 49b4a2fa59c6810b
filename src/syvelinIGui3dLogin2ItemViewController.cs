/*
 * Declares a login item view with four string properties and four matching Value string
 * properties, a color, a name color, an image, the current item, and Show and Hide calls.
 */
using UnityEngine;

public interface syvelinIGui3dLogin2ItemViewController : syvelinIGui3dBaseController
{
    string title { get; set; }
    string ipAddress { get; set; }
    string userName { get; set; }
    string password { get; set; }

    string titleValue { get; set; }
    string ipAddressValue { get; set; }
    string userNameValue { get; set; }
    string passwordValue { get; set; }

    Color color { get; set; }
    Color nameColor { get; set; }
    Texture2D image { get; set; }

    syvelinIGui3dLogin2ItemController currentItem { get; }

    void Show(syvelinIGui3dLogin2ItemController item);
    void Hide();

}
