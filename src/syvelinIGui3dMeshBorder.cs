using UnityEngine;

/// <summary>
/// Declares a border mesh contract that is independent of syvelinIGui3dMesh but repeats its size,
/// color, transparency, texture, UV and rounded corner members. It has no bounds, isColored,
/// RotateUV or graphic states. In their place it adds a float thickness, an isInner flag and an int
/// fade.
/// </summary>
public interface syvelinIGui3dMeshBorder
{
    GameObject gameObject { get; }
    //----
    Vector3 size { get; set; }
    Vector3 scale { get; set; }
    //----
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
    int cornerMask { get; set; }
    int cornerResolution { get; set; }
    float cornerRadius { get; set; }
    // ----
    float thickness { get; set; }
    bool isInner { get; set; }
    int fade { get; set; }
    //----
    Mesh mesh { get; }
    // ----
    void Update();
}
