/*
 * Shows one level of a syvelin.Tree as a scrollable vertical list of rows on top of a button-style
 * base item, and lets the user step down into child nodes. onAwake must run first, because it
 * wakes the base controller, subscribes to the base item's screen, layer, size and transparency
 * changes, and creates the list. setTree rebuilds the rows from a node's children. Clicking a row
 * with children calls setTree again for that child, while clicking a leaf raises onElementClicked.
 * update_presentation runs from Update, screen and size changes and setTree, and fits the list to
 * the base item and stripes the rows.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using syvelin;
using static syvelin.Eden.SceneGraph;

public class syvelinGui3dEveTreeNavigatorProController : syvelinIGui3dEveTreeNavigatorProController {

  #region Properties
  public syvelinIGui3dItem item {

    get { return _base.item; }
  }

  public syvelinIGui3dMeshText text {

    get { return _base.text; }
  }

  /// <summary>
  /// Adds the -0.001 offset stored in onAwake to the base item's depth, which matches the list's z
  /// placement in front of the background.
  /// </summary>
  public float zHeight {

    get { return _base.zHeight + _zHeight; }
  }
  #endregion


  #region Private
  #endregion


  #region Protected
  #endregion


  #region Public
  #endregion


  #region MonoBehaviour Functions
  public void Update() {

    _base.Update();

    update_presentation();
  }
  #endregion


  public syvelin.Tree currentNode { get { return _currentNode; } }

  public syvelinIGui3dEveTreeNavigatorProEvent onElementClicked { set { _onElementClicked = value; } get { return _onElementClicked; } }

  public void onAwake(MonoBehaviour behaviour) {

    // The base controller must wake first, since item and text forward to it and are used just
    // below.
    _base.onAwake(behaviour);

    _base.onGfxStateCallback += onGfxState;

    _base.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
    _base.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
    item.onScreenChangedCallback += onScreenChanged;
    item.onLayerChangedCallback += onLayerChanged;
    item.onSizeChangedCallback += onSizeChanged;
    item.onTransparencyCallback += onTransparencyChanged;

    text.anchor = TextAnchor.MiddleLeft;
    text.text = "";
    text.Update();

    Vector3 lPos = Vector3.zero;

    lPos.z = -0.001f;

    _list = syvelin.Unity.Gui.System.CreateList();
    _list.item.transform.parent = _base.item.transform;
    _list.item.mesh.texture = null;
    _list.item.mesh.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    _list.item.name = "_list";
    _list.horizontal = false;
    _list.scrollBar.item.isActive = true;
    _list.outline = false;
    _list.centerItems = false;
    _list.scrollable = true;

    _zHeight = lPos.z;
  }

  public void onDestroy() {

    _base.onDestroy();
  }

  private void onScreenChanged(float w, float h) {

    update_presentation();
  }

  private void onLayerChanged(GameObject oObj, int previousLayer) {

    _list.item.layer = oObj.layer;
  }

  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize) {

    update_presentation();
  }

  private void onTransparencyChanged(float transparency) {

    _list.item.transparency = transparency;
  }

  private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) {

  }

  private void update_presentation() {

    // The background texture's vertical size is the item height measured in row heights, so a
    // 300-high item with 60-high rows gets 5.
    _base.item.mesh.textureSize = new Vector2(1.0f, _base.item.size.y / msUtility.CalculateHeightRow(0.0f));

    _list.item.size = _base.item.size;
    // The list takes the base item's size, so both differences are zero and the list sits at (0,
    // 0, -0.001).
    _list.item.transform.localPosition = new Vector3((_base.item.size.x - _list.item.size.x) / 2.0f, -(_base.item.size.y - _list.item.size.y) / 2.0f, -0.001f);

    // Rows alternate skin colours starting with A, so three rows get A, B, A.
    Boolean odd = true;
    foreach (syvelinIGui3dBaseController child in _list.children) {

      if (odd == true) {

        child.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
      }
      else {

        child.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
      }

      odd = !odd;
    }

    _list.Reorder(false);
    _list.Update();
  }

  public void setTree(syvelin.Tree tree, syvelin.Unity.ResourcesManager resources, msUtility.EInterfaceLayer interfaceLayer) {

    Int32 count = 0;

    // A null or childless node leaves the current node and the shown rows unchanged.
    if (tree == null || tree.children.Count == 0) return;

    _currentNode = tree;

    // Old rows are removed before the new level is built, and this also happens when a row click
    // re-enters setTree.
    _list.RemoveAllItems(true);

    foreach (var eNode in tree.children) {

      syvelinIGui3dEveRowUserProController l_Item = msFactory.CreateRowUser("test");

      l_Item.data = new CheckInUser();
      // The row's ID is its index among tree.children, and the click handlers parse it back to
      // look up the same child.
      l_Item.data.ID = count.ToString();

      if (eNode is syvelin.Eden.SceneGraph.Base) {

        syvelin.Eden.SceneGraph.Base baseNode = eNode as syvelin.Eden.SceneGraph.Base;
        l_Item.item.name = baseNode.name;
        l_Item.text.text = baseNode.name;

        // Only nodes that have both an icon and children get one, built from the first icon's
        // texture, size, offset and optional colour, with the same values passed twice to Init.
        if (baseNode.icons.Count > 0 && eNode.children.Count > 0) {

          IconModel tmpIconModel = new IconModel();

          Texture2D tmpTexture2D = resources.GetTexture2D(baseNode.icons[0].srcId);
          Vector3 tmpV_SIZE = new Vector3(baseNode.icons[0].textureTransform.size[0], baseNode.icons[0].textureTransform.size[1]);
          Vector3 tmpV_OFFSET = new Vector3(baseNode.icons[0].textureTransform.offset[0], baseNode.icons[0].textureTransform.offset[1]);
          Color32 tmpCol_COLOR = Color.white;

          if (baseNode.icons[0].enableColors) {

            tmpCol_COLOR = new Color32(
              baseNode.icons[0].color.r,
              baseNode.icons[0].color.g,
              baseNode.icons[0].color.b,
              baseNode.icons[0].color.a
            );
          }

          tmpIconModel.Init(tmpTexture2D, tmpV_SIZE, tmpV_OFFSET, tmpCol_COLOR, tmpTexture2D, tmpV_SIZE, tmpV_OFFSET, tmpCol_COLOR, "", false);

          l_Item.SetIcon(tmpIconModel);
        }

        l_Item.text.Update();

        msUtility.EInterfaceType iType = msUtility.EInterfaceType.List;

        if (baseNode.scene.isGuiMapStyle) {
          iType = msUtility.EInterfaceType.Map;
        }

        // A row is disabled when its node type is not drawable for the given interface layer; the
        // check uses Map for scenes in GUI map style and List otherwise.
        l_Item.IsDisable = !msUtility.IsDrawable(baseNode.eType, iType, interfaceLayer);
      }

      if (eNode.children.Count > 0) l_Item.baseItemRow.isArrowSubMenuVisible = true;

      l_Item.baseItemRow.Update();
      _list.AddItem(l_Item, null);

      if (eNode.children.Count > 0) {

        // The closure keeps this level's tree, passes the parsed index to tree.GetChildByIndex and
        // opens the result with setTree.
        l_Item.onClickedCallback = delegate (syvelinIGui3dEveRowUserProController sender) {

          this.setTree(tree.GetChildByIndex(int.Parse(sender.data.ID)), resources, interfaceLayer);
        };
      }
      else {

        l_Item.onClickedCallback = delegate (syvelinIGui3dEveRowUserProController sender) {

          // Disabled leaves do nothing, and enabled ones hand the child, cast to Base, to
          // onElementClicked when a handler is set.
          if (!sender.IsDisable) {

            if (_onElementClicked != null) {

              _onElementClicked(this, tree.GetChildByIndex(int.Parse(sender.data.ID)) as Base);
            }
          }
        };
      }

      count++;
    }

    this.update_presentation();
  }

  #region Private
  private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
  private syvelinIGui3dListProController _list;
  private float _zHeight;
  private syvelin.Tree _currentNode;
  private syvelinIGui3dEveTreeNavigatorProEvent _onElementClicked;

  #endregion
}
