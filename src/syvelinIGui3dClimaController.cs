/*
 * Describes a climate control built from sub-controls: temperature and humidity buttons, set-point
 * and speed-point tuners, a weekly set-point tuner with its button, season, fan-speed and mode
 * button boxes, and a work-status button. Every member is read-only.
 */
using UnityEngine;

public interface syvelinIGui3dClimaController : syvelinIGui3dBaseController
{
    // Properties
    syvelinIGui3dButtonController temperature { get; }
    syvelinIGui3dButtonController humidity { get; }
    syvelinIGui3dTunerController setPoint { get; }
    syvelinIGui3dTunerController speedPoint { get; }
    syvelinIGui3dButtonController setPointWeekButton { get; }
    syvelinIGui3dTunerWeekController setPointWeek { get; }
    syvelinIGui3dButtonsBoxController season { get; }
    syvelinIGui3dButtonsBoxController fanSpeed { get; }
    syvelinIGui3dButtonsBoxController mode { get; }
    syvelinIGui3dButtonController workStatus { get; }
}
