/*
 * Describes a Gui3d mesh: transform, size and scale, colour, alpha, mask and transparency
 * settings, three texture slots (Texture2D, WebCamTexture and RenderTexture), two UV arrays,
 * texture size and offset, and the underlying Mesh. RotateUV and Update act on it.
 */
using UnityEngine;

public interface syvelinIGui3dBaseMesh
{
    // Access
    GameObject gameObject { get; }
    Transform transform { get; }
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
    Mesh mesh { get; }

    // Public functions
    void RotateUV(float eulerAngle);
    void Update();
}
