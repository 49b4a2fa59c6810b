/*
 * Runs a numeric entry pad built from a 12-key matrix, a value display, a minus toggle and a save
 * button, all laid over a dimmed or blurred background. onAwake must run first: it picks the
 * number culture, builds every child and wires the key handlers. After that, Update, screen-size
 * and size events re-run update_presentation, which lays out the children as fractions of the
 * background size. Key presses edit the display text in place, and GetValue parses that same text
 * back with the same culture. Clicking the background raises onCloseNumericPad, and the save
 * button raises onSaveNumericPad.
 */
using System;
using syvelin.Unity;
using UnityEngine;
using syvelin.Unity.Gui;
using ArabicSupport;

public class syvelinGui3dEveNumericPadProController : syvelinIGui3dEveNumericPadProController, syvelinIGui3dBaseController
{
    private syvelinIGui3dEveButtonMatrixProController _numPad;
    private syvelinIGui3dTextProController _textValue;
    private syvelinIGui3dButtonProController _saveButton;
    private syvelinIGui3dButtonProController _minusButton;
    private syvelinGui3dMeshBorder _border;

    /// <summary>
    /// Background item that the pad sits on; its size drives the whole layout, and clicks on it
    /// close the pad.
    /// </summary>
    private syvelinGui3dButtonProController _base = new syvelinGui3dButtonProController();
    
    public syvelinIGui3dItem item { get { return _base.item; } }
    public syvelinIGui3dMeshText text { get { return _base.text; } }
    /// <summary>
    /// _zHeight is set at the end of onAwake to the base height minus 0.001, so children drawn at
    /// that depth report the combined value.
    /// </summary>
    public float zHeight { get { return _base.zHeight + _zHeight;  } }
    
    private System.Globalization.CultureInfo _cultureInfo;

    /// <summary>
    /// Lets the first key press clear whatever SetText put on the display. It is only set false, so
    /// later presses keep appending.
    /// </summary>
    private bool firstClick = true;

    private float _zHeight;

    private bool _withBlur = true;
    public bool withBlur
    {
        get
        {
            return _withBlur;
        }
        set
        {
            _withBlur = value;
            // Re-running the layout also re-runs setBlur, so the background switches at once.
            update_presentation();
        }
    }

    public void Update()
    {
        _base.Update();
        // The layout is redone every frame, not only when a size event fires.
        update_presentation();
    }

    private syvelinGui3dEveNumericPadProEvent _onCloseNumericPad;
    public syvelinGui3dEveNumericPadProEvent onCloseNumericPad { get { return _onCloseNumericPad; } set { _onCloseNumericPad = value; } }
    
    private syvelinGui3dEveNumericPadProEvent _onSaveNumericPad;
    public syvelinGui3dEveNumericPadProEvent onSaveNumericPad { get { return _onSaveNumericPad; } set { _onSaveNumericPad = value; } }

    public void onAwake(MonoBehaviour behaviour)
    {
        try
        {
            // The culture sets the decimal separator shown on the key, used when parsing input and
            // used when formatting output. GetCultureInfo throws on an unknown name, so en-US is
            // the fallback.
            this._cultureInfo = System.Globalization.CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale);
        }
        catch (Exception)
        {
            this._cultureInfo = System.Globalization.CultureInfo.GetCultureInfo("en-US");
        }
            
        _base.onAwake(behaviour);
        // The background turns into a black, fully transparent panel until setBlur gives it its
        // final look.
        _base.onGfxStateCallback += onGfxState;

        _base.item.mesh.texture = null;
        _base.item.mesh.color = Color.black;
        _base.item.mesh.transparency = 0f;

        _base.item.selectable.parentNotify = false;
        _base.item.mesh.Update();

        // A click that reaches the background rather than a child closes the pad.
        _base.onClickedCallback += sender =>
        {
            if (_onCloseNumericPad != null)
            {
                _onCloseNumericPad(this);
            }
        };

