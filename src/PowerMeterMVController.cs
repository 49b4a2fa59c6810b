/*
 * Binds one power-meter scene-graph node to its 3D GUI widget. It shows the node's active power
 * and, through logic data tunnel messages, its energy value. It sends model-side changes of the
 * node and its sub-nodes to the client controller, and opens a full-screen chart pop-up for power
 * or energy when the widget's chart buttons are clicked. The constructor adds every subscription
 * (edit mode, scene reload, node callbacks, tunnel, widget clicks) and Destroy removes them, so
 * each constructed instance needs exactly one Destroy. While a chart pop-up is open, a timer keeps
 * setting that chart's enableDataReceive to 1. Closing the pop-up, reloading the scene or calling
 * Destroy sets it back to 0.
 */
using Assets.ms.Models.EveTimer;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using syvelin.Unity;
using System;
using UnityEngine;
using Gui = syvelin.Unity.Gui;

/// <summary>
/// One instance serves one node and one widget. After Destroy every reference field is null, so the
/// instance cannot be brought back and a new controller has to be built.
/// </summary>
internal class powerMeterMVController : IBaseMVController
{
    #region property
    public IEveClientController Eve
    {
        get
        {
            return this._eve;
        }
    }
    #endregion
    #region property
    public syvelinIGui3dEvePowerMeterProController BaseGfx
    {
        get
        {
            return this._baseGfx;
        }
    }
    #endregion
    #region property
    /// <summary>
    /// Returns the same widget object as BaseGfx, typed as the base widget interface instead of the
    /// power-meter one, for callers that only need the common members.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx
    {
        get
        {
            return this._baseGfx;
        }
    }
    #endregion
    #region property
    /// <summary>
    /// Falls back to "-1" when there is no node, which is also the case after Destroy has cleared
    /// _node.
    /// </summary>
    public string referenceID
    {
        get
        {
            if (this._node != null)
            {
                return this._node.reference;
            }

            return "-1";
        }
    }
    #endregion
    #region property
    public syvelin.Eden.SceneGraph.Base nodeBase
    {
        get
        {
            return this._node;
        }
    }
    #endregion

