/*
 * Measures the world-space width of strings on a TextMesh by rendering each character alone,
 * reading the renderer bounds and caching the width for each character in a Hashtable. The width
 * of a space is derived once at construction. A string's width is the sum of its characters'
 * cached widths, so spacing between characters is not included. Each measurement puts the mesh's
 * original text back.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// text size.
/// </summary>
public class TextSize
{
    Hashtable dict;
    TextMesh textMesh;
    Renderer renderer;
    public TextSize(TextMesh tm)
    {
        textMesh = tm;
        renderer = tm.GetComponent<Renderer>();
        dict = new Hashtable();
        getSpace();
    }
    /// <summary>
    /// space width
    /// </summary>
    void getSpace()
    {
        string str = textMesh.text;
        textMesh.text = "a";
        float aWidth = renderer.bounds.size.x;
        textMesh.text = "a a";
        // Example: if "a" is 0.1 wide and "a a" is 0.25 wide, the space is 0.25 - 0.2 = 0.05.
        float spaceWidth = renderer.bounds.size.x - 2 * aWidth;
        MonoBehaviour.print("char< > " + spaceWidth);
        dict.Add(' ', spaceWidth);
        dict.Add('a', aWidth);
        textMesh.text = str;
    }

    public float GetTextWidth(string s)
    {
        char[] signs = s.ToCharArray();
        float result = 0;
        char c;
        string strBuff = textMesh.text;
        for (int i = 0; i < signs.Length; i++)
        {
            c = signs[i];
            // A character that is not yet cached is measured once by rendering it alone. Later
            // calls reuse the cached value.
            if (dict.ContainsKey(c))
                result += (float)dict[c];
            else
            {
                textMesh.text = c.ToString();
                float charWidth = renderer.bounds.size.x;
                dict.Add(c, charWidth);
                result += charWidth;
            }
        }
        textMesh.text = strBuff;
        return result;
    }
    /// <summary>
    /// textMesh strings width
    /// </summary>
    public float width
    {
        get
        {
            return GetTextWidth(textMesh.text);
        }
    }
    /// <summary>
    /// textMesh strings height in worldUnit
    /// </summary>
    public float height
    {
        get
        {
            // Unlike width, height reads the bounds of the current text directly.
            return renderer.bounds.size.y;
        }
    }
}