        item.onScreenChangedCallback += onScreenChanged;
        item.onLayerChangedCallback += onLayerChanged;
        item.onSizeChangedCallback += onSizeChanged;
        item.onTransparencyCallback += onTransparencyChanged;
        text.text = "";
        text.Update();

        Vector3 pos = Vector3.zero;
        // Children sit 0.001 nearer along z than the base so they draw in front of it.
        pos.z = _base.zHeight + -0.001f;

        _numPad = msFactory.CreateButtonMatrix();
        _numPad.item.name = "_numPad";
        _numPad.item.transform.parent = _base.item.transform;
        _numPad.item.transform.localPosition = pos;
        // Twelve keys are made here. The loop below labels them by their order of enumeration.
        _numPad.CreateMatrix(3, 4);
        _numPad.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _numPad.item.mesh.textureSize = new Vector2(1, 2 / msUtility.CalculateHeightRow(0f));
        _numPad.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _numPad.item.mesh.Update();

        _textValue = syvelin.Unity.Gui.System.CreateText();
        _textValue.item.name = "_textValue";
        _textValue.item.transform.parent = _base.item.transform;
        _textValue.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
        _textValue.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _textValue.item.mesh.textureSize = new Vector2(1, 2 / msUtility.CalculateHeightRow(0f));
        _textValue.item.size = new Vector3(1, .25f);
        _textValue.item.AlignToScreen(syvelinAlignUtility.EMode.TopCenter);
        _textValue.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLine;
        _textValue.text.anchor = TextAnchor.MiddleCenter;
        _textValue.text.color = syvelin.Unity.Gui.System.skin.textColor;
        _textValue.text.overflow = false;
        _textValue.text.fontSize = msUtility.CalculateHeightRow(0f) * 0.9f;
        _textValue.text.Update();

