/*
 * Declares a text mesh contract with a container size and offset, and colors for both the text and
 * its placeholder. It has an overflow flag with a mode and scale, editable and password flags, the
 * placeholder and main text, and richText and isV2 flags. It also covers font and layout settings,
 * text measurement, numbered graphic states with a saved callback, and the overflow text.
 */
using UnityEngine;

public interface syvelinIGui3dMeshText
{
    GameObject gameObject { get; }
    Transform transform { get; }
    //----
    Vector3 containerSize {  get; set; }
    Vector3 offset { get; set; }
    Color color { get; set; }
    Color colorPlaceholder { get; set; }
    bool overflow {  get; set; }
    syvelinGui3dMeshText.EOverFlow eOverflow { get; set; }
    Vector3 overflowScale { get; set; }
    bool editable { get; set; }
    bool password {  get; set; }
    string textPlaceholder {  get; set; }
    string text { get; set; }
    bool richText { get; set; }
    bool isV2 {  get; set; }
    Bounds textBounds { get; }
    //----
    float lineSpacing { get; set; }
    float fontSize { get; set; }
    float characterSize { get; set; }
    float fontResolution { get; set; }
    FontStyle fontStyle { get; set; }
    FontStyle fontStylePlaceholder {  get; set; }
    TextAnchor anchor { get; set; }
    TextAlignment alignment { get; set; }
    float transparency { get; set; }
    //----
    Vector3 MeasureText(string text);
    Bounds MeasureTextBounds(string text);
    void Update();
    //-----
    void SaveCurrentGraphicStateAs(int id);
    void SetGraphicState(int id);
    syvelinGui3dMeshTextGraphicState GetGraphicState(int id);
    //---
    syvelinGui3dMeshTextOnGraphicStateSavedCallback onGraphicStateSaved { get; set; }
    //----
    string OverflowText { get; }
}
