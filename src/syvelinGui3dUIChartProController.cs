/*
 * Drives a chart built on a canvas base item. onAwake creates the base, subscribes to its screen,
 * layer, size and transparency events, clears its text and adds one dataset named "Test". Each
 * dataset clones three skin materials: line, inner fill and point. onDestroy destroys every cloned
 * material and then tears down the base. CreateChart adds a child GameObject with a stretching
 * RectTransform under the mesh canvas. _graphGO stays null until that method runs.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class syvelinGui3dUIChartProController : syvelinIGui3dUIChartProController, syvelinIGui3dBaseController
{
    public syvelinIGui3dItem item { get { return _baseItem.item; } }

    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }

    public float zHeight { get { return _zHeight; } }

    public void Update()
    {
        update_presentation();
    }

    public void onAwake(MonoBehaviour behaviour)
    {
        Vector3 meshPosition = Vector3.zero;

        // item and text read _baseItem, so they can't be used before onAwake has run.
        _baseItem = new syvelinGui3dCanvasProController();
        _baseItem.onAwake(behaviour);
        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        _baseItem.text.text = "";
        _baseItem.text.Update();

        AddDataset("Test");

        // meshPosition is never moved from zero, so zHeight is 0.
        _zHeight = meshPosition.z;
    }

    public void onDestroy()
    {
        // Materials made with new Material are not freed along with the object, so each clone is
        // destroyed here before the base item.
        foreach (Material item in _lineMaterials)
        {
            DestroyMaterial(item);
        }

        foreach (Material item in _innerMaterials)
        {
            DestroyMaterial(item);
        }

        foreach (Material item in _pointMaterials)
        {
            DestroyMaterial(item);
        }

        _baseItem.onDestroy();
    }

    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // _graphGO exists only after CreateChart, so the layer is copied only when it is present.
        if (_graphGO != null)
        {
            _graphGO.layer = oObj.layer;
        }
        _baseItem.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        _baseItem.item.transparency = transparency;
    }

    void update_presentation()
    {
        _baseItem.Update();
    }

    /// <summary>
    /// Each call appends exactly one material to each list, so index i in all three lists belongs
    /// to the same dataset.
    /// </summary>
    void AddDataset(string name, bool isCurve = true)
    {
        syvelin.Console.WriteLine("ADD DATASET");
        Material lineMat = new Material(syvelin.Unity.Gui.System.skin.chartLineMaterial);
        Material innerMat = new Material(syvelin.Unity.Gui.System.skin.chartInnerMaterial);
        Material pointMat = new Material(syvelin.Unity.Gui.System.skin.chartPointMaterial);

        _lineMaterials.Add(lineMat);
        _innerMaterials.Add(innerMat);
        _pointMaterials.Add(pointMat);

        lineMat.SetColor("_ColorFrom", new Color32(64, 186, 240, 255));
        lineMat.SetColor("_ColorTo", new Color32(64, 186, 240, 255));
        // The fill uses the line's blue scaled by 0.8.
        innerMat.SetColor("_ColorFrom", msUtility.color32ToColor(new Color32(64, 186, 240, 255)) * 0.8f);
        innerMat.SetColor("_ColorTo", msUtility.color32ToColor(new Color32(64, 186, 240, 255)) * 0.8f);
        pointMat.SetColor("_ColorFrom", Color.white);
        pointMat.SetColor("_ColorTo", Color.white);
    }

    void CreateChart()
    {
        _graphGO = new GameObject();
        _graphGO.name = "ui.graphGO";
        _graphGO.transform.parent = _baseItem.meshCanvas.gameObject.transform;
        _graphGO.layer = _baseItem.item.layer;

        _graphRectTransform = _graphGO.AddComponent<RectTransform>();
        // Zero offsets with anchors from (0,0) to (1,1) make the rect fill its parent exactly.
        _graphRectTransform.offsetMin = _graphRectTransform.offsetMax = Vector2.zero;
        _graphRectTransform.anchorMin = new Vector2(0f, 0f);
        _graphRectTransform.anchorMax = new Vector2(1f, 1f);
    }

    void DestroyMaterial(Material item)
    {
        // If destroying one material throws, the exception is logged, so the caller's loop goes on
        // destroying the rest.
        try
        {
            GameObject.Destroy(item);
        }
        catch (Exception oEx)
        {
            syvelin.Console.WriteLine(oEx);
        }
    }

    syvelinGui3dCanvasProController _baseItem;
    GameObject _graphGO;
    RectTransform _graphRectTransform;

    List<Material> _lineMaterials = new List<Material>();
    List<Material> _innerMaterials = new List<Material>();
    List<Material> _pointMaterials = new List<Material>();

    float _zHeight = 0;
}
