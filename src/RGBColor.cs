/*
 * Holds a color as three mutable byte channels, as produced by HSLColor.HSLToRGB, with an exact
 * channel-by-channel Equals.
 */
using UnityEngine;

public class RGBColor
{
    private byte _r;
    private byte _g;
    private byte _b;

    public RGBColor(byte r, byte g, byte b)
    {
        _r = r;
        _g = g;
        _b = b;
    }
    public byte R { get { return _r; } set { _r = value; } }
    public byte G { get { return _g; } set { _g = value; } }
    public byte B { get { return _b; } set { _b = value; } }

    public bool Equals(RGBColor rgb)
    {
        return R == rgb.R && G == rgb.G && B == rgb.B;
    }
}
