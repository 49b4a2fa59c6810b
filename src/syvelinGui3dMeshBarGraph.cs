using UnityEngine;

/// <summary>
/// Bar graph mesh: barsCount bars in a row (Square, SquareIncrease, SquareDecrease) or as the
/// segments of a ring (Circle). Each bar has its own vertex colour; the bars up to the position
/// set by SetPosition are drawn at the maximum alpha, the rest at the minimum alpha.
/// </summary>
public class syvelinGui3dMeshBarGraph : syvelinGui3dBaseMesh, syvelinIGui3dMeshBarGraph
{
    // Gap between two square bars, as a part of the bar's slot.
    private const float         cBarSpace           = 0.2f;
    // Largest angle one quad of a ring segment covers.
    private const float         cMaxArcStep         = Mathf.PI / 18.0f;

    private int                 _stencil;
    private int                 _barsCount          = 10;
    private EBarGraphVisual     _eMode              = EBarGraphVisual.Square;
    private EBarGraphOrientation _eOrientation      = EBarGraphOrientation.Horizontal;
    private float               _barCircleSpace     = 0.0f;
    private float               _barCircleSize      = 0.2f;
    private float               _alphaMin           = 0.2f;
    private float               _alphaMax           = 1.0f;
    private float               _position           = 0.0f;
    private int                 _vertsPerBar        = 4;
    private Color[]             _barColors;

    public EBarGraphVisual      eMode               { get { return _eMode; } }
    public EBarGraphOrientation eOrientation        { get { return _eOrientation; } }
    public int                  barsCount           { get { return _barsCount; } }
    /// <summary>
    /// Gap between two ring segments, as a part of the segment's angle (0 = no gap).
    /// </summary>
    public float                barCircleSpace      { get { return _barCircleSpace; } set { _barCircleSpace = value; } }
    /// <summary>
    /// Ring thickness, as a part of the graph's smaller side.
    /// </summary>
    public float                barCircleSize       { get { return _barCircleSize; } set { _barCircleSize = value; } }

    public syvelinGui3dMeshBarGraph(int stencil = 0)
    {
        _stencil = stencil;
        SetDefaultColors();
    }
    public override void Init()
    {
        base.Init();
        if (_stencil == 1)
        {
            MeshRenderer render = gameObject.GetComponent<MeshRenderer>();
            render.material = syvelin.Unity.Gui.System.skin.rgbaUvStencil1Material;
            render.material.SetTexture("_MainTex", null);
        }
    }

    /// <summary>
    /// Sets the bar count, the visual and the orientation; the bars go back to the default colours.
    /// The new geometry is built on the next Update.
    /// </summary>
    public void Rebuild(int nBars, EBarGraphVisual eMode = EBarGraphVisual.Square, EBarGraphOrientation eOrientation = EBarGraphOrientation.Horizontal)
    {
        _barsCount      = Mathf.Max(0, nBars);
        _eMode          = eMode;
        _eOrientation   = eOrientation;
        SetDefaultColors();
    }
    public void SetAlpha(float min, float max)
    {
        _alphaMin = min;
        _alphaMax = max;
        apply_colors();
    }
    public void SetBarColor(Color color, int startBar)
    {
        for (int i = Mathf.Max(0, startBar); i < _barsCount; i++)
        {
            _barColors[i] = color;
        }
        apply_colors();
    }
    /// <summary>
    /// position runs 0..1: the part of the bars, from the first, drawn at the maximum alpha.
    /// </summary>
    public void SetPosition(float position)
    {
        _position = position;
        apply_colors();
    }
    public void SetDefaultColors()
    {
        _barColors = new Color[_barsCount];
        for (int i = 0; i < _barsCount; i++)
        {
            _barColors[i] = Color.white;
        }
        apply_colors();
    }
    /// <summary>
    /// ranges[k] is the point (0..1 along the bars) of colors[k]. A bar between two points takes
    /// the blend of their colours at its place, or with average their mean colour.
    /// </summary>
    public void SetColors(Color[] colors, float[] ranges, bool average = false)
    {
        int count = Mathf.Min(colors.Length, ranges.Length);
        if (count == 0)
        {
            return;
        }
        for (int i = 0; i < _barsCount; i++)
        {
            float t = (_barsCount > 1) ? (float)i / (_barsCount - 1) : 0.0f;
            Color c = (t <= ranges[0]) ? colors[0] : colors[count - 1];
            for (int k = 0; k < count - 1; k++)
            {
                if (t >= ranges[k] && t <= ranges[k + 1] && ranges[k + 1] > ranges[k])
                {
                    c = average ? (colors[k] + colors[k + 1]) / 2.0f
                                : Color.Lerp(colors[k], colors[k + 1], (t - ranges[k]) / (ranges[k + 1] - ranges[k]));
                    break;
                }
            }
            _barColors[i] = c;
        }
        apply_colors();
    }

