/*
 * Shows a non-interactive panel built on a button controller, with name and value text pairs
 * stacked as rows. addRow creates a pair as children of the item and lays out all rows again, and
 * RemoveAllRow terminates and destroys every pair. _names and _values grow and shrink together, so
 * index i in one list matches index i in the other.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chart info popup: a background with one row per addRow, the name on the left and the value on
/// the right, each in its own colour; the rows share the height evenly.
/// </summary>
public class syvelinGui3dEveChartInfoProController : syvelinIGui3dEveChartInfoProController, syvelinIGui3dBaseController
{
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    private List<syvelinGui3dMeshText> _names = new List<syvelinGui3dMeshText>();
    private List<syvelinGui3dMeshText> _values = new List<syvelinGui3dMeshText>();

    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    /// <summary>
    /// One step beyond the button's text, which gives -0.002; the rows are placed at this z.
    /// </summary>
    public float zHeight { get { return _base.zHeight - 0.001f; } }

    public void addRow(string chartName, Color chartColor, string chartValue, Color chartValueColor)
    {
        _names.Add(create_text(chartName, chartColor, TextAnchor.MiddleLeft));
        _values.Add(create_text(chartValue, chartValueColor, TextAnchor.MiddleRight));
        update_presentation();
    }

    public void RemoveAllRow()
    {
        foreach (syvelinGui3dMeshText t in _names) { t.Term(); Object.Destroy(t.gameObject); }
        foreach (syvelinGui3dMeshText t in _values) { t.Term(); Object.Destroy(t.gameObject); }
        _names.Clear();
        _values.Clear();
    }

    public void Update()
    {
        _base.Update();
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        _base.onAwake(behaviour);
        // The empty gfx callback stops the button from recolouring on state changes, so the
        // background keeps the skin colours set in its onAwake.
        _base.onGfxStateCallback += (sender, eState) => { };
        _base.text.text = "";
        item.isInteractive = false;
        item.onSizeChangedCallback += (oObj, newSize, previousSize) => update_presentation();
        item.onLayerChangedCallback += (oObj, previousLayer) =>
        {
            for (int i = 0; i < _names.Count; i++) _names[i].gameObject.layer = _values[i].gameObject.layer = oObj.layer;
        };
        item.onTransparencyCallback += transparency =>
        {
            for (int i = 0; i < _names.Count; i++) _names[i].transparency = _values[i].transparency = transparency;
        };
    }

    public void onDestroy()
    {
        RemoveAllRow();
        _base.onDestroy();
    }

    private syvelinGui3dMeshText create_text(string value, Color color, TextAnchor anchor)
    {
        syvelinGui3dMeshText t = new syvelinGui3dMeshText(0);
        t.Init();
        t.gameObject.name = "_row" + _names.Count;
        t.gameObject.layer = item.layer;
        t.gameObject.transform.parent = item.transform;
        t.text = value;
        t.color = color;
        t.anchor = anchor;
        // New texts copy the item's current layer and transparency, because the change callbacks
        // cover only later changes.
        t.transparency = item.transparency;
        return t;
    }

    private void update_presentation()
    {
        // With no rows, the row height below would divide by a zero count.
        if (_names.Count == 0) return;
        Vector3 size = item.size;
        float margin = size.y * 0.05f;
        // Example: size (4, 2) with three rows gives margin 0.1, rowHeight 0.6 and rowSize (3.8,
        // 0.6), with rows at y -0.1, -0.7 and -1.3.
        float rowHeight = (size.y - margin * 2) / _names.Count;
        Vector3 rowSize = new Vector3(size.x - margin * 2, rowHeight, 0);
        for (int i = 0; i < _names.Count; i++)
        {
            Vector3 pos = new Vector3(margin, -(margin + rowHeight * i), zHeight);
            // A name and its value share the same box, and their MiddleLeft and MiddleRight
            // anchors put them at opposite ends.
            foreach (syvelinGui3dMeshText t in new[] { _names[i], _values[i] })
            {
                t.gameObject.transform.localPosition = pos;
                t.containerSize = rowSize;
                t.Update();
            }
        }
    }
}
