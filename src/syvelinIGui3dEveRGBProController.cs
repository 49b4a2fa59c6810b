/*
 * Declares the contract for a colour picker controller built on syvelinIGui3dBaseController. The
 * current colour is readable as a Color, as an HSLColor, or as separate hue, saturation and
 * brightness floats. It is written only through the SetColor, SetHSB and SetBrightness methods.
 * Preset slots, addressed by an int id, can be set from either colour type and fetched back as
 * button controllers.
 */
using UnityEngine;

public interface syvelinIGui3dEveRGBProController : syvelinIGui3dBaseController
    {

    #region PROPERTIES

    Color color { get; }
    HSLColor hslColor { get; }
    float hue { get; }
    float saturation { get; }
    float brightness { get; }

    /// <summary>
    /// Colour changes, preset changes, preset clicks and mouse-up each have their own settable
    /// callback slot, so handlers can be attached or replaced independently.
    /// </summary>
    syvelinGui3dEveColorProEvent onColorChangeCallback { get; set; }
    syvelinGui3dEveColorProPresetEvent onColorPresetChangeCallback { get; set; }
    syvelinGui3dEveColorProPresetEvent onColorPresetClickCallback { get; set; }
    syvelinGui3dEveColorUpEvent onMouseUpCallback { get; set; }


    #endregion

    #region METHODS

    void SetColor(Color color);
    void SetColor(HSLColor color);
    void SetHSB(float h, float s, float b);
    void SetBrightness(float value);

    void SetPresetColor(int id, UnityEngine.Color color);
    void SetPresetColor(int id, HSLColor color);
    syvelinIGui3dEveButtonPresetProController GetPresetButton(int id);

    bool withBrightness { get; set; }
    bool useHsl { get; set; }
    #endregion

}
