/*
 * Keeps a background item, a centred text item and xCount x yCount child buttons, and lays the
 * buttons out as equal cells of the item's size. onAwake must run first, since it creates the base
 * and text items and hooks the size, screen, layer and transparency changes. CreateMatrix creates
 * or destroys buttons to match new counts, and update_presentation, called by Update and by those
 * callbacks, recomputes every cell. zHeight is the item's own depth plus the depth of a button.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Lays out a grid of buttons sized to the item, as syvelinGui3dEveButtonMatrixProController does with
/// preset buttons: button i sits in row i / xCount and column i % xCount.
/// </summary>
public class syvelinGui3dButtonMatrixProController : syvelinIGui3dButtonMatrixProController, syvelinIGui3dBaseController {
    MonoBehaviour _behaviour;
    syvelinGui3dItem _baseItem;
    syvelinGui3dMeshText _textItem;
    List<syvelinIGui3dButtonProController> _buttons = new List<syvelinIGui3dButtonProController>();
    /// <summary>
    /// Column and row counts; both start at zero, so there are no buttons until CreateMatrix runs.
    /// </summary>
    byte[] _matrix = new byte[2];
    float _offset = 0.9f;
    float _this_zHeight = 0;
    float _button_zHeight = 0;
    float _zHeight = 0;

    public List<syvelinIGui3dButtonProController> buttons { get { return _buttons; } }
    public syvelinIGui3dItem item { get { return _baseItem; } }
    public syvelinIGui3dMeshText text { get { return _textItem; } }
    public float zHeight { get { return _zHeight; } }
    public int count { get { return _buttons.Count; } }
    public byte xCount { get { return _matrix[0]; } }
    public byte yCount { get { return _matrix[1]; } }
    public byte maxCount { get { return (byte)Mathf.Max(_matrix[0], _matrix[1]); } }

    public void Update() { update_presentation(); }

    public void BestFit(Vector3 maxSize) {
        float max = Mathf.Max(_matrix[0], _matrix[1]);
        // The larger count fills its side of maxSize and the other side shrinks in proportion: 4 x
        // 2 in (10, 10) gives (10, 5).
        _baseItem.size = new Vector3((_matrix[0] / max) * maxSize.x, (_matrix[1] / max) * maxSize.y, 0);
        update_presentation();
    }

    public void CreateMatrix(byte xCount, byte yCount) {
        if (_matrix[0] == xCount && _matrix[1] == yCount)
            return;
        _matrix[0] = xCount;
        _matrix[1] = yCount;

        int matrix = _matrix[0] * _matrix[1];
        // Growing keeps the existing buttons and appends new ones, named by index and given the
        // item's parent, layer and transparency; shrinking destroys those past the new count, so
        // going from 6 to 4 removes buttons 4 and 5.
        if (matrix > _buttons.Count) {
            for (int b = _buttons.Count; b < matrix; b++) {
                syvelinIGui3dButtonProController btn = syvelin.Unity.Gui.System.CreateButton();
                btn.item.name = b.ToString();
                btn.item.transform.parent = _baseItem.transform;
                btn.item.transform.localPosition = new Vector3(0, 0, -0.001f);
                btn.item.layer = _baseItem.layer;
                btn.item.transparency = _baseItem.transparency;
                _button_zHeight = btn.item.zHeight;
                _buttons.Add(btn);
            }
        } else {
            for (int b = matrix; b < _buttons.Count; b++)
                GameObject.Destroy(_buttons[b].item.gameObject);
            _buttons.RemoveRange(matrix, _buttons.Count - matrix);
            // With no buttons left, the stacked depth is only the item's own.
            if (matrix == 0)
                _button_zHeight = 0;
        }
        _zHeight = _this_zHeight + _button_zHeight;
    }

    public syvelinIGui3dButtonProController GetButton(int id) {
        // An out-of-range id gives null, and GetButtonID gives -1 for a button that is not in the
        // grid.
        if (id < 0 || id >= _buttons.Count)
            return null;
        return _buttons[id];
    }

    public int GetButtonID(syvelinIGui3dButtonProController btn) { return _buttons.IndexOf(btn); }

    public void onAwake(MonoBehaviour behaviour) {
        _behaviour = behaviour;
        GameObject gObj = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        _baseItem.Init(gObj, gObj.GetComponent<BoxCollider>(), this, 0);
        _baseItem.onScreenChangedCallback += (w, h) => update_presentation();
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += (o, newSize, previousSize) => update_presentation();
        _baseItem.onTransparencyCallback += onTransparencyChanged;
        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = gObj.transform;
        _textItem.gameObject.transform.localPosition = new Vector3(0, 0, -0.001f);

        // The item sits at -0.002 and its text at -0.001 in local z.
        _this_zHeight = -0.002f;
        _zHeight = _this_zHeight + _button_zHeight;
    }

    public void onDestroy() {
        _textItem.Term();
        _baseItem.Term();
    }

    void onLayerChanged(GameObject oObj, int previousLayer) {
        _textItem.gameObject.layer = oObj.layer;
        foreach (syvelinIGui3dButtonProController btn in _buttons)
            btn.item.layer = oObj.layer;
    }

    void onTransparencyChanged(float transparency) {
        _textItem.transparency = transparency;
        foreach (syvelinIGui3dButtonProController btn in _buttons)
            btn.item.transparency = transparency;
    }

    void update_presentation() {
        Vector3 size = _baseItem.size;
        _textItem.containerSize = size;
        _textItem.Update();
        // Returns before any division by a count, and a count is zero whenever there are no
        // buttons.
        if (_buttons.Count == 0)
            return;

        Vector3 localScale = Vector3.one;
        // Starting one cell height above 0 lets the first row's step down land at y = 0; each
        // later row is one cell lower.
        Vector3 localPos = new Vector3(0, size.y / _matrix[1], _this_zHeight);
        size.x /= _matrix[0];
        size.y /= _matrix[1];
        float ratio = size.x / size.y;
        // The cell's longer side is scaled down: a 200 x 100 cell has ratio 2, so localScale
        // becomes (0.5, 1, 1), and with _offset 0.9 the mesh scale is (0.45, 0.9, 0.9).
        if (ratio < 1)
            localScale.y *= ratio;
        else
            localScale.x /= ratio;

        for (int i = 0; i < _buttons.Count; i++) {
            // Index i starts a new row when i % xCount is 0. For a 300 x 200 item at 3 x 2,
            // buttons 0 to 2 sit at x 0, 100 and 200 with y 0, and buttons 3 to 5 sit at y -100.
            if ((i % _matrix[0]) == 0) {
                localPos.y -= size.y;
                localPos.x = 0;
            } else {
                localPos.x += size.x;
            }
            _buttons[i].item.mesh.scale = localScale * _offset;
            _buttons[i].item.size = size;
            _buttons[i].item.transform.localPosition = localPos;
        }
    }
}