        int count = 0;
        foreach (var button in _numPad.buttons)
        {
            // A selected key gets a filled second image and text in the inverse of the skin text
            // colour, keeping the original alpha. A key that is not selected goes back to clear
            // with normal text.
            button.onGfxStateCallback += (sender, eState) =>
            {
                if (eState == syvelinGui3dEveButtonPresetProController.EGfxState.Selected)
                {
                    sender.secondImage.texture = syvelin.Unity.Gui.System.skin.itemBackgroundTexture;
                    sender.secondImage.color = syvelin.Unity.Gui.System.skin.textColor;
                    var tempColor = Color.white - syvelin.Unity.Gui.System.skin.textColor;
                    tempColor.a = syvelin.Unity.Gui.System.skin.textColor.a; 
                    sender.text.color = tempColor;
                    sender.text.Update();
                }
                else if (eState == syvelinGui3dEveButtonPresetProController.EGfxState.NotSelected)
                {
                    sender.secondImage.texture = null;
                    sender.secondImage.color = new Color(0f,0f,0f,0f);
                    sender.text.color = syvelin.Unity.Gui.System.skin.textColor;
                    sender.text.Update();
                }
            };
            button.item.mesh.color = new Color(0f,0f,0f,0f);
            button.item.mesh.texture = null;
            button.secondImage.texture = null;
            button.secondImage.color = new Color(0f,0f,0f,0f);
            button.secondImage.Update();
            button.item.mesh.Update();

            // Keys are labelled 7-8-9, 4-5-6, 1-2-3 in order, then the culture's decimal
            // separator, 0, and C. The ID matches the label, and the click handler acts on the ID.
            switch (count)
            {
                case 0: button.text.text = "7"; button.ID = "7"; break;
                case 1: button.text.text = "8"; button.ID = "8"; break;
                case 2: button.text.text = "9"; button.ID = "9"; break;
                case 3: button.text.text = "4"; button.ID = "4"; break;
                case 4: button.text.text = "5"; button.ID = "5"; break;
                case 5: button.text.text = "6"; button.ID = "6"; break;
                case 6: button.text.text = "1"; button.ID = "1"; break;
                case 7: button.text.text = "2"; button.ID = "2"; break;
                case 8: button.text.text = "3"; button.ID = "3"; break;
                case 9:
                    button.text.text = _cultureInfo.NumberFormat.NumberDecimalSeparator;
                    button.ID = _cultureInfo.NumberFormat.NumberDecimalSeparator;
                    break;
                case 10: button.text.text = "0"; button.ID = "0"; break;
                case 11: button.text.text = "C"; button.ID = "C"; break;
            }
            button.text.fontSize = msUtility.CalculateHeightRow(0f) * .4f;
            button.text.Update();
            button.onClickedCallback += sender =>
            {
                if (firstClick)
                {
                    _textValue.text.text = "";
                    _textValue.Update();
                    firstClick = false;
                }

                if (sender.ID != "C")
                {
                    // Text such as "0.5" with "0" pressed gets the zero appended directly, giving
                    // "0.50", and skips the parse-and-reformat below.
                    if (_textValue.text.text.Length >= 2)
                    {
                        if (_textValue.text.text[0] == '0')
                        {
                            if (_textValue.text.text[1].ToString() == _cultureInfo.NumberFormat.NumberDecimalSeparator &&
                                sender.ID == "0")
                            {
                                _textValue.text.text += sender.ID;
                                _textValue.text.Update();
                                return;
                            }
                        }
                    }

                    if (_textValue.text.text.Contains(_cultureInfo.NumberFormat.NumberDecimalSeparator))
                    {
                        _textValue.text.text.Replace(_cultureInfo.NumberFormat.NumberDecimalSeparator, ".");
                    }
                    
                    decimal dNumber;
                    // The current text plus the pressed key must parse as a decimal before the
                    // display changes. With an empty display, pressing the separator alone fails
                    // to parse and leaves the text as it was.
                    if (decimal.TryParse(_textValue.text.text + sender.ID, 
                        System.Globalization.NumberStyles.Number,
                        _cultureInfo,
                        out dNumber))
                    {
                        string minus = "";
                        // A minus already typed is put back when the parsed value prints without
                        // one, for example when the value is zero.
                        if (_textValue.text.text.Contains("-") && !dNumber.ToString().Contains("-"))
                        {
                            minus = "-";
                        }

                        // decimal.ToString uses _cultureInfo so the separator matches the
                        // keypad's.
                        _textValue.text.text = minus + dNumber.ToString(_cultureInfo).Replace(".", _cultureInfo.NumberFormat.NumberDecimalSeparator);
                    }

                    // Parsing "12" plus the separator gives 12 and displays "12", so the separator
                    // is added back here to show "12." and let decimals follow. It is only added
                    // when none is present and the display is not empty.
                    if (sender.ID == _cultureInfo.NumberFormat.NumberDecimalSeparator 
                        && _textValue.text.text.Contains(_cultureInfo.NumberFormat.NumberDecimalSeparator) == false
                        && _textValue.text.text != "")
                    {
                        _textValue.text.text += _cultureInfo.NumberFormat.NumberDecimalSeparator;
                    }

                    _textValue.text.Update();
                }
                else if (sender.ID == "C" && _textValue.text.text != "")
                {
                    // C works as backspace: it drops one trailing character and does nothing on an
                    // empty display.
                    _textValue.text.text = _textValue.text.text.Substring(0, _textValue.text.text.Length - 1);
                    _textValue.text.Update();
                }
            };
            count++;
        }


        _saveButton = syvelin.Unity.Gui.System.CreateButton();
        _saveButton.item.name = "_saveButton";
        _saveButton.item.transform.parent = _base.item.transform;
        _saveButton.onGfxStateCallback += (sender, eState) =>
        {
        };
        _saveButton.item.mesh.texture = null;
        _saveButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveSelectionColor;
        _saveButton.text.color = Color.black;
        // The label goes through msUtility.Translate and is then upper-cased.
        _saveButton.text.text = msUtility.Translate("Set").ToUpper();
        _saveButton.text.fontSize = msUtility.CalculateHeightRow(0f) * 0.3f;

