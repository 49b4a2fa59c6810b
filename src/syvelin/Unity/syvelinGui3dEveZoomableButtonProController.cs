/*
 * Keeps a list of child controls under a button base and, for children added with a placement,
 * recomputes their local position and size from that placement whenever the container is resized,
 * the map flag changes or Update runs. onAwake must run first, since it hooks the base's layer,
 * transparency and size callbacks that push those values down to the children. Children added
 * without a placement follow layer and transparency but are never moved.
 */
using System.Collections.Generic;
using UnityEngine;

namespace syvelin.Unity
{
    /// <summary>
    /// Container of the map area: a button-like base whose children are placed at a position and
    /// size. With IsMapComponents the position and size are fractions of the container (x to the
    /// right, y downwards from the top-left corner), so the children follow when the container is
    /// resized; otherwise they are local values. Layer and transparency pass on to the children.
    /// </summary>
    public class syvelinGui3dEveZoomableButtonProController : syvelinIGui3dEveZoomableButtonProController, syvelinIGui3dBaseController
    {
        /// <summary>
        /// The placement as given to addChildren, kept so it can be applied again to a new
        /// container size.
        /// </summary>
        private class Placement
        {
            public Vector3 position;
            public Vector2 size;
        }

        private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
        private List<syvelinIGui3dBaseController> _allItems = new List<syvelinIGui3dBaseController>();
        /// <summary>
        /// Only children added with a placement have an entry, and only these are moved by place.
        /// </summary>
        private Dictionary<syvelinIGui3dBaseController, Placement> _placements = new Dictionary<syvelinIGui3dBaseController, Placement>();
        private bool _isMapComponents;

        public syvelinIGui3dItem item { get { return _base.item; } }
        public syvelinIGui3dMeshText text { get { return _base.text; } }
        public float zHeight { get { return _base.zHeight; } }
        public List<syvelinIGui3dBaseController> allItems { get { return _allItems; } }

        public bool IsMapComponents
        {
            get { return _isMapComponents; }
            // Places every child again at once, because the same stored values now mean fractions
            // instead of local units, or the reverse.
            set { _isMapComponents = value; update_presentation(); }
        }

        public Texture2D backgroundImage
        {
            get { return _base.item.mesh.texture; }
            set
            {
                _base.item.mesh.texture = value;
                // Setting a texture resets the mesh tint to white; clearing the texture leaves the
                // colour as it was.
                if (value != null) _base.item.mesh.color = Color.white;
            }
        }

        public bool isZoomableAreaGesturable
        {
            get { return _base.item.isGesturable; }
            set { _base.item.isGesturable = value; }
        }

        public void addChildren(syvelinIGui3dBaseController children)
        {
            // Parented to the base so it moves with it, and given its layer now; later layer
            // changes reach it through the callback set in onAwake.
            children.item.transform.parent = _base.item.transform;
            children.item.layer = _base.item.layer;
            _allItems.Add(children);
        }

        public void addChildren(syvelinIGui3dBaseController children, Vector3 position, Vector2 size)
        {
            addChildren(children);
            // Adding the same child again replaces its placement, while _allItems gets it a second
            // time.
            _placements[children] = new Placement { position = position, size = size };
            place(children);
        }

        public void removeAllComponents()
        {
            foreach (syvelinIGui3dBaseController child in _allItems)
                GameObject.Destroy(child.item.gameObject);
            _allItems.Clear();
            _placements.Clear();
        }

        public void Update()
        {
            _base.Update();
            update_presentation();
        }

        public void onAwake(MonoBehaviour behaviour)
        {
            _base.onAwake(behaviour);
            _base.onGfxStateCallback += (sender, eState) => { };
            _base.text.text = "";
            item.onLayerChangedCallback += (oObj, previousLayer) => { foreach (syvelinIGui3dBaseController child in _allItems) child.item.layer = oObj.layer; };
            item.onTransparencyCallback += transparency => { foreach (syvelinIGui3dBaseController child in _allItems) child.item.transparency = transparency; };
            item.onSizeChangedCallback += (oObj, newSize, previousSize) => update_presentation();
        }

        public void onDestroy()
        {
            _base.onDestroy();
        }

        private void place(syvelinIGui3dBaseController child)
        {
            Placement p = _placements[child];
            Vector3 scale = _isMapComponents ? _base.item.size : Vector3.one;
            // In map mode y is negated so that a positive fraction goes down: for a 200 x 100
            // container, position (0.5, 0.25) gives local (100, -25) and size (0.1, 0.2) gives
            // (20, 20). z is never scaled.
            child.item.transform.localPosition = new Vector3(p.position.x * scale.x, (_isMapComponents ? -p.position.y : p.position.y) * scale.y, p.position.z);
            child.item.size = new Vector3(p.size.x * scale.x, p.size.y * scale.y, 0);
        }

        private void update_presentation()
        {
            foreach (syvelinIGui3dBaseController child in _placements.Keys)
                place(child);
        }
    }
}
