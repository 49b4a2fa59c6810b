/*
 * Holds a keypad's key icons plus one icon for the keypad itself, given at construction. AddKey
 * builds an IconModel from the passed textures, sizes, offsets, colors and text and appends it, so
 * keys keep the order in which they were added.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeyPadModel : BaseModel
{
    /// <summary>
    /// Starts empty rather than null, so AddKey works right after construction; a list assigned
    /// through Keys receives later keys instead, and a null assigned there makes AddKey throw.
    /// </summary>
    List<IconModel> _keys = new List<IconModel>(0);
    IconModel _icon = null;

    /****************************************************************************/
    public IconModel Icon
    {
        get { return _icon; }
    }

    /****************************************************************************/
    public List<IconModel> Keys
    {
        get { return _keys; }
        set { _keys = value; }
    }

    /****************************************************************************/
    public KeyPadModel(IconModel icon)
    {
        _icon = icon;
    }

    /****************************************************************************/
    public void AddKey(Texture2D icon, Vector3 iconSize, Vector3 iconOffset, Color32 iconColor, Texture2D iconSelected, Vector3 iconSelectedSize, Vector3 iconSelectedOffset, Color32 iconSelectedColor, string text, bool isSwitch = false, bool switchValue = false)
    {
        IconModel keypad = new IconModel();
        keypad.Init(icon, iconSize, iconOffset, iconColor, iconSelected, iconSelectedSize, iconSelectedOffset, iconSelectedColor, text, isSwitch, switchValue);
        _keys.Add(keypad);
    }
}