        _saveButton.text.anchor = TextAnchor.MiddleCenter;
        _saveButton.text.Update();
        // Saving only raises the event. The caller reads the number through GetValue.
        _saveButton.onClickedCallback += sender =>
        {
            if (_onSaveNumericPad != null)
            {
                _onSaveNumericPad(this);
            }
        };
       
        _minusButton = syvelin.Unity.Gui.System.CreateButton();
        _minusButton.item.name = "_minusButton";
        _minusButton.item.transform.parent = _base.item.transform;
        _minusButton.onGfxStateCallback += (sender, eState) =>
        {
        };

        _minusButton.text.color = syvelin.Unity.Gui.System.skin.textColor;
        _minusButton.text.text = "-";
        _minusButton.text.fontSize = msUtility.CalculateHeightRow(0f) * 0.4f;
        _minusButton.text.anchor = TextAnchor.MiddleCenter;
        _minusButton.text.Update();
        _minusButton.onClickedCallback += sender =>
        {
            // The minus acts as a toggle. Trim removes minus signs from both ends, and otherwise
            // one is put in front, so "" becomes "-".
            if (_textValue.text.text.Contains("-"))
            {
                _textValue.text.text = _textValue.text.text.Trim(new char[] {'-'});
            }
            else
            {
                string tempString = "-" + _textValue.text.text;
                _textValue.text.text = tempString;
            }   

            _textValue.text.Update();
        };            
        _minusButton.item.mesh.texture = syvelin.Unity.Gui.System.skin.eveBackgroundTexture;
        _minusButton.item.mesh.textureSize = new Vector2(1, 2 / msUtility.CalculateHeightRow(0f));
        _minusButton.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
        _minusButton.item.mesh.Update();
        
        // The border's GameObject hangs under the host behaviour's transform, not under the base
        // item. It is ended separately in onDestroy.
        GameObject oBorder = new GameObject("_border");
        _border = new syvelinGui3dMeshBorder(0);
        _border.Init(oBorder);
        _border.gameObject.name = "_border";
        _border.gameObject.transform.parent = behaviour.transform;
        _border.gameObject.transform.localPosition = Vector3.zero;
        _border.color = syvelin.Unity.Gui.System.skin.eveLineColor;
        _border.isInner = true;
        // Taking thickness from the camera's pixel size gives a line about one screen pixel wide.
        _border.thickness = syvelin.Unity.Gui.System.mainCamera.pixelSize.x;
        _border.cornerMask = 0;
        _border.cornerRadius = 0f;
        _border.cornerResolution = 0;
        _border.Update();
        
