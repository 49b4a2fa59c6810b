/*
 * Lays out a grid of preset buttons inside a 3D GUI item that also carries a centred text label.
 * onAwake builds the base item and the text mesh and records their depths. create_matrix adds or
 * destroys buttons so their number equals columns times rows, and best_fit sizes the base item to
 * the grid's aspect ratio. update_presentation splits the item into equal cells and places the
 * buttons row by row. zHeight combines this controller's depth with the depth of the last created
 * button, and layer and transparency changes are forwarded to the label and every button.
 */
using UnityEngine;

using System.Collections.Generic;

public class syvelinGui3dEveButtonMatrixProController : syvelinIGui3dEveButtonMatrixProController, syvelinIGui3dBaseController {
    #region Data Members

    MonoBehaviour _behaviour;
    syvelinGui3dItem _baseItem;
    syvelinGui3dMeshText _textItem;
    List<syvelinIGui3dEveButtonPresetProController> _buttons = new List<syvelinIGui3dEveButtonPresetProController>();
    /// <summary>
    /// Index 0 holds the column count and index 1 the row count; both start at 0, so no buttons
    /// exist until CreateMatrix.
    /// </summary>
    byte[] _matrix = new byte[2];
    /// <summary>
    /// Button meshes are scaled to 90% of their cell, which leaves a gap between neighbours.
    /// </summary>
    float _offset = 0.9f;
    float _this_zHeight = 0;
    float _button_zHeight = 0;
    float _zHeight = 0;

    #endregion

    #region Properties

    public List<syvelinIGui3dEveButtonPresetProController> buttons {
        get {
            return _buttons;
        }
    }

    public syvelinIGui3dItem item {
        get {
            return _baseItem;
        }
    }

    public syvelinIGui3dMeshText text {
        get {
            return _textItem;
        }
    }

    public float zHeight {
        get {
            return _zHeight;
        }
    }

    public int count {
        get {
            return _buttons.Count;
        }
    }

    public byte xCount {
        get {
            return _matrix[0];
        }
    }

    public byte yCount {
        get {
            return _matrix[1];
        }
    }

    /// <summary>
    /// The larger of the two counts, which always fits in a byte.
    /// </summary>
    public byte maxCount {
        get {
            return (byte)Mathf.Max(_matrix[0], _matrix[1]);
        }
    }

    #endregion

    #region Interface Implementations

    public void Update() {
        update_presentation();
    }

    public void BestFit(Vector3 maxSize) {
        best_fit(maxSize);
    }

    #endregion

    public void CreateMatrix(byte xCount, byte yCount) {
        create_matrix(xCount, yCount);
    }

    /// <summary>
    /// Out-of-range ids give null rather than throwing.
    /// </summary>
    public syvelinIGui3dEveButtonPresetProController GetButton(int id) {
        if (id < 0)
            return null;
        if (id >= _buttons.Count)
            return null;

        return _buttons[id];
    }

    /// <summary>
    /// Returns -1 for a button not in the list.
    /// </summary>
    public int GetButtonID(syvelinIGui3dEveButtonPresetProController btn) {
        return _buttons.IndexOf(btn);
    }

    #region Callbacks

    public void onAwake(MonoBehaviour behaviour) {
        _behaviour = behaviour;
        GameObject gObj = _behaviour.gameObject;

        _baseItem = new syvelinGui3dItem();
        // The base item is built on the behaviour's own object and given its BoxCollider.
        _baseItem.Init(gObj, gObj.GetComponent<BoxCollider>(), this, 0);

        _baseItem.onScreenChangedCallback += onScreenChanged;
        _baseItem.onLayerChangedCallback += onLayerChanged;
        _baseItem.onSizeChangedCallback += onSizeChanged;
        _baseItem.onTransparencyCallback += onTransparencyChanged;

        _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;
        _baseItem.mesh.texture = syvelin.Unity.Gui.System.skin.backgroundTexture;

        Vector3 localPos = new Vector3(0, 0, -0.001f);

        _textItem = new syvelinGui3dMeshText(0);
        _textItem.Init();
        _textItem.gameObject.name = "_textItem";
        _textItem.text = "";
        _textItem.anchor = TextAnchor.MiddleCenter;
        _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
        _textItem.gameObject.transform.parent = gObj.transform;
        _textItem.gameObject.transform.localPosition = localPos;

        // Buttons go one more step forward, to -0.002, in front of the label.
        localPos.z += -0.001f;
        _this_zHeight = localPos.z;

        _zHeight = _this_zHeight + _button_zHeight;
    }

