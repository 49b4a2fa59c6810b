/*
 * Bundles one device's navigation pad, keypad, title, icon and an extra model; all five are set
 * once in the constructor and only read afterwards, since no setters exist.
 */
using UnityEngine;

public class MultimediaDeviceModel
{
    NavigationPadModel _navigator = null;
    KeyPadModel _keyPad = null;
    IconModel _icon = null;
    /// <summary>
    /// Typed as BaseModel so it can hold any subclass, such as a ListViewModel or KeyPadModel;
    /// readers have to cast it to the runtime type to reach its members.
    /// </summary>
    BaseModel _more = null;
    string _title = "";

    /****************************************************************************/
	public NavigationPadModel Navigator
	{
        get{ return _navigator; }
	}

    /****************************************************************************/
    public KeyPadModel KeyPad
    {
        get { return _keyPad; }
    }

    /****************************************************************************/
    public string Title
    {
        get { return _title; }
    }

    /****************************************************************************/
    public IconModel Icon
    {
        get { return _icon; }
    }

    /****************************************************************************/
    public BaseModel More
    {
        get { return _more; }
    }

    /****************************************************************************/
    public MultimediaDeviceModel(NavigationPadModel navigator, KeyPadModel keyPad, string title, IconModel icon, BaseModel more)
	{
        _navigator = navigator;
        _keyPad = keyPad;
        _title = title;
        _icon = icon;
        _more = more;
    }
}
