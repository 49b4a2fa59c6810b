/*
 * Holds the icons for a navigation pad: four arrows, an OK key, four function keys, six presets
 * and an icon for the pad itself. Init sets all sixteen at once and the getters only read them, so
 * every slot stays null until Init runs, and Init is the only way to change any of them.
 */
using UnityEngine;

public class NavigationPadModel
{
    /// <summary>
    /// All sixteen fields begin null, and a slot passed as null to Init stays null, so code reading
    /// any getter has to handle a missing icon.
    /// </summary>
    IconModel _up = null,
        _down = null,
        _left = null,
        _right = null,
        _Ok = null,
        _F1 = null,
        _F2 = null,
        _F3 = null,
        _F4 = null,
        _icon = null,
        _preset0 = null,
        _preset1 = null,
        _preset2 = null,
        _preset3 = null,
        _preset4 = null,
        _preset5 = null;

    /****************************************************************************/
    public IconModel Icon
    {
        get { return _icon; }
    }

    /****************************************************************************/
    public IconModel Up
    {
        get { return _up; }
    }

    /****************************************************************************/
    public IconModel Down
    {
        get { return _down; }
    }

    /****************************************************************************/
    public IconModel Left
    {
        get { return _left; }
    }

    /****************************************************************************/
    public IconModel Right
    {
        get { return _right; }
    }
    /****************************************************************************/
    public IconModel Ok
    {
        get { return _Ok; }
    }

    /****************************************************************************/
    public IconModel F1
    {
        get { return _F1; }
    }

    /****************************************************************************/
    public IconModel F2
    {
        get { return _F2; }
    }

    /****************************************************************************/
    public IconModel F3
    {
        get { return _F3; }
    }

    /****************************************************************************/
    public IconModel F4
    {
        get { return _F4; }
    }

    /****************************************************************************/
    public IconModel Preset1 { get { return _preset0; } }

    /****************************************************************************/
    public IconModel Preset2 { get { return _preset1; } }

    /****************************************************************************/
    public IconModel Preset3 { get { return _preset2; } }

    /****************************************************************************/
    public IconModel Preset4 { get { return _preset3; } }

    /****************************************************************************/
    public IconModel Preset5 { get { return _preset4; } }

    /****************************************************************************/
    public IconModel Preset6 { get { return _preset5; } }

    /****************************************************************************/
    public void Init(IconModel up, IconModel down, IconModel left, IconModel right, IconModel ok, IconModel F1, IconModel F2, IconModel F3, IconModel F4, IconModel Preset1, IconModel Preset2, IconModel Preset3, IconModel Preset4, IconModel Preset5, IconModel Preset6, IconModel icon)
    {
        // Init overwrites every slot on each call, including with null, so a second call cannot
        // update only some of the icons; callers must pass the full set again.
        _up = up;
        _down = down;
        _left = left;
        _right = right;
        _Ok = ok;
        _F1 = F1;
        _F2 = F2;
        _F3 = F3;
        _F4 = F4;
        _icon = icon;
        // Preset parameters and getters count from 1 while their fields count from 0, so Preset1
        // is stored in _preset0 and read back by the Preset1 getter. The two offsets cancel out,
        // and a new preset needs the same shift both here and in its getter.
        _preset0 = Preset1;
        _preset1 = Preset2;
        _preset2 = Preset3;
        _preset3 = Preset4;
        _preset4 = Preset5;
        _preset5 = Preset6;
    }
}
