/*
 * Wraps a Unity MeshFilter and MeshRenderer on one GameObject as a textured GUI surface whose
 * geometry comes from a subclass. Init or Init(obj) must run first: it attaches both components,
 * turns off shadows, light probes and reflection probes, and binds the skin's rgbaUvMaterial with
 * an empty _MainTex. Each Update lets onMeshUpdate fill the mesh, then shifts its vertices for
 * scale and reapplies the accumulated UV rotation; while isEmpty is set, the mesh is cleared
 * instead. Color and texture properties read and write the renderer's material directly, so they
 * take effect without Update. Term releases the mesh and material.
 */
using System;
using UnityEngine;
using syvelin.Unity.Gui;

public class syvelinGui3dBaseMesh : syvelinIGui3dBaseMesh
{
    /// <summary>
    /// Goes through _meshFilter, so it throws once Term has set that field to null.
    /// </summary>
    public GameObject       gameObject           { get { return(_meshFilter.gameObject);                } }
    public Transform        transform            { get { return(_transform);                            } }
    public Vector3          size                 { get { return(_size);                                 } set { _size                               = value; } }
    public Vector3          scale                { get { return(_scale);                                } set { _scale                              = value; } }
    public bool             isEmpty              { get { return(_isEmpty);                              } set { _isEmpty                            = value; } }
    /// <summary>
    /// Inverts the renderer's enabled flag: true stops the mesh from drawing at all, unlike the
    /// transparency float, which is only a shader value.
    /// </summary>
    public bool             isTrasparent         { get { return(!_meshRender.enabled);                  } set { _meshRender.enabled                 = !value; } }
    public Color            color                { get { return(_meshRender.material.color);            } set { _meshRender.material.color          = value; } }
    /// <summary>
    /// These read and write named shader properties of the renderer's material, so the material
    /// bound in Init has to define them.
    /// </summary>
    public Color            alphaColor           { get { return(_meshRender.material.GetColor("_alphaColor"));} set { _meshRender.material.SetColor("_alphaColor",  value); } }
    public Color            maskColor            { get { return(_meshRender.material.GetColor("_maskColor"));  } set { _meshRender.material.SetColor("_maskColor",  value); } }
    public float            maskColorWeight      { get { return(_meshRender.material.GetFloat("_maskColorWeight"));  } set { _meshRender.material.SetFloat("_maskColorWeight",  value); } }
    public float            transparency         { get { return(_meshRender.material.GetFloat("_transparency"));    } set { _meshRender.material.SetFloat("_transparency",  value); } }
    public Vector2[]        uv                   { get { return(_meshFilter.mesh.uv);                   } set { _meshFilter.mesh.uv                 = value; } }
    /// <summary>
    /// uv1 maps to the mesh's second UV channel, uv2.
    /// </summary>
    public Vector2[]        uv1                  { get { return(_meshFilter.mesh.uv2);                  } set { _meshFilter.mesh.uv2                = value; } }
    public Texture2D        texture              { get { return(_meshRender.material.GetTexture("_MainTex") as Texture2D);         } set { _meshRender.material.SetTexture("_MainTex", value); } }
    /// <summary>
    /// texture, textureWebCam and textureRender share the one _MainTex slot; each getter casts with
    /// as, so it returns null when the bound texture is of another type.
    /// </summary>
    public WebCamTexture    textureWebCam        { get { return(_meshRender.material.GetTexture("_MainTex") as WebCamTexture);     } set { _meshRender.material.SetTexture("_MainTex", value); } }
    public RenderTexture    textureRender        { get { return(_meshRender.material.GetTexture("_MainTex") as RenderTexture);     } set { _meshRender.material.SetTexture("_MainTex", value); } }
    public Vector2          textureSize          { get { return(_meshRender.material.GetTextureScale("_MainTex"));                 } set { _meshRender.material.SetTextureScale("_MainTex", value); } }
    public Vector2          textureOffset        { get { return(_meshRender.material.GetTextureOffset("_MainTex"));                } set { _meshRender.material.SetTextureOffset("_MainTex", value); } }
    public Mesh             mesh                 { get { return(_meshFilter.mesh);                }  }

