/*
 * Builds a table row whose right-hand part is a drop-down, with an invisible overlay button and a
 * text element at the same spot, all created in onAwake and parented under the base row's
 * transform. Most public members forward to the drop-down or the base row. The hide, disable and
 * text-only setters, and the base item's size and screen callbacks, funnel into
 * update_presentation, which lays the children out by visual style and reapplies transparency and
 * input. Timer and read-only modes decide whether input reaches the drop-down or the overlay
 * button. onAwake must run first, since the children stay null until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dEveRowDropDownProController : syvelinIGui3dEveRowDropDownProController, syvelinIGui3dBaseController
{
  /// <summary>
  /// Reads and writes the drop-down's selection; the setter also mirrors the chosen item's name
  /// into the text element.
  /// </summary>
  public int selectedItem
  {
    get { return (this._dropDown.selectedItem); }
    set
    {
      this._dropDown.selectedItem = value;
      // The text element is not bound to the drop-down, so without this copy text-only mode would
      // keep showing the previously selected name.
      if (this._isOnlyText)
      {
        this._textDrp.text.text = this._dropDown.GetItem(this._dropDown.selectedItem).name;
        this._textDrp.text.Update();
      }
      else
      {
        this._textDrp.text.text = "";
        this._textDrp.text.Update();
      }
    }
  }

  public int countItems
  {
    get { return (this._dropDown.countItems); }
  }

  public void ClearAllItems()
  {
    this._dropDown.ClearAllItems();
  }

  public void AddItem(string name)
  {
    this._dropDown.AddItem(name);
  }

  public void AddItem(string name, Color color)
  {
    this._dropDown.AddItem(name, color);
  }

  public void AddItem(string name, Texture2D texture, Vector4 textureTransform)
  {
    this._dropDown.AddItem(name, texture, textureTransform);
  }

  public void AddItem(string name, Color color, Texture2D texture, Vector4 textureTransform)
  {
    this._dropDown.AddItem(name, color, texture, textureTransform);
  }

  /// <summary>
  /// Hides the arrow and marks the drop-down mesh transparent. A later update_presentation sets
  /// both again from style, hide and interactivity, so this holds only until the next relayout.
  /// </summary>
  public void DisableDropDownArrow(bool disable)
  {
    this._dropDown.Arrow.item.isActive = !disable;
    this._dropDown.item.mesh.isTrasparent = disable;
  }

  public syvelinGui3dEveRowDropDownProEvent onSelectionChangedCallback
  {
    get { return (this._onSelectionChangedCallback); }
    set { this._onSelectionChangedCallback = value; }
  }

  public syvelinGui3dDropDownProController.Item GetItem(int index)
  {
    return (this._dropDown.GetItem(index));
  }

  public syvelinGui3dEveRowProController baseItemRow
  {
    get { return (this._baseItem); }
  }

  public syvelinIGui3dItem item
  {
    get { return (this._baseItem.item); }
  }

  public syvelinIGui3dMeshText text
  {
    get { return (this._baseItem.text); }
  }

  /// <summary>
  /// Outside timer mode, read-only turns the overlay button on and the drop-down off, so the list
  /// cannot open; the button's click handler forwards nothing unless timer mode is on. In timer
  /// mode the input flags set by isTimerMode are left alone.
  /// </summary>
  public bool isReadOnly
  {
    get { return (this._isReadOnly); }
    set
    {
      if (!this.isTimerMode)
      {
        this._dropDownOverButton.item.isInteractive = value;
        this._dropDown.item.isInteractive = !value;
      }

      // The arrow follows the drop-down's input state, including the state isTimerMode chose.
      if (this._dropDown.item.isInteractive)
      {
        this._dropDown.Arrow.item.isActive = true;
      }
      else
      {
        this._dropDown.Arrow.item.isActive = false;
      }

      this._isReadOnly = value;
    }
  }

  public bool isFeedbackBarVisible
  {
    get { return (this._baseItem.isFeedbackBarVisible); }
    set { this._baseItem.isFeedbackBarVisible = value; }
  }

  public bool isArrowSubMenuVisible
  {
    get { return (this._baseItem.isArrowSubMenuVisible); }
    set { this._baseItem.isArrowSubMenuVisible = value; }
  }

  public float zHeight
  {
    get { return (this._zHeight); }
  }

  public syvelinGui3dEveRowProEvent onClickedCallback
  {
    get { return (this._onClickedCallback); }
    set
    {
      // The previous handler is removed from the base row before the new one is added, so
      // assigning A and then B leaves only B subscribed rather than both.
      this._baseItem.onClickedCallback -= this._onClickedCallback;
      this._onClickedCallback = value;
      this._baseItem.onClickedCallback += value;
    }
  }

  public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
  {
    get { return (this._onClickComponentCallback); }
    set { this._onClickComponentCallback = value; }
  }

  public void Update()
  {
    // Layout runs first so the drop-down refreshes with its new size and position.
    update_presentation();
    this._dropDown.Update();
  }

  public bool IsHide
  {
    get { return (this._isHide); }
    set
    {
      // Only a real change triggers a relayout; assigning the current value does nothing.
      if (this._isHide != value)
      {
        this._isHide = value;
        this._baseItem.IsHide = value;
        this.update_presentation();
      }
    }
  }

  public bool IsDisable
  {
    get { return (this._isDisable); }
    set
    {
      if (this._isDisable != value)
      {
        this._isDisable = value;
        this._baseItem.IsDisable = value;
        this.update_presentation();
      }
    }
  }

  /// <summary>
  /// Read only by the IconStyle layout, and the setter does not relayout, so a change shows at the
  /// next update_presentation.
  /// </summary>
  public bool useTimerUI
  {
    get { return this._useTimerUI; }
    set { this._useTimerUI = value; }
  }

  public bool isTimerMode
  {
    get { return this._isTimerMode; }
    set
    {
      this._isTimerMode = value;
      // When not read-only, timer mode moves input from the drop-down to the overlay button, so a
      // click reaches onClickComponentCallback instead of opening the list. When read-only, the
      // read-only arrangement stays. The arrow is not updated here.
      if (!this._isReadOnly)
      {
        this._dropDownOverButton.item.isInteractive = value;
        this._dropDown.item.isInteractive = !value;
      }
    }
  }

  public bool isOnlyText
  {
    get { return (this._isOnlyText); }
    set
    {
      // Shows the text element in place of the drop-down and fills it with the selected name.
      // _isOnlyText is set before update_presentation because that method reads isOnlyText.
      this._textDrp.item.isActive = value;
      this._dropDown.item.isActive = !value;

      if (value)
      {
        this._textDrp.text.text = this._dropDown.GetItem(this._dropDown.selectedItem).name;
        this._textDrp.text.Update();
      }
      else
      {
        this._textDrp.text.text = "";
        this._textDrp.text.Update();
      }

      this._isOnlyText = value;
      this.update_presentation();
    }
  }

  public void onAwake(MonoBehaviour behaviour)
  {
    this._behaviour = behaviour;

    // The base row must be awake first, since the callbacks below hang on its item.
    this._baseItem.onAwake(behaviour);

    // Delegate.Combine appends these handlers to any already on the base item, so size, screen,
    // layer and transparency changes of the row reach the children.
    this._baseItem.item.onScreenChangedCallback = (syvelinOnScreenChangedCallback) Delegate.Combine(this._baseItem.item.onScreenChangedCallback, new syvelinOnScreenChangedCallback(this.onScreenChanged));
    this._baseItem.item.onLayerChangedCallback = (syvelinOnLayerChangedCallback) Delegate.Combine(this._baseItem.item.onLayerChangedCallback, new syvelinOnLayerChangedCallback(this.onLayerChanged));
    this._baseItem.item.onSizeChangedCallback = (syvelinOnSizeChangedCallback) Delegate.Combine(this._baseItem.item.onSizeChangedCallback, new syvelinOnSizeChangedCallback(this.onSizeChanged));
    this._baseItem.item.onTransparencyCallback = (syvelinOnTransparencyCallback) Delegate.Combine(this._baseItem.item.onTransparencyCallback, new syvelinOnTransparencyCallback(this.onTransparencyChanged));

    this._baseItem.overflowScale = new Vector3(0.45f, 1);

    // This z offset gives the children their depth relative to the row and is exposed through
    // zHeight.
    Vector3 coords = new Vector3(0, 0, -0.001f);

    this._dropDown = syvelin.Unity.Gui.System.CreateDropDown();
    this._dropDown.item.name = "_dropDown";
    this._dropDown.item.gameObject.transform.parent = this._baseItem.item.transform;
    this._dropDown.item.gameObject.transform.localPosition = new Vector3(this._dropDown.item.gameObject.transform.localPosition.x, this._dropDown.item.gameObject.transform.localPosition.y, coords.z);
    this._dropDown.item.mesh.texture = null;
    this._dropDown.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Normal;
    // Re-raises the drop-down's selection change with this controller as sender.
    this._dropDown.onSelectionChangedCallback += sender =>
    {
      if (this._onSelectionChangedCallback != null)
        this._onSelectionChangedCallback(this);
    };
    this._dropDown.item.mesh.cornerMask = 15;
    this._dropDown.item.mesh.cornerRadius = 0.01f;
    this._dropDown.item.mesh.cornerResolution = 10;
    this._dropDown.item.mesh.Update();

    // The overlay button has an empty mesh and no label and starts non-interactive; it only gets
    // input through isReadOnly or isTimerMode.
    this._dropDownOverButton = syvelin.Unity.Gui.System.CreateButton();
    this._dropDownOverButton.item.name = "_dropDownOverButton";
    this._dropDownOverButton.item.gameObject.transform.parent = this._baseItem.item.transform;
    this._dropDownOverButton.item.gameObject.transform.localPosition = new Vector3(this._dropDown.item.gameObject.transform.localPosition.x, this._dropDown.item.gameObject.transform.localPosition.y, coords.z);
    this._dropDownOverButton.item.mesh.isEmpty = true;
    this._dropDownOverButton.item.isInteractive = false;
    this._dropDownOverButton.text.text = "";
    this._dropDownOverButton.text.Update();
    this._dropDownOverButton.onClickedCallback += sender =>
    {
      // Clicks are forwarded only in timer mode on a writable row.
      if (this._isTimerMode && !this._isReadOnly && this._onClickComponentCallback != null)
      {
        this._onClickComponentCallback();
      }
    };

    // The text element starts inactive with a clear mesh color; isOnlyText activates it.
    this._textDrp = syvelin.Unity.Gui.System.CreateText();
    this._textDrp.item.name = "_textDrp";
    this._textDrp.item.mesh.texture = null;
    this._textDrp.item.mesh.color = Color.clear;
    this._textDrp.item.mesh.Update();
    this._textDrp.item.transform.parent = this._baseItem.item.transform;
    this._textDrp.text.anchor = TextAnchor.MiddleLeft;
    this._textDrp.text.text = "";
    this._textDrp.text.Update();
    this._textDrp.item.isActive = false;

    this._zHeight = coords.z;
  }

  public void onDestroy()
  {
    this._baseItem.onDestroy();
  }

  private void onScreenChanged(float w, float h)
  {
    this.update_presentation();
  }

  private void onLayerChanged(GameObject oObj, int previousLayer)
  {
    // Keeps the text element and drop-down on the row's new layer.
    this._textDrp.item.layer = this._dropDown.item.layer = oObj.layer;
  }

  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
  {
    // Any size change relays out the children against the new row size.
    this.update_presentation();
  } 

  /// <summary>
  /// When disabled, the opacity is scaled by the skin's disable factor. For example, with
  /// transparency 0.2 and factor 0.5 the children get 1 - 0.8 * 0.5 = 0.6.
  /// </summary>
  private void onTransparencyChanged(float transparency)
  {
    if (this._isDisable)
    {
      this._textDrp.item.transparency = this._dropDown.item.transparency = 1 - (1 - transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
    }
    else
    {
      this._textDrp.item.transparency = this._dropDown.item.transparency = transparency;
    }
  }

  /// <summary>
  /// Sets background and drop-down visibility, places the children for the current visual style,
  /// then reapplies hide, disable and font state and refreshes everything.
  /// </summary>
  private void update_presentation()
  {
    // Background and drop-down visibility are driven by text-only mode only while the row still
    // has a background or text-only mode took it. A background the caller removed stays removed
    // and the drop-down stays as it was.
    if (!this._baseItem.withoutBackground || this._textOnlyTookBackground)
    {
      if (isOnlyText)
      {
        this._dropDown.item.isActive = false;
        this._baseItem.withoutBackground = true;
      }
      else
      {
        this._dropDown.item.isActive = true;
        this._baseItem.withoutBackground = false;
      }
      this._textOnlyTookBackground = isOnlyText;
    }

    // Styles not listed keep the previous positions and sizes.
    switch (this.item.eVisualStyle)
    {
      case syvelinGui3dItem.EVisualStyle.RowStyle:
      {
        // Net effect: the arrow is visible exactly when the drop-down accepts input.
        if (!this._dropDown.Arrow.item.isActive)
        {
          this._dropDown.Arrow.item.isActive = true;
        }

        if (!this._dropDown.item.isInteractive)
        {
          this._dropDown.Arrow.item.isActive = false;
        }

        Vector3 sizeThis = this._baseItem.item.size;
        this._dropDown.item.size = new Vector3(sizeThis.x * 0.06f, sizeThis.x * 0.06f, 0);
        this._dropDown.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
        this._dropDown.text.Update();
        Vector3 oPos = this._dropDown.item.gameObject.transform.localPosition;
        // Drop-down takes half the row width less a quarter row height, half the height,
        // right-aligned with that quarter-height margin. With row 1.0 x 0.2 and row height 0.2:
        // size 0.45 x 0.1, position x = 1.0 - 0.45 - 0.05 = 0.5, y = -0.1 + 0.05 = -0.05.
        this._dropDown.item.size = new Vector3(sizeThis.x / 2f - msUtility.CalculateHeightRow(0) / 4f, sizeThis.y / 2f, 0);
        this._dropDown.item.gameObject.transform.localPosition = new Vector3(sizeThis.x - this._dropDown.item.size.x - msUtility.CalculateHeightRow(0) / 4f, -sizeThis.y / 2f + this._dropDown.item.size.y / 2f, oPos.z);
        this._dropDownOverButton.item.size = new Vector3(sizeThis.x / 2f - msUtility.CalculateHeightRow(0) / 4f, sizeThis.y / 2f, 0);
        // Same rectangle as the drop-down, but 0.002 further along z so the two do not share a
        // depth.
        this._dropDownOverButton.item.gameObject.transform.localPosition = new Vector3(sizeThis.x - this._dropDownOverButton.item.size.x - msUtility.CalculateHeightRow(0) / 4f, -sizeThis.y / 2f + this._dropDownOverButton.item.size.y / 2f, oPos.z - 0.002f);
        this._textDrp.item.size = this._dropDownOverButton.item.size;
        this._textDrp.item.transform.localPosition = this._dropDown.item.gameObject.transform.localPosition;
        this._textDrp.text.overflow = false;

        // The label offset and drop-down width go to TextOverFlowScale with the row width, so the
        // label is scaled against the space the drop-down takes.
        List<float> size = new List<float>();
        size.Add(this._baseItem.text.offset.x);
        size.Add(this._dropDown.item.size.x);

        this._baseItem.overflowScale = msUtility.TextOverFlowScale(size, this._baseItem.item.size.x);
        this._baseItem.text.Update();
      }
        break;
      case syvelinGui3dItem.EVisualStyle.IconStyle:
      {
        // Without timer UI the drop-down becomes a clear square the height of the row, centred
        // horizontally, with no arrow. With row 0.4 x 0.2: square 0.2, x = (0.4 - 0.2) / 2 = 0.1,
        // y = -0.1 + 0.1 = 0.
        if (!this._useTimerUI)
        {
          Vector3 sizeThis = this._baseItem.item.size;
          this._dropDown.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
          this._dropDown.text.Update();
          this._dropDown.item.mesh.color = Color.clear;
          this._dropDown.item.mesh.Update();
          Vector3 posFix = this._dropDown.item.gameObject.transform.localPosition;
          this._dropDown.item.size = new Vector3(sizeThis.y, sizeThis.y, 0);
          this._dropDown.item.gameObject.transform.localPosition = new Vector3((this._baseItem.item.size.x - this._dropDown.item.size.x) / 2f, -sizeThis.y / 2f + this._dropDown.item.size.y / 2f, posFix.z);
          if (this._dropDown.Arrow.item.isActive)
          {
            this._dropDown.Arrow.item.isActive = false;
          }

          this._dropDownOverButton.item.size = new Vector3(sizeThis.y, sizeThis.y, 0);
          this._dropDownOverButton.item.gameObject.transform.localPosition = new Vector3((this._baseItem.item.size.x - this._dropDownOverButton.item.size.x) / 2f, -sizeThis.y / 2f + this._dropDownOverButton.item.size.y / 2f, posFix.z - 0.002f);
          this._textDrp.item.size = sizeThis;
          this._textDrp.item.transform.localPosition = new Vector3(0, 0, -0.005f);
          this._textDrp.text.overflow = true;
        }
        else
        {
          // With timer UI the drop-down is five sixths of the row wide and half as tall, centred
          // horizontally. With row 0.6 x 0.2: size 0.5 x 0.1, x = 0.05, y = -0.05. Mesh color and
          // arrow are not changed here.
          Vector3 sizeThis = this._baseItem.item.size;
          this._dropDown.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
          this._dropDown.text.Update();
          Vector3 posFix = this._dropDown.item.gameObject.transform.localPosition;
          this._dropDown.item.size = new Vector3(sizeThis.x - sizeThis.x / 6f, sizeThis.y / 2f, 0);
          this._dropDown.item.gameObject.transform.localPosition = new Vector3((this._baseItem.item.size.x - this._dropDown.item.size.x) / 2f, -sizeThis.y / 2f + this._dropDown.item.size.y / 2f, posFix.z);
          this._dropDownOverButton.item.size = new Vector3(sizeThis.x - sizeThis.x / 6f, sizeThis.y / 2f, 0);
          this._dropDownOverButton.item.gameObject.transform.localPosition = new Vector3((this._baseItem.item.size.x - this._dropDownOverButton.item.size.x) / 2f, -sizeThis.y / 2f + this._dropDownOverButton.item.size.y / 2f, posFix.z - 0.002f);
          this._textDrp.item.size = sizeThis;
          this._textDrp.item.transform.localPosition = new Vector3(0, 0, -0.005f);
          this._textDrp.text.overflow = false;
        }

        this._textDrp.text.anchor = TextAnchor.UpperLeft;
        this._textDrp.text.Update();
      }
        break;
      case syvelinGui3dItem.EVisualStyle.SummaryStyle:
      {
        // Same square as IconStyle without timer UI, but the text element is sized and placed on
        // the drop-down rather than the whole row.
        Vector3 sizeThis = this._baseItem.item.size;
        this._dropDown.text.fontSize = msUtility.CalculateHeightRow(0) * 0.3f;
        this._dropDown.text.Update();
        this._dropDown.item.mesh.color = Color.clear;
        this._dropDown.item.mesh.Update();
        Vector3 posFix = this._dropDown.item.gameObject.transform.localPosition;
        this._dropDown.item.size = new Vector3(sizeThis.y, sizeThis.y, 0);
        this._dropDown.item.gameObject.transform.localPosition = new Vector3((this._baseItem.item.size.x - this._dropDown.item.size.x) / 2f, -sizeThis.y / 2f + this._dropDown.item.size.y / 2f, posFix.z);
        this._dropDownOverButton.item.size = new Vector3(sizeThis.y, sizeThis.y, 0);
        this._dropDownOverButton.item.gameObject.transform.localPosition = new Vector3((this._baseItem.item.size.x - this._dropDownOverButton.item.size.x) / 2f, -sizeThis.y / 2f + this._dropDownOverButton.item.size.y / 2f, posFix.z - 0.002f);
        this._textDrp.item.size = this._dropDownOverButton.item.size;
        this._textDrp.item.transform.localPosition = this._dropDown.item.gameObject.transform.localPosition;
        this._textDrp.text.overflow = false;

        if (this._dropDown.Arrow.item.isActive)
        {
          this._dropDown.Arrow.item.isActive = false;
        }
      }
        break;
    }

    // Hiding only flags the meshes of the drop-down, its icon and the text element; the overlay
    // button is not touched.
    if (this._isHide)
    {
      this._dropDown.item.mesh.isTrasparent = true;
      this._dropDown.icon.item.mesh.isTrasparent = true;
      this._textDrp.item.mesh.isTrasparent = true;
    }
    else
    {
      this._dropDown.item.mesh.isTrasparent = false;
      this._dropDown.icon.item.mesh.isTrasparent = false;
      this._textDrp.item.mesh.isTrasparent = false;
    }

    if (this._isDisable)
    {
      // Same disable formula as onTransparencyChanged, applied to the base row's current
      // transparency.
      this._dropDown.item.transparency = 1 - (1 - this._baseItem.item.transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);

      this._baseItem.IsDisable = IsDisable;
      this._dropDown.item.isInteractive = false;
    }
    else
    {
      this._dropDown.item.transparency = this._baseItem.item.transparency;
      // A read-only row keeps its drop-down non-interactive even when enabled.
      if (!this._isReadOnly)
      {
        this._baseItem.IsDisable = IsDisable;
        this._dropDown.item.isInteractive = true;
      }
    }

    this._dropDown.Update();

    this._baseItem.item.eVisualStyle = this.item.eVisualStyle;
    this._baseItem.Update();
    // Font size is taken from the text element's size, so it must follow the layout above that set
    // that size.
    this._textDrp.text.fontSize = msUtility.CalculateFontSize(this._textDrp.item.size, msUtility.EFontSize.large, 1f);
    this._textDrp.text.Update();
    this._textDrp.Update();
  }

  /// <summary>
  /// Ignored on a read-only row. A later update_presentation on an enabled, writable row makes the
  /// drop-down interactive again.
  /// </summary>
  public void DisableAllInteraction(bool value)
  {
    if (!this._isReadOnly)
    {
      this._disableAllInteraction = value;
      this.item.isInteractive = !value;
      this._dropDown.item.isInteractive = !value;
    }
  }

  #region Member Variables

  private MonoBehaviour _behaviour;
  /// <summary>
  /// Created with the controller, so it exists before onAwake, unlike the three children below.
  /// </summary>
  private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
  private syvelinIGui3dDropDownProController _dropDown;
  private syvelinIGui3dButtonProController _dropDownOverButton;
  private syvelinIGui3dTextProController _textDrp;
  private syvelinGui3dEveRowDropDownProEvent _onSelectionChangedCallback;
  private float _zHeight;
  private bool _isReadOnly;

  private syvelinGui3dEveRowProEvent _onClickedCallback;
  private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;

  private bool _isHide;
  private bool _isDisable;
  private bool _useTimerUI;
  private bool _isTimerMode;
  private bool _isOnlyText;
  private bool _disableAllInteraction;
  /// <summary>
  /// True while text-only mode is the reason the background is off, so leaving text-only mode
  /// restores only a background it removed.
  /// </summary>
  private bool _textOnlyTookBackground;

  #endregion
}
