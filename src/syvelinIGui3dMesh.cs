/*
 * Declares a mesh contract covering size, scale and bounds, along with fill, transparency and
 * color settings. It accepts three texture sources (Texture2D, WebCamTexture and RenderTexture)
 * with UVs, texture size and offset. It also has rounded corner parameters, the Unity Mesh, an
 * Update call, UV rotation, and numbered graphic states with a callback for when a state is saved.
 */
using UnityEngine;

public interface syvelinIGui3dMesh
{
    GameObject gameObject { get; }
    //----
    Vector3 size { get; set; }
    Vector3 scale { get; set; }
    Bounds bounds { get; }
    //----
    bool isEmpty { get; set; }
    bool isTrasparent { get; set; }
    bool isColored { get; set; }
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
    Vector2 textureOffset {  get; set; }
    //----
    int cornerMask {  get; set; }
    int cornerResolution {  get; set; }
    float cornerRadius {  get; set; }
    //---
    Mesh mesh { get; }
    // ----
    void Update();
    void RotateUV(float eulerAngle);
    //----
    void SaveCurrentGraphicStateAs(int id);
    void SetGraphicState(int id);
    syvelinGui3dMeshGraphicState GetGraphicState(int id);
    // ---
    syvelinGui3dMeshOnGraphicStateSavedCallback onGraphicStateSaved { get; set; }
}
