/*
 * Static helpers and shared state for a Unity 3D GUI. They cover row-height and font sizing from
 * screen size and DPI, step rounding, hex and colour packing, hashing, date formatting,
 * dictionary-based translation, icon-sheet slicing and a single modal message box.
 * CalculateHeightRow is the base unit that CalculateComponentSize, CalculateFontSize, SetLogBars
 * and the message-box sizing all derive from. The active host is held in static fields, either an
 * eve_model or a multiEVE with eve_model taking precedence, and SetHomeState and the getters read
 * it. At most one message box exists at a time: showGfxMessage builds it into oMessageBox, and the
 * selection-area callback or CloseMessageBox tear it down. Setting editMode fires
 * onChangeEditMode, and Translate loads its three dictionaries lazily on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using Gui = syvelin.Unity.Gui;
using UnityEngine;
using Console = syvelin.Console;

/// <summary>
/// Every member is static. Deriving from MonoBehaviour gives the message-box code direct access to
/// Destroy for removing the box's game object.
/// </summary>
public class msUtility : MonoBehaviour
{
    #region UTILITY

    public static string JalrovexCloudURL { get { return "https://cloud.jalrovex.example/"; } }
    /// <summary>
    /// Process-wide switches backed by the private fields below. Each one starts false and is only
    /// stored and returned here.
    /// </summary>
    public static bool isTimed { get { return _isTimed; } set { _isTimed = value; } }
    public static bool isSunriseSunsetPresent { get { return _isSunriseSunsetPresent; } set { _isSunriseSunsetPresent = value; } }
    public static bool isZWave { get { return _isZWave; } set { _isZWave = value; } }
    public static bool isUPnP { get { return _isUPnP; } set { _isUPnP = value; } }
    public static bool isUIEditable { get { return _isUIEditable; } set { _isUIEditable = value; } }
    private static bool _isTimed = false;
    private static bool _isSunriseSunsetPresent = false;
    private static bool _isZWave = false;
    private static bool _isUPnP = false;
    private static bool _isUIEditable = false;
    /// <summary>
    /// Multiplier applied to every CalculateHeightRow result and exposed as scaleFactor. At 1 the
    /// row height is unchanged, and 2 doubles every row and everything sized from it.
    /// </summary>
    private static float _scaleFactor = 1.0f;
    /// <summary>
    /// Selects the table in Translate. "zh" and "it" pick their own dictionaries, and any other
    /// value falls back to the English one.
    /// </summary>
    private static string _language = "en";
    /// <summary>
    /// Per-language key/value tables that Translate fills lazily. An empty table counts as not
    /// loaded yet, so a failed load is retried on the next call.
    /// </summary>
    private static Dictionary<string, string> enDictionary = new Dictionary<string, string>();
    private static Dictionary<string, string> zhDictionary = new Dictionary<string, string>();
    private static Dictionary<string, string> itDictionary = new Dictionary<string, string>();

    #endregion

    #region old hidden variable

    /// <summary>
    /// Layout kind that IsDrawable uses to decide which scene element types appear in each layer.
    /// </summary>
    public enum EInterfaceType
    {
        Map, List
    }
    public enum EInterfaceLayer
    {
        MainBar, TabBar, Row, None
    }
    /// <summary>
    /// Controller whose scene supplies the image sources for GetIcons and GetIconsIDs, exposed as
    /// eveController. While it is null, both return empty results.
    /// </summary>
    private static syvelin.Eden.IEveClientController m_eve = null;


    #endregion

    #region AUTO HEIGHT ROW

    /// <summary>
    /// Derives a row height from the screen's physical extent (msScreen.Delta) divided by a
    /// DPI-dependent factor, then multiplied by scaleFactor. A non-zero screenDim argument skips
    /// the orientation check and keeps Delta.x with the pixel width. The size and device overrides
    /// below then replace the extent regardless.
    /// </summary>
    public static float CalculateHeightRow(float screenDim = 0)
    {
        // Truncated to an integer so the bracket tests are whole numbers. Unity reports 0 when it
        // cannot tell the DPI, and that lands in the lowest bracket (divisor 11).
        int screenDPI = (int)Screen.dpi;

        float ScreenPixelX = msScreen.Width;
        float ScreenDim = msScreen.Delta.x;
        if (screenDim == 0)
        {
            // In landscape the vertical side is the short one, so the y extent and pixel height
            // are used instead of the width values.
            if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight || Screen.orientation == ScreenOrientation.Landscape)
            {
                //orizzontale	
                ScreenDim = msScreen.Delta.y;
                ScreenPixelX = msScreen.Height;
            }
            else
            {
                //verticale
                ScreenDim = msScreen.Delta.x;
            }
        }
        //highlimit
        if (ScreenPixelX < 640)
            ScreenDim = 2;

        // Large desktop screens get a fixed extent that overrides everything above. A device model
        // containing MacBookPro gets 1.8, and any other gets 2.5.
        if (ScreenPixelX >= 1000 && !Application.isMobilePlatform)
        {
            if (SystemInfo.deviceModel.Contains("MacBookPro"))
            {
                ScreenDim = 1.8f;
            }
            else
            {
                ScreenDim = 2.5f;
            }
        }

        // iPads get an extent of 1, and a DPI below 240 is raised to 241 so it falls in the
        // divisor-7 bracket rather than a lower one.
        if (SystemInfo.deviceModel.Contains("iPad"))
        {
            ScreenDim = 1;
            if (screenDPI < 240)
                screenDPI = 241;
        }

        // The divisor shrinks as DPI rises, so denser screens get a larger share of the extent per
        // row. Example: Delta.x 3, dpi 300, scaleFactor 1 falls in the 241–320 bracket and gives 3
        // / 7 ≈ 0.43.
        if (screenDPI <= 120)
        {
            return ScreenDim / 11 * _scaleFactor;
        }
        else if (screenDPI >= 121 && screenDPI <= 160)
        {
            return ScreenDim / 10 * _scaleFactor;
        }
        else if (screenDPI >= 161 && screenDPI <= 213)
        {
            return ScreenDim / 9 * _scaleFactor;
        }
        else if (screenDPI >= 214 && screenDPI <= 240)
        {
            return ScreenDim / 8 * _scaleFactor;
        }
        else if (screenDPI >= 241 && screenDPI <= 320)
        {
            return ScreenDim / 7 * _scaleFactor;
        }
        else if (screenDPI >= 321 && screenDPI <= 480)
        {
            return ScreenDim / 6 * _scaleFactor;
        }//ipadR
        else if (screenDPI >= 480 && screenDPI <= 640)
        {
            // A DPI of exactly 480 is already caught by the previous bracket, so this one covers
            // 481 to 640 and divides by 7.5.
            return ScreenDim / 7.5f * _scaleFactor;
        }
        // Any DPI above 640 ends here and divides by 4.
        return ScreenDim / 4 * _scaleFactor;
    }

    /// <summary>
    /// Maps each 0–255 byte channel to the 0–1 float range. For example, 128 becomes about 0.502
    /// and 255 becomes 1.
    /// </summary>
    public static Color color32ToColor(Color32 color32)
    {
        return new Color(color32.r / 255f, color32.g / 255f, color32.b / 255f, color32.a / 255f);
    }

    /// <summary>
    /// Prints the raw inputs CalculateHeightRow starts from: DPI, pixel width and Delta.x. None of
    /// its orientation, size or device overrides are applied.
    /// </summary>
    public static void LogHeightRow()
    {
        float screenDPI = Screen.dpi;
        float ScreenPixelX = msScreen.Width;
        float ScreenDim = msScreen.Delta.x;
        bool isiPad = SystemInfo.deviceModel.Contains("iPad");
        Console.WriteLine("screenDPI " + screenDPI
                     + "ScreenPixelX " + ScreenPixelX
                     + "ScreenDim " + ScreenDim
                     + "SystemInfo.deviceModel.Contains(\"iPad\") " + SystemInfo.deviceModel.Contains("iPad").ToString());

    }


	
	 /// <summary>
	 /// When a third of half the item width exceeds the row height, the result is a square one row
	 /// high. Otherwise the width is a sixth of the item width and the height is one row. Example:
	 /// base 3 with a row of 0.4 gives 1.5 / 3 = 0.5 &gt; 0.4, so (0.4, 0.4). numberOfComponent
	 /// does not enter the calculation.
	 /// </summary>
	 public static Vector2 CalculateComponentSize(float baseItemXsize, int numberOfComponent)
    {
        float xSize = baseItemXsize / 2;

        if (xSize * (1f / 3f) > CalculateHeightRow())
        {
            return new Vector2(CalculateHeightRow(), CalculateHeightRow());
        }

        return new Vector2(xSize * (1f / 3f), CalculateHeightRow());
    }



    #endregion


    #region StepValue



    /// <summary>
    /// Rounds val to the nearest multiple of step, with halves moving away from zero. Example: 2.37
    /// with step 0.25 gives 2.37 / 0.25 = 9.48, truncated to 9, so rem 2.25 and right 0.12. That is
    /// below 0.125, so the result stays 2.25.
    /// </summary>
    public static double RoundWithStep(double val, double step, int digits = 6)
    {
        if (digits < 0)
            digits = 0;
        // Both inputs are rounded to digits decimals first so tiny binary fractions do not push
        // the quotient across a whole number before truncation. A negative digits was clamped to 0
        // above.
        double x = Math.Round(step, digits);
        double y = Math.Round(val, digits);
        // The cast to long truncates toward zero, so rem is the multiple of x nearest zero and
        // right keeps the sign of val.
        var rem = Math.Round((long)(y / x) * x, digits);
        double left = rem;
        double right = (y - rem);
        // A remainder of at least half a step moves the result one step further from zero.
        // Example: 2.4 with step 0.25 gives rem 2.25 and right 0.15 ≥ 0.125, so the result is 2.5.
        if (right >= 0)
        {
            //plus
            if (right >= x * 0.5)
            {
                left += x;
            }
        }
        else
        {
            //minus
            if (Math.Abs(right) >= x * 0.5)
            {
                // Mirror case for negatives: -2.4 truncates to -2.25 with right -0.15, whose
                // magnitude reaches half a step, so one step is subtracted to give -2.5.
                left += -x;
            }
        }

        return left;
    }

    #endregion

    #region MISCELLANEOUS


    /// <summary>
    /// Shared array that starts empty. The setter stores the caller's array reference, so later
    /// changes through either reference are visible to both.
    /// </summary>
    public static float[] chronotermostatCopy
    {
        get
        {
            return _chronotermostatCopy;
        }
        set
        {
            _chronotermostatCopy = value;
        }
    }

    /// <summary>
    /// Packs two-element size and offset arrays as (sizeX, sizeY, offsetX, offsetY). Arrays shorter
    /// than two throw IndexOutOfRangeException.
    /// </summary>
    public static Vector4 textureTransform(float[] size, float[] offset)
    {
        return new Vector4(size[0], size[1], offset[0], offset[1]);
    }

    /// <summary>
    /// Returns each calendar step from dateA to dateB inclusive, every entry keeping dateA's time
    /// of day.
    /// </summary>
    public static DateTime[] GetDaysByRange(DateTime dateA, DateTime dateB)
    {

        DateTime[] dates = new DateTime[0];
        TimeSpan daysBetween = dateB.Subtract(dateA);
        // Only whole days count, so a start at 10:00 and an end two days later at 09:00 is 1 day
        // 23 hours apart, gives 2 entries and omits the last calendar day. If dateB is up to a day
        // before dateA the count is 0 and the array is empty. Two or more days before makes it
        // negative, and Enumerable.Range throws ArgumentOutOfRangeException.
        int numberOfDays = daysBetween.Days + 1;
        var Days = Enumerable
            .Range(0, numberOfDays)
            .Select(d => dateA.AddDays(d))
            .ToArray();
        return Days;
    }

    /// <summary>
    /// Writes the low len hexadecimal digits of n, most significant first, in uppercase; higher
    /// digits are dropped. Example: n = 0x1A3 with len 4 runs i from 3 to 0 with shifts 12, 8, 4,
    /// 0, producing 0, 1, A, 3, so "01A3". Negative n yields its two's-complement nibbles.
    /// </summary>
    public static string IntToHexString(int n, int len)
    {
        // The postfix decrement sizes the array with the original length, then leaves len as the
        // index of the highest nibble.
        char[] c = new char[len--];
        for (int i = len; i >= 0; --i)
            c[len - i] = ByteToHexChar((byte)((n >> 4 * i) & 0xf));
        return new string(c);
    }

    /// <summary>
    /// Values 0–9 map to '0'–'9' (48 is '0'), and 10–15 map to 'A'–'F' (10 + 55 = 65 is 'A').
    /// IntToHexString masks with 0xf before calling, so its input is always in range.
    /// </summary>
    private static char ByteToHexChar(byte b)
    {
        if (b < 0 || b > 0xf)
            throw new Exception("IntToHexChar: input out of range for Hex value");
        if (b >= 10)
        {
            return (char)(b + 55);
        }
        return (char)(b + 48);
    }

    /// <summary>
    /// 100 °C gives 1.8 × 100 + 32 = 212 °F. The double result is narrowed to float.
    /// </summary>
    public static float ConvertCelsiusToFahrenheit(double c)
    {
        return (float)(1.8 * c + 32);
    }
    /// <summary>
    /// 5.0 / 9.0 keeps the factor a double; integer 5 / 9 would be zero. 212 °F gives 5/9 × 180 =
    /// 100 °C.
    /// </summary>
    public static float ConvertFahrenheitToCelsius(double f)
    {
        return (float)(5.0 / 9.0 * (f - 32));
    }

    /// <summary>
    /// Hashes the ASCII bytes of input and returns 32 lowercase hex characters. ASCII encoding
    /// replaces non-ASCII characters with '?', so strings differing only in those characters hash
    /// alike.
    /// </summary>
    public static string CalculateMD5Hash(string input)
    {
        // md5 hasher
        MD5 md5 = System.Security.Cryptography.MD5.Create();
        byte[] hash = md5.ComputeHash(Encoding.ASCII.GetBytes(input));

        // string builder
        StringBuilder sb = new StringBuilder();
        for (var i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("X2"));
        }

        // X2 produces uppercase digit pairs, and lowering them here gives the same form
        // HexStringFromBytes produces with x2.
        return (sb.ToString()).ToLower();
    }

    #endregion



    #region COLOR CONVERT
    /// <summary>
    /// Scales each 0–1 channel to 0–255 and truncates rather than rounds. So 0.5 becomes 127, and
    /// converting back with color32ToColor gives about 0.498 rather than 0.5.
    /// </summary>
    public static Color32 colorToColor32(Color color)
    {
        return new Color32((byte)(color.r * 255.0f), (byte)(color.g * 255.0f), (byte)(color.b * 255.0f), (byte)(color.a * 255.0f));
    }
    /// <summary>
    /// Reads value as 0xAABBGGRR: the second hex byte pair is blue, the third green and the fourth
    /// red. The top byte is ignored in favour of opaque alpha. Example: 0x00FF8010 gives b 0xFF, g
    /// 0x80, r 0x10. This is the inverse of Color32ToUintEve apart from alpha.
    /// </summary>
    public static Color32 uintToColorEve(uint value)
    {
        // The cast keeps all 32 bits, and IntToHexString reads them nibble by nibble, so values
        // above int.MaxValue still give eight digits.
        var hexStr = IntToHexString((int)value, 8);
        byte a = 255;
        byte b = Convert.ToByte(hexStr.Substring(2, 2), 16);
        byte g = Convert.ToByte(hexStr.Substring(4, 2), 16);
        byte r = Convert.ToByte(hexStr.Substring(6, 2), 16);

        return new Color32(r, g, b, a);
    }

    /// <summary>
    /// Packs alpha 255 into the top byte, then blue, green and red. Example: r 0x10, g 0x80, b 0xFF
    /// gives 0xFF000000 + 0xFF0000 + 0x8000 + 0x10 = 0xFFFF8010. The input alpha is ignored.
    /// </summary>
    public static UInt32 Color32ToUintEve(Color32 color)
    {
        return 255u * 256 * 256 * 256 + Convert.ToUInt32(color.b) * 256 * 256 + Convert.ToUInt32(color.g) * 256 + Convert.ToUInt32(color.r); //alpha= 255;
    }
    #endregion

    #region SCREEN CALCULATIONS
    /// <summary>
    /// Converts the HID manager's screen position to world space through the main camera. The near
    /// clip plane is passed as the depth, so the point lies at that distance in front of the
    /// camera.
    /// </summary>
    public static Vector3 MousePosition()
    {
        return Gui.System.mainCamera.camera.ScreenToWorldPoint(new Vector3(syvelinHIDManager.position.x, syvelinHIDManager.position.y, Gui.System.mainCamera.camera.nearClipPlane));
    }

    /// <summary>
    /// Returns (shorter / x, shorter / y) scaled by otherScale, which squares off the component
    /// relative to its shorter side. Example: size (4, 2) gives (0.5, 1) × 0.75 = (0.375, 0.75).
    /// </summary>
    public static Vector3 CalculateScale(Vector3 componentSize, float otherScale = 0.75f)
    {
        Vector3 splitedDepth = Vector3.one;
        if (componentSize.x >= componentSize.y)
        {
            // The two-argument Vector3 constructor sets z to 0 in both branches, so the returned z
            // is always 0.
            splitedDepth = new Vector3(componentSize.y / componentSize.x, componentSize.y / componentSize.y);
        }
        else
        {
            splitedDepth = new Vector3(componentSize.x / componentSize.x, componentSize.x / componentSize.y);
        }
        return splitedDepth * otherScale;
    }

    /// <summary>
    /// Returns the fraction of baseItemSizex left after the listed widths as the x scale, with y 1.
    /// Example: widths 0.5 and 0.3 against a base of 2 give 1 − 0.8 / 2 = 0.6. An empty or all-zero
    /// list returns 1, and widths larger than the base make the scale negative.
    /// </summary>
    public static Vector3 TextOverFlowScale(List<float> componentSizeX, float baseItemSizex)
    {
        float summ = 0;
        foreach (float value in componentSizeX)
        {
            summ = summ + value;
        }
        if (summ == 0)
        {
            return new Vector3(1f, 1);
        }
        return new Vector3(1f - (summ / baseItemSizex), 1);
    }

    #endregion

    /// <summary>
    /// Picks the format whose digit band contains the integer digit count of value, divides by its
    /// divisor and prints it with its decimals and suffix. Example: formats {4 digits, divisor
    /// 1000, 1 decimal, "k"} and {7 digits, divisor 1e6, "M"} turn "12345" into 12.345 and then
    /// "12.3 k". Non-numeric input, or a count below every threshold, returns value unchanged.
    /// </summary>
    public static string AsTextFormatString(string value, List<msTextFormat> textFormats)
    {
        var result = value;

        var number = 0.0;
        if (syvelin.Utility.StringToDouble(value, out number))
        {
            var sign = number < 0 ? -1.0 : 1.0;
            // Digits are counted on the truncated absolute value, so 12345.67 and -12345 both
            // count 5, and any value below 1 counts 1 because "0" has one character.
            var numDigits = (byte)(((long)(number * sign)).ToString().Length);

            msTextFormat oTextFormat = null;

            for (var i = 0; i < textFormats.Count; i++)
            {
                var item = textFormats[i];
                var nextItem = (msTextFormat)null;

                if (i < (textFormats.Count - 1))
                    nextItem = textFormats[i + 1];

                //Match the big number
                if (nextItem == null)
                {
                    if (numDigits >= item.digits)
                    {
                        oTextFormat = item;
                        break;
                    }
                    continue;
                }

                // A middle entry matches when the count lies in [item.digits, nextItem.digits),
                // and the last entry matches any count at or above its own threshold. The list is
                // walked in order and the first match wins, so the bands only work when
                // textFormats is sorted by ascending digits.
                if (numDigits >= item.digits && numDigits < nextItem.digits)
                {
                    oTextFormat = item;
                    break;
                }
            }

            if (oTextFormat != null)
            {
                //format number
                number = number / oTextFormat.divisor;
                // "N" adds group separators, so 1234567 with 0 decimals and divisor 1 prints
                // "1,234,567" under en-US. If the mesh text locale is not a recognised culture
                // name, GetCultureInfo throws and en-US is used instead.
                try
                {
                    result = number.ToString("N" + oTextFormat.decimals, System.Globalization.CultureInfo.GetCultureInfo(syvelinGui3dMeshText.locale)) + " " + oTextFormat.suffix;
                }
                catch (Exception ex)
                {
                    result = number.ToString("N" + oTextFormat.decimals, System.Globalization.CultureInfo.GetCultureInfo("en-us")) + " " + oTextFormat.suffix;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Copies decimals, digits, divisor and suffix from each TextFormat into a new msTextFormat,
    /// keeping list order. An empty input gives an empty list.
    /// </summary>
    public static List<msTextFormat> AsMSTextFormat(List<TextFormat> textFormat)
    {
        List<msTextFormat> format = new List<msTextFormat>();
        foreach (TextFormat item in textFormat)
        {
            format.Add(new msTextFormat()
            {
                decimals = item.decimals,
                digits = item.digits,
                divisor = item.divisor,
                suffix = item.suffix,
            });
        }
        return format;
    }
    /// <summary>
    /// Shared list that starts empty. The setter replaces the reference, so code still holding the
    /// old list no longer sees what later readers get.
    /// </summary>
    public static List<string> timers
    {
        get
        {
            return _timers;
        }
        set
        {
            _timers = value;
        }
    }

    #region OLD HIDDEN METHODS

    /// <summary>
    /// Maps each view mode to a fixed integer from -2 to 5. Unknown and any value outside the
    /// listed cases both give -2.
    /// </summary>
    public static int EComponentGuiViewModeToInt(EComponentGuiViewMode value)
    {
        int returnV = -2;
        switch (value)
        {
            case EComponentGuiViewMode.Unknown:
                returnV = -2;
                break;
            case EComponentGuiViewMode.Widget:
                returnV = -1;
                break;
            case EComponentGuiViewMode.Classic:
                returnV = 0;
                break;
            case EComponentGuiViewMode.Modal:
                returnV = 1;
                break;
            case EComponentGuiViewMode.TextOnly:
                returnV = 2;
                break;
            case EComponentGuiViewMode.Hidden:
                returnV = 3;
                break;
            case EComponentGuiViewMode.KeepOpened:
                returnV = 4;
                break;
            case EComponentGuiViewMode.ClassicWithText:
                returnV = 5;
                break;
            default:
                break;
        }
        return returnV;
    }

    private static EEditMode _editMode = EEditMode.Normal;
    /// <summary>
    /// Chooses the backdrop in showGfxMessage: true asks the GUI system for a blurred render
    /// texture, and false uses a flat translucent colour.
    /// </summary>
    private static bool _useFX = true;
    private static float[] _chronotermostatCopy = new float[0];

    #endregion

    /// <summary>
    /// The setter notifies onChangeEditMode with the new value even when it equals the current one.
    /// Reading has no side effect.
    /// </summary>
    public static EEditMode editMode
    {
        get
        {
            return _editMode;
        }
        set
        {
            _editMode = value;

            if (_onChangeEditMode != null)
                _onChangeEditMode.Invoke(value);
        }
    }

    public static bool useFX
    {
        get
        {
            return _useFX;
        }
        set
        {
            _useFX = value;
        }
    }

    /// <summary>
    /// Stretches the log bar across the camera's full width at one fifth of a row high, at z -9,
    /// starting from the bottom of the world view raised by the bar height. It then shrinks the app
    /// height by that bar. Recording and Timer modes restyle and animate the bar, while other modes
    /// leave its colours and text as they were.
    /// </summary>
    public static void SetLogBars(EEditMode mode = EEditMode.Normal, bool isActive = false)
    {
        // The bar stays inactive while it is resized and restyled, and the last step applies the
        // requested isActive state.
        Gui.System.logBar.item.isActive = false;

        Gui.System.logBar.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, CalculateHeightRow() * 0.2f);
        Gui.System.logBar.item.transform.position = new Vector3(Gui.System.mainCamera.worldViewMin.x, Gui.System.mainCamera.worldViewMin.y + Gui.System.logBar.item.size.y, -9f);

        // On every screen change the bar's size and position are recomputed the same way. The app
        // height is not re-reserved in this callback.
        Gui.System.logBar.item.onScreenChangedCallback = delegate (float w, float h)
        {
            Gui.System.logBar.item.size = new Vector3(Gui.System.mainCamera.worldViewDelta.x, CalculateHeightRow() * 0.2f);
            Gui.System.logBar.item.transform.position = new Vector3(Gui.System.mainCamera.worldViewMin.x, Gui.System.mainCamera.worldViewMin.y + Gui.System.logBar.item.size.y, -9f);
        };

        // Hands msScreen the world height minus the bar height, so layouts based on the app height
        // end above the bar.
        msScreen.SetAppHeight(Gui.System.mainCamera.worldViewDelta.y - Gui.System.logBar.item.size.y, true);

        switch (mode)
        {
            case EEditMode.Recording:
                Gui.System.logBar.colorA = Gui.System.skin.eveRecordingModeColor;
                Gui.System.logBar.colorB = Color.clear;
                Gui.System.logBar.isAnimated = true;
                Gui.System.logBar.text.text = "";
                // The font is 30% of the bar height: with a row of 0.5, the bar is 0.1 high and
                // the font 0.03.
                Gui.System.logBar.text.fontSize = Gui.System.logBar.item.size.y * 0.3f;
                Gui.System.logBar.text.Update();
                break;
            case EEditMode.Timer:
                Gui.System.logBar.colorA = Gui.System.skin.eveTimerModeColor;
                Gui.System.logBar.colorB = Color.clear;
                Gui.System.logBar.isAnimated = true;
                Gui.System.logBar.text.text = "";
                Gui.System.logBar.text.fontSize = Gui.System.logBar.item.size.y * 0.3f;
                Gui.System.logBar.text.Update();
                break;
            default:
                break;
        }

        Gui.System.logBar.item.isActive = isActive;

    }

    /// <summary>
    /// Restyles the home button on eve_model, or on multiEVE only when eve_model is null; nothing
    /// happens when neither is set. Info and Normal pass false. The other listed modes set white
    /// plus a mode colour and pass true, while Zwave and unlisted modes change nothing.
    /// </summary>
    public static void SetHomeState(EEditMode mode = EEditMode.Normal)
    {
        if (_eve_model != null)
        {
            switch (mode)
            {
                case EEditMode.Info:
                    _eve_model.coManagerHomeButton(false, 1.2f);
                    break;
                case EEditMode.Normal:
                    _eve_model.coManagerHomeButton(false, 1.2f);
                    break;
                case EEditMode.Recording:
                    _eve_model.homeButtonColorA = Color.white;
                    _eve_model.homeButtonColorB = Gui.System.skin.eveRecordingModeColor;
                    _eve_model.coManagerHomeButton(true, 1.2f);
                    break;
                case EEditMode.Timer:
                    _eve_model.homeButtonColorA = Color.white;
                    _eve_model.homeButtonColorB = Gui.System.skin.eveTimerModeColor;
                    _eve_model.coManagerHomeButton(true, 1.2f);

                    break;
                case EEditMode.ForceTimer:
                    _eve_model.homeButtonColorA = Color.white;
                    _eve_model.homeButtonColorB = Gui.System.skin.eveSelectionColor;
                    _eve_model.coManagerHomeButton(true, 1f);
                    break;

                case EEditMode.TimerCalendar:
                    _eve_model.homeButtonColorA = Color.white;
                    _eve_model.homeButtonColorB = new Color32(255, 165, 0, 255); ;
                    _eve_model.coManagerHomeButton(true, 1f);
                    break;
                case EEditMode.EditUI:
                    _eve_model.homeButtonColorA = Color.white;
                    _eve_model.homeButtonColorB = Gui.System.skin.eveSelectionColor;
                    _eve_model.coManagerHomeButton(true, 2f);
                    break;
                case EEditMode.Favorites:
                    _eve_model.homeButtonColorA = Color.white;
                    _eve_model.homeButtonColorB = Color.green;
                    _eve_model.coManagerHomeButton(true, 2f);
                    break;
                case EEditMode.Zwave:
                    break;
            }
        }
        else if (_multiEVE != null)
        {
            // Same mapping as the eve_model branch, except that ForceTimer and TimerCalendar pass
            // 0.8 and TimerCalendar uses blue. Edits to one branch do not carry over to the other.
            switch (mode)
            {
                case EEditMode.Info:
                    _multiEVE.coManagerHomeButton(false, 1.2f);
                    break;
                case EEditMode.Normal:
                    _multiEVE.coManagerHomeButton(false, 1.2f);
                    break;
                case EEditMode.Recording:
                    _multiEVE.homeButtonColorA = Color.white;
                    _multiEVE.homeButtonColorB = Gui.System.skin.eveRecordingModeColor;
                    _multiEVE.coManagerHomeButton(true, 1.2f);
                    break;
                case EEditMode.Timer:
                    _multiEVE.homeButtonColorA = Color.white;
                    _multiEVE.homeButtonColorB = Gui.System.skin.eveTimerModeColor;
                    _multiEVE.coManagerHomeButton(true, 1.2f);

                    break;
                case EEditMode.ForceTimer:
                    _multiEVE.homeButtonColorA = Color.white;
                    _multiEVE.homeButtonColorB = Gui.System.skin.eveSelectionColor;
                    _multiEVE.coManagerHomeButton(true, 0.8f);
                    break;

                case EEditMode.TimerCalendar:
                    _multiEVE.homeButtonColorA = Color.white;
                    _multiEVE.homeButtonColorB = Color.blue;
                    _multiEVE.coManagerHomeButton(true, 0.8f);
                    break;
                case EEditMode.EditUI:
                    _multiEVE.homeButtonColorA = Color.white;
                    _multiEVE.homeButtonColorB = Gui.System.skin.eveSelectionColor;
                    _multiEVE.coManagerHomeButton(true, 2f);
                    break;
                case EEditMode.Favorites:
                    _multiEVE.homeButtonColorA = Color.white;
                    _multiEVE.homeButtonColorB = Color.green;
                    _multiEVE.coManagerHomeButton(true, 2f);
                    break;
                case EEditMode.Zwave:
                    break;
            }
        }

    }

    /// <summary>
    /// Returns a share of the item's shorter side, times addScaleFactor: 30% for large, 20% for
    /// medium and 15% for small. Example: size (2, 0.5) with medium gives 0.5 × 0.2 = 0.1.
    /// </summary>
    public static float CalculateFontSize(Vector2 baseItemSize, EFontSize fontScale, float addScaleFactor = 1)
    {
        float scaleFactor = CalculateHeightRow() * 0.2f;

        float percentScale = 0.2f;

        switch (fontScale)
        {
            case EFontSize.large:
                percentScale = 0.3f;
                break;
            case EFontSize.medium:
                percentScale = 0.2f;
                break;
            case EFontSize.small:
                percentScale = 0.15f;
                break;
            default:
                break;
        }

        // The row-height value assigned at the top is replaced here, so only baseItemSize,
        // fontScale and addScaleFactor shape the result.
        scaleFactor = baseItemSize.x * percentScale;
        if (baseItemSize.x > baseItemSize.y)
        {
            scaleFactor = baseItemSize.y * percentScale;
        }



        return scaleFactor * addScaleFactor;
    }
    /// <summary>
    /// Single delegate fired by the editMode setter. Assigning through onChangeEditMode replaces
    /// any previous handler.
    /// </summary>
    private static msUtilityEvent _onChangeEditMode = null;
    public static msUtilityEvent onChangeEditMode { get { return _onChangeEditMode; } set { _onChangeEditMode = value; } }
    public static eve_model eve_model { get { return _eve_model; } set { _eve_model = value; } }
    public static multiEVE multiEVE { get { return _multiEVE; } set { _multiEVE = value; } }
    /// <summary>
    /// Host references. When both are set, SetHomeState and the getters below use _eve_model and
    /// ignore _multiEVE.
    /// </summary>
    private static eve_model _eve_model = null;
    private static multiEVE _multiEVE = null;
    public static syvelin.Eden.IEveClientController eveController { get { return m_eve; } set { m_eve = value; } }
    private static List<string> _timers = new List<string>();
    public enum EFontSize
    {
        small, medium, large
    }

    /// <summary>
    /// Picks the buttons in showGfxMessage: Error gets one, Alert two, and Normal, NotLicensed and
    /// Input none. NotLicensed also tints the backdrop red.
    /// </summary>
    public enum EMessaggeBoxLogType
    {
        Normal, Error, Alert, NotLicensed, Input
    }

    public enum EMessaggeBoxButtonType
    {
        Ok, Cancel
    }

    public static float scaleFactor { get { return _scaleFactor; } set { _scaleFactor = value; } }


    #region HAVE NOTCH
    private static bool _haveNotch = false;
    public static bool HaveNotch { get { return _haveNotch; } set { _haveNotch = value; } }
    #endregion
    #region LANGUAGE
    public static string Language { get { return _language; } set { _language = value; } }
    #endregion

    #region MESSAGE
    /// <summary>
    /// The one open message box. While it is non-null, showGfxMessage does nothing and returns
    /// null. The selection-area callback and CloseMessageBox destroy it and reset it to null.
    /// </summary>
    private static syvelinIGui3dMessageBoxProController oMessageBox = null;

    /// <summary>
    /// Builds, sizes and shows a message box, and returns its button controllers keyed Ok and
    /// Cancel so the caller can attach actions. fullScreen spans the whole camera view and centres
    /// the box; otherwise it uses the app area and msScreen's alignment. Returns null without
    /// showing anything while another box is open.
    /// </summary>
    public static Dictionary<EMessaggeBoxButtonType, syvelinIGui3dButtonProController> showGfxMessage(string message, EMessaggeBoxLogType logType = EMessaggeBoxLogType.Normal, string[] buttonsText = null, TextAlignment textAlignment = TextAlignment.Center, bool fullScreen = false)
    {
        Dictionary<EMessaggeBoxButtonType, syvelinIGui3dButtonProController> returnValue = new Dictionary<EMessaggeBoxButtonType, syvelinIGui3dButtonProController>();

        if (oMessageBox == null)
        {
            Color textColor = Color.white;
            float buttonSizeY = 0;

            // Reading the skin can throw before the GUI system is ready. In that case the text
            // keeps the white default and a log line is written.
            try
            {
                textColor = Gui.System.skin.textColor;
            }
            catch (Exception ex)
            {
                Debug.Log("syvelinSystem NOT ready !! " + ex.Message);
            }

            oMessageBox = Gui.System.CreateMessageBox();

            oMessageBox.text.text = message;
            // The selection area behind the box covers the app area, or the full camera view when
            // fullScreen is set.
            if (!fullScreen)
                oMessageBox.selectionAreaSize = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
            else
                oMessageBox.selectionAreaSize = new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);
            oMessageBox.selectionAreaAlignment = msScreen.AlignmentMode;

            // Initial medium font for a box 80% of the app width and two rows high. It is
            // recomputed from the final box size further down.
            oMessageBox.text.fontSize = CalculateFontSize(new Vector3(msScreen.AppWidth * 0.8f, CalculateHeightRow() * 2), EFontSize.medium);
            oMessageBox.text.anchor = TextAnchor.MiddleCenter;
            oMessageBox.text.alignment = textAlignment;
            oMessageBox.text.overflow = false;
            oMessageBox.text.eOverflow = syvelinGui3dMeshText.EOverFlow.AddNewLineWithoutBreak;

            oMessageBox.text.color = textColor;
            oMessageBox.text.Update();

            textColor = Gui.System.skin.textColor;

            oMessageBox.Update();


            switch (logType)
            {
                case EMessaggeBoxLogType.NotLicensed:
                    break;

                case EMessaggeBoxLogType.Error:
                    {
                        //show_message
                        {
                            // Only the first custom label is used, and a null or empty buttonsText
                            // gives "Ok". SetButtons takes four enabled/label pairs, and only the
                            // first is enabled here.
                            if (buttonsText != null && buttonsText.Length > 0)
                            {
                                oMessageBox.SetButtons(
                                true, buttonsText[0],
                                false, "1",
                                false, "2",
                                false, "3"
                                );
                            }
                            else
                            {
                                oMessageBox.SetButtons(
                                true, "Ok",
                                false, "1",
                                false, "2",
                                false, "3"
                                );
                            }
                            //BUTTON1
                            syvelinIGui3dButtonProController btnOk = oMessageBox.GetButton(0);
                            // The selected state fills the button with the selection colour, and
                            // any other state restores background colour C. Unlike the Alert
                            // buttons, the text colour is left alone.
                            btnOk.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
                            {
                                if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                                {
                                    btnOk.item.mesh.color = Gui.System.skin.eveSelectionColor;
                                }
                                else
                                {
                                    btnOk.item.mesh.color = Gui.System.skin.eveBackgroundColorC;
                                }
                            };

                            // Half the small font size computed from the button's own size, i.e.
                            // 7.5% of its shorter side.
                            btnOk.text.fontSize = CalculateFontSize(btnOk.item.size, EFontSize.small) / 2;

                            btnOk.text.Update();
                            // Clearing the texture leaves the flat colour from the state callback
                            // as the only fill.
                            btnOk.item.mesh.texture = null;

                            returnValue.Add(EMessaggeBoxButtonType.Ok, btnOk);

                            oMessageBox.Update();
                            // The button height is passed to calculateMessageBoxSize, which adds
                            // it to the box height.
                            buttonSizeY = btnOk.item.size.y;
                        }
                        break;
                    }


                case EMessaggeBoxLogType.Alert:
                    {
                        //show_message
                        {
                            // Custom labels are used only when at least two are given; otherwise
                            // the pair reads "Ok" and "Cancel".
                            if (buttonsText != null && buttonsText.Length >= 2)
                            {
                                oMessageBox.SetButtons(
                                true, buttonsText[0],
                                true, buttonsText[1],
                                false, "2",
                                false, "3"
                                );
                            }
                            else
                            {
                                oMessageBox.SetButtons(
                                true, "Ok",
                                true, "Cancel",
                                false, "2",
                                false, "3"
                                );
                            }
                            //BUTTON1
                            syvelinIGui3dButtonProController btnOk = oMessageBox.GetButton(0);

                            // A selected button gets the selection colour with black text, and
                            // other states get background C with white text. The text mesh is
                            // rebuilt on each change so the new colour shows.
                            btnOk.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
                            {
                                if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                                {
                                    btnOk.item.mesh.color = Gui.System.skin.eveSelectionColor;
                                    btnOk.text.color = Color.black;
                                    btnOk.text.Update();
                                }
                                else
                                {
                                    btnOk.item.mesh.color = Gui.System.skin.eveBackgroundColorC;
                                    btnOk.text.color = Color.white;
                                    btnOk.text.Update();

                                }
                            };

                            btnOk.text.fontSize = CalculateFontSize(btnOk.item.size, EFontSize.small) / 2;

                            btnOk.text.Update();
                            btnOk.item.mesh.texture = null;

                            returnValue.Add(EMessaggeBoxButtonType.Ok, btnOk);

                            //BUTTON2
                            syvelinIGui3dButtonProController btnCancel = oMessageBox.GetButton(1);
                            btnCancel.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
                            {
                                if (eState == syvelinGui3dButtonProController.EGfxState.Selected)
                                {
                                    btnCancel.item.mesh.color = Gui.System.skin.eveSelectionColor;
                                    btnCancel.text.color = Color.black;
                                    btnCancel.text.Update();
                                }
                                else
                                {
                                    btnCancel.item.mesh.color = Gui.System.skin.eveBackgroundColorC;
                                    btnCancel.text.color = Color.white;
                                    btnCancel.text.Update();
                                }
                            };
                            btnCancel.text.fontSize = CalculateFontSize(btnCancel.item.size, EFontSize.small) / 2;
                            btnCancel.text.Update();

                            btnCancel.item.mesh.texture = null;
                            returnValue.Add(EMessaggeBoxButtonType.Cancel, btnCancel);

                            oMessageBox.Update();

                            buttonSizeY = btnCancel.item.size.y;
                        }
                        break;
                    }
                // Input, like Normal and NotLicensed, adds no buttons, so the returned dictionary
                // is empty and buttonSizeY stays 0.
                case EMessaggeBoxLogType.Input:
                    {
                        break;
                    }
            }

            oMessageBox.selectionAreaColor = Color.white;
            oMessageBox.item.mesh.texture = Gui.System.skin.eveBackgroundTexture;
            // The background tiles vertically once per row height, measured on the box height at
            // this point, before its final size is set. Example: a box 1.5 high with a 0.5 row
            // tiles 3 times.
            oMessageBox.item.mesh.textureSize = new Vector2(1, oMessageBox.item.size.y / CalculateHeightRow());
            oMessageBox.item.mesh.color = Gui.System.skin.eveBackgroundColorB;
            oMessageBox.enableBorder = true;
            // When the selection area is hit, the box is hidden and destroyed and the shared
            // reference is cleared, so the next showGfxMessage call can build a new box.
            oMessageBox.onSelectionAreaCallback = delegate (syvelinIGui3dMessageBoxProController sender)
            {
                oMessageBox.item.Show(false, true);
                Destroy(oMessageBox.item.gameObject);
                oMessageBox = null;
            };


            //calculate dimension
            oMessageBox.item.size = calculateMessageBoxSize(oMessageBox.text, buttonSizeY, fullScreen);

            if (!fullScreen)
                oMessageBox.item.AlignToScreen(msScreen.AlignmentMode);
            else
                oMessageBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);

            // Depth is set after AlignToScreen so the alignment cannot change it.
            oMessageBox.item.transform.localPosition = new Vector3(oMessageBox.item.transform.localPosition.x, oMessageBox.item.transform.localPosition.y, -0.001f);
            // The final font is 20% of the finished box's shorter side.
            oMessageBox.text.fontSize = CalculateFontSize(oMessageBox.item.size, EFontSize.medium);
            // On a screen change, the selection area, size, alignment, depth and backdrop are
            // recomputed as at creation. The font size is not.
            oMessageBox.item.onScreenChangedCallback = delegate (float w, float h)
            {
                if (!fullScreen)
                    oMessageBox.selectionAreaSize = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                else
                    oMessageBox.selectionAreaSize = new Vector3(Gui.System.mainCamera.worldViewDelta.x, Gui.System.mainCamera.worldViewDelta.y);


                //calculate dimension
                oMessageBox.item.size = calculateMessageBoxSize(oMessageBox.text, buttonSizeY, fullScreen);
                if (!fullScreen)
                    oMessageBox.item.AlignToScreen(msScreen.AlignmentMode);
                else
                    oMessageBox.item.AlignToScreen(syvelinAlignUtility.EMode.Center);
                oMessageBox.item.transform.localPosition = new Vector3(oMessageBox.item.transform.localPosition.x, oMessageBox.item.transform.localPosition.y, -0.001f);

                // textColor is captured by this closure, so the backdrop uses the skin text colour
                // read after creation. With effects off, the backdrop becomes a flat colour at 0.2
                // transparency.
                if (useFX)
                {
                    //BLUR EFFECT Block
                    int layer;
                    RenderTexture renderTexture;
                    Vector2 textureSize;
                    Vector2 textureOffset;

                    if (Gui.System.GetBluredTextureSetting(oMessageBox, out layer, out renderTexture, out textureSize, out textureOffset))
                    {
                        oMessageBox.item.layer = layer;
                        oMessageBox.selectionAreaMesh.textureRender = renderTexture;
                    }
                    oMessageBox.selectionAreaMesh.color = textColor;
                }
                else
                {
                    oMessageBox.selectionAreaMesh.color = textColor;
                    oMessageBox.selectionAreaMesh.transparency = 0.2f;
                }
            };
            oMessageBox.Update();


            // The box is shown before its text is offset and before it is placed on the
            // message-box layer.
            oMessageBox.item.Show(true, true);
            if (logType == EMessaggeBoxLogType.Alert || logType == EMessaggeBoxLogType.Error)
            {
                oMessageBox.text.offset = new Vector3(0, oMessageBox.text.MeasureText("I").y / 2);
                oMessageBox.text.Update();
            }


            Gui.System.ShowLayerMessageBox(oMessageBox);

            if (useFX)
            {
                //BLUR EFFECT Block
                int layer;
                RenderTexture renderTexture;
                Vector2 textureSize;
                Vector2 textureOffset;

                if (Gui.System.GetBluredTextureSetting(oMessageBox, out layer, out renderTexture, out textureSize, out textureOffset))
                {
                    oMessageBox.item.layer = layer;
                    oMessageBox.selectionAreaMesh.textureRender = renderTexture;
                }
                oMessageBox.selectionAreaColor = Color.white;
                // NotLicensed tints the backdrop red in both the effect and the plain branch.
                if (logType == EMessaggeBoxLogType.NotLicensed)
                {
                    oMessageBox.selectionAreaColor = Color.red;
                }
            }
            else
            {
                // Without effects, the backdrop is opaque black in colour, untextured and set to
                // 0.2 transparency.
                oMessageBox.selectionAreaColor = new Color(0.0f, 0, 0, 1);
                if (logType == EMessaggeBoxLogType.NotLicensed)
                {
                    oMessageBox.selectionAreaColor = Color.red;
                }
                oMessageBox.selectionAreaMesh.texture = null;
                oMessageBox.selectionAreaMesh.transparency = 0.2f;
            }
            oMessageBox.Update();

            return returnValue;
        }

        // Reached while another box is open, so callers must allow for a null result.
        return null;
    }
    #endregion

    #region LANGUAGE METHODS

    /// <summary>
    /// Returns the translation of text for the current Language, or text itself when no entry
    /// exists. Each table loads on the first call where it is empty, from a text resource split by
    /// Environment.NewLine into key,value lines; the first occurrence of a key wins. Load failures
    /// are swallowed and the table stays empty, so loading is retried on the next call. A null text
    /// throws from ContainsKey.
    /// </summary>
    public static string Translate(string text)
    {
        var result = text;
        //check translation
        if (enDictionary != null)
            if (enDictionary.Count == 0)
            {
                try
                {
                    var lines = UnityEngine.Resources.Load<TextAsset>("jalrovex/current_app/locale/en/dictionary").text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                    foreach (string line in lines)
                    {
                        if (!String.IsNullOrEmpty(line))
                        {
                            // A line such as "Save,Salva" maps Save to Salva. Lines with no comma
                            // or more than one comma split into a part count other than 2 and are
                            // skipped.
                            var kvp = line.Split(new char[] { ',' });
                            if (kvp != null)
                                if (kvp.Count() == 2)
                                    if (!enDictionary.ContainsKey(kvp[0]))
                                        enDictionary.Add(kvp[0], kvp[1]);
                        }
                    }
                }
                catch { }
            }

        //check translation
        if (zhDictionary != null)
            if (zhDictionary.Count == 0)
            {
                try
                {
                    var lines = UnityEngine.Resources.Load<TextAsset>("jalrovex/current_app/locale/zh/dictionary").text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                    foreach (string line in lines)
                    {
                        if (!String.IsNullOrEmpty(line))
                        {
                            var kvp = line.Split(new char[] { ',' });
                            if (kvp != null)
                                if (kvp.Count() == 2)
                                    if (!zhDictionary.ContainsKey(kvp[0]))
                                        zhDictionary.Add(kvp[0], kvp[1]);
                        }
                    }
                }
                catch { }
            }


        //check translation
        if (itDictionary != null)
            if (itDictionary.Count == 0)
            {
                try
                {
                    var lines = UnityEngine.Resources.Load<TextAsset>("jalrovex/current_app/locale/it/dictionary").text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                    foreach (string line in lines)
                    {
                        if (!String.IsNullOrEmpty(line))
                        {
                            var kvp = line.Split(new char[] { ',' });
                            if (kvp != null)
                                if (kvp.Count() == 2)
                                    if (!itDictionary.ContainsKey(kvp[0]))
                                        itDictionary.Add(kvp[0], kvp[1]);
                        }
                    }
                }
                catch { }
            }


        // Only "zh" and "it" have their own tables; every other value, including "en", uses the
        // English table.
        switch (_language)
        {
            case "zh":
                if (zhDictionary.ContainsKey(text))
                    result = zhDictionary[text];
                break;
            case "it":
                if (itDictionary.ContainsKey(text))
                    result = itDictionary[text];
                break;
            default:
                if (enDictionary.ContainsKey(text))
                    result = enDictionary[text];
                break;

        }
        return result;
    }

    #endregion

    #region ICONS METHODS
    /// <summary>
    /// Slices an icon sheet into a grid of IconModels, row by row, when the scene image under id is
    /// flagged as icons. Counts use integer division, so a 100×64 sheet of 32×32 icons yields 3
    /// columns and 2 rows, and the leftover pixels are ignored. Returns an empty list when the
    /// controller, scene, resources or a matching icon image is missing.
    /// </summary>
    public static List<IconModel> GetIcons(string id)
    {

        List<IconModel> returnValue = new List<IconModel>();


        if (m_eve != null && m_eve.scene != null && Resources() != null)
        {

            SourceImage src = null;
            if (m_eve.scene.images.TryGetValue(id, out src))
                if (src.isIcons)
                {
                    int howManyPerColomn = src.imageSize.h / src.iconsSize.h;
                    int howManyPerRow = src.imageSize.w / src.iconsSize.w;

                    for (int i = 0; i < howManyPerColomn; i++)
                    {
                        for (int j = 0; j < howManyPerRow; j++)
                        {

                            syvelin.Eden.SceneGraph.Icon icon = new syvelin.Eden.SceneGraph.Icon();
                            icon.canvasSize.h = src.imageSize.h;
                            icon.canvasSize.w = src.imageSize.w;
                            icon.size.h = src.iconsSize.h;
                            icon.size.w = src.iconsSize.w;
                            // Offsets are non-positive multiples of the icon size. Example: row 1,
                            // column 2 of 32-pixel icons gives (-64, -32), and the texture
                            // transform is computed from that.
                            icon.position.x = (j * (-src.iconsSize.w));
                            icon.position.y = (i * (-src.iconsSize.h));
                            Icon.ComputeTextureTransform(icon);

                            var iconModel = new IconModel();
                            // The selected variant uses the texture stored under id plus
                            // "_selected" with the same size and offset, so it must share the
                            // normal sheet's layout.
                            iconModel.Init(
                            Resources().GetTexture2D(id), new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]), new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]), Color.white,
                            Resources().GetTexture2D(id + "_selected"), new Vector3(icon.textureTransform.size[0], icon.textureTransform.size[1]), new Vector3(icon.textureTransform.offset[0], icon.textureTransform.offset[1]), Color.white,
                               "", false, false, -1f,
                               EEditMode.Normal);
                            iconModel.srcID = src.id;
                            iconModel.size = new Vector2(src.iconsSize.w, src.iconsSize.h);
                            iconModel.mapSize = new Vector3(src.imageSize.w, src.imageSize.h);
                            iconModel.position = new Vector3(j * (-src.iconsSize.w), i * (-src.iconsSize.h));

                            returnValue.Add(iconModel);
                        }
                    }
                }
        }
        return returnValue;
    }
    /// <summary>
    /// Collects the keys of every scene image flagged as icons, in dictionary enumeration order,
    /// growing the array by one per match. Returns an empty array when the controller or scene is
    /// missing.
    /// </summary>
    public static string[] GetIconsIDs()
    {
        string[] returnValue = new string[0];

        if (m_eve != null && m_eve.scene != null)
        {
            foreach (KeyValuePair<string, SourceImage> srcImg in m_eve.scene.images)
            {
                if (srcImg.Value.isIcons)
                {
                    Array.Resize(ref returnValue, returnValue.Length + 1);
                    returnValue[returnValue.Length - 1] = srcImg.Key;
                }
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Groups and the None layer always draw. In Map layout, the MainBar and TabBar layers draw
    /// only their own type, while Row draws everything. In List layout, scenarios also appear on
    /// MainBar and TabBar, and Row draws everything except GoTo and Image. Every other combination
    /// returns false.
    /// </summary>
    public static bool IsDrawable(syvelin.Eden.SceneGraph.EType type, EInterfaceType interfaceType, EInterfaceLayer interfaceLayer)
    {
        bool returnValue = false;
        if (type == EType.Group || interfaceLayer == EInterfaceLayer.None)
        {
            return true;
        }




        if (interfaceType == EInterfaceType.Map)
        {
            if (interfaceLayer == EInterfaceLayer.MainBar && type == EType.MainBar)
            {
                returnValue = true;
            }
            if (interfaceLayer == EInterfaceLayer.TabBar && type == EType.TabBar)
            {
                returnValue = true;
            }
            if (interfaceLayer == EInterfaceLayer.Row)
            {
                returnValue = true;
            }
        }
        else if (interfaceType == EInterfaceType.List)
        {
            if (interfaceLayer == EInterfaceLayer.MainBar && (type == EType.MainBar || type == EType.Scenario))
            {
                returnValue = true;
            }
            if (interfaceLayer == EInterfaceLayer.TabBar && (type == EType.TabBar || type == EType.Scenario))
            {
                returnValue = true;
            }
            if (interfaceLayer == EInterfaceLayer.Row)
            {
                if (type == EType.GoTo || type == EType.Image)
                {
                    returnValue = false;
                }
                else
                {
                    returnValue = true;
                }

            }
        }

        return returnValue;
    }

    /// <summary>
    /// True when every character is 0–9, a–f or A–F. An empty string returns true because the loop
    /// never runs.
    /// </summary>
    public static bool IsHex(string chars)
    {
        foreach (char c in chars)
        {
            bool isHex = ((c >= '0' && c <= '9') ||
                          (c >= 'a' && c <= 'f') ||
                          (c >= 'A' && c <= 'F'));

            if (!isHex)
                return false;
        }
        return true;
    }
    #endregion

    #region MESSAGE BOX METHODS
    private static Vector2 calculateMessageBoxSize(syvelinIGui3dMeshText meshText, float buttonSizeY, bool fullScreen = false)
    {
        // Updating first makes textBounds reflect the current text and font size.
        meshText.Update();
        Vector2 minValue = new Vector3(msScreen.AppWidth * 0.8f, CalculateHeightRow() * 2);
        if (fullScreen)
            minValue = new Vector3(Gui.System.mainCamera.worldViewDelta.x * 0.8f, CalculateHeightRow() * 2);

        // One extra line height, measured on a capital I, is added to the text height.
        Vector2 nowValue = new Vector3(meshText.textBounds.size.x, meshText.textBounds.size.y + meshText.MeasureText("I").y);

        // The cap uses the app height even in fullScreen mode, and it applies before buttonSizeY
        // is added, so the final height can exceed the app height by one button row.
        if (minValue.y < nowValue.y)
        {
            if (nowValue.y > msScreen.AppHeight)
            {
                minValue.y = msScreen.AppHeight;
            }
            else
            {
                minValue.y = nowValue.y;
            }
        }
        minValue.y += buttonSizeY;

        return minValue;
    }

    public static String ConvertHTMLStringToNormalString(string text)
    {
        return "";
    }

    /// <summary>
    /// Does nothing when no box is open. Afterwards showGfxMessage can build a new one.
    /// </summary>
    public static void CloseMessageBox()
    {
        if (oMessageBox != null)
        {
            oMessageBox.item.Show(false, true);
            Destroy(oMessageBox.item.gameObject);
            oMessageBox = null;
        }
    }
    #endregion




    #region CLIPBOARD
    /// <summary>
    /// Copy and Paste read and write the system clipboard through Unity's
    /// GUIUtility.systemCopyBuffer.
    /// </summary>
    public static void Copy(string value)
    {
        GUIUtility.systemCopyBuffer = value;
    }

    public static string Paste()
    {
        return GUIUtility.systemCopyBuffer;
    }

    public static void ShowCopyPasteMenu()
    {
    }

    /// <summary>
    /// Hashes the UTF-8 bytes of s and returns 40 lowercase hex characters. Unlike
    /// CalculateMD5Hash, non-ASCII text keeps its own bytes.
    /// </summary>
    public static string SHA1HashStringForUTF8String(string s)
    {
        var bytes = Encoding.UTF8.GetBytes(s);
        return HexStringFromBytes(SHA1.Create().ComputeHash(bytes));
    }

    private static string HexStringFromBytes(byte[] bytes)
    {
        var sb = new StringBuilder();
        foreach (byte b in bytes)
        {
            var hex = b.ToString("x2");
            sb.Append(hex);
        }
        return sb.ToString();
    }
    #endregion

    #region FILE
    /// <summary>
    /// Returns the whole file text, or an empty string when the file is missing or reading throws,
    /// so an empty file and a failure look the same to callers.
    /// </summary>
    public static string ReadFile(string path)
    {
        string value = "";

        try
        {
            if (syvelin.Utility.FileExists(path))
            {
                value = System.IO.File.ReadAllText(path);
            }
        }
        catch (Exception ex) { }
        return value;
    }
    #endregion

    /// <summary>
    /// Formats value with the named culture, falling back to the current culture when the name is
    /// empty or CultureInfo rejects it. The eve format builds "ddd MMM d" plus the culture's short
    /// time pattern, so under en-US it becomes "ddd MMM d h:mm tt".
    /// </summary>
    public static string ToStringWithCulture(System.DateTime value, string culture, EDateTimeCultureType format = EDateTimeCultureType.eve)
    {


        if (!String.IsNullOrEmpty(culture))
        {
            var cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
            try
            {
                cultureInfo = new System.Globalization.CultureInfo(culture);
            }
            catch { }
            if (format == EDateTimeCultureType.eve)
            {
                return value.ToString("ddd MMM d " + cultureInfo.DateTimeFormat.ShortTimePattern, cultureInfo);
            }
            else
            {
                // Each other enum member's name is a single-letter standard format specifier, so
                // format.ToString() yields, for example, "D" for the long date pattern.
                return value.ToString(format.ToString(), cultureInfo);
            }
        }
        else if (String.IsNullOrEmpty(culture))
        {
            var cultureInfo = System.Globalization.CultureInfo.CurrentCulture;
            if (format == EDateTimeCultureType.eve)
            {
                return value.ToString("ddd MMM d " + cultureInfo.DateTimeFormat.ShortTimePattern, cultureInfo);
            }
            else
            {
                return value.ToString(format.ToString(), cultureInfo);
            }

        }
        else
        {
            throw new Exception("DateTime value is null");
        }
    }


    #region DAY

    /// <summary>
    /// Member names double as standard .NET date and time format specifiers, and eve selects the
    /// custom pattern in ToStringWithCulture.
    /// </summary>
    public enum EDateTimeCultureType
    {
        t,
        d,
        T,
        D,
        f,
        F,
        g,
        G,
        m,
        M,
        y,
        Y,
        r,
        R,
        s,
        u,
        eve
    }
    /// <summary>
    /// English ordinal suffix for a day of the month: 1, 21 and 31 give st, 2 and 22 nd, 3 and 23
    /// rd. Everything else, including 11 to 13, gives th.
    /// </summary>
    public static string GetDaySuffix(int day)
    {
        switch (day)
        {
            case 1:
            case 21:
            case 31:
                return "st";
            case 2:
            case 22:
                return "nd";
            case 3:
            case 23:
                return "rd";
            default:
                return "th";
        }
    }
    #endregion
    #region GETTER
    /// <summary>
    /// Returns the active host's instance id, preferring eve_model, or an empty string when neither
    /// host is set.
    /// </summary>
    public static string InstanceID()
    {
        if (_eve_model != null)
        {
            return _eve_model.InstanceID;
        }
        else if (_multiEVE != null)
        {
            return _multiEVE.InstanceID;
        }
        return "";
    }

    /// <summary>
    /// Returns the active host's tunnel manager, preferring eve_model, or null when neither host is
    /// set.
    /// </summary>
    public static LogicDataTunnelManager logicDataTunnelManager()
    {
        if (_eve_model != null)
        {
            return _eve_model.LogicDataTunnelManager;
        }
        else if (_multiEVE != null)
        {
            return _multiEVE.LogicDataTunnelManager;
        }
        return null;
    }

    /// <summary>
    /// Returns the active host's resources manager, preferring eve_model, or null. GetIcons checks
    /// this for null before fetching textures.
    /// </summary>
    public static ResourcesManager Resources()
    {
        if (_eve_model != null)
        {
            return _eve_model.Resources;
        }
        else if (_multiEVE != null)
        {
            return _multiEVE.Resources;
        }
        return null;
    }

    /// <summary>
    /// Looks up the WebPageManager component on the host's game object. GetComponent gives null
    /// when the component is absent.
    /// </summary>
    public static WebPageManager WebPageManager()
    {
        if (_eve_model != null)
        {
            return _eve_model.gameObject.GetComponent<WebPageManager>();
        }
        else if (_multiEVE != null)
        {
            return _multiEVE.gameObject.GetComponent<WebPageManager>();
        }
        return null;
    }
    #endregion

    #region ANDROID_ONLY

    /// <summary>
    /// Any exception while reading the path is turned into an empty string.
    /// </summary>
    public static string GetAndroidSDCardPath()
    {
        try
        {
            return AndroidUtility.CurrentSDCardPath;
        }
        catch
        {
            return "";
        }
    }
    #endregion
}