    #region public function
    /// <summary>
    /// m_resources is not stored in a field: it is captured by the two chart-click handlers and is
    /// only used when a pop-up is built. msSceneController may be null; it is only used by the
    /// remove action in onBuildOptions.
    /// </summary>
    public powerMeterMVController(syvelin.Eden.SceneGraph.PowerMeter node, IEveClientController eve, syvelinIGui3dEvePowerMeterProController baseGfx, syvelin.Unity.ResourcesManager m_resources, msSceneController msSceneController = null)
    {
        this._node = node;
        this._eve = eve;
        this._baseGfx = baseGfx;

        this._msSceneController = msSceneController;

        // Applies the current edit mode once, before subscribing, so the widget's timer mode is
        // right from the start rather than only after the next mode change.
        this.onChangeEditMode(msUtility.editMode);

        // Paired with the removal at the top of Destroy. Without that removal, msUtility would
        // keep this controller alive and call it after teardown.
        msUtility.onChangeEditMode += new msUtilityEvent(this.onChangeEditMode);

        // Destroy removes this lambda; it closes the popups itself, so nothing is lost on a reload.
        global::msSceneController.onReloadScene += this._onReloadScene = () =>
        {
            // Scene-reload cleanup. Unless the orientation is forced, it sets Portrait and then
            // Eve, the same pair used by both pop-up close handlers and by Destroy to undo the
            // AutoRotation set when a pop-up opens.
            if (!msScreen.IsForced)
            {
                msScreen.SetOrientation(EMsScreenOrientation.Portrait);
                msScreen.SetOrientation(EMsScreenOrientation.Eve);
            }

            //Destroy
            if (this._powerPopupGfx != null)
            {
                // The pop-up's Unity object is destroyed directly here instead of going through
                // ClosePopUp, so the data-receive reset and timer stop that the close handler does
                // are repeated below.
                UnityEngine.GameObject.Destroy(this._powerPopupGfx.item.gameObject);
            }

            //Destroy
            if (this._energyPopupGfx != null)
            {
                UnityEngine.GameObject.Destroy(this._energyPopupGfx.item.gameObject);
            }

            //GUI POPUP
            if (this._node != null && this._node.powerChart != null && this._node.powerChart.enableDataReceive != null)
            {
                // Sets the power chart's receive flag back to 0, the same value the close handler
                // and Destroy write. The null chain covers nodes without a chart or without the
                // flag.
                this._node.powerChart.enableDataReceive.SetValue(0);
            }

            //GUI POPUP
            if (this._node != null && this._node.energyChart != null && this._node.energyChart.enableDataReceive != null)
            {
                this._node.energyChart.enableDataReceive.SetValue(0);
            }

            // The timers are only stopped, not terminated, so a later chart click can start them
            // again. Term is called only in Destroy.
            if (this._powerChartRequestTimer != null)
            {
                this._powerChartRequestTimer.Stop();
            }

            if (this._energyChartRequestTimer != null)
            {
                this._energyChartRequestTimer.Stop();
            }
        };

        // Without both a node and a widget, only the edit-mode and reload subscriptions exist.
        // Destroy's node unsubscriptions are then harmless, because removing a delegate that was
        // never added does nothing in C#.
        if (this._node != null && this._baseGfx != null)
        {
            //General
            this._baseGfx.baseItemRow.boldText = this._node.boldText;
            // Added before ComputeGuiBehaviour runs at the end of the constructor, so a
            // hide/disable change raised by that call already reaches
            // onGuiBehaviourChangeCallback.
            this._node.onGuiBehaviourChangeCallback += this.onGuiBehaviourChangeCallback;
            // The two-argument Vector3 constructor sets z to 0, so this scales overflow text to
            // 80% in x and leaves y at 100%.
            this._baseGfx.baseItemRow.overflowScale = new UnityEngine.Vector3(0.8f, 1.0f);

            //Power
            this._baseGfx.maxValue = this._node.maxPower;

            // The tunnel is shared by the whole scene, so every tunnel message reaches
            // onLogicDataMessage. That method filters by this node's reference and the PowerMeter
            // plugin type.
            this._node.scene.logicDataTunnel.onValueChangeCallback += this.onLogicDataMessage;

            // This initial display repeats the Controller branch of
            // onActivePowerValueChangeCallback. Any change to power formatting has to be made in
            // both places.
            if (this._node.activePower != null)
            {
                //State
                if (this._node.activePower is Info)
                {
                    Info info = (Info)this._node.activePower;
                    if (info.TextFormat.Count > 0)
                    {
                        // setPowerValue is called twice: once with the text (formatted when a
                        // TextFormat is set) and once with a float parsed from the raw string.
                        this._baseGfx.setPowerValue(msUtility.AsTextFormatString((info.value), msUtility.AsMSTextFormat(info.TextFormat)));

                        float value = 0.0f;
                        // TryParse leaves value at 0 when the string is not a number: for example
                        // "12" gives 12, but an empty or non-numeric string gives 0. It uses the
                        // current culture's number format.
                        float.TryParse(info.value, out value);
                        this._baseGfx.setPowerValue(value);
                    }
                    else
                    {
                        // Without a TextFormat the raw Info string is shown unchanged.
                        this._baseGfx.setPowerValue(info.value);

                        float value = 0.0f;
                        float.TryParse(info.value, out value);
                        this._baseGfx.setPowerValue(value);
                    }
                }
                //State
                else if (this._node.activePower is Tuner)
                {
                    // Tuner.value is already numeric, so it goes straight to the numeric overload,
                    // and ToString supplies the text shown.
                    Tuner tuner = (Tuner)this._node.activePower;
                    if (tuner.TextFormat.Count > 0)
                    {
                        this._baseGfx.setPowerValue(msUtility.AsTextFormatString((tuner.value.ToString()), msUtility.AsMSTextFormat(tuner.TextFormat)));
                        this._baseGfx.setPowerValue(tuner.value);
                    }
                    else
                    {
                        this._baseGfx.setPowerValue(tuner.value.ToString());
                        this._baseGfx.setPowerValue(tuner.value);
                    }
                }
                // Subscribed only after the initial value is shown. Later Controller changes
                // update the widget, and Model changes are dispatched to the client.
                this._node.activePower.onValueChangeCallback += this.onActivePowerValueChangeCallback;
            }

            //Power
            if (this._node.powerChart != null)
            {
                // Requires powerChart.icons to have at least one entry. This icon is cached for
                // the pop-up header and is also used for the chart colour when the pop-up opens.
                this._iconPowerPopUp = this._node.powerChart.icons[0];
                this._node.powerChart.onValueChangeCallback += this.onPowerChartValueChangeCallback;

                //GUI POPUP
                if (this._node.powerChart.enableDataReceive != null)
                {
                    // Only Model-side changes of the flag are acted on: they are dispatched to the
                    // client controller.
                    this._node.powerChart.enableDataReceive.onValueChangeCallback += this.powerChartEnableDataReceive_onValueChangeCallback;

                    //powerChartRequestTimer***
                    this._powerChartRequestTimer = new msTimer(new System.TimeSpan(0, 0, 0, 0, this._node.powerChart.refreshTime * 1000));

                    // The timer above is built from refreshTime * 1000 milliseconds, so
                    // refreshTime counts seconds; for example, 30 gives a 30000 ms period. The
                    // timer exists only when the chart has an enableDataReceive node, which is why
                    // every use of the field checks for null.
                    this._powerChartRequestTimer.onTimerElapsed += this.refreshPowerChart;
                }

                //GUI POPUP
                if (this._node.powerChart.viewSelector != null)
                {
                    // Keeps the open pop-up's view drop-down in step with the node, and dispatches
                    // model-side view changes.
                    this._node.powerChart.viewSelector.onValueChangeCallback += this.powerViewSelector_onValueChangeCallback;
                }

                //GUI POPUP
                if (this._node.powerChart.dateSelector != null)
                {
                    // Keeps the open pop-up's date in step with the node, and dispatches
                    // model-side date changes.
                    this._node.powerChart.dateSelector.onValueChangeCallback += this.powerDateSelector_onValueChangeCallback;
                }

                // Each click builds a new pop-up and chart. The order is: start data requests,
                // unlock rotation, build the pop-up, build the chart, hook the close handler, show
                // the layer, and load the data last.
                this._baseGfx.onPowerChartClick += delegate ()
                {
                    //GUI POPUP
                    if (this._powerChartRequestTimer != null)
                    {
                        // The flag is set to 1 at once, so data is requested right away rather
                        // than after the first timer period. The timer then sets it to 1 again on
                        // every tick.
                        this._powerChartRequestTimer.Start();

                        //GUI POPUP
                        if (this._node.powerChart != null && this._node.powerChart.enableDataReceive != null)
                        {
                            this._node.powerChart.enableDataReceive.SetValue(1);
                        }
                    }

                    // Rotation is unlocked only while the pop-up is open. The close handler, the
                    // reload handler and Destroy lock it again, unless the orientation is forced.
                    if (!msScreen.IsForced)
                    {
                        msScreen.SetOrientation(EMsScreenOrientation.AutoRotation);
                    }

                    // Kept in a field so the reload handler, Destroy and the chart callbacks can
                    // reach the open pop-up.
                    this._powerPopupGfx = msFactory.CreatePopUp();

                    this._powerPopupGfx.iconTexture = m_resources.GetTexture2D(this._iconPowerPopUp.srcId);
                    // The pop-up covers the whole app area. After screen alignment only its z is
                    // replaced, set to -0.05, and x and y are kept.
                    this._powerPopupGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    this._powerPopupGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    this._powerPopupGfx.item.transform.localPosition = new Vector3(this._powerPopupGfx.item.transform.localPosition.x, this._powerPopupGfx.item.transform.localPosition.y, -0.05f);
                    // The configured RGBA colour is used only when the icon enables colours;
                    // otherwise the icon is tinted white, which leaves the texture unchanged.
                    if (this._iconPowerPopUp.enableColors)
                    {
                        this._powerPopupGfx.iconColor = new Color32(this._iconPowerPopUp.color.r, this._iconPowerPopUp.color.g, this._iconPowerPopUp.color.b, this._iconPowerPopUp.color.a);
                    }
                    else
                    {
                        this._powerPopupGfx.iconColor = Color.white;
                    }
                    // Index 0 of each texture-transform array is used as x and index 1 as y.
                    this._powerPopupGfx.iconTextureOffset = new Vector2(this._iconPowerPopUp.textureTransform.offset[0], this._iconPowerPopUp.textureTransform.offset[1]);
                    this._powerPopupGfx.iconTextureSize = new Vector2(this._iconPowerPopUp.textureTransform.size[0], this._iconPowerPopUp.textureTransform.size[1]);
                    this._powerPopupGfx.title = this._node.powerChart.name;



                    //Chart***
                    this._powerChartPopUp = msFactory.CreateChart();

                    this._powerChartPopUp.IsMapStyle = this._node.powerChart.scene.isGuiMapStyle;
                    // The chart is one row shorter than the pop-up, moved down by that row, and
                    // placed 0.001 lower in z. For example, with an 800-high pop-up and a 60-high
                    // row, the chart is 740 high and its y is 60 lower.
                    this._powerChartPopUp.item.size = new Vector3(this._powerPopupGfx.item.size.x, this._powerPopupGfx.item.size.y - msUtility.CalculateHeightRow(0.0f));
                    this._powerChartPopUp.item.transform.localPosition = new Vector3(this._powerPopupGfx.item.transform.localPosition.x, this._powerPopupGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0.0f), this._powerPopupGfx.item.transform.localPosition.z - 0.001f);


                    //powerChart.defaultView
                    switch (this._node.powerChart.defaultView)
                    {
                        // Maps the scene-graph view type one-to-one onto the chart's own enum. A
                        // value outside these four cases leaves defaultView as CreateChart set it.
                        case syvelin.Eden.SceneGraph.EChartViewType.Day:
                            {
                                this._powerChartPopUp.defaultView = EmsChartViewType.Day;
                            }
                            break;
                        case syvelin.Eden.SceneGraph.EChartViewType.Month:
                            {
                                this._powerChartPopUp.defaultView = EmsChartViewType.Month;
                            }
                            break;
                        case syvelin.Eden.SceneGraph.EChartViewType.Week:
                            {
                                this._powerChartPopUp.defaultView = EmsChartViewType.Week;
                            }
                            break;
                        case syvelin.Eden.SceneGraph.EChartViewType.Year:
                            {
                                this._powerChartPopUp.defaultView = EmsChartViewType.Year;
                            }
                            break;
                    }

                    // Update runs after defaultView is set. The chart colour comes from the
                    // chart's first icon and is applied whether or not that icon's enableColors is
                    // set.
                    this._powerChartPopUp.Update();
                    this._powerChartPopUp.SetColor(new Color32(this._node.powerChart.icons[0].color.r, this._node.powerChart.icons[0].color.g, this._node.powerChart.icons[0].color.b, this._node.powerChart.icons[0].color.a));

                    //GUI POPUP
                    if (this._node.powerChart.dateSelector != null)
                    {
                        // The chart opens on the date currently held by the node's date selector.
                        this._powerChartPopUp.currentDate = this._node.powerChart.dateSelector.value;
                    }

                    // A date picked inside the chart is written back into the node's date
                    // selector.
                    this._powerChartPopUp.onDateChange += delegate (syvelinIGui3dEveChartProController senders, DateTime date)
                    {
                        //GUI POPUP
                        if (this._node.powerChart.dateSelector != null)
                        {
                            this._node.powerChart.dateSelector.SetValue(date);
                        }
                    };

                    //GUI POPUP
                    if (this._node.powerChart.viewSelector != null)
                    {
                        // Loops over descriptions but reads icons[i], so viewSelector.icons needs
                        // at least as many entries as descriptions. Items are added with an empty
                        // label, so only icons are shown.
                        for (int i = 0; i < this._node.powerChart.viewSelector.descriptions.Count; i++)
                        {
                            Texture2D textureStyle = m_resources.GetTexture2D(this._node.powerChart.viewSelector.icons[i].srcId);

                            Color32 color;
                            if (this._node.powerChart.viewSelector.icons[i].enableColors)
                            {
                                color = new Color32(this._node.powerChart.viewSelector.icons[i].color.r, this._node.powerChart.viewSelector.icons[i].color.g, this._node.powerChart.viewSelector.icons[i].color.b, this._node.powerChart.viewSelector.icons[i].color.a);
                            }
                            else
                            {
                                color = Color.white;
                            }
                            this._powerChartPopUp.viewSelector.AddItem("", color, textureStyle, msUtility.textureTransform(this._node.powerChart.viewSelector.icons[i].textureTransform.size, this._node.powerChart.viewSelector.icons[i].textureTransform.offset));
                        }
                        // The selection is set only after all items exist, and Update then
                        // refreshes the drop-down once.
                        this._powerChartPopUp.viewSelector.selectedItem = this._node.powerChart.viewSelector.value;
                        this._powerChartPopUp.viewSelector.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Auto;
                        this._powerChartPopUp.viewSelector.Update();

                        // A selection in the drop-down is written back to the node as a byte: for
                        // example, picking the third item sends (byte)2.
                        this._powerChartPopUp.viewSelector.onSelectionChangedCallback += delegate (syvelinIGui3dDropDownProController senders)
                        {
                            this._node.powerChart.viewSelector.SetValue((byte)senders.selectedItem);
                        };
                    }

                    //GUI POPUP
                    if (this._node.powerChart.dateSelector != null)
                    {
                        // The date-picker button uses the date selector's first icon. Its colour
                        // is always applied, and its size and offset are passed as Vector3 with z
                        // set to 0.
                        this._powerChartPopUp.SetDatePickerButton(
                            m_resources.GetTexture2D(this._node.powerChart.dateSelector.icons[0].srcId),
                            new Color32(this._node.powerChart.dateSelector.icons[0].color.r, this._node.powerChart.dateSelector.icons[0].color.g, this._node.powerChart.dateSelector.icons[0].color.b, this._node.powerChart.dateSelector.icons[0].color.a),
                            new Vector3(this._node.powerChart.dateSelector.icons[0].textureTransform.size[0], this._node.powerChart.dateSelector.icons[0].textureTransform.size[1]),
                            new Vector3(this._node.powerChart.dateSelector.icons[0].textureTransform.offset[0], this._node.powerChart.dateSelector.icons[0].textureTransform.offset[1]),
                            new Vector2(this._node.powerChart.dateSelector.icons[0].textureTransform.pixelSize.x, this._node.powerChart.dateSelector.icons[0].textureTransform.pixelSize.y));
                    }

                    this._powerPopupGfx.list.AddItem(this._powerChartPopUp, null, false);
                    // Close handler: it sets the flag back to 0, stops the timer, restores
                    // portrait then Eve orientation, hides the layer and clears both fields. Once
                    // _powerChartPopUp is null, the chart callbacks stop touching the closed
                    // chart.
                    this._powerPopupGfx.onClosePopUp = (syvelinGui3dEvePopUpProEvent)(s =>
                    {
                        //GUI POPUP
                        if (this._node != null && this._node.powerChart != null && this._node.powerChart.enableDataReceive != null)
                        {
                            this._node.powerChart.enableDataReceive.SetValue(0);
                        }

                        if (this._powerChartRequestTimer != null)
                        {
                            this._powerChartRequestTimer.Stop();
                        }

                        if (!msScreen.IsForced)
                        {
                            msScreen.SetOrientation(EMsScreenOrientation.Portrait);
                            msScreen.SetOrientation(EMsScreenOrientation.Eve);
                        }

                        // The layer is hidden before the fields are cleared. Destroy clears
                        // onClosePopUp before closing a pop-up, so this handler does not run
                        // during teardown.
                        Gui.System.HideLayerPopUp();

                        this._powerChartPopUp = null;
                        this._powerPopupGfx = null;
                    });
                    Gui.System.ShowLayerPopUp(this._powerPopupGfx);

                    // Loaded after the pop-up is shown. Data that arrived while the pop-up was
                    // closed was dropped by onPowerChartValueChangeCallback, so this gives the
                    // chart the node's current value.
                    this._powerChartPopUp.SetData(this._node.powerChart.value);
                };
            }

            //Energy
            if (this._node.energyChart != null)
            {
                // Energy side: the same wiring as for the power chart, using energyChart, its own
                // timer and its own pop-up fields. Requires energyChart.icons to have at least one
                // entry.
                this._iconEnergyPopUp = this._node.energyChart.icons[0];
                this._node.energyChart.onValueChangeCallback += this.onEnergyChartValueChangeCallback;

                //GUI POPUP
                if (this._node.energyChart.enableDataReceive != null)
                {
                    // As with power, only Model-side changes of the energy flag are dispatched.
                    this._node.energyChart.enableDataReceive.onValueChangeCallback += this.energyChartEnableDataReceive_onValueChangeCallback;


                    //energyChartRequestTimer***
                    this._energyChartRequestTimer = new msTimer(new System.TimeSpan(0, 0, 0, 0, this._node.energyChart.refreshTime * 1000));

                    // Same period rule as for power: refreshTime is in seconds and multiplied by
                    // 1000 into milliseconds.
                    this._energyChartRequestTimer.onTimerElapsed += this.refreshEnergyChart;
                }

                //GUI POPUP
                if (this._node.energyChart.viewSelector != null)
                {
                    this._node.energyChart.viewSelector.onValueChangeCallback += this.energyViewSelector_onValueChangeCallback;
                }

                //GUI POPUP
                if (this._node.energyChart.dateSelector != null)
                {
                    this._node.energyChart.dateSelector.onValueChangeCallback += this.energyDateSelector_onValueChangeCallback;
                }

                // Builds a new energy pop-up on each click, in the same order as the power click
                // handler.
                this._baseGfx.onEnergyChartClick += delegate ()
                {
                    //GUI POPUP
                    if (this._energyChartRequestTimer != null)
                    {
                        // Starts periodic requests and sets the flag to 1 at once so that energy
                        // data is asked for immediately.
                        this._energyChartRequestTimer.Start();

                        //GUI POPUP
                        if (this._node.energyChart != null && this._node.energyChart.enableDataReceive != null)
                        {
                            this._node.energyChart.enableDataReceive.SetValue(1);
                        }
                    }


                    if (!msScreen.IsForced)
                    {
                        msScreen.SetOrientation(EMsScreenOrientation.AutoRotation);
                    }

                    // Stored so the reload handler, Destroy and the energy chart callbacks can
                    // reach it.
                    this._energyPopupGfx = msFactory.CreatePopUp();

                    this._energyPopupGfx.iconTexture = m_resources.GetTexture2D(this._iconEnergyPopUp.srcId);
                    this._energyPopupGfx.item.size = new Vector3(msScreen.AppWidth, msScreen.AppHeight);
                    this._energyPopupGfx.item.AlignToScreen(msScreen.AlignmentMode);
                    this._energyPopupGfx.item.transform.localPosition = new Vector3(this._energyPopupGfx.item.transform.localPosition.x, this._energyPopupGfx.item.transform.localPosition.y, -0.05f);
                    if (this._iconEnergyPopUp.enableColors)
                    {
                        this._energyPopupGfx.iconColor = new Color32(this._iconEnergyPopUp.color.r, this._iconEnergyPopUp.color.g, this._iconEnergyPopUp.color.b, this._iconEnergyPopUp.color.a);
                    }
                    else
                    {
                        this._energyPopupGfx.iconColor = Color.white;
                    }
                    this._energyPopupGfx.iconTextureOffset = new Vector2(this._iconEnergyPopUp.textureTransform.offset[0], this._iconEnergyPopUp.textureTransform.offset[1]);
                    this._energyPopupGfx.iconTextureSize = new Vector2(this._iconEnergyPopUp.textureTransform.size[0], this._iconEnergyPopUp.textureTransform.size[1]);
                    this._energyPopupGfx.title = this._node.energyChart.name;



                    //Chart***
                    this._energyChartPopUp = msFactory.CreateChart();
                    // Same layout rule as for power: the chart is one row shorter than the pop-up,
                    // moved down by that row, and 0.001 lower in z.
                    this._energyChartPopUp.IsMapStyle = this._node.energyChart.scene.isGuiMapStyle;
                    this._energyChartPopUp.item.size = new Vector3(this._energyPopupGfx.item.size.x, this._energyPopupGfx.item.size.y - msUtility.CalculateHeightRow(0.0f));
                    this._energyChartPopUp.item.transform.localPosition = new Vector3(this._energyPopupGfx.item.transform.localPosition.x, this._energyPopupGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0.0f), this._energyPopupGfx.item.transform.localPosition.z - 0.001f);

                    //energyChart.defaultView
                    switch (this._node.energyChart.defaultView)
                    {
                        // Same one-to-one enum mapping as for the power chart; other values leave
                        // the chart's default view.
                        case syvelin.Eden.SceneGraph.EChartViewType.Day:
                            {
                                this._energyChartPopUp.defaultView = EmsChartViewType.Day;
                            }
                            break;
                        case syvelin.Eden.SceneGraph.EChartViewType.Month:
                            {
                                this._energyChartPopUp.defaultView = EmsChartViewType.Month;
                            }
                            break;
                        case syvelin.Eden.SceneGraph.EChartViewType.Week:
                            {
                                this._energyChartPopUp.defaultView = EmsChartViewType.Week;
                            }
                            break;
                        case syvelin.Eden.SceneGraph.EChartViewType.Year:
                            {
                                this._energyChartPopUp.defaultView = EmsChartViewType.Year;
                            }
                            break;
                    }

                    this._energyChartPopUp.Update();
                    this._energyChartPopUp.SetColor(new Color32(this._node.energyChart.icons[0].color.r, this._node.energyChart.icons[0].color.g, this._node.energyChart.icons[0].color.b, this._node.energyChart.icons[0].color.a));

                    //GUI POPUP
                    if (this._node.energyChart.dateSelector != null)
                    {
                        this._energyChartPopUp.currentDate = this._node.energyChart.dateSelector.value;
                    }


                    this._energyChartPopUp.onDateChange += delegate (syvelinIGui3dEveChartProController senders, DateTime date)
                    {
                        //GUI POPUP
                        if (this._node.energyChart.dateSelector != null)
                        {
                            this._node.energyChart.dateSelector.SetValue(date);
                        }
                    };

                    //GUI POPUP
                    if (this._node.energyChart.viewSelector != null)
                    {
                        // viewSelector.icons must have at least as many entries as descriptions,
                        // because both are read with the same index.
                        for (int i = 0; i < this._node.energyChart.viewSelector.descriptions.Count; i++)
                        {
                            Texture2D textureStyle = m_resources.GetTexture2D(this._node.energyChart.viewSelector.icons[i].srcId);

                            Color32 color;
                            if (this._node.energyChart.viewSelector.icons[i].enableColors)
                            {
                                color = new Color32(this._node.energyChart.viewSelector.icons[i].color.r, this._node.energyChart.viewSelector.icons[i].color.g, this._node.energyChart.viewSelector.icons[i].color.b, this._node.energyChart.viewSelector.icons[i].color.a);
                            }
                            else
                            {
                                color = Color.white;
                            }
                            this._energyChartPopUp.viewSelector.AddItem("", color, textureStyle, msUtility.textureTransform(this._node.energyChart.viewSelector.icons[i].textureTransform.size, this._node.energyChart.viewSelector.icons[i].textureTransform.offset));
                        }
                        this._energyChartPopUp.viewSelector.selectedItem = this._node.energyChart.viewSelector.value;
                        this._energyChartPopUp.viewSelector.eVisualItemsStyle = syvelinGui3dDropDownProController.EVisualItemsStyle.Auto;
                        this._energyChartPopUp.viewSelector.Update();

                        // Writes the chosen drop-down index back to the node as a byte.
                        this._energyChartPopUp.viewSelector.onSelectionChangedCallback += delegate (syvelinIGui3dDropDownProController senders)
                        {
                            this._node.energyChart.viewSelector.SetValue((byte)senders.selectedItem);
                        };
                    }

                    //GUI POPUP
                    if (this._node.energyChart.dateSelector != null)
                    {
                        // The date-picker button uses the energy date selector's first icon; its
                        // colour is applied whether or not that icon enables colours.
                        this._energyChartPopUp.SetDatePickerButton(
                            m_resources.GetTexture2D(this._node.energyChart.dateSelector.icons[0].srcId),
                            new Color32(this._node.energyChart.dateSelector.icons[0].color.r, this._node.energyChart.dateSelector.icons[0].color.g, this._node.energyChart.dateSelector.icons[0].color.b, this._node.energyChart.dateSelector.icons[0].color.a),
                            new Vector3(this._node.energyChart.dateSelector.icons[0].textureTransform.size[0], this._node.energyChart.dateSelector.icons[0].textureTransform.size[1]),
                            new Vector3(this._node.energyChart.dateSelector.icons[0].textureTransform.offset[0], this._node.energyChart.dateSelector.icons[0].textureTransform.offset[1]),
                            new Vector2(this._node.energyChart.dateSelector.icons[0].textureTransform.pixelSize.x, this._node.energyChart.dateSelector.icons[0].textureTransform.pixelSize.y));
                    }

                    this._energyPopupGfx.list.AddItem(this._energyChartPopUp, null, false);
                    // Same cleanup as the power close handler, applied to the energy flag, the
                    // energy timer and the energy fields.
                    this._energyPopupGfx.onClosePopUp = (syvelinGui3dEvePopUpProEvent)(s =>
                    {
                        //GUI POPUP
                        if (this._node != null && this._node.energyChart != null && this._node.energyChart.enableDataReceive != null)
                        {
                            this._node.energyChart.enableDataReceive.SetValue(0);
                        }

                        if (this._energyChartRequestTimer != null)
                        {
                            this._energyChartRequestTimer.Stop();
                        }

                        if (!msScreen.IsForced)
                        {
                            msScreen.SetOrientation(EMsScreenOrientation.Portrait);
                            msScreen.SetOrientation(EMsScreenOrientation.Eve);
                        }

                        Gui.System.HideLayerPopUp();

                        this._energyChartPopUp = null;
                        this._energyPopupGfx = null;
                    });
                    // The data is loaded after showing, from the node's current energy chart
                    // value.
                    Gui.System.ShowLayerPopUp(this._energyPopupGfx);

                    this._energyChartPopUp.SetData(this._node.energyChart.value);
                };
            }

