/*
 * Slideshow with named tabs: AddTab returns a button controller, and ClearAllTabs removes them all
 * together. currentID can be set, while previousID can only be read. onChangedCallback sits beside
 * start, ongoing and end interaction callbacks, and the arrows and the tabs each have an enable
 * flag.
 */
using System.Collections.Generic;
using syvelin;
using UnityEngine;

public interface syvelinIGui3dEveSlideshowProController : syvelinIGui3dBaseController {
    syvelinGui3dEveSlideshowProController.EMode mode { get; set; }
    int currentID { get; set; }
    int previousID { get; }
    int tabsCount { get; }
    syvelinIGui3dButtonProController AddTab(string name);
    List<syvelinIGui3dButtonProController> Tabs { get; }
    void ClearAllTabs();
    string GetTabName(int id);
    Vector3 visibleSize { get; }
    bool isArrowEnabled { get; set; }
    bool isTabsEnabled { get; set; }
    syvelinGui3dEveSlideshowProEvent onChangedCallback { get; set; }
    syvelinGui3dEveSlideshowProChangeEvent onInteractStartCallback { get; set; }
    syvelinGui3dEveSlideshowProChangeEvent onInteractCallback { get; set; }
    syvelinGui3dEveSlideshowProChangeEvent onInteractEndCallback { get; set; }

}
