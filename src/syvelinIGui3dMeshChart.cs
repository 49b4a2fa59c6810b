/*
 * Declares a chart mesh contract that combines the shared mesh appearance members with a chart
 * type. The chart can be filled in three ways: line data from position and color arrays, column
 * data in one call, or bars configured one by one. It also has a value query at a delta, plus
 * Clear and Update calls.
 */
using UnityEngine;
using System.Collections.Generic;

public interface syvelinIGui3dMeshChart
{
    GameObject gameObject { get; }
    Transform transform { get; }
    //----
    Vector3 size { get; set; }
    //----
    string name { get; }
    Vector3 canvasSize { get; set; }
    bool isEmpty { get; set; }
    bool isTrasparent { get; set; }
    float transparency { get; set; }
    Color color { get; set; }
    Color alphaColor { get; set; }
    Color maskColor { get; set; }
    float maskColorWeight { get; set; }
    Texture2D texture { get; set; }
    WebCamTexture textureWebCam { get; set; }
    RenderTexture textureRender { get; set; }
    Vector2[] uv { get; set; }
    Vector2[] uv1 { get; set; }
    Vector2 textureSize { get; set; }
    Vector2 textureOffset { get; set; }

    Mesh mesh { get; }
    //--- 
    EChartType eType { get; set; }
    //----
    void SetMixedLine(Vector3[] positions, Color[] colors);
    void SetLine(Vector3[] positions, Color[] colors);
    void SetAreaLine(Vector3[] positions, Color color);
    //----
    void SetColumn(int barsCount, int[] barsSteps, float[] spacesBetweenBars, float[] widthBars, float[] barsStepsHeight, Color[] barsStepsColors);
    //----
    void SetBars(int nBars);
    void SetBarProperties(int idBar, float width, float space, int steps);
    void SetBarStepProperties(int idBar, int idStep, float height, Color color);
    //----
    List<syvelinGui3dMeshChartData> GetChartValueAtDelta(float delta);
    void Clear();
    void Update();

}
