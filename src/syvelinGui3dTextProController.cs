/*
 * Drives a 3D text field built on the host GameObject. onAwake wraps that object and its
 * BoxCollider as a base item, adds a child mesh text and borrows the global shared cursor. Size,
 * screen, layer and transparency events from the base item feed the text and the cursor, and each
 * layout refresh ends in update_cursor. onAwake must run before any other member, since every
 * field starts unset.
 */
using UnityEngine;
using System;

public class syvelinGui3dTextProController : syvelinIGui3dTextProController
{
  private MonoBehaviour _behaviour = null;
  private syvelinGui3dItem _baseItem;
  
  private syvelinGui3dMeshText _textItem;
  public syvelinIGui3dItem item => _baseItem;
  public syvelinIGui3dMeshText text => _textItem;
  
  private float _zHeight;
  public float zHeight => _zHeight;

  /// <summary>
  /// onAwake adds a handler that repositions the cursor; onDestroy clears the delegate.
  /// </summary>
  syvelinKeyboardManagerEvent _onKeyboardCallback;

  /// <summary>
  /// Shared by every field through sharedCursor, so starting, stopping or hiding it here affects
  /// one global cursor.
  /// </summary>
  syvelinIGui3dEveCursorProController _cursor;
 
  public void Update()
  { update_presentation(); }

  public Color backgroundColor  {
    get => _baseItem.mesh.color;
    set => _baseItem.mesh.color = value;
  }

  public Color textColor {
    get => _textItem.color;
    set => _textItem.color = value;
  }

  public string textValue {
    get => _textItem.text;
    set => _textItem.text = value;
  }

  public Color placeholderColor {
    get => _textItem.colorPlaceholder;
    set => _textItem.colorPlaceholder = value;
  }

  public string placeholderValue {
    get => _textItem.textPlaceholder;
    set => _textItem.textPlaceholder = value;
  }

  public bool editable {
    get => _textItem.editable;
    set => _textItem.editable = value;
  }  

 public syvelinKeyboardManagerEvent onKeyboardCallback {
    get => _onKeyboardCallback;
    set => _onKeyboardCallback = value;
  }


  /// <summary>
  /// Showing activates, starts and repositions the cursor; hiding stops it and then deactivates it.
  /// </summary>
  public void ShowCursor(bool bShow=true) {
    if (bShow) {
      _cursor.item.isActive = true;
      _cursor.Start();
      update_cursor();
    }
    else {
      _cursor.Stop();
      _cursor.item.isActive = false;
    }
  }

  public void onAwake(MonoBehaviour behaviour) {
    _behaviour = behaviour;

    var objCont = _behaviour.gameObject;
   
    _baseItem = new syvelinGui3dItem();
    _baseItem.Init(objCont, objCont.GetComponent<BoxCollider>() , this);

    _baseItem.onScreenChangedCallback += onScreenChanged;
    _baseItem.onLayerChangedCallback += onLayerChanged;
    _baseItem.onSizeChangedCallback += onSizeChanged;
    _baseItem.onTransparencyCallback += onTransparencyChanged;

    _baseItem.mesh.color = syvelin.Unity.Gui.System.skin.backgroundColor;

    _baseItem.onWillbeDeactivatedCallback += (syvelinIGui3dItem item) => {
      _cursor.Stop();
    };

    _baseItem.selectionCallbacks.enableLongDown = true;
    // A long press on an editable field, off mobile platforms only, replaces the whole text with
    // msUtility.Paste().
    _baseItem.selectionCallbacks.onLongDownCallback = delegate(syvelinSelectionManager.SelectionData oData) {
      if (editable)
        if (Application.isMobilePlatform==false) {
          _textItem.text = msUtility.Paste();
          _textItem.Update();
        }
    };

    _baseItem.selectionCallbacks.onClickedCallback += onClicked;
    
    Vector3 zHeight = new Vector3(0, 0, -0.001f);
 
    _textItem = new syvelinGui3dMeshText();
    _textItem.Init();
    _textItem.gameObject.name = "_textItem";
    _textItem.text = "";
    _textItem.overflow = false;
    _textItem.editable = false;
    _textItem.anchor = TextAnchor.MiddleCenter;
    _textItem.color = syvelin.Unity.Gui.System.skin.textColor;
    // Multiplying by 0.5 halves every channel of the skin text color, alpha included.
    _textItem.colorPlaceholder = syvelin.Unity.Gui.System.skin.textColor * 0.5f;
    _textItem.gameObject.transform.parent = objCont.transform;
    _textItem.gameObject.transform.localPosition = zHeight;
 
    _cursor = syvelin.Unity.Gui.System.sharedCursor;
    _cursor.item.isActive = false;

    // Done or Cancel hides the cursor; every action, those two included, then moves it to the end
    // of the text.
    _onKeyboardCallback +=  delegate(syvelinIKeyboardManagerController sender, syvelinKeyboardManagerController.EKeybordAction eAction, syvelinIGui3dTextProController textController) {
      if (eAction == syvelinKeyboardManagerController.EKeybordAction.Done || eAction == syvelinKeyboardManagerController.EKeybordAction.Cancel)
        _cursor.Hide();

      update_cursor();
 
    };

    _zHeight = zHeight.z;
  }