    /// <summary>
    /// Rotates the UVs by eulerAngle degrees right away and adds the angle to _uvEulerRotation,
    /// which update_mesh reapplies in full on each Update. While the mesh is empty the call is
    /// ignored, so no angle is stored.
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
    /// <summary>
    /// The isEmpty setter here only stores the flag, so clearing or rebuilding for it happens only
    /// when this runs.
    /// </summary>
    public virtual void Update()
    {
        update_mesh();
    }
    /// <summary>
    /// Creates a new GameObject named syvelin.Unity.Mesh and sets it up the same way as
    /// Init(GameObject).
    /// </summary>
    public virtual void Init()
    {
        _obj                        = new GameObject("syvelin.Unity.Mesh");

        _transform                  = _obj.transform;
        _meshFilter                 = _obj.AddComponent<MeshFilter>();
        _meshRender                 = _obj.AddComponent<MeshRenderer>();
        _meshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        _meshRender.receiveShadows    = false;
        _meshRender.useLightProbes    = false;
        _meshRender.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        _meshRender.enabled           = true;

        _meshRender.material        = syvelin.Unity.Gui.System.skin.rgbaUvMaterial;
        _meshRender.material.SetTexture("_MainTex", null);
    }
    /// <summary>
    /// Adds MeshFilter and MeshRenderer to the given object instead of creating one; otherwise the
    /// same as Init().
    /// </summary>
    public virtual void Init(GameObject obj)
    {
        _obj                        = obj;

        _transform                  = _obj.transform;
        _meshFilter                 = _obj.AddComponent<MeshFilter>();
        _meshRender                 = _obj.AddComponent<MeshRenderer>();
        _meshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        _meshRender.receiveShadows    = false;
        _meshRender.useLightProbes    = false;
        _meshRender.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        _meshRender.enabled           = true;

        _meshRender.material        = syvelin.Unity.Gui.System.skin.rgbaUvMaterial;
        _meshRender.material.SetTexture("_MainTex", null);
    }
    /// <summary>
    /// Empties and destroys the mesh and the renderer's material and nulls _meshFilter, so any
    /// later call that touches the mesh or gameObject throws a NullReferenceException. The
    /// GameObject itself is not destroyed here.
    /// </summary>
    public virtual void Term()
    {
        _meshFilter.mesh.Clear();
        _meshFilter.mesh.RecalculateBounds();
        UnityEngine.Object.Destroy(_meshFilter.mesh);
        _meshFilter                 = null;
        UnityEngine.Object.Destroy(_meshRender.material);
        _meshRender.material        = null;
    }
    /// <summary>
    /// Hook for subclasses to build the geometry; update_mesh calls it before the scale shift and
    /// UV rotation, and the base version leaves the mesh as it is.
    /// </summary>
    public virtual void onMeshUpdate(Mesh mesh)
    {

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
            // Rotation of eulerAngle degrees about Z, applied around the UV center. Example at 90
            // degrees: uv (1, 0.5) becomes (0.5, 0) after centering, rotates to (0, 0.5) and ends
            // at (0.5, 1).
            Matrix4x4 m             = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, eulerAngle), Vector3.one);
            for(int i=0; i<uv_array.Length; i++)
            {
                Vector3 v           = m.MultiplyPoint3x4(new Vector3(uv_array[i].x - 0.5f, uv_array[i].y - 0.5f, 0.0f));
                uv_array[i].x       = v.x + 0.5f;
                uv_array[i].y       = v.y + 0.5f;
            }
            
            // mesh.uv hands out a copy, so editing uv_array alone changes nothing until it is
            // written back.
            _meshFilter.mesh.uv     = uv_array;
        }
    }      

    /// <summary>
    /// Order matters: the geometry from onMeshUpdate has to exist before its vertices are shifted
    /// and its UVs rotated. Both steps act on what the mesh holds at that point, so vertices or UVs
    /// that onMeshUpdate does not rewrite receive the shift and the full rotation again on every
    /// Update.
    /// </summary>
    private void update_mesh()
    {
        if(_isEmpty)
        {
            // An empty mesh is cleared and its bounds reset instead of being built; nothing else
            // runs.
            _meshFilter.mesh.Clear();
            _meshFilter.mesh.RecalculateBounds();
            return;
        }

        onMeshUpdate(_meshFilter.mesh);         // Update mesh

        // Example: size (100, 40) and scale (0.5, 0.5) give width 50 and height 20, so xOffset =
        // (100 - 50) * 0.5 = 25 and yOffset = (40 - 20) * -0.5 = -10; every vertex moves +25 in x
        // and -10 in y. A scale of exactly one skips this.
        if(_scale != Vector3.one) // Scale
        {   
            float width             = (_size.x * _scale.x);
            float height            = (_size.y * _scale.y);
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
            // Bounds are not recalculated here, unlike in syvelinGui3dMesh, so culling bounds may
            // not include the shift.
            _meshFilter.mesh.vertices = vertices;
        }

        if(_uvEulerRotation != 0.0f)
        {
            rotate_uv(_uvEulerRotation);
        }
    }

    // PRIVATE
    private GameObject      _obj                = null;
    private Transform       _transform          = null;
    private MeshFilter      _meshFilter         = null;
    private MeshRenderer    _meshRender         = null;
    /// <summary>
    /// Total UV angle in degrees added up by RotateUV; nothing here resets it.
    /// </summary>
    private float           _uvEulerRotation    = 0.0f;  
    private bool            _isEmpty            = false;
    /// <summary>
    /// Zero until set; update_mesh multiplies it by _scale to get the shift.
    /// </summary>
    private Vector3         _size               = Vector3.zero;
    private Vector3         _scale              = Vector3.one;
}
