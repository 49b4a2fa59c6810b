using UnityEngine;

/// <summary>
/// Holds a Unity canvas on a given object; its RectTransform is sized by the owner.
/// </summary>
public class syvelinGui3dMeshCanvas : syvelinIGui3dMeshCanvas
{
    private GameObject      _obj;
    private RectTransform   _rectTransform;
    private Canvas          _canvas;

    public GameObject       gameObject      { get { return _obj; } }
    public Canvas           canvas          { get { return _canvas; } }
    public RectTransform    rectTransform   { get { return _rectTransform; } }

    public void Init(GameObject obj)
    {
        _obj            = obj;
        _rectTransform  = _obj.AddComponent<RectTransform>();
        _canvas         = _obj.AddComponent<Canvas>();
    }
    /// <summary>
    /// Removes the canvas; the object itself stays, as with the meshes.
    /// </summary>
    public void Term()
    {
        UnityEngine.Object.Destroy(_canvas);
        _canvas = null;
    }
}
