/*
 * Sends clicks on rows and icons to the scene controller's onClickedCallback. Each public entry
 * point that takes a node and an offline flag forwards to the private Expand, whatever the node's
 * type. Expand reports the click as a user click exactly when offlineMode is false. Two
 * scenario-icon paths choose the target differently. The icon overload of ExpandTabBarIcon opens
 * the controller's current node. ExpandScenarioIcon turns a GoTo into a tab bar, using its two
 * 1-based indices, and calls onClickedCallback itself with extra arguments. No method returns a
 * result, and a failed lookup or a missing subscriber simply opens nothing.
 */
using syvelin.Unity;
using static syvelin.Eden.SceneGraph;

/// <summary>
/// What a click on a row or icon that has children does: it opens that node through the scene
/// controller's onClickedCallback (eve_model/multiEVE Build), as a user click. In offline mode
/// there is no logic to tell, so the click is not reported as a user move.
/// </summary>
public static class msSceneManager
{
    /// <summary>
    /// This is the single place where a click becomes a callback. offlineMode comes from the
    /// caller, except in ExpandScenarioIcon, which reads it from the node's scene.
    /// </summary>
    static void Expand(Base node, msSceneController controller, bool offlineMode)
    {
        // A null node, a missing controller or no subscriber on onClickedCallback makes the click
        // do nothing, without any error.
        if (node != null && controller != null && controller.onClickedCallback != null)
        {
            // The second argument is the negation of offlineMode. For example, offlineMode false
            // sends true.
            controller.onClickedCallback(node, !offlineMode);
        }
    }

    /// <summary>
    /// Each row type has its own entry point but the same body. Changing what one type does means
    /// editing only its line, while the shared path stays in Expand.
    /// </summary>
    public static void ExpandComboRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandInfoColorRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandInfoTextRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandInfoRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandLockRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandPulseRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandScenarioRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandSeekerRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandShutterRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandSliderRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandSwitchRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandBrowserRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandWebRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandThermostatRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandTunerRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandChronothermostatRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandRGBLightRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandRemoteControlRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    /// <summary>
    /// A chart icon takes the same path as a row: the icon's node itself is opened.
    /// </summary>
    public static void ExpandChartIcon(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandWeekTimerCalendarRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandListView(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandDatePickerRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandClimaRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandCheckInRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandBarGraphRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandInputRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandDynamicRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandSeatRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandMediaControllerRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandFormRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandTimerEditorRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandDynamicWebPagePage(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandWidgetDimmerRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandUnknownRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandPowerMeterRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandIrrigationRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandHueLightRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandHueGroupRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandMapTemplateRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandPinPadRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandTimePickerRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    public static void ExpandEventListRow(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    /// <summary>
    /// This node-taking form opens the given main-bar node itself.
    /// </summary>
    public static void ExpandMainBarIcon(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }
    /// <summary>
    /// This node-taking form opens the given tab-bar node. The icon overload below opens the
    /// controller's current node instead.
    /// </summary>
    public static void ExpandTabBarIcon(Base node, msSceneController controller, bool offlineMode) { Expand(node, controller, offlineMode); }

    /// <summary>
    /// A scenario icon placed among the tab icons opens the tab bar it sits in, the controller's
    /// current node, and not its own subtree.
    /// </summary>
    public static void ExpandTabBarIcon(syvelinIGui3dEveIconProController icon, msSceneController controller, bool offlineMode)
    {
        // Without a controller nothing happens. A null CurrentNode is dropped by the check in
        // Expand.
        if (controller != null) Expand(controller.CurrentNode, controller, offlineMode);
    }

    /// <summary>
    /// A GoTo icon opens its target, main bar x and tab y (1-based), as BuildAtIndex does but as a
    /// user click; any other scenario icon opens its own node.
    /// </summary>
    public static void ExpandScenarioIcon(Base node, syvelinIGui3dEveTabListProController tabList, msSceneController controller)
    {
        // Only a GoTo gets index resolution. Any other node type, or null, goes to Expand as an
        // ordinary click.
        GoTo goTo = node as GoTo;
        // For a null node, offlineMode is taken as false, and Expand then ignores the null anyway.
        if (goTo == null) { Expand(node, controller, node != null && node.scene.offlineMode); return; }
        // x and y must both be positive. x is 1-based, so x = 2 picks child index 1 of the scene;
        // a child that is not a MainBar yields null and nothing opens.
        MainBar mainBar = (goTo.x > 0 && goTo.y > 0) ? goTo.scene.GetChildByIndex(goTo.x - 1) as MainBar : null;
        // The same applies one level down: y = 3 picks child index 2 of that main bar, and it must
        // be a TabBar for anything to open.
        TabBar tabBar = mainBar != null ? mainBar.GetChildByIndex(goTo.y - 1) as TabBar : null;
        // Unlike Expand, this calls onClickedCallback directly, adding false, true and the
        // original 1-based x and y. Any failed step above opens nothing.
        if (tabBar != null && controller != null && controller.onClickedCallback != null)
            controller.onClickedCallback(tabBar, !goTo.scene.offlineMode, false, true, goTo.x, goTo.y);
    }

    public static void ExpandRemoteScenarioRow(Base node, msSceneController controller, bool offlineMode, ResourcesManager resources) { Expand(node, controller, offlineMode); }
    public static void ExpandFavoritesRow(Base node, msSceneController controller, bool offlineMode, ResourcesManager resources, Icon icon) { Expand(node, controller, offlineMode); }
}
