/*
 * Declares a bar graph mesh contract with the usual mesh appearance members: size, colors,
 * transparency, textures and UVs. To these it adds a visual mode and orientation, a bar count,
 * circle spacing and size, a Rebuild call, and setters for alpha, position, per-bar color and
 * color ranges.
 */
using UnityEngine;

public interface syvelinIGui3dMeshBarGraph
{
    GameObject gameObject { get; }
    Transform transform { get; }
    //----
    Vector3 size { get; set; }
    Vector3 scale { get; set; }
    bool isEmpty { get; set; }
    bool isTrasparent { get; set; }
    Color color { get; set; }
    Color alphaColor { get; set; }
    Color maskColor { get; set; }
    float maskColorWeight { get; set; }
    float transparency { get; set; }
    Texture2D texture { get; set; }
    WebCamTexture textureWebCam { get; set; }
    RenderTexture textureRender { get; set; }
    Vector2[] uv { get; set; }
    Vector2[] uv1 { get; set; }
    Vector2 textureSize { get; set; }
    Vector2 textureOffset { get; set; }
    //----
    Mesh mesh { get; }
    // ----
    EBarGraphVisual eMode { get; }
    EBarGraphOrientation eOrientation { get; }
    //----
    int barsCount { get; }
    float barCircleSpace { get; set; }
    float barCircleSize { get; set; }
    //----
    void Rebuild(int nBars, EBarGraphVisual eMode = EBarGraphVisual.Square, EBarGraphOrientation eOrientation = EBarGraphOrientation.Horizontal);
    void SetAlpha(float min, float max);
    void SetBarColor(Color color, int startBar);
    void SetPosition(float position);
    void SetDefaultColors();
    void SetColors(Color[] colors, float[]ranges,bool average = false);
    void Update();
}