    public void onDestroy() {
        _textItem.Term();
        _baseItem.Term();
    }

    void onScreenChanged(float w, float h) {
        update_presentation();
    }

    void onLayerChanged(GameObject oObj, int previousLayer) {
        _textItem.gameObject.layer = oObj.layer;
        for (int i = 0; i < _buttons.Count; i++) {
            _buttons[i].item.layer = oObj.layer;
        }
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {
        update_presentation();
    }

    void onTransparencyChanged(float transparency) {
        _textItem.transparency = transparency;
        for (int i = 0; i < _buttons.Count; i++) {
            _buttons[i].item.transparency = transparency;
        }
    }

    #endregion

    /// <summary>
    /// The same counts as before return at once, so repeated calls cost nothing. The product of two
    /// bytes is at most 65025, so the int cannot overflow.
    /// </summary>
    void create_matrix(byte xCount, byte yCount) {
        if (_matrix[0] == xCount && _matrix[1] == yCount)
            return;

        _matrix[0] = xCount;
        _matrix[1] = yCount;

        int matrix = _matrix[0] * _matrix[1];
        // A zero count in either direction destroys every button.
        if (matrix == 0) {
            for (int b = 0; b < _buttons.Count; b++) {
                GameObject.Destroy(_buttons[b].item.gameObject);
                _button_zHeight = 0;
            }

            _buttons.Clear();
        } else {
            Vector3 localPos = new Vector3(0, 0, -0.001f);

            // Growing keeps the existing buttons and appends new ones named by their index, each
            // copying the base item's layer and transparency. _button_zHeight takes the depth of
            // the last one made; shrinking leaves it unchanged.
            if (matrix > _buttons.Count) {
                for (int b = _buttons.Count; b < matrix; b++) {
                    syvelinIGui3dEveButtonPresetProController btn = msFactory.CreateButtonPreset();

                    btn.item.name = b.ToString();
                    btn.item.transform.parent = _baseItem.transform;
                    btn.item.transform.localPosition = localPos;

                    btn.item.layer = _baseItem.layer;
                    btn.item.transparency = _baseItem.transparency;

                    _button_zHeight = btn.item.zHeight;

                    _buttons.Add(btn);
                }
            } else {
                // Shrinking destroys the extra objects before removing them from the list.
                for (int b = matrix; b < _buttons.Count; b++) {
                    GameObject.Destroy(_buttons[b].item.gameObject);
                }

                _buttons.RemoveRange(matrix, _buttons.Count - matrix);
            }
        }

        _zHeight = _this_zHeight + _button_zHeight;
    }

    /// <summary>
    /// Keeps the grid's aspect ratio within maxSize. A 4 by 2 grid in (10, 10) gives a size of (10,
    /// 5), and z is always 0.
    /// </summary>
    void best_fit(Vector3 maxSize) {
        float width = _matrix[0];
        float height = _matrix[1];
        float max = Mathf.Max(_matrix[0], _matrix[1]);

        _baseItem.size = new Vector3((width / max) * maxSize.x, (height / max) * maxSize.y, 0 * maxSize.z);

        update_presentation();
    }

    void update_presentation() {
        Vector3 size = _baseItem.size;

        _textItem.containerSize = size;
        _textItem.Update();

        // Buttons exist only when both counts are non-zero, so the divisions below never divide by
        // zero.
        if (_buttons.Count > 0) {
            Vector3 localScale = Vector3.one;
            Vector3 localPos = Vector3.zero;
            localPos.z = _this_zHeight;

            size.x /= _matrix[0];
            size.y /= _matrix[1];
            // The mesh scale is made square within the cell. A 2 by 1 cell has ratio 2, so x
            // becomes 0.5 and, after _offset, the scale is (0.45, 0.9, 0.9).
            float ratio = size.x / size.y;
            if (ratio < 1) {
                localScale.y *= ratio;
            } else {
                localScale.x /= ratio;
            }

            // Starts one cell above zero so the first button, at index 0, lands at y = 0. With 3
            // columns, index 3 starts the next row at (0, -cell height).
            localPos.y = size.y;
            for (int i = 0; i < _buttons.Count; i++) {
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
}
