/*
 * Builds a table row with a button on its right that opens a form or, in timer mode, reports a
 * component click. onAwake creates the button under the base row's transform and hooks the row's
 * callbacks. The hide and disable setters, and size and screen changes, call update_presentation,
 * which places the button by visual style and sets its transparency and input. SetIcon gives the
 * button its texture.
 */
using System.Collections.Generic;
using UnityEngine;


public class syvelinGui3dEveRowFormProController : syvelinIGui3dEveRowFormProController, syvelinIGui3dBaseController
{
  public syvelinGui3dEveRowFormProEvent onFormPopUpClick
  {
    get { return (this._onFormPopUpClick); }
    set { this._onFormPopUpClick = value; }
  }

  public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
  {
    get { return (this._onClickComponentCallback); }
    set { this._onClickComponentCallback = value; }
  }

  #region Properties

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

  public float zHeight
  {
    get { return (this._zHeight); }
  }

  #endregion

  #region Behaviour Method

  public void Update()
  {
    this.update_presentation();
  }

  public bool IsHide
  {
    get { return (this._isHide); }
    set
    {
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
  /// Read only by the button's click handler; changing it does not relayout.
  /// </summary>
  public bool isTimerMode
  {
    get { return this._isTimerMode; }
    set { this._isTimerMode = value; }
  }

  public void onAwake(MonoBehaviour behaviour)
  {
    // The base row must be awake before its item callbacks are hooked below.
    this._baseItem.onAwake(behaviour);

    this._baseItem.item.onScreenChangedCallback = (syvelinOnScreenChangedCallback) System.Delegate.Combine(this._baseItem.item.onScreenChangedCallback, new syvelinOnScreenChangedCallback(this.onScreenChanged));
    this._baseItem.item.onLayerChangedCallback = (syvelinOnLayerChangedCallback) System.Delegate.Combine(this._baseItem.item.onLayerChangedCallback, new syvelinOnLayerChangedCallback(this.onLayerChanged));
    this._baseItem.item.onSizeChangedCallback = (syvelinOnSizeChangedCallback) System.Delegate.Combine(this._baseItem.item.onSizeChangedCallback, new syvelinOnSizeChangedCallback(this.onSizeChanged));
    this._baseItem.item.onTransparencyCallback = (syvelinOnTransparencyCallback) System.Delegate.Combine(this._baseItem.item.onTransparencyCallback, new syvelinOnTransparencyCallback(this.onTransparencyChanged));

    this._baseItem.text.anchor = TextAnchor.MiddleLeft;
    this._baseItem.item.mesh.textureSize = new Vector2(1, 2);

    Vector3 coords = new Vector3(0, 0, -0.001f);

    this._formButton = syvelin.Unity.Gui.System.CreateButton();
    this._formButton.item.gameObject.transform.parent = this._baseItem.item.transform;
    this._formButton.text.text = "";
    // Assignment, not +=, so it replaces any gfx-state handler the button had with one that does
    // nothing.
    this._formButton.onGfxStateCallback = delegate(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState) { };


    // Outside timer mode a click raises onFormPopUpClick with this row as sender; in timer mode it
    // raises onClickComponentCallback instead.
    this._formButton.onClickedCallback += sender =>
    {
      if (!this._isTimerMode)
      {
        if (this._onFormPopUpClick != null)
        {
          this._onFormPopUpClick(this);
        }
      }
      else
      {
        if (this._onClickComponentCallback != null)
        {
          this._onClickComponentCallback();
        }
      }
    };

    // Exposes the -0.001 depth offset used for the children.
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
    // Keeps the button on the row's layer.
    this._formButton.item.layer = this._baseItem.item.layer = oObj.layer;
  }

  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
  {
    this.update_presentation();
  }

  private void onTransparencyChanged(float transparency)
  {
    if (this._isDisable)
    {
      this._formButton.item.transparency = 1 - (1 - transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
    }
    else
    {
      this._formButton.item.transparency = transparency;
    }
  }

  private void update_presentation()
  {
    switch (this._baseItem.item.eVisualStyle)
    {
      case syvelinGui3dItem.EVisualStyle.RowStyle:
      {
        Vector3 sizeThis = this._baseItem.item.size;
        // The button is right-aligned: with row width 1.0 and button width 0.2 its x is 0.8. Its z
        // is the row's own z less 0.001.
        this._formButton.item.size = msUtility.CalculateComponentSize(sizeThis.x, 1);
        this._formButton.item.gameObject.transform.localPosition = new Vector3(sizeThis.x - this._formButton.item.size.x, -sizeThis.y / 2f + this._formButton.item.size.y / 2f, this._baseItem.item.transform.localPosition.z - 0.001f);
        this._formButton.item.mesh.scale = msUtility.CalculateScale(this._formButton.item.size, 0.75f);
        this._formButton.item.mesh.Update();

        List<float> size = new List<float>();
        size.Add(this._baseItem.text.offset.x);
        size.Add(this._formButton.item.size.x);

        // Scales the label against the space the button takes.
        this._baseItem.overflowScale = msUtility.TextOverFlowScale(size, this._baseItem.item.size.x);
        this._baseItem.text.Update();
      }
        break;
      case syvelinGui3dItem.EVisualStyle.IconStyle:
      {
        Vector3 sizeThis = this._baseItem.item.size;
        // The button fills the row, so both centring offsets work out to 0.
        this._formButton.item.size = sizeThis;
        this._formButton.item.gameObject.transform.localPosition = new Vector3((sizeThis.x - this._formButton.item.size.x) / 2f, -(sizeThis.y - this._formButton.item.size.y) / 2f, this._baseItem.item.transform.localPosition.z - 0.001f);
        this._formButton.item.mesh.scale = msUtility.CalculateScale(this._formButton.item.size, 0.75f);
        this._formButton.item.mesh.Update();
      }
        break;
      case syvelinGui3dItem.EVisualStyle.SummaryStyle:
        // SummaryStyle leaves the button where it was.
        break;
    }

    if (this._isHide)
    {
      this._formButton.item.mesh.isTrasparent = true;
    }
    else
    {
      this._formButton.item.mesh.isTrasparent = false;
    }

    // Same disable formula as onTransparencyChanged. When enabled, the button always becomes
    // interactive again, as there is no read-only state here.
    if (this._isDisable)
    {
      this._formButton.item.transparency = 1 - (1 - this._baseItem.item.transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
      this._baseItem.IsDisable = this._isDisable;
      this._formButton.item.isInteractive = false;
    }
    else
    {
      this._formButton.item.transparency = this._baseItem.item.transparency;
      this._baseItem.IsDisable = this._isDisable;
      this._formButton.item.isInteractive = true;
    }
  }

  /// <summary>
  /// Passing null stores it but leaves the button's current texture and color.
  /// </summary>
  public void SetIcon(IconModel icon)
  {
    this._chartIcon = icon;
    if (icon != null)
    {
      this._formButton.item.mesh.texture = this._chartIcon.Icon;
      this._formButton.item.mesh.textureSize = this._chartIcon.IconTextureSize;
      this._formButton.item.mesh.textureOffset = this._chartIcon.IconTextureOffset;
      this._formButton.item.mesh.color = this._chartIcon.IconTextureColor;
      this._formButton.item.mesh.Update();
    }
  }

  #endregion

  #region Member Variables

  /// <summary>
  /// Created with the controller; _formButton stays null until onAwake.
  /// </summary>
  private syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();

  private syvelinIGui3dButtonProController _formButton;

  private IconModel _chartIcon;

  private syvelinGui3dEveRowFormProEvent _onFormPopUpClick;
  private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;

  private float _zHeight;
  private bool _isHide;
  private bool _isDisable;
  private bool _isTimerMode;

  #endregion
}