    public override void onMeshUpdate(Mesh mesh)
    {
        float width  = size.x * scale.x;
        float height = size.y * scale.y;
        int n = _barsCount;

        int arcSteps = 1;
        if (_eMode == EBarGraphVisual.Circle && n > 0)
        {
            float arc = (Mathf.PI * 2.0f / n) * (1.0f - _barCircleSpace);
            arcSteps = Mathf.Max(1, Mathf.CeilToInt(arc / cMaxArcStep));
            _vertsPerBar = (arcSteps + 1) * 2;
        }
        else
        {
            _vertsPerBar = 4;
        }

        Vector3[] vertices  = new Vector3[n * _vertsPerBar];
        Vector3[] normals   = new Vector3[vertices.Length];
        Vector2[] uv        = new Vector2[vertices.Length];
        int[] triangles     = new int[n * (_vertsPerBar - 2) * 3];
        int t = 0;

        for (int i = 0; i < n; i++)
        {
            int v = i * _vertsPerBar;
            if (_eMode == EBarGraphVisual.Circle)
            {
                // Ring segments clockwise from the top, outer point then inner point at each step.
                float outer = Mathf.Min(width, height) * 0.5f;
                float inner = Mathf.Max(0.0f, outer - Mathf.Min(width, height) * _barCircleSize);
                float slot  = Mathf.PI * 2.0f / n;
                float arc   = slot * (1.0f - _barCircleSpace);
                float start = Mathf.PI * 0.5f - slot * i;
                for (int j = 0; j <= arcSteps; j++)
                {
                    float angle = start - arc * j / arcSteps;
                    vertices[v + j * 2]     = new Vector3(width * 0.5f + Mathf.Cos(angle) * outer, -height * 0.5f + Mathf.Sin(angle) * outer, 0);
                    vertices[v + j * 2 + 1] = new Vector3(width * 0.5f + Mathf.Cos(angle) * inner, -height * 0.5f + Mathf.Sin(angle) * inner, 0);
                }
                for (int j = 0; j < arcSteps; j++)
                {
                    int a = v + j * 2;
                    triangles[t++] = a;     triangles[t++] = a + 2; triangles[t++] = a + 1;
                    triangles[t++] = a + 3; triangles[t++] = a + 1; triangles[t++] = a + 2;
                }
            }
            else
            {
                // Bars side by side along the orientation, n bars with n-1 gaps filling the side;
                // Increase / Decrease grow or shrink the bar length from the first bar to the last.
                bool horizontal = _eOrientation != EBarGraphOrientation.Vertical;
                float along     = horizontal ? width : height;
                float across    = horizontal ? height : width;
                float space     = along / n * cBarSpace;
                float slot      = (along + space) / n;
                float length    = across;
                if (_eMode == EBarGraphVisual.SquareIncrease)       { length = across * (i + 1) / n; }
                else if (_eMode == EBarGraphVisual.SquareDecrease)  { length = across * (n - i) / n; }

                float a0 = slot * i;
                float a1 = a0 + slot - space;
                if (horizontal)
                {
                    // Bottom-aligned columns from left to right.
                    vertices[v]     = new Vector3(a0, -height + length, 0);
                    vertices[v + 1] = new Vector3(a1, -height + length, 0);
                    vertices[v + 2] = new Vector3(a0, -height, 0);
                    vertices[v + 3] = new Vector3(a1, -height, 0);
                }
                else
                {
                    // Left-aligned rows from bottom to top.
                    vertices[v]     = new Vector3(0, -height + a1, 0);
                    vertices[v + 1] = new Vector3(length, -height + a1, 0);
                    vertices[v + 2] = new Vector3(0, -height + a0, 0);
                    vertices[v + 3] = new Vector3(length, -height + a0, 0);
                }
                triangles[t++] = v;     triangles[t++] = v + 1; triangles[t++] = v + 2;
                triangles[t++] = v + 2; triangles[t++] = v + 1; triangles[t++] = v + 3;
            }
        }

        for (int i = 0; i < vertices.Length; i++)
        {
            normals[i] = -Vector3.forward;
            uv[i] = new Vector2(width != 0 ? vertices[i].x / width : 0, height != 0 ? 1 + vertices[i].y / height : 0);
        }

        mesh.Clear();
        mesh.vertices   = vertices;
        mesh.normals    = normals;
        mesh.uv         = uv;
        mesh.triangles  = triangles;
        apply_colors();
    }

    /// <summary>
    /// Writes the bar colours with the position's alpha into the built mesh; before Init, or while
    /// the mesh does not match the bars yet, there is nothing to colour.
    /// </summary>
    private void apply_colors()
    {
        if (transform == null)
        {
            return;
        }
        int vertexCount = mesh.vertices.Length;
        if (vertexCount != _barsCount * _vertsPerBar)
        {
            return;
        }
        int lit = Mathf.RoundToInt(Mathf.Clamp(_position, 0.0f, 1.0f) * _barsCount);
        Color[] colors = new Color[vertexCount];
        for (int i = 0; i < _barsCount; i++)
        {
            Color c = _barColors[i];
            c.a *= (i < lit) ? _alphaMax : _alphaMin;
            for (int j = 0; j < _vertsPerBar; j++)
            {
                colors[i * _vertsPerBar + j] = c;
            }
        }
        mesh.colors = colors;
    }
}
