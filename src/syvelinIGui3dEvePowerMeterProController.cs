/*
 * Power meter row that wraps a base row. It holds energy and power icons and values, chart buttons
 * whose visibility setChartButtons sets, and a click event for each chart.
 */
using static syvelin.Eden.SceneGraph;

public interface syvelinIGui3dEvePowerMeterProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { set; get; }
    bool isArrowSubMenuVisible { set; get; }
    bool isTimerMode { set; get; }
    bool IsDisable { set; get; }
    bool IsHide { set; get; }
    float maxValue { get; set; }
    void setIcons(IconModel energyIcon, IconModel poweIcon);

    void setEnergyValue(string text);
    void setPowerValue(string text);

    void setChartButtons(bool isPowerButtonVisible, bool isEnergyButtonVisible);

    syvelinGui3dEvePowerMeterProEvent onPowerChartClick { set; get; }
    syvelinGui3dEvePowerMeterProEvent onEnergyChartClick { set; get; }
    /// <summary>
    /// setPowerValue is overloaded: this form takes a float, the other a string.
    /// </summary>
    void setPowerValue(float value);
}
