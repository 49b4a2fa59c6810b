using UnityEngine;

/// <summary>
/// The line under the tab bar. CheckTabBar creates it when it is missing (the main-bar click
/// destroys it) and sizes it to the tab list, at the tab list's bottom edge as
/// msFactory.CreateTabList places it.
/// </summary>
public static class TabBarSeparatorController
{
    static syvelinIGui3dButtonProController separator;

    public static GameObject TabBarSeparator { get; private set; }

    public static void CheckTabBar(Vector3 tabBarSize)
    {
        if (TabBarSeparator == null)
        {
            separator = syvelin.Unity.Gui.System.CreateButton();
            separator.item.name = "TabBarSeparator";
            separator.text.text = "";
            separator.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorA;
            TabBarSeparator = separator.item.gameObject;
        }
        separator.item.size = new Vector3(tabBarSize.x, msUtility.CalculateHeightRow(0) * 0.05f, 0);
        separator.item.transform.position = new Vector3(syvelin.Unity.Gui.System.mainCamera.worldViewMin.x + msUtility.CalculateHeightRow(), 1, separator.item.transform.position.z);
        separator.Update();
    }
}
