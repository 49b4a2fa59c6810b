/*
 * Draws a GUI rectangle, optionally with rounded corners, through a MeshFilter and MeshRenderer
 * attached to a caller's GameObject. The constructor picks a stencil mode and Init binds the
 * matching skin material; each Update rebuilds the geometry from size and scale with MeshFactory,
 * shifts it for scale and reapplies the accumulated UV rotation. Color and texture properties go
 * straight to the material, while geometry properties wait for the next Update. Graphic states
 * snapshot the material settings into syvelinGui3dMeshGraphicState objects kept by integer id so
 * they can be restored later. Term clears the states and releases the mesh and material.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using syvelin.Unity;
using syvelin.Unity.Gui;

/// <summary>
/// Plain snapshot of material settings filled by SaveCurrentGraphicStateAs; the three texture
/// fields are read from the one _MainTex slot, so at most one of them is non-null.
/// </summary>
public class syvelinGui3dMeshGraphicState
{
    public bool         isColored           = false;
    public float        maskColorWeight     = 0.0f;
    public Color        color               = Color.clear;
    public Color        alphaColor          = Color.clear;
    public Color        maskColor           = Color.clear;
    public Texture2D    texture             = null;
    public WebCamTexture textureWebCam      = null;
    public RenderTexture textureRender      = null;
    public Vector2      textureOffset       = Vector2.zero;
    public Vector2      textureSize         = Vector2.zero;
}
public class syvelinGui3dMesh : syvelinIGui3dMesh
{
    public GameObject   gameObject       { get { return(_meshFilter.gameObject);       } }
    public Vector3      size             { get { return(_size);        } set { _size            = value; } }
    public Vector3      scale            { get { return(_scale);        } set { _scale           = value; } }
    public Bounds       bounds           { get { return(_meshRender.bounds);           } }
    public bool         isTrasparent     { get { return(!_meshRender.enabled);         } set { _meshRender.enabled = !value; } }
    /// <summary>
    /// Unlike the size and corner settings, changing this rebuilds or clears the mesh at once;
    /// setting the value it already has does nothing.
    /// </summary>
    public bool         isEmpty          { get { return(_isEmpty);     } 
                                         set { 
                                                 if(_isEmpty != value)                                {
                                                                                                            _isEmpty = value;
                                                                                                            update_mesh();
                                                                                                      }
                                             }
    }
    /// <summary>
    /// Stored and copied by graphic states; nothing in this class reads it for drawing.
    /// </summary>
    public bool         isColored        { get { return(_isColored);     }      set { _isColored = value; } }
    public Color        color            { get { return(_meshRender.material.color);     } set { _meshRender.material.color = value; } }
    public Color        alphaColor       { get { return(_meshRender.material.GetColor("_alphaColor"));   } set { _meshRender.material.SetColor("_alphaColor",  value); } }
    public Color        maskColor        { get { return(_meshRender.material.GetColor("_maskColor"));    } set { _meshRender.material.SetColor("_maskColor",  value); } }
    public float        maskColorWeight  { get { return(_meshRender.material.GetFloat("_maskColorWeight"));  } set { _meshRender.material.SetFloat("_maskColorWeight",  value); } }
    public float        transparency     { get { return(_meshRender.material.GetFloat("_transparency"));    } set { _meshRender.material.SetFloat("_transparency",  value); } }
    public Vector2[]    uv               { get { return(_meshFilter.mesh.uv);          } set { _meshFilter.mesh.uv = value; } }
    public Vector2[]    uv1              { get { return(_meshFilter.mesh.uv2);         } set { _meshFilter.mesh.uv2 = value; } }
    public Texture2D    texture          { get { return(_meshRender.material.GetTexture("_MainTex") as Texture2D);   } set { _meshRender.material.SetTexture("_MainTex", value); } }
    public WebCamTexture textureWebCam   { get { return(_meshRender.material.GetTexture("_MainTex") as WebCamTexture); } set { _meshRender.material.SetTexture("_MainTex", value); } }
    public RenderTexture textureRender   { get { return(_meshRender.material.GetTexture("_MainTex") as RenderTexture);     } set { _meshRender.material.SetTexture("_MainTex", value); } }
    public Vector2      textureSize      { get { return(_meshRender.material.GetTextureScale("_MainTex"));  } set { _meshRender.material.SetTextureScale("_MainTex", value); } }
    public Vector2      textureOffset    { get { return(_meshRender.material.GetTextureOffset("_MainTex")); } set { _meshRender.material.SetTextureOffset("_MainTex", value); } }
    public Mesh         mesh             { get { return(_meshFilter.mesh);             }  }
    /// <summary>
    /// cornerMask, cornerResolution and cornerRadius take effect only on the next Update, and
    /// rounding is used only when both radius and resolution are above zero.
    /// </summary>
    public int          cornerMask       { get { return(_cornersMask);                 } set { _cornersMask     = value; } }
    public int          cornerResolution { get { return(_cornerResolution);            } set { _cornerResolution= value; } }
    public float        cornerRadius     { get { return(_cornerRadius);                } set { _cornerRadius    = value; } }

    /// <summary>
    /// Rotates the UVs now and adds the angle to _uvEulerRotation; update_mesh rotates by the whole
    /// total after rebuilding the geometry. While the mesh is empty the call is ignored and no
    /// angle is stored.
    /// </summary>
    public void RotateUV(float eulerAngle) 
    {
        if(_isEmpty)
        {
            return;
        }

        _uvEulerRotation            += eulerAngle;                          // Remember Angle
        rotate_uv(eulerAngle);
    }
    public void Update()
    {
        update_mesh();
    }
    // GRAPHIC STATE
    public void SaveCurrentGraphicStateAs(int id)
    {
        if(_mapStates == null)      { _mapStates = new Dictionary<int, syvelinGui3dMeshGraphicState>(); }

        syvelinGui3dMeshGraphicState oState             = new syvelinGui3dMeshGraphicState();

        oState.isColored                            = isColored;
        oState.color                                = color;
        oState.alphaColor                           = alphaColor;
        oState.maskColor                            = maskColor;
        oState.maskColorWeight                      = maskColorWeight;
        oState.texture                              = texture;
        oState.textureWebCam                        = textureWebCam;
        oState.textureRender                        = textureRender;
        oState.textureOffset                        = textureOffset;
        oState.textureSize                          = textureSize;

        _mapStates[id]                              = oState;

        if(_onGraphicStateSaved != null)
        {
            _onGraphicStateSaved(this, id);
        }
    }
    /// <summary>
    /// An unknown id or a missing dictionary is ignored. texture is assigned first even when null,
    /// which empties _MainTex; a saved webcam or render texture then takes the slot. Ends with
    /// Update, which rebuilds the mesh.
    /// </summary>
    public void SetGraphicState(int id)
    {
        if(_mapStates != null && _mapStates.ContainsKey(id))
        {
            syvelinGui3dMeshGraphicState oState = _mapStates[id];

            isColored           = oState.isColored;
            color               = oState.color;
            alphaColor          = oState.alphaColor;
            maskColor           = oState.maskColor;
            maskColorWeight     = oState.maskColorWeight;
            texture             = oState.texture;
            if(oState.texture != null)          { texture = oState.texture;             }
            if(oState.textureWebCam != null)    { textureWebCam = oState.textureWebCam; }
            if(oState.textureRender != null)    { textureRender = oState.textureRender; }
            textureOffset       = oState.textureOffset;
            textureSize         = oState.textureSize;

            Update();
        }
    }
    /// <summary>
    /// Returns the stored object itself, not a copy, so edits to it change what a later
    /// SetGraphicState applies; null when nothing is saved under id.
    /// </summary>
    public syvelinGui3dMeshGraphicState   GetGraphicState(int id)
    {
        syvelinGui3dMeshGraphicState    state = null;
        if(_mapStates == null)  { return(state); }

        if(_mapStates.ContainsKey(id))
        {
            state   = _mapStates[id];
        }

        return(state);
    }
    public syvelinGui3dMeshOnGraphicStateSavedCallback onGraphicStateSaved
    {
        get { return(_onGraphicStateSaved);      }
        set { _onGraphicStateSaved   = value;    }
    }
    
    /// <summary>
    /// stencil picks the material in Init as noted at _stencil; any value other than -1 and 1 uses
    /// rgbaUvMaterial.
    /// </summary>
    public syvelinGui3dMesh(int stencil = 0)
    {
        _stencil =  stencil;
    }
    /// <summary>
    /// Must run before any other member, because every property goes through _meshFilter or
    /// _meshRender. Shadows, light probes and reflection probes are turned off on the renderer.
    /// </summary>
    public void Init(GameObject oObj)
    {
        _meshFilter             = oObj.AddComponent<MeshFilter>();
        _meshRender             = oObj.AddComponent<MeshRenderer>();
        _meshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        _meshRender.receiveShadows    = false;
        _meshRender.useLightProbes    = false;
        _meshRender.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        _meshRender.enabled           = true;

        switch(_stencil)
        {
        case -1:    _meshRender.material = syvelin.Unity.Gui.System.skin.maskStencil1Material;      break;
        case  1:    _meshRender.material = syvelin.Unity.Gui.System.skin.rgbaUvStencil1Material;    break;
        default:    _meshRender.material = syvelin.Unity.Gui.System.skin.rgbaUvMaterial;             break;
        }
  
        // Starts without a texture, whichever material was chosen.
        _meshRender.material.SetTexture("_MainTex", null);
    }
    /// <summary>
    /// Afterwards _meshFilter is null, so properties, Update and gameObject throw; the GameObject
    /// passed to Init is left in place.
    /// </summary>
    public void Term()
    {
        if(_mapStates != null)
        {
            _mapStates.Clear();
        }

        _meshFilter.mesh.Clear();
        _meshFilter.mesh.RecalculateBounds();
        UnityEngine.Object.Destroy(_meshFilter.mesh);
        _meshFilter             = null;
        UnityEngine.Object.Destroy(_meshRender.material);
        _meshRender.material    = null;
    }

    // PRIVATE
    private void rotate_uv(float eulerAngle) 
    {
        if(_isEmpty)
        {
            return;
        }

        // Rotate around center (0.5f, 0.5f)
        Vector2[] uv_array          = _meshFilter.mesh.uv;
        if(uv_array != null)
        {
            Matrix4x4 m             = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, eulerAngle), Vector3.one);
            for(int i=0; i<uv_array.Length; i++)
            {
                // Shifts each UV so (0.5, 0.5) becomes the origin, rotates about Z, then shifts
                // back. Example at 180 degrees: (0, 0) becomes (-0.5, -0.5), rotates to (0.5, 0.5)
                // and ends at (1, 1).
                Vector3 v           = m.MultiplyPoint3x4(new Vector3(uv_array[i].x - 0.5f, uv_array[i].y - 0.5f, 0.0f));
                uv_array[i].x       = v.x + 0.5f;
                uv_array[i].y       = v.y + 0.5f;
            }
            
            // mesh.uv hands out a copy, so the edited array has to be written back.
            _meshFilter.mesh.uv     = uv_array;
        }
    }      

    /// <summary>
    /// Regenerates the rectangle on each call, passing the current mesh to MeshFactory for reuse
    /// and assigning the result back to the filter.
    /// </summary>
    private void update_mesh()
    {
        if(_isEmpty)
        {
            // Leaves an empty mesh whose recalculated bounds no longer cover the old rectangle.
            _meshFilter.mesh.Clear();
            _meshFilter.mesh.RecalculateBounds();
            return;
        }

        // Create mesh
        float width              = (_size.x * _scale.x);
        float height             = (_size.y * _scale.y);
        // Rounded corners need both a positive radius and a resolution of at least one; otherwise
        // a plain rectangle of the same width and height is built.
        if(_cornerRadius > 0.0f && _cornerResolution > 0)
        {  
            _meshFilter.mesh = MeshFactory.CreateRectangle(width, height, _cornerRadius, _cornerResolution, _cornersMask, _meshFilter.mesh);
        }
        else
        {
            _meshFilter.mesh = MeshFactory.Rectangle(width, height, _meshFilter.mesh);
        }

        // Example: size (200, 50) and scale (0.5, 2) give width 100 and height 100, so xOffset =
        // (200 - 100) * 0.5 = 50 and yOffset = (50 - 100) * -0.5 = 25; each vertex moves +50 in x
        // and +25 in y. An axis whose scaled size equals its size keeps a zero offset.
        if(_scale != Vector3.one) // Scale
        {   
            float xOffset           = 0.0f;
            float yOffset           = 0.0f;

            if(width != _size.x)
            {
                xOffset = (_size.x - width) * 0.5f;
            }
            if(height != _size.y)
            {
                yOffset = (_size.y - height) * -0.5f;
            }

            Vector3[] vertices = _meshFilter.mesh.vertices;        
            for(int i=0; i<vertices.Length; i++)
            {
                vertices[i].x += xOffset;
                vertices[i].y += yOffset;
            }
            _meshFilter.mesh.vertices   = vertices;
            
            // Bounds are recomputed so the renderer's bounds follow the shifted vertices.
            _meshFilter.mesh.RecalculateBounds();
        }

        if(_uvEulerRotation != 0.0f)
        {
            // Applies the full accumulated angle to the UVs of the rebuilt mesh.
            rotate_uv(_uvEulerRotation);
        }
    }

    // PRIVATE
    private Vector3             _size               = Vector3.zero;
    private Vector3             _scale              = Vector3.one;
    private MeshFilter          _meshFilter         = null;
    private MeshRenderer        _meshRender         = null;
    private int                 _cornersMask        =   15;
    private Dictionary<int, syvelinGui3dMeshGraphicState>   
                                _mapStates          = null;
    private float               _uvEulerRotation    = 0.0f;  
    private int                 _stencil            = 0;    // 0: no stencil, 1 normal write in stencil buffer, -1 decrement
    private bool                _isEmpty            = false;
    private bool                _isColored          = false;
    /// <summary>
    /// Zero by default, so meshes start as plain rectangles until cornerResolution and cornerRadius
    /// are both set above zero.
    /// </summary>
    private int                 _cornerResolution   = 0;
    private float               _cornerRadius       = 0.0f;
    private syvelinGui3dMeshOnGraphicStateSavedCallback   
                                _onGraphicStateSaved= null;
}
