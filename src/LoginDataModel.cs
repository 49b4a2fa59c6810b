using UnityEngine;
using syvelin.Unity;

/// <summary>
/// One server account as the login screens edit it. ConvertTo_syvelinAccount gives the stored form,
/// the inverse of how the account list builds rows from the stored accounts: colours as RRGGBBAA hex,
/// the picture as PNG and the flags as "true"/"false".
/// </summary>
public class LoginDataModel
{
    public string name;
    public string host;
    public string password;
    public string username;
    public Color32 imageColor;
    public Color32 textColor;
    public Texture2D image;
    public bool isFavorite;
    public bool notificationEnabled;
    public bool isEditable;
    public bool autoResolveIP;

    public LoginDataModel(string name, string host, string password, string username, Color32 imageColor, Color32 textColor, Texture2D image, bool isFavorite, bool notificationEnabled, bool isEditable, bool autoResolveIP)
    {
        this.name = name;
        this.host = host;
        this.password = password;
        this.username = username;
        this.imageColor = imageColor;
        this.textColor = textColor;
        this.image = image;
        this.isFavorite = isFavorite;
        this.notificationEnabled = notificationEnabled;
        this.isEditable = isEditable;
        this.autoResolveIP = autoResolveIP;
    }

    public syvelin.syvelinAccount ConvertTo_syvelinAccount()
    {
        return new syvelin.syvelinAccount()
        {
            name = name,
            host = host,
            user = username,
            password = password,
            isFavorite = isFavorite,
            color = syvelinMathUtility.ColorToHex(imageColor),
            colorName = syvelinMathUtility.ColorToHex(textColor),
            image = image != null ? image.EncodeToPNG() : null,
            notification = notificationEnabled ? "true" : "false",
            isEditable = isEditable ? "true" : "false",
            autoResolveIP = autoResolveIP
        };
    }
}