  public void onDestroy() {
    // Shuts down the shared cursor before terming the text item and then the base item.
    _onKeyboardCallback = null;
    _cursor.item.isActive = false;
    _cursor.Stop();

    _textItem.Term();
    _baseItem.Term();
  }

  private void onScreenChanged(float w, float h) {
    update_presentation();
  }

  private void onLayerChanged(GameObject oObj,  int previousLayer) {
    _cursor.item.layer = _textItem.gameObject.layer =  oObj.layer;
  }

  private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3  previousSize) {
    update_presentation();
  }

   private void onTransparencyChanged(float transparency) {
    _textItem.transparency = transparency;
  }

  private void onClicked(syvelinSelectionManager.SelectionData oData ) {
    if (_textItem.editable) {
      syvelin.Unity.Gui.System.ShowKeyboard(this, true);
      _cursor.Start();
      update_cursor();
    }
  }

  private void update_presentation() {
    // The text container follows the base size; the cursor is then re-placed against the new
    // bounds.
    _textItem.containerSize = _baseItem.size;
    _textItem.Update();

    update_cursor();
  }

  private void update_cursor() {
    Vector3 maxOfText = Vector3.zero;
    Vector3 sizeOfText = Vector3.zero;
    float   height = 0.0f;
      
    // Empty text is measured with a temporary "I" for bounds and line height, then restored to
    // empty.
    if (_textItem.text=="") {

      _textItem.text = "I";
      _textItem.Update();

      maxOfText = _textItem.textBounds.max;
      sizeOfText = _textItem.textBounds.size;
      // Cursor height is the measured height of "I" plus twice mainCamera.pixelSize.x.
      height = _textItem.MeasureText("I").y + syvelin.Unity.Gui.System.mainCamera.pixelSize.x*2;

      _textItem.text = "";
      _textItem.Update();
    }
    else {
      maxOfText = _textItem.textBounds.max;
      sizeOfText = _textItem.textBounds.size;

      maxOfText = _textItem.textBounds.max;
      height = _textItem.MeasureText("I").y + syvelin.Unity.Gui.System.mainCamera.pixelSize.x*2;
    }

    int nTrailingSpaces = 0;

    // Counts trailing spaces. For example, "ab  " has length 4 and trims to length 2, giving 2, so
    // x moves right by two MeasureSpace widths.
    if (_textItem.text.EndsWith(" ")) {
      nTrailingSpaces = _textItem.text.Length - _textItem.text.TrimEnd(' ').Length;
    }
    
    // If the field is shorter than that height, the height becomes 80% of size.y times
    // lossyScale.y. For example, 0.1 at scale 1 gives 0.08.
    if (_baseItem.size.y < height ) {
      height = _baseItem.size.y * 0.8f * _baseItem.transform.lossyScale.y ;
    }

    maxOfText.x = maxOfText.x + nTrailingSpaces * _textItem.MeasureSpace();
    // Shifts y by half the gap between the cursor height and the bounds height. For example, 0.05
    // against 0.03 adds 0.01.
    maxOfText.y =  maxOfText.y + (height - sizeOfText.y)/2.0f;

    // With empty text, the cursor's x and z come from the text transform position.
    if (_textItem.text.Length == 0) {
      Vector3 v = _textItem.transform.position;
      maxOfText.x = v.x;
      maxOfText.z = v.z;
      
    }

    // Width is twice mainCamera.pixelSize.x, the same amount added to the height.
    _cursor.item.size = new Vector3(syvelin.Unity.Gui.System.mainCamera.pixelSize.x * 2, height, 0);
    
    // World z is fixed at -99, overriding any z taken from the bounds or the transform.
    maxOfText.z = -99.0f;
    _cursor.item.transform.position = maxOfText ;
  }
}
