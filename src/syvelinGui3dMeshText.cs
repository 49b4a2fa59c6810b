/*
 * Wraps a Unity TextMesh and MeshRenderer on a GameObject that Init creates, and turns stored
 * text, placeholder, password, size and overflow settings into what the mesh shows. Most settings
 * are only kept in fields and reach the mesh when Update runs; richText, lineSpacing, anchor and
 * alignment write straight through to the TextMesh. Update derives the font size, picks the text,
 * placeholder or password mask, optionally wraps or truncates it against the container, optionally
 * reshapes it for Arabic, then places the transform from the anchor and container size. The
 * measuring methods briefly swap the mesh text to read renderer bounds, then restore it. Init must
 * run before any member that touches the mesh or transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class syvelinGui3dMeshText : syvelinIGui3dMeshText
{
    //---------------
    // Publics
    //
    public static bool isArabic
    {
        // Static and shared by every instance; when true and rich text is off, Update passes the
        // shown text through ArabicSupport.ArabicFixer.Fix.
        get { return _isArabic; }
        set { _isArabic = value; }
    }

    public static string locale
    {
        // Reading the locale also reapplies it to the calling thread's culture, with '.' forced as
        // the decimal separator, so float formatting on that thread uses a dot whatever the
        // culture. Any exception, such as an unknown culture name, is swallowed.
        get
        {
            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(_locale);
                System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator = ".";
            }
            catch
            {
            }

            return _locale;
        }
        set
        {
            // The name is stored before the culture is applied, so it is kept even when applying
            // it throws.
            _locale = value;

            try
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(value);
                System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator = ".";
            }
            catch
            {
            }
        }
    }

    public static float fontSample
    {
        // Global multiplier in the non-V2 font size calculation in Update, shared by all
        // instances.
        get { return _fontSample; }
        set { _fontSample = value; }
    }

    // syvelinIGui3dMeshText interface
    public GameObject gameObject
    {
        // Null until Init has run.
        get { return _obj; }
    }
    public Transform transform
    {
        get { return _transform; }
    }
    public Vector3 containerSize
    {
        get { return _containerSize; }
        set { _containerSize = value; }
    }
    public Bounds textBounds
    {
        // World-space renderer bounds of whatever the mesh currently shows, so they reflect the
        // last Update rather than a text that has been set but not yet applied.
        get { return _meshRender.bounds; }
    }
    public Vector3 offset
    {
        get { return _textOffset; }
        set { _textOffset = value; }
    }
    public Color color
    {
        get { return _textColor; }
        set { _textColor = value; }
    }
    public Color colorPlaceholder
    {
        get { return _placeholderColor; }
        set { _placeholderColor = value; }
    }
    public bool overflow
    {
        // When false, Update fits the shown text to the container through update_owerflow. When
        // true, the text is left unconstrained.
        get { return _overflow; }
        set { _overflow = value; }
    }
    public syvelinGui3dMeshText.EOverFlow eOverflow
    {
        get { return _eOverflow; }
        set { _eOverflow = value; }
    }
    public Vector3 overflowScale
    {
        get { return _overflowScale; }
        set { _overflowScale = value; }
    }
    public bool editable
    {
        get { return _bEditable; }
        set { _bEditable = value; }
    }
    public bool password
    {
        get { return _bPassword; }
        set { _bPassword = value; }
    }
    public string textPlaceholder
    {
        get { return _placeholderText; }
        set { _placeholderText = value; }
    }
    public string text
    {
        // Setting this only stores the string; call Update to rebuild the mesh.
        get { return _text; }
        set { _text = value; }
    }
    public bool richText
    {
        get { return _meshText.richText; }
        set { _meshText.richText = value; }
    }
    public bool isV2
    {
        // When true, Update uses fontSize as the integer TextMesh font size and characterSize as
        // given, instead of deriving both from screen height.
        get { return _isV2; }
        set { _isV2 = value; }
    }
    public float fontSize
    {
        get { return _fontSize; }
        set { _fontSize = value; }
    }
    public float characterSize
    {
        get { return _characterSize; }
        set { _characterSize = value; }
    }
    public string OverflowText
    {
        // Result of the last fitting pass in update_owerflow, including any inserted line breaks
        // or ellipsis.
        get { return _overflowText; }
    }
    public float lineSpacing
    {
        get { return _meshText.lineSpacing; }
        set { _meshText.lineSpacing = value; }
    }
    public float fontResolution
    {
        get { return _resolution; }
        set { _resolution = value; }
    }
    public FontStyle fontStyle
    {
        get { return _fontStyle; }
        set { _fontStyle = value; }
    }
    public FontStyle fontStylePlaceholder
    {
        get { return _placeholderFontStyle; }
        set { _placeholderFontStyle = value; }
    }
    public TextAnchor anchor
    {
        get { return _meshText.anchor; }
        set { _meshText.anchor = value; }
    }
    public TextAlignment alignment
    {
        get { return _meshText.alignment; }
        set { _meshText.alignment = value; }
    }
    public Vector3 MeasureText(string text)
    {
        // Uses the mesh's current font settings, which come from the last Update, and returns the
        // world-space size including the transform's scale.
        var strTmp = _meshText.text;
        _meshText.text = text;
        var vSize = _meshRender.bounds.size;
        _meshText.text = strTmp;

        return vSize;
    }
    public Bounds MeasureTextBounds(string text)
    {
        var strTmp = _meshText.text;
        _meshText.text = text;
        var vBounds = _meshRender.bounds;
        _meshText.text = strTmp;

        return vBounds;
    }
    public float transparency
    {
        get
        {
            // Unity's renderer.material accessor gives a per-renderer material instance, and Term
            // destroys that instance.
            return _meshRender.material.GetFloat("_transparency");
        }
        set
        {
            _meshRender.material.SetFloat("_transparency", value);
        }
    }
    public float MeasureSpace()
    {
        // A space's width is the width of "a a" minus two widths of "a". For example, "a" at 0.05
        // and "a a" at 0.13 give 0.03.
        var strTmp = _meshText.text;
        _meshText.text = "a";
        var fWidth = _meshRender.bounds.size.x;
        _meshText.text = "a a";
        var fSpaceWidth = _meshRender.bounds.size.x - 2 * fWidth;
        _meshText.text = strTmp;

        return fSpaceWidth;
    }
    public void Update()
    {
        _update_text_mesh();
    }
    public void SaveCurrentGraphicStateAs(int id)
    {
        // Only color and text are stored. The dictionary is created on first save, and saving to
        // an id that already exists overwrites the earlier state. The callback fires after the
        // state is stored.
        if (_mapStates == null) _mapStates = new Dictionary<int, syvelinGui3dMeshTextGraphicState>();

        var oGfx = new syvelinGui3dMeshTextGraphicState();
        oGfx.color = color;
        oGfx.text = text;
        _mapStates[id] = oGfx;

        if (_onGraphicStateSaved != null) _onGraphicStateSaved(this, id);
    }
    public void SetGraphicState(int id)
    {
        // Unknown ids are ignored. A known id applies its color and text and rebuilds the mesh at
        // once.
        if (_mapStates != null && _mapStates.ContainsKey(id))
        {
            var oGfx = _mapStates[id];
            color = oGfx.color;
            text = oGfx.text;
            Update();
        }
    }
    public syvelinGui3dMeshTextGraphicState GetGraphicState(int id)
    {
        syvelinGui3dMeshTextGraphicState oGfx = null;
        // Returns null when nothing was ever saved or the id is unknown.
        if (_mapStates == null) return oGfx;
        if (_mapStates.ContainsKey(id)) oGfx = _mapStates[id];
        return oGfx;
    }
    public syvelinGui3dMeshTextOnGraphicStateSavedCallback onGraphicStateSaved
    {
        get { return _onGraphicStateSaved; }
        set { _onGraphicStateSaved = value; }
    }
    public enum EOverFlow
    {
        /// <summary>
        /// Only consulted when overflow is false. Continue takes the default branch, which
        /// truncates with an ellipsis; AddNewLine wraps per character; AddNewLineWithoutBreak wraps
        /// at spaces.
        /// </summary>
        Continue,
        AddNewLine,
        AddNewLineWithoutBreak,
    }

    //---------------
    // Privates
    //
    static private bool _isArabic = false;
    static private string _locale = "en-US";
    static private float _fontSample = 1.0f;

    /// <summary>
    /// Text at or above this length is cut to 1997 characters plus "...". For example, 2500
    /// characters become exactly 2000.
    /// </summary>
    private int _maxChar = 2000;
    private GameObject _obj = null;
    private Transform _transform = null;
    private TextMesh _meshText = null;
    private MeshRenderer _meshRender = null;
    private Vector3 _containerSize = Vector3.zero;
    private Vector3 _textOffset = Vector3.zero;
    private Color _textColor = Color.white;
    private Color _placeholderColor = Color.white;    
    private bool _overflow = true;
    private Vector3 _overflowScale = Vector3.one;
    private string _placeholderText = "";
    private string _text = "";
    private float _fontSize = 0.05f;
    private float _characterSize = 0.001f;
    private string _overflowText = "";
    private float _resolution = 0.5f; // default resolution
    private FontStyle _placeholderFontStyle = FontStyle.Italic;
    /// <summary>
    /// Chosen at construction: 1 makes Init use the skin's stencil font material, and any other
    /// value uses the normal font material.
    /// </summary>
    private int _stencil = 0;
    private FontStyle _fontStyle;
    private EOverFlow _eOverflow;
    private bool _bEditable = false;
    private bool _bPassword = false;
    private bool _isV2;
    private Dictionary<int, syvelinGui3dMeshTextGraphicState> _mapStates = null;
    private syvelinGui3dMeshTextOnGraphicStateSavedCallback _onGraphicStateSaved = null;

    public syvelinGui3dMeshText(int stencil = 0)
    {
        // Only records the stencil choice. No Unity objects exist until Init is called.
        _stencil = stencil;
    }
    public void Init()
    {
        // Shadows and probes are turned off and the material is picked by stencil before the
        // TextMesh is added with the skin font. The defaults are left alignment and a middle-left
        // anchor.
        _obj = new GameObject("syvelinGui3dMeshText");
        _transform = _obj.transform;
        _meshRender = _obj.AddComponent<MeshRenderer>();
        _meshRender.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        _meshRender.receiveShadows = false;
        _meshRender.useLightProbes = false;
        _meshRender.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        _meshRender.enabled = true;
        switch (_stencil)
        {
            case 1:
                _meshRender.material = syvelin.Unity.Gui.System.skin.fontStencil1Material;
                break;
            default:
                _meshRender.material = syvelin.Unity.Gui.System.skin.fontMaterial;
                break;
        }
        _meshText = _obj.AddComponent<TextMesh>();
        _meshText.font = syvelin.Unity.Gui.System.skin.font;
        _meshText.richText = false;
        _meshText.alignment = TextAlignment.Left;
        _meshText.anchor = TextAnchor.MiddleLeft;
    }
    public void Term()
    {
        // Destroys the renderer's material instance; the GameObject itself is left in place.
        Object.Destroy(_meshRender.material);
        _meshRender.material = null;
    }

    private void _update_text_mesh()
    {
        if (!_isV2)
        {
            // The pixel font size is the height fraction times screen height times sample times
            // resolution, and characterSize scales it back so that their product stays
            // _fontSize*10. For example, 0.05, a height of 1080, sample 1 and resolution 0.5 give
            // a size of 27 and 0.5/27 ≈ 0.0185.
            var fontSize = (int)(_fontSize * syvelin.Unity.syvelinSystem.height * _fontSample * _resolution);
            var characterSize = (_fontSize * 10) / fontSize;
            // With a height of 4000 the same values give 100 and 0.005, so characterSize is
            // clamped to 0.01 and the font size recomputed as 0.5/0.01 = 50.
            if (characterSize < 0.01f)
            {
                characterSize = 0.01f;
                fontSize = (int)((_fontSize * 10) / characterSize);
            }
            // Writes only when a value changed, which avoids regenerating the mesh when nothing
            // differs.
            if (fontSize != _meshText.fontSize || characterSize != _meshText.characterSize)
            {
                _meshText.fontSize = fontSize;
                _meshText.characterSize = characterSize;
            }
        }
        else
        {
            _meshText.fontSize = (int)_fontSize;
            _meshText.characterSize = _characterSize;
        }

        string strInitialText = _text;
        if (strInitialText.Length >= _maxChar)
        {
            strInitialText = strInitialText.Substring(0, _maxChar - 3);
            strInitialText += "...";
        }

        // An empty text shows the placeholder with its own color and style, and it is fitted like
        // normal text when overflow is off.
        if (string.IsNullOrEmpty(strInitialText))
        {
            _meshText.color = _placeholderColor;
            _meshText.fontStyle = _placeholderFontStyle;
            _meshText.text = _placeholderText;
            if (!_overflow) update_owerflow(_placeholderText);

            if (isArabic && _meshText.richText == false)
            {
                _meshText.text = ArabicSupport.ArabicFixer.Fix(_placeholderText, true, false);
            }
        }
        else
        {
            _meshText.color = _textColor;
            _meshText.fontStyle = _fontStyle;

            if (_bPassword)
            {
                // The mask has the same length as the text, uses the skin's password character,
                // and is never Arabic-reshaped.
                _meshText.text = new string(syvelin.Unity.Gui.System.skin.fontPasswordChar, strInitialText.Length);
                if (!_overflow) update_owerflow(_meshText.text);
            }
            else
            {
                _meshText.text = strInitialText;
                if (!_overflow) update_owerflow(strInitialText);

                if (isArabic && _meshText.richText == false)
                {
                    _meshText.text = ArabicSupport.ArabicFixer.Fix(strInitialText, true, false);
                }
            }
        }
        // anchor - position
        var localPosition = _transform.localPosition;
        switch (_meshText.anchor)
        {
            case TextAnchor.UpperLeft:
                localPosition.x = 0;
                localPosition.y = 0;
                break;
            case TextAnchor.UpperCenter:
                localPosition.x = _containerSize.x * 0.5f;
                localPosition.y = 0;
                break;
            case TextAnchor.UpperRight:
                localPosition.x = _containerSize.x;
                localPosition.y = 0;
                break;
            case TextAnchor.MiddleLeft:
                localPosition.x = 0;
                localPosition.y = _containerSize.y * -0.5f;
                break;
            case TextAnchor.MiddleCenter:
                localPosition.x = _containerSize.x * 0.5f;
                localPosition.y = _containerSize.y * -0.5f;
                break;
            case TextAnchor.MiddleRight:
                localPosition.x = _containerSize.x;
                localPosition.y = _containerSize.y * -0.5f;
                break;
            case TextAnchor.LowerLeft:
                localPosition.x = 0;
                localPosition.y = -_containerSize.y;
                break;
            case TextAnchor.LowerCenter:
                localPosition.x = _containerSize.x * 0.5f;
                localPosition.y = -_containerSize.y;
                break;
            case TextAnchor.LowerRight:
                localPosition.x = _containerSize.x;
                localPosition.y = -_containerSize.y;
                break;
        }
        // The offset's x and y move the transform, while its z goes to the TextMesh's offsetZ.
        localPosition += new Vector3(_textOffset.x, _textOffset.y, 0.0f);
        _transform.localPosition = localPosition;
        _meshText.offsetZ = _textOffset.z;
    }
    private void update_owerflow(string strText)
    {
        // The usable area is the container minus the offset, scaled by overflowScale, then
        // converted to world units with lossyScale because the renderer bounds are in world space.
        // For example, a width of 2, an offset of 0.2 and a lossy x of 0.5 give 0.9. Either limit
        // at zero or below blanks the text.
        var fWidthMax = (_containerSize.x - _textOffset.x) * _overflowScale.x;
        var fHeightMax = (_containerSize.y - _textOffset.y) * _overflowScale.y;
        fWidthMax *= _transform.lossyScale.x;
        fHeightMax *= _transform.lossyScale.y;

        if (fWidthMax <= 0)
        {
            _meshText.text = "";
            return;
        }
        if (fHeightMax <= 0)
        {
            _meshText.text = "";
            return;
        }

        switch (_eOverflow)
        {
            case EOverFlow.AddNewLine:
                // The caller has already put the text on the mesh, so these bounds are those of
                // the full text. Width is checked before each append, so a line can end one
                // character past the limit. That last character is dropped from the finished line,
                // and the next line restarts with it and the current character.
                if (_meshRender.bounds.size.x > fWidthMax)
                {
                    _meshText.text = "";

                    string strOverflow = "";
                    for (int n = 0; n < strText.Length; ++n)
                    {
                        if (_meshRender.bounds.size.x < fWidthMax)
                        {
                            _meshText.text += strText[n];
                        }
                        else
                        {
                            strOverflow += _meshText.text.Substring(0, _meshText.text.Length - 1) + "\n";
                            _meshText.text = strText[n - 1].ToString() + strText[n].ToString();
                        }
                    }
                    strOverflow += _meshText.text;
                    _overflowText = strOverflow;
                    _meshText.text = strOverflow;
                }
                break;
            case EOverFlow.AddNewLineWithoutBreak:
                if (_meshRender.bounds.size.x > fWidthMax)
                {
                    // The text is split on single spaces and each word is appended with a trailing
                    // space. If a word pushes the width past the limit, it is moved to a new line.
                    // Once the widest line already exceeds the limit, each later word is put on
                    // its own line.
                    string[] arrSplit = strText.Split(' ');

                    _meshText.text = "";

                    string strOverflow = "";
                    for (int n = 0; n < arrSplit.Length; ++n)
                    {
                        if (_meshRender.bounds.size.x < fWidthMax)
                        {
                            var strBefore = _meshText.text;
                            _meshText.text += arrSplit[n] + " ";
                            if (_meshRender.bounds.size.x > fWidthMax)
                            {
                                _meshText.text = strBefore + "\n" + arrSplit[n] + " ";
                            }
                        }
                        else
                        {
                            _meshText.text += "\n" + arrSplit[n];
                        }
                    }
                    strOverflow += _meshText.text;
                    _overflowText = strOverflow;
                    _meshText.text = strOverflow;
                }
                break;
            default:
                // Characters are appended until the width reaches the limit, then the last three
                // are replaced by "...". For example, stopping after 10 characters leaves the
                // first 7 plus "...". With fewer than three characters, only "." is shown.
                if (_meshRender.bounds.size.x > fWidthMax)
                {
                    _meshText.text = "";
                    int nLength = 0;
                    for (nLength = 0; nLength < strText.Length; ++nLength)
                    {
                        if (_meshRender.bounds.size.x < fWidthMax)
                        {
                            _meshText.text += strText[nLength];
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (nLength >= 3)
                    {
                        _meshText.text = _meshText.text.Substring(0, nLength - 3) + "...";
                    }
                    else
                    {
                        _meshText.text = ".";
                    }
                }
                // Recorded even when the text already fitted, so OverflowText always matches what
                // is displayed.
                _overflowText = _meshText.text;
                break;
        }
    }
}