            // Each button appears only when the matching chart exists: for example, a node with a
            // power chart but no energy chart gives (true, false).
            this._baseGfx.setChartButtons(this._node.powerChart != null, this._node.energyChart != null);

            // Component clicks only have an effect in EditUI mode; see onBuildOptions.
            this._baseGfx.onClickComponentCallback += this.onBuildOptions;
            // Called last so that the hide/disable callback added above is already in place.
            this._node.ComputeGuiBehaviour();
        }
    }
    /// <summary>
    /// Tears down in this order: global subscriptions, timers, receive flags, node subscriptions,
    /// orientation, open pop-ups, then references. The global handlers go first, so a scene reload
    /// during or after teardown no longer reaches this instance.
    /// </summary>
    public void Destroy()
    {
        msUtility.onChangeEditMode -= this.onChangeEditMode;
        global::msSceneController.onReloadScene -= this._onReloadScene;
        if (this._powerChartRequestTimer != null)
        {
            this._powerChartRequestTimer.Stop();
            // Term follows Stop because the timers are never used again. They are also set to null
            // further down.
            this._powerChartRequestTimer.Term();
        }

        if (this._energyChartRequestTimer != null)
        {
            this._energyChartRequestTimer.Stop();
            this._energyChartRequestTimer.Term();
        }

        if (this._node != null)
        {
            if (this._node.powerChart != null && this._node.powerChart.enableDataReceive != null)
            {
                // Open pop-ups are about to be closed without their own close handlers, so the
                // receive flags are set back to 0 here.
                this._node.powerChart.enableDataReceive.SetValue(0);
            }

            if (this._node.energyChart != null && this._node.energyChart.enableDataReceive != null)
            {
                this._node.energyChart.enableDataReceive.SetValue(0);
            }

            if (this._node.powerChart != null)
            {
                // onPowerChartValueChangeCallback and onEnergyChartValueChangeCallback are added
                // by the constructor and removed here.
                this._node.powerChart.onValueChangeCallback -= this.onPowerChartValueChangeCallback;

                if (this._node.powerChart.viewSelector != null)
                {
                    this._node.powerChart.viewSelector.onValueChangeCallback -= this.powerViewSelector_onValueChangeCallback;
                }

                if (this._node.powerChart.dateSelector != null)
                {
                    this._node.powerChart.dateSelector.onValueChangeCallback -= this.powerDateSelector_onValueChangeCallback;
                }

                if (this._node.powerChart.enableDataReceive != null)
                {
                    this._node.powerChart.enableDataReceive.onValueChangeCallback -= this.powerChartEnableDataReceive_onValueChangeCallback;
                }
            }

            if (this._node.energyChart != null)
            {
                this._node.energyChart.onValueChangeCallback -= this.onEnergyChartValueChangeCallback;

                if (this._node.energyChart.viewSelector != null)
                {
                    this._node.energyChart.viewSelector.onValueChangeCallback -= this.energyViewSelector_onValueChangeCallback;
                }

                if (this._node.energyChart.dateSelector != null)
                {
                    this._node.energyChart.dateSelector.onValueChangeCallback -= this.energyDateSelector_onValueChangeCallback;
                }

                if (this._node.energyChart.enableDataReceive != null)
                {
                    this._node.energyChart.enableDataReceive.onValueChangeCallback -= this.energyChartEnableDataReceive_onValueChangeCallback;
                }
            }

            if (this._node.activePower != null)
            {
                // activePower's handler was added in the constructor only when activePower
                // existed, and the same check is used here.
                this._node.activePower.onValueChangeCallback -= this.onActivePowerValueChangeCallback;
            }

            this._node.onGuiBehaviourChangeCallback -= this.onGuiBehaviourChangeCallback;

            // Without this removal the scene-wide tunnel would keep calling onLogicDataMessage,
            // which reads _node.reference after _node has been cleared.
            this._node.scene.logicDataTunnel.onValueChangeCallback -= this.onLogicDataMessage;
        }

        // Restores portrait then Eve orientation, in case a pop-up had unlocked rotation, unless
        // the orientation is forced.
        if (!msScreen.IsForced)
        {
            msScreen.SetOrientation(EMsScreenOrientation.Portrait);
            msScreen.SetOrientation(EMsScreenOrientation.Eve);
        }

        if (this._powerPopupGfx != null)
        {
            // Clearing onClosePopUp first means ClosePopUp finds no handler to run, so Destroy
            // does the hide and field clearing itself.
            this._powerPopupGfx.onClosePopUp = null;

            // Each open pop-up hides the layer once before it is closed.
            Gui.System.HideLayerPopUp();
            this._powerChartPopUp = null;

            this._powerPopupGfx.ClosePopUp();
            this._powerPopupGfx = null;
        }

        if (this._energyPopupGfx != null)
        {
            this._energyPopupGfx.onClosePopUp = null;

            Gui.System.HideLayerPopUp();
            this._energyChartPopUp = null;

            this._energyPopupGfx.ClosePopUp();
            this._energyPopupGfx = null;
        }


        // After these assignments isValid returns false, referenceID returns "-1" and
        // UpdatePresentation does nothing.
        this._powerChartRequestTimer = null;
        this._energyChartRequestTimer = null;

        this._msSceneController = null;

        this._powerChartPopUp = null;
        this._powerPopupGfx = null;
        this._energyChartPopUp = null;
        this._energyPopupGfx = null;

        this._iconPowerPopUp = null;
        this._iconEnergyPopUp = null;

        this._eve = null;
        this._node = null;
        this._baseGfx = null;
    }
    /// <summary>
    /// Forwards a presentation refresh to the widget. It does nothing once Destroy has cleared the
    /// widget.
    /// </summary>
    public void UpdatePresentation()
    {
        if (this._baseGfx != null)
        {
            this._baseGfx.Update();
        }
    }
    #endregion
    #region private function
    /// <summary>
    /// Copies the node's hide and disable state onto the widget whenever the node recomputes its
    /// GUI behaviour.
    /// </summary>
    private void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender)
    {
        this._baseGfx.IsHide = sender.isHide;
        this._baseGfx.IsDisable = sender.isDisable;
    }
    /// <summary>
    /// Controller changes refresh the power display, with the same two setPowerValue calls as the
    /// constructor. Model changes are sent to the client through DispatchNodeValue. Other node
    /// types are ignored.
    /// </summary>
    private void onActivePowerValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
    {
        // Returns early once any of widget, client or node is gone, for example after Destroy.
        if (this.isValid() == false)
        {
            return;
        }

        //State
        if (sender is Info)
        {
            Info info = (Info)sender;

            switch (eChanger)
            {
                case EChanger.Controller:
                    {
                        if (info.TextFormat.Count > 0)
                        {
                            this._baseGfx.setPowerValue(msUtility.AsTextFormatString((info.value), msUtility.AsMSTextFormat(info.TextFormat)));

                            float value = 0.0f;
                            float.TryParse(info.value, out value);
                            this._baseGfx.setPowerValue(value);
                        }
                        else
                        {
                            this._baseGfx.setPowerValue(info.value);

                            float value = 0.0f;
                            float.TryParse(info.value, out value);
                            this._baseGfx.setPowerValue(value);
                        }
                    }
                    break;
                case EChanger.Model:
                    {
                        // A model-side change, such as input set from the GUI, is sent on to the
                        // client controller unchanged.
                        this._eve.DispatchNodeValue(sender);
                    }
                    break;
            }
        }
        //State
        else if (sender is Tuner)
        {
            Tuner tuner = (Tuner)sender;

            switch (eChanger)
            {
                case EChanger.Controller:
                    {
                        if (tuner.TextFormat.Count > 0)
                        {
                            this._baseGfx.setPowerValue(msUtility.AsTextFormatString((tuner.value.ToString()), msUtility.AsMSTextFormat(tuner.TextFormat)));
                            this._baseGfx.setPowerValue(tuner.value);
                        }
                        else
                        {
                            this._baseGfx.setPowerValue(tuner.value.ToString());
                            this._baseGfx.setPowerValue(tuner.value);
                        }
                    }
                    break;
                case EChanger.Model:
                    {
                        this._eve.DispatchNodeValue(sender);
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// True only while the widget, the client controller and the node are all set. All three are
    /// cleared together in Destroy.
    /// </summary>
    private bool isValid()
    {
        return (this._baseGfx != null && this._eve != null && this._node != null);
    }

    /// <summary>
    /// Acts only in EditUI mode, by opening an edit controller for this node and widget. Every
    /// other mode does nothing here.
    /// </summary>
    private void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                {
                    editUIMVController editUIMVController = new editUIMVController(this._node, this._baseGfx, true);
                    editUIMVController.onRemoveClicked = (editorUIMVControllerActionEvent)(sender =>
                    {
                        // The remove action detaches the node from its parent. The scene
                        // controller, when one was given, then refreshes the current node so the
                        // removal shows.
                        this._node.parent.RemoveChild(this._node);
                        if (this._msSceneController != null)
                        {
                            this._msSceneController.RefreshCurrentNode();
                        }
                    });
                }
                break;
        }
    }

    //GUI POPUP
    private void refreshPowerChart()
    {
        //GUI POPUP
        if (this._node != null && this._node.powerChart.enableDataReceive != null)
        {
            // Runs on every timer tick and sets the flag to 1 again, even if it is already 1. For
            // example, with refreshTime 30 the chart's data is requested every 30 seconds while
            // the pop-up is open.
            this._node.powerChart.enableDataReceive.SetValue(1);
        }
    }

    //GUI POPUP
    private void refreshEnergyChart()
    {
        //GUI POPUP
        if (this._node != null && this._node.energyChart.enableDataReceive != null)
        {
            // The energy counterpart of refreshPowerChart, driven by the energy timer.
            this._node.energyChart.enableDataReceive.SetValue(1);
        }
    }

    /// <summary>
    /// Handles scene-wide tunnel messages and only reacts to Controller-side changes. The energy
    /// text is updated only from here, not from a node value callback.
    /// </summary>
    private void onLogicDataMessage(syvelin.Eden.SceneGraph.Base sender_base, syvelin.Eden.SceneGraph.EChanger eChanger)
    {
        switch (eChanger)
        {
            case EChanger.Controller:
                {
                    // Parses the tunnel's current JSON together with this app instance's ID. A
                    // null result means the message is ignored.
                    LogicDataTunnelProtocol data = LogicDataTunnelProtocol.ToLogicDataTunnelProtocol(sender_base.scene.logicDataTunnel.json, msUtility.InstanceID());
                    if (data != null)
                    {
                        // Skips messages meant for other components or other plugin types. For
                        // example, a PowerMeter message carrying a different componentReference
                        // leaves this widget unchanged.
                        if (data.componentReference == this._node.reference && data.plugin == ELogicDataTunnelPluginType.PowerMeter)
                        {
                            // Only messages with an energyValue parameter change the display; the
                            // parameter is base64-decoded into the text to show.
                            if (data.parameters.ContainsKey("energyValue"))
                            {
                                string value = LogicDataTunnelProtocol.DecodeBase64(data.parameters["energyValue"]);

                                if (this._baseGfx != null)
                                {
                                    if (this._node != null && this._node.activeEnergy != null)
                                    {
                                        // Tuner and Info energy nodes supply a TextFormat for the
                                        // decoded text. Any other node type, or no energy node at
                                        // all, shows the decoded string unchanged.
                                        if (this._node.activeEnergy.eType == EType.Tuner || this._node.activeEnergy.eType == EType.Info)
                                        {
                                            if (this._node.activeEnergy.eType == EType.Tuner)
                                            {
                                                Tuner tuner = this._node.activeEnergy as syvelin.Eden.SceneGraph.Tuner;

                                                if (tuner != null)
                                                {
                                                    this._baseGfx.setEnergyValue(msUtility.AsTextFormatString(value, msUtility.AsMSTextFormat(tuner.TextFormat)));
                                                }
                                            }
                                            else if (this._node.activeEnergy.eType == EType.Info)
                                            {
                                                syvelin.Eden.SceneGraph.Info info = this._node.activeEnergy as syvelin.Eden.SceneGraph.Info;

                                                if (info != null)
                                                {
                                                    this._baseGfx.setEnergyValue(msUtility.AsTextFormatString(value, msUtility.AsMSTextFormat(info.TextFormat)));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            this._baseGfx.setEnergyValue(value);
                                        }
                                    }
                                    else
                                    {
                                        this._baseGfx.setEnergyValue(value);
                                    }
                                }
                            }
                        }
                    }

                }
                break;
        }
    }

    //GUI POPUP
    private void powerViewSelector_onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
    {
        // Controller changes move the open pop-up's drop-down to the node's value. Model changes
        // are dispatched. When no pop-up is open, the Controller change is not shown.
        Combo node = sender as Combo;

        switch (eChanger)
        {
            case EChanger.Controller:
                {
                    if (this._powerChartPopUp != null)
                    {
                        // The node's value is used directly as the drop-down index, the reverse of
                        // the byte cast in the selection callback.
                        this._powerChartPopUp.viewSelector.selectedItem = node.value;
                        this._powerChartPopUp.viewSelector.Update();
                    }
                }
                break;
            case EChanger.Model:
                {
                    //input 
                    this._eve.DispatchNodeValue(sender);
                }
                break;
        }
    }

    //GUI POPUP
    private void powerDateSelector_onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
    {
        // Controller changes move the open pop-up's date to the node's value; Model changes are
        // dispatched to the client.
        DatePicker node = sender as DatePicker;

        switch (eChanger)
        {
            case EChanger.Controller:
                {
                    if (this._powerChartPopUp != null)
                    {
                        this._powerChartPopUp.currentDate = node.value;
                    }
                }
                break;
            case EChanger.Model:
                {
                    //input 
                    this._eve.DispatchNodeValue(sender);
                }
                break;
        }
    }

    //GUI POPUP
    private void powerChartEnableDataReceive_onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
    {
        // Only Model changes of the receive flag are dispatched, which includes the 1 and 0
        // written by the timers and close handlers. Controller changes are ignored, because
        // nothing on the widget shows the flag.
        switch (eChanger)
        {
            case EChanger.Model:
                {
                    //input 
                    this._eve.DispatchNodeValue(sender);
                }
                break;
        }
    }

    //GUI POPUP
    private void onPowerChartValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
    {
        // Controller changes reload the power chart only while its pop-up is open, otherwise the
        // data is dropped; the click handler loads the current value on opening. Model changes are
        // dispatched.
        if (this.isValid() == false)
        {
            return;
        }

        Chart node = sender as Chart;

        switch (eChanger)
        {
            case EChanger.Controller:
                {
                    if (this._powerChartPopUp != null)
                    {
                        this._powerChartPopUp.SetData(node.value);
                    }
                }
                break;
            case EChanger.Model:
                {
                    this._eve.DispatchNodeValue(sender);
                }
                break;
        }
    }


    //GUI POPUP
    private void energyViewSelector_onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
    {
        // The energy counterpart of powerViewSelector_onValueChangeCallback, acting on the energy
        // pop-up's drop-down.
        Combo node = sender as Combo;

        switch (eChanger)
        {
            case EChanger.Controller:
                {
                    if (this._energyChartPopUp != null)
                    {
                        this._energyChartPopUp.viewSelector.selectedItem = node.value;
                        this._energyChartPopUp.viewSelector.Update();
                    }
                }
                break;
            case EChanger.Model:
                {
                    //input 
                    this._eve.DispatchNodeValue(sender);
                }
                break;
        }
    }

    //GUI POPUP
    private void energyDateSelector_onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
    {
        // The energy counterpart of powerDateSelector_onValueChangeCallback, acting on the energy
        // pop-up's date.
        DatePicker node = sender as DatePicker;

        switch (eChanger)
        {
            case EChanger.Controller:
                {
                    if (this._energyChartPopUp != null)
                    {
                        this._energyChartPopUp.currentDate = node.value;
                    }
                }
                break;
            case EChanger.Model:
                {
                    //input 
                    this._eve.DispatchNodeValue(sender);
                }
                break;
        }
    }

    //GUI POPUP
    private void energyChartEnableDataReceive_onValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
    {
        // As for power, only Model changes of the energy receive flag are dispatched.
        switch (eChanger)
        {
            case EChanger.Model:
                {
                    //input 
                    this._eve.DispatchNodeValue(sender);
                }
                break;
        }
    }

    //GUI POPUP
    private void onEnergyChartValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
    {
        // Same rule as for the power chart: Controller data goes to the open energy chart or is
        // dropped, and Model changes are dispatched.
        if (this.isValid() == false)
        {
            return;
        }

        Chart node = sender as Chart;

        switch (eChanger)
        {
            case EChanger.Controller:
                {
                    if (this._energyChartPopUp != null)
                    {
                        this._energyChartPopUp.SetData(node.value);
                    }
                }
                break;
            case EChanger.Model:
                {
                    this._eve.DispatchNodeValue(sender);
                }
                break;
        }
    }

    /// <summary>
    /// Sets the widget's timer mode to true for Timer, EditUI, ForceTimer, Favorites and
    /// TimerCalendar, and to false for Normal, Info and Recording. Any other mode leaves it
    /// unchanged.
    /// </summary>
    private void onChangeEditMode(EEditMode mode)
    {
        switch (mode)
        {
            case EEditMode.Normal:
                {
                    if (this._baseGfx != null)
                    {
                        this._baseGfx.isTimerMode = false;
                    }
                }
                break;
            case EEditMode.Info:
                {
                    if (this._baseGfx != null)
                    {
                        this._baseGfx.isTimerMode = false;
                    }
                }
                break;
            case EEditMode.Timer:
                {
                    if (this._baseGfx != null)
                    {
                        this._baseGfx.isTimerMode = true;
                    }
                }
                break;
            case EEditMode.EditUI:
                {
                    if (this._baseGfx != null)
                    {
                        this._baseGfx.isTimerMode = true;
                    }
                }
                break;
            case EEditMode.ForceTimer:
                {
                    if (this._baseGfx != null)
                    {
                        this._baseGfx.isTimerMode = true;
                    }
                }
                break;
            case EEditMode.Recording:
                {
                    if (this._baseGfx != null)
                    {
                        this._baseGfx.isTimerMode = false;
                    }
                }
                break;
            case EEditMode.Favorites:
                {
                    if (this._baseGfx != null)
                    {
                        this._baseGfx.isTimerMode = true;
                    }
                }
                break;
            case EEditMode.TimerCalendar:
                {
                    if (this._baseGfx != null)
                    {
                        this._baseGfx.isTimerMode = true;
                    }
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// Each timer is created only when its chart has an enableDataReceive node; otherwise it stays
    /// null, and every use checks for that.
    /// </summary>
    private msTimer _powerChartRequestTimer;
    private msTimer _energyChartRequestTimer;

    /// <summary>
    /// Set once in the constructor and cleared in Destroy. The null checks throughout cover both a
    /// missing node and a call after teardown.
    /// </summary>
    private PowerMeter _node;
    /// <summary>
    /// Used only to dispatch model-side node changes to the client.
    /// </summary>
    private IEveClientController _eve;
    private syvelinIGui3dEvePowerMeterProController _baseGfx;

    /// <summary>
    /// May be null; when set, only the EditUI remove action uses it.
    /// </summary>
    private msSceneController _msSceneController;
    /// <summary>
    /// Holds the exact lambda added to onReloadScene, because removing a lambda from an event needs
    /// that same delegate instance.
    /// </summary>
    private mSceneControllerEvent _onReloadScene;

    //GUI POPUP
    private syvelinIGui3dEveChartProController _powerChartPopUp;
    /// <summary>
    /// Both pop-up fields are set when a chart button is clicked and cleared by the close handler
    /// and Destroy. The chart callbacks check the chart field before touching the GUI.
    /// </summary>
    private syvelinIGui3dEvePopUpProController _powerPopupGfx;
    //GUI POPUP
    private syvelinIGui3dEveChartProController _energyChartPopUp;
    private syvelinIGui3dEvePopUpProController _energyPopupGfx;

    //GUI POPUP
    private EMsScreenOrientation defaultOrientation;

    //GUI POPUP
    private Icon _iconPowerPopUp;
    /// <summary>
    /// The first icon of each chart, cached in the constructor for the pop-up header texture,
    /// colour and texture transform.
    /// </summary>
    private Icon _iconEnergyPopUp;
}
