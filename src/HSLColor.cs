/*
 * Converts colors between RGB and HSL, with all three HSL components on a 0 to 1 scale. RGBToHSL
 * takes either 0–255 channel floats or a Unity Color with 0–1 channels and returns an HSLColor.
 * HSLToRGB goes back to byte channels through the Hue_2_RGB curve, and HSLToColor32 wraps that
 * result as an opaque Color32. HSLColor itself is a plain mutable holder with an exact
 * component-wise Equals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class HSLColor
{
    private double _h;
    private double _s;
    private double _l;

    public HSLColor(double h, double s, double l)
    {
        _h = h;
        _s = s;
        _l = l;
    }
    public double H { get { return _h; } set { _h = value; } }
    public double S { get { return _s; } set { _s = value; } }
    public double L { get { return _l; } set { _l = value; } }

    /// <summary>
    /// Compares with exact double equality, so values that differ only by rounding count as
    /// unequal; a null argument throws because its properties are read.
    /// </summary>
    public bool Equals(HSLColor hsl)
    {
        return H == hsl.H && S == hsl.S && L == hsl.L;
    }

    // Convert RGB to HSL
    public static HSLColor RGBToHSL(float R, float G, float B)
    {
        // Channels are expected on a 0–255 scale and are brought down to 0–1 here; the Color
        // overload below skips this step because Unity colors are already 0–1.
        float r = R / 255.0f;
        float g = G / 255.0f;
        float b = B / 255.0f;

        float min = (new List<float>() { r, g, b }).Min();
        float max = (new List<float>() { r, g, b }).Max();
        float delta = max - min;

        float h = 0.0f;
        float s = 0.0f;
        // Lightness is the midpoint of the extreme channels. Equal channels (delta 0) mean a gray
        // with no hue or saturation, which also keeps the divisions by delta below from seeing
        // zero.
        float l = (max + min) / 2.0f;

        if (delta == 0)
        {
            h = 0.0f;
            s = 0.0f;
        }
        else
        {
            // Saturation divides the spread by max+min for darker colors and by 2-max-min for
            // lighter ones.
            if (l < 0.5f)
                s = delta / (max + min);
            else
                s = delta / (2 - max - min);

            float dr = ((max - r) / 6.0f + delta / 2.0f) / delta;
            float dg = ((max - g) / 6.0f + delta / 2.0f) / delta;
            float db = ((max - b) / 6.0f + delta / 2.0f) / delta;

            // Hue is measured from whichever channel is largest: red starts at 0, green at 1/3,
            // blue at 2/3. For pure red (255,0,0): max 1, min 0, dg = db = 2/3, so h = 0, s = 1, l
            // = 0.5.
            if (r == max)
                h = db - dg;
            else if (g == max)
                h = (1.0f / 3.0f) + dr - db;
            else if (b == max)
                h = (2.0f / 3.0f) + dg - dr;

            // Wraps hue back into 0–1; the red branch goes below zero when blue exceeds green.
            if (h < 0)
                h += 1.0f;
            if (h > 1)
                h -= 1.0f;
        }
        return new HSLColor(h, s, l);
    }

    /// <summary>
    /// Same algorithm as the overload above, but reading 0–1 channels straight from a Unity Color;
    /// alpha is ignored.
    /// </summary>
    public static HSLColor RGBToHSL(Color color)
    {
        float r = color.r;
        float g = color.g;
        float b = color.b;

        float min = (new List<float>() { r, g, b }).Min();
        float max = (new List<float>() { r, g, b }).Max();
        float delta = max - min;

        float h = 0.0f;
        float s = 0.0f;
        float l = (max + min) / 2.0f;

        if (delta == 0)
        {
            h = 0.0f;
            s = 0.0f;
        }
        else
        {
            if (l < 0.5f)
                s = delta / (max + min);
            else
                s = delta / (2 - max - min);

            float dr = ((max - r) / 6.0f + delta / 2.0f) / delta;
            float dg = ((max - g) / 6.0f + delta / 2.0f) / delta;
            float db = ((max - b) / 6.0f + delta / 2.0f) / delta;

            if (r == max)
                h = db - dg;
            else if (g == max)
                h = (1.0f / 3.0f) + dr - db;
            else if (b == max)
                h = (2.0f / 3.0f) + dg - dr;

            if (h < 0)
                h += 1.0f;
            if (h > 1)
                h -= 1.0f;
        }
        return new HSLColor(h, s, l);
    }

    // Convert HSL to RGB
    public static RGBColor HSLToRGB(HSLColor color)
    {
        byte r, g, b;

        // Zero saturation is a gray: every channel is lightness times 255, truncated by the byte
        // cast, so L = 0.5 gives 127.
        if (color.S == 0)
        {
            r = (byte)(color.L * 255);
            g = r;
            b = r;
        }
        else
        {
            double var2 = 0.0d;

            // var2 and var1 are the upper and lower channel levels; Hue_2_RGB interpolates between
            // them, sampled a third of a turn ahead for red and behind for blue. Tracing red (H 0,
            // S 1, L 0.5): var2 = 1, var1 = 0, giving (255, 0, 0).
            if (color.L < 0.5d)
                var2 = color.L * (1.0d + color.S);
            else
                var2 = (color.L + color.S) - (color.S * color.L);

            double var1 = 2.0d * color.L - var2;

            r = (byte)(255 * Hue_2_RGB(var1, var2, color.H + (1.0f / 3.0f)));
            g = (byte)(255 * Hue_2_RGB(var1, var2, color.H));
            b = (byte)(255 * Hue_2_RGB(var1, var2, color.H - (1.0f / 3.0f)));
        }

        return new RGBColor(r, g, b);
    }

    public static Color32 HSLToColor32(HSLColor color)
    {
        RGBColor rgb = HSLToRGB(color);
        // Alpha is always full.
        return new Color32(rgb.R, rgb.G, rgb.B, 255);
    }

    /// <summary>
    /// Piecewise channel curve over one hue turn: it rises from v1 to v2 in the first sixth, stays
    /// at v2 up to one half, falls back to v1 by two thirds, then stays at v1. vH is wrapped by a
    /// single step only, so inputs are expected within one turn of 0–1.
    /// </summary>
    private static double Hue_2_RGB(double v1, double v2, double vH)
    {
        if (vH < 0.0f)
            vH += 1.0f;

        if (vH > 1.0f)
            vH -= 1.0f;

        if ((6.0f * vH) < 1.0f)
            return (v1 + (v2 - v1) * 6.0f * vH);

        if ((2.0f * vH) < 1.0f)
            return (v2);

        if ((3.0f * vH) < 2.0f)
            return (v1 + (v2 - v1) * ((2.0f / 3.0f) - vH) * 6.0f);

        return (v1);
    }
}