        // Kept for the zHeight property.
        _zHeight = pos.z;
        setBlur();
    }



    public void onDestroy()
    {
        // The border is not a child of the base item, so it is ended before the base.
        _border.Term();
        _base.onDestroy();
    }

    private void onScreenChanged(float w, float h)
    {
        update_presentation();
    }

    private void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // The layer is pushed to every child and the border so all of them draw in the same layer
        // as the base.
        _border.gameObject.layer = _textValue.item.layer = _minusButton.item.layer = _saveButton.item.layer = 
            _numPad.item.layer = _base.item.layer = oObj.layer;
    }

    private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    private void onTransparencyChanged(float transparency)
    {
        // Transparency is passed on to each child and the border, but not to the base itself.
        _border.transparency = _textValue.item.transparency = _minusButton.item.transparency =
            _saveButton.item.transparency = _numPad.item.transparency = transparency;
    }

    private void onGfxState(syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
    {
    }

    private void update_presentation()
    {
        setBlur();
        _textValue.text.containerSize = _textValue.item.size;
        // Width is 8/9 of the base. Height is split from the top as a 1/9 margin, 2/9 display, 4/9
        // keys and 1/9 buttons, leaving 1/9 below. For a 9×9 base the display is 8×2 at (0.5, -1),
        // the keys are 8×4 at y -3, and the buttons are at y -7 with minus 8/3 wide and save 16/3
        // wide.
        _textValue.item.size = new Vector3(_base.item.size.x - ((_base.item.size.x * 1) / 9), _base.item.size.y * 2 / 9);
        _numPad.item.size = new Vector3(_base.item.size.x - ((_base.item.size.x * 1) / 9), _base.item.size.y * 4 / 9);
        _minusButton.item.size = new Vector3(_numPad.item.size.x / 3, _base.item.size.y * 1 / 9);
        _saveButton.item.size = new Vector3(_numPad.item.size.x - _minusButton.item.size.x, _base.item.size.y * 1 / 9);
        _textValue.item.transform.localPosition = new Vector3((_base.item.size.x - _textValue.item.size.x) * 0.5f, -(_base.item.size.y * 1f / 9f), -0.001f);
        _numPad.item.transform.localPosition = new Vector3(_textValue.item.transform.localPosition.x, _textValue.item.transform.localPosition.y - _textValue.item.size.y, -0.001f);
        _minusButton.item.transform.localPosition = new Vector3(_numPad.item.transform.localPosition.x, _numPad.item.transform.localPosition.y - _numPad.item.size.y, -0.001f);
        _saveButton.item.transform.localPosition = new Vector3(_minusButton.item.transform.localPosition.x + _minusButton.item.size.x, _minusButton.item.transform.localPosition.y, -0.001f);

        _textValue.text.Update();
        // The texture's vertical repeat scales with height divided by the row height, so the
        // background pattern keeps its row spacing at any size.
        _textValue.item.mesh.textureSize = new Vector2(1f, _textValue.item.size.y/msUtility.CalculateHeightRow(0f));
        _numPad.item.mesh.textureSize = new Vector2(1f, _numPad.item.size.y/msUtility.CalculateHeightRow(0f));
        _numPad.item.mesh.Update();
        _textValue.item.mesh.Update();

        // The border frames the display, keys and button row together. It sits 0.01 further along
        // z than the display.
        _border.size = new Vector3(_textValue.item.size.x, _textValue.item.size.y + _numPad.item.size.y + _saveButton.item.size.y);
        _border.gameObject.transform.localPosition = new Vector3(_textValue.item.transform.localPosition.x, _textValue.item.transform.localPosition.y, _textValue.item.transform.localPosition.z - 0.01f);
        _border.Update();
    }

    public double GetValue(out bool correctValue)
    {
        double dNumber;
        // A display that does not parse, such as "" or "-", sets correctValue to false. In that
        // case TryParse leaves dNumber at 0, which is returned.
        if (double.TryParse(_textValue.text.text, System.Globalization.NumberStyles.Number, 
            _cultureInfo, out dNumber))
        {
            correctValue = true;
        }
        else
        {
            correctValue = false;
        }
        return dNumber;
    }

    public void SetText(double value)
    {
        // double.ToString uses _cultureInfo so the separator matches the keypad's.
        _textValue.text.text = value.ToString(_cultureInfo);
        _textValue.text.Update();
    }

    private void setBlur()
    {
        // With effects and blur both on, the background shows the blurred render texture that the
        // GUI system provides for it, tinted white, with black text. If no blurred texture is
        // returned, only the colours change. In every other case the background is black at 0.8
        // alpha.
        if (msUtility.useFX && _withBlur)
        {
            int previousLayer;
            RenderTexture tex;
            Vector2 offset;
            Vector2 size;

            if (syvelin.Unity.Gui.System.GetBluredTextureSetting(_base, out previousLayer, out tex, out offset, out size))
            {
                _base.item.layer = previousLayer;
                _base.item.mesh.textureRender = tex;
                _base.item.mesh.textureOffset = offset;
                _base.item.mesh.textureSize = size;
            }

            _base.item.mesh.color = Color.white;
            _base.text.color = Color.black;
            _base.text.Update();
        }
        else
        {
            _base.item.mesh.color = new Color(0f, 0f, 0f, 0.8f);
            _base.text.Update();
        }
    }
}
