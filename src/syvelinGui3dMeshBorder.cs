using UnityEngine;
using syvelin.Unity;

/// <summary>
/// Border mesh around (or, with isInner, inside) a size x size rectangle, with optional rounded
/// corners and a fade across its thickness; rebuilt on every Update.
/// </summary>
public class syvelinGui3dMeshBorder : syvelinGui3dBaseMesh, syvelinIGui3dMeshBorder
{
    private int     _stencil;
    private int     _cornerMask         = 15;
    private int     _cornerResolution   = 0;
    private float   _cornerRadius       = 0.0f;
    private float   _thickness          = 0.0f;
    private bool    _isInner            = false;
    private int     _fade               = 0;

    public int      cornerMask          { get { return _cornerMask; }       set { _cornerMask = value; } }
    public int      cornerResolution    { get { return _cornerResolution; } set { _cornerResolution = value; } }
    public float    cornerRadius        { get { return _cornerRadius; }     set { _cornerRadius = value; } }
    public float    thickness           { get { return _thickness; }        set { _thickness = value; } }
    public bool     isInner             { get { return _isInner; }          set { _isInner = value; } }
    /// <summary>
    /// 0 no fade, 1 the outline ring transparent, 2 the offset ring transparent.
    /// </summary>
    public int      fade                { get { return _fade; }             set { _fade = value; } }

    /// <summary>
    /// Stencil 1 uses the stencil-writing material, -1 the mask material, any other value the
    /// plain one, as in syvelinGui3dMesh.
    /// </summary>
    public syvelinGui3dMeshBorder(int stencil = 0)
    {
        _stencil = stencil;
    }
    public override void Init(GameObject obj)
    {
        base.Init(obj);
        set_stencil_material();
    }
    public override void Init()
    {
        base.Init();
        set_stencil_material();
    }
    public override void onMeshUpdate(Mesh mesh)
    {
        float width  = size.x * scale.x;
        float height = size.y * scale.y;
        // Rounded corners only with a radius and at least two points per arc.
        bool rounded = _cornerRadius > 0.0f && _cornerResolution > 1;
        MeshFactory.CreateBorder(width, height, _thickness, _isInner,
            rounded ? _cornerRadius : 0.0f, rounded ? _cornerResolution : 2, rounded ? _cornerMask : 0, _fade, mesh);
    }

    private void set_stencil_material()
    {
        MeshRenderer render = gameObject.GetComponent<MeshRenderer>();
        switch (_stencil)
        {
        case -1: render.material = syvelin.Unity.Gui.System.skin.maskStencil1Material;   break;
        case  1: render.material = syvelin.Unity.Gui.System.skin.rgbaUvStencil1Material; break;
        default: return;
        }
        render.material.SetTexture("_MainTex", null);
    }
}
