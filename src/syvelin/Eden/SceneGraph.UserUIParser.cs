/*
 * Builds the scene's menu tree and its scene-wide look from the current user's JSON object,
 * m_jsonCurrentUser. parse_user_ui_style sets m_scene.isGuiMapStyle, and both parse_user_root and
 * parse_user_ui branch on that flag, so it has to run before either of them. parse_user_root fills
 * scene settings such as name, locale, bar sizes, bar colors and the background. parse_user_ui
 * turns the "UI" array into MainBar, TabBar and component nodes under m_scene: as a nested
 * structure in the map layout, or as a flat list linked by ids in the classic layout. Both use
 * parse_icon to build icons and register their source images, and parse_resource_id to trim image
 * paths, while icon rules that name a component are collected in m_gui_linked_components, keyed by
 * the owning node.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using syvelin;
using System.Globalization;
using System.Linq;

//-------------------------------------------------------------------------------------------------
namespace syvelin.Eden
{
    //-------------------------------------------------------------------------------------------------
    public partial class SceneGraph
    {
        //-------------------------------------------------------------------------------------------------
        private void parse_user_ui()
        {
            // Every exception in either layout reaches the catch at the end, which only logs it.
            // Nodes already attached to m_scene stay there and the rest of the UI array is
            // skipped, so one bad entry cuts the menu short instead of failing the whole load.
            try
            {
                // Map layout: each UI entry is a main bar, its "maps" array holds its tabs, and
                // each tab holds its own "components" array.
                if (m_scene.isGuiMapStyle)
                {

                    // Indexing with ["UI"] needs the key to exist. Without it the dictionary
                    // throws, and the method ends in the outer catch with nothing built.
                    List<object> container = syvelinJson.GetArray(m_jsonCurrentUser["UI"]);

                    for (int c = 0; c < container.Count; ++c)
                    {
                        Dictionary<string, object> jsonMainBlock = syvelinJson.GetNodeAt(container, c);
                        // "maps" is read before the MainBar is created, so an entry without it
                        // throws before any node exists for it and ends the loop.
                        List<object> jsonBlocks = syvelinJson.GetArray(jsonMainBlock["maps"]);

                        MainBar mainItem = new MainBar(m_scene);
                        // parse_icon never returns null, so a malformed icon object still adds an
                        // entry to icons. The fields after the first value that failed to parse
                        // keep their defaults.
                        mainItem.icons.Add(parse_icon(syvelinJson.GetNode(jsonMainBlock["icon"]), mainItem));
                        mainItem.name = syvelinJson.GetValueAsString(jsonMainBlock["name"]);

                        if (jsonMainBlock.ContainsKey("accesspassword"))
                        {
                            // A present but empty password is stored as an empty string. When the
                            // key is absent, accessPassword is not touched.
                            if (!string.IsNullOrEmpty(syvelinJson.GetValueAsString(jsonMainBlock["accesspassword"])))
                            {
                                mainItem.accessPassword = syvelinJson.GetValueAsString(jsonMainBlock["accesspassword"]);
                            }
                            else
                            {
                                mainItem.accessPassword = "";
                            }
                        }

                        if (jsonMainBlock.ContainsKey("userlevel"))
                        {
                            string userlevel = syvelinJson.GetValueAsString(jsonMainBlock["userlevel"]);
                            if (!string.IsNullOrEmpty(userlevel))
                            {
                                // userlevel is a comma-separated list that becomes lowercase
                                // tokens with every space removed, e.g. "Admin, Power User"
                                // becomes ["admin", "poweruser"]. An empty value leaves the list
                                // as it was.
                                mainItem.userlevel = userlevel.Split(',').ToList();
                                mainItem.userlevel = mainItem.userlevel.Select(x => x.Replace(" ", "").ToLower()).ToList();
                            }
                        }

                        #region ICON GUI COMPONENTS LOGIC INITIALIZATION
                        // Each of the three icon rules (disable, hide, blink) is read only when
                        // both its component key and its value key are present. Empty names and
                        // the words "never" and "always" in any case are stored on the item but
                        // are not recorded as links.
                        if (jsonMainBlock.ContainsKey("disableIconComponent") && jsonMainBlock.ContainsKey("disableIconComponentValue"))
                        {
                            List<string> _idc = new List<string>();
                            mainItem.disableIcon = syvelinJson.GetValueAsString(jsonMainBlock["disableIconComponent"]);
                            mainItem.disableIconValue = syvelinJson.GetValueAsString(jsonMainBlock["disableIconComponentValue"]);
                            if (!string.IsNullOrEmpty(mainItem.disableIcon) && mainItem.disableIcon.ToLower() != "never" && mainItem.disableIcon.ToLower() != "always")
                            {
                                _idc.Add(mainItem.disableIcon);
                            }
                            // The three blocks share one entry per main bar in
                            // m_gui_linked_components. The first non-empty list creates the entry
                            // and later ones append to it, so a bar with disable "door" and blink
                            // "alarm" ends with ["door", "alarm"].
                            if (_idc.Count > 0)
                            {
                                if (!m_gui_linked_components.ContainsKey(mainItem))
                                {
                                    m_gui_linked_components.Add(mainItem, _idc);
                                }
                                else
                                {
                                    m_gui_linked_components[mainItem].AddRange(_idc);
                                }
                            }
                        }

                        if (jsonMainBlock.ContainsKey("hideIconComponent") && jsonMainBlock.ContainsKey("hideIconComponentValue"))
                        {
                            List<string> _ihc = new List<string>();
                            mainItem.hideIcon = syvelinJson.GetValueAsString(jsonMainBlock["hideIconComponent"]);
                            mainItem.hideIconValue = syvelinJson.GetValueAsString(jsonMainBlock["hideIconComponentValue"]);
                            if (!string.IsNullOrEmpty(mainItem.hideIcon) && mainItem.hideIcon.ToLower() != "never" && mainItem.hideIcon.ToLower() != "always")
                            {
                                _ihc.Add(mainItem.hideIcon);
                            }
                            if (_ihc.Count > 0)
                            {
                                if (!m_gui_linked_components.ContainsKey(mainItem))
                                {
                                    m_gui_linked_components.Add(mainItem, _ihc);
                                }
                                else
                                {
                                    m_gui_linked_components[mainItem].AddRange(_ihc);
                                }
                            }
                        }

                        // Blink rules are read only at main-bar level in the map layout. Tabs and
                        // classic items never look at these keys.
                        if (jsonMainBlock.ContainsKey("blinkIconComponent") && jsonMainBlock.ContainsKey("blinkIconComponentValue"))
                        {
                            List<string> _ibl = new List<string>();
                            mainItem.blinkIcon = syvelinJson.GetValueAsString(jsonMainBlock["blinkIconComponent"]);
                            mainItem.blinkIconValue = syvelinJson.GetValueAsString(jsonMainBlock["blinkIconComponentValue"]);
                            if (!string.IsNullOrEmpty(mainItem.blinkIcon) && mainItem.blinkIcon.ToLower() != "never" && mainItem.blinkIcon.ToLower() != "always")
                            {
                                _ibl.Add(mainItem.blinkIcon);
                            }
                            if (_ibl.Count > 0)
                            {
                                if (!m_gui_linked_components.ContainsKey(mainItem))
                                {
                                    m_gui_linked_components.Add(mainItem, _ibl);
                                }
                                else
                                {
                                    m_gui_linked_components[mainItem].AddRange(_ibl);
                                }
                            }
                        }
                        #endregion ICON GUI COMPONENTS LOGIC INITIALIZATION

                        // The main bar is attached to the scene before its tabs are parsed. If a
                        // tab later throws, the bar stays in the scene with only the tabs built
                        // before the failure.
                        m_scene.AddChild(mainItem);

                        for (int t = 0; t < jsonBlocks.Count; ++t)
                        {
                            // "color" and "components" are both indexed up front, so a tab missing
                            // either one throws here and stops the parse at this tab.
                            Dictionary<string, object> jsonTabBlock = syvelinJson.GetNode(jsonBlocks[t]);
                            Dictionary<string, object> jsonColor = syvelinJson.GetNode(jsonTabBlock["color"]);
                            List<object> jsonTabBlockComponents = syvelinJson.GetArray(jsonTabBlock["components"]);

                            TabBar tabItem = new TabBar(m_scene);
                            tabItem.icons.Add(parse_icon(syvelinJson.GetNode(jsonTabBlock["icon"]), tabItem));
                            tabItem.name = syvelinJson.GetValueAsString(jsonTabBlock["name"]);

                            if (jsonTabBlock.ContainsKey("accesspassword"))
                            {
                                if (!string.IsNullOrEmpty(syvelinJson.GetValueAsString(jsonTabBlock["accesspassword"])))
                                {
                                    tabItem.accessPassword = syvelinJson.GetValueAsString(jsonTabBlock["accesspassword"]);
                                }
                                else
                                {
                                    tabItem.accessPassword = "";
                                }
                            }

                            if (jsonTabBlock.ContainsKey("userlevel"))
                            {
                                string userlevel = syvelinJson.GetValueAsString(jsonTabBlock["userlevel"]);
                                if (!string.IsNullOrEmpty(userlevel))
                                {
                                    tabItem.userlevel = userlevel.Split(',').ToList();
                                    tabItem.userlevel = tabItem.userlevel.Select(x => x.Replace(" ", "").ToLower()).ToList();
                                }
                            }

                            #region ICON GUI COMPONENTS LOGIC INITIALIZATION
                            // Tabs read disable and hide only together. All four keys must be
                            // present, otherwise neither rule is set. Both linked names go into a
                            // single list for the tab.
                            if (jsonTabBlock.ContainsKey("disableIconComponent") && jsonTabBlock.ContainsKey("disableIconComponentValue")
                            && jsonTabBlock.ContainsKey("hideIconComponent") && jsonTabBlock.ContainsKey("hideIconComponentValue"))
                            {
                                List<string> _tdc = new List<string>();
                                tabItem.disableIcon = syvelinJson.GetValueAsString(jsonTabBlock["disableIconComponent"]);
                                tabItem.disableIconValue = syvelinJson.GetValueAsString(jsonTabBlock["disableIconComponentValue"]);
                                tabItem.hideIcon = syvelinJson.GetValueAsString(jsonTabBlock["hideIconComponent"]);
                                tabItem.hideIconValue = syvelinJson.GetValueAsString(jsonTabBlock["hideIconComponentValue"]);

                                if (!string.IsNullOrEmpty(tabItem.disableIcon) && tabItem.disableIcon.ToLower() != "never" && tabItem.disableIcon.ToLower() != "always")
                                {
                                    _tdc.Add(tabItem.disableIcon);
                                }

                                if (!string.IsNullOrEmpty(tabItem.hideIcon) && tabItem.hideIcon.ToLower() != "never" && tabItem.hideIcon.ToLower() != "always")
                                {
                                    _tdc.Add(tabItem.hideIcon);
                                }

                                // The list is stored only when at least one rule names a real
                                // component. A tab whose rules are both "never" or "always" gets
                                // no entry.
                                if (_tdc.Count > 0)
                                {
                                    m_gui_linked_components.Add(tabItem, _tdc);
                                }
                            }
                            #endregion ICON GUI COMPONENTS LOGIC INITIALIZATION

                            // Tab color comes as decimal R, G and B strings. byte.Parse rejects
                            // anything outside 0 to 255 (for example "256"), which throws and ends
                            // the parse. Alpha is always forced to opaque.
                            tabItem.color.r = byte.Parse(syvelinJson.GetValueAsString(jsonColor["R"]));
                            tabItem.color.g = byte.Parse(syvelinJson.GetValueAsString(jsonColor["G"]));
                            tabItem.color.b = byte.Parse(syvelinJson.GetValueAsString(jsonColor["B"]));
                            tabItem.color.a = 255;

                            string backgroundImage = "";
                            if (jsonTabBlock.ContainsKey("background"))
                            {
                                backgroundImage = syvelinJson.GetValueAsString(jsonTabBlock["background"]);
                            }
                            // A missing or empty "background" leaves the tab's background as it
                            // was.
                            if (!string.IsNullOrEmpty(backgroundImage))
                            {
                                tabItem.background.id = backgroundImage;
                                // parse_resource_id trims only the path. The id stays untouched
                                // because it is the key into m_scene.images.
                                tabItem.background.path = parse_resource_id(tabItem.background.id);
                                if (!string.IsNullOrEmpty(tabItem.background.id))
                                {
                                    // Images are shared by id. The first node that uses an id
                                    // registers it through scene_add_reference_image. Later nodes
                                    // replace their own background with the SourceImage already in
                                    // m_scene.images, which discards the path just computed.
                                    if (!m_scene.images.ContainsKey(tabItem.background.id))
                                    {
                                        scene_add_reference_image(tabItem, tabItem.background.id, tabItem.background);
                                    }
                                    else
                                    {
                                        tabItem.background = m_scene.images[tabItem.background.id];
                                    }
                                }
                            }

                            // The three flags share one try block, so they are read in order and a
                            // failure stops the rest. If "trasparent" is missing, neither
                            // imageVisible nor gesturable is set, but the tab is still built
                            // because the catch only logs.
                            try
                            {
                                tabItem.isTransparent = bool.Parse(syvelinJson.GetValueAsString(jsonTabBlock["trasparent"]));
                                tabItem.isBackgroundVisible = bool.Parse(syvelinJson.GetValueAsString(jsonTabBlock["imageVisible"]));
                                tabItem.isGesturable = bool.Parse(syvelinJson.GetValueAsString(jsonTabBlock["gesturable"]));
                            }
                            catch (Exception exception)
                            {
                                Console.WriteLine(exception);
                            }

                            // defaulttab marks the tab to open first, stored 1-based as (main bar,
                            // tab). The third main block's first tab gives x = 3, y = 1. An
                            // unparsable or false value changes nothing, and if several tabs are
                            // marked, the last one parsed wins.
                            if (jsonTabBlock.ContainsKey("defaulttab"))
                            {
                                bool isDefault = false;
                                if (bool.TryParse(syvelinJson.GetValueAsString(jsonTabBlock["defaulttab"]), out isDefault))
                                {
                                    if (isDefault)
                                    {
                                        m_scene.defaultLocaltion.x = c + 1;
                                        m_scene.defaultLocaltion.y = t + 1;
                                    }
                                }
                            }

                            // The tab is attached to its bar before its components are parsed, so
                            // a failing component leaves the tab in the tree with only the
                            // components before it.
                            mainItem.AddChild(tabItem);

                            //--- add components
                            if (jsonTabBlockComponents.Count > 0)
                            {
                                for (int m = 0; m < jsonTabBlockComponents.Count; ++m)
                                {
                                    // A null from parse_user_map_component is turned into an
                                    // exception. The outer catch logs it, and that stops the whole
                                    // UI parse, not just this tab.
                                    Base component = parse_user_map_component(syvelinJson.GetNodeAt(jsonTabBlockComponents, m));
                                    if (component == null)
                                    {
                                        throw new syvelinException(EError.InvalidPointer, "component == null");
                                    }
                                    tabItem.AddChild(component);
                                }
                            }

                        }
                    }


                }
                else
                {
                    // Classic layout: the UI array is flat and the tree is rebuilt from ids.
                    // mapNode maps each item's UId to its node, and mapLinks maps each child's UId
                    // to its parentUid. Links are resolved only after every item exists, so a
                    // child may come before its parent in the array.
                    Dictionary<string, Tree> mapNode = new Dictionary<string, Tree>();
                    Dictionary<string, string> mapLinks = new Dictionary<string, string>();
                    List<object> container = syvelinJson.GetArray(m_jsonCurrentUser["UI"]);
                    for (int u = 0; u < container.Count; ++u)
                    {
                        Dictionary<string, object> jsonMenuItem = syvelinJson.GetNodeAt(container, u);

                        // UId is required and must be unique. mapNode.Add throws on a repeated id,
                        // which aborts the rest of the parse.
                        string uId = syvelinJson.GetValueAsString(jsonMenuItem["UId"]);

                        // guiUUID defaults to empty, which keeps the item out of
                        // scene.editedUIComponents below.
                        string guiUUID = "";
                        if (jsonMenuItem.ContainsKey("guiUUID"))
                        {
                            guiUUID = syvelinJson.GetValueAsString(jsonMenuItem["guiUUID"]);
                        }

                        //--- is main bar
                        if (!jsonMenuItem.ContainsKey("parentUid"))
                        {
                            //--- is component
                            Base mainItem = null;
                            // Items without parentUid are top level. With referenceUId the item is
                            // a component built by parse_user_list_component. Without it, the item
                            // is a plain MainBar with an icon.
                            if (jsonMenuItem.ContainsKey("referenceUId"))
                            {
                                mainItem = parse_user_list_component(jsonMenuItem);
                                if (mainItem == null)
                                {
                                    throw new syvelinException(EError.InvalidPointer, "component == null");
                                }
                            }
                            else
                            {
                                mainItem = new MainBar(m_scene);
                                mainItem.icons.Add(parse_icon(syvelinJson.GetNode(jsonMenuItem["icon"]), mainItem));

                                // As for map tabs, disable and hide are read only when all four
                                // keys are present, and both linked names share one list.
                                if (jsonMenuItem.ContainsKey("disableIconComponent") && jsonMenuItem.ContainsKey("disableIconComponentValue")
                                && jsonMenuItem.ContainsKey("hideIconComponent") && jsonMenuItem.ContainsKey("hideIconComponentValue"))
                                {
                                    List<string> _mdc = new List<string>();
                                    mainItem.disableIcon = syvelinJson.GetValueAsString(jsonMenuItem["disableIconComponent"]);
                                    mainItem.disableIconValue = syvelinJson.GetValueAsString(jsonMenuItem["disableIconComponentValue"]);
                                    mainItem.hideIcon = syvelinJson.GetValueAsString(jsonMenuItem["hideIconComponent"]);
                                    mainItem.hideIconValue = syvelinJson.GetValueAsString(jsonMenuItem["hideIconComponentValue"]);

                                    if (!string.IsNullOrEmpty(mainItem.disableIcon) && mainItem.disableIcon.ToLower() != "never" && mainItem.disableIcon.ToLower() != "always")
                                    {
                                        _mdc.Add(mainItem.disableIcon);
                                    }

                                    if (!string.IsNullOrEmpty(mainItem.hideIcon) && mainItem.hideIcon.ToLower() != "never" && mainItem.hideIcon.ToLower() != "always")
                                    {
                                        _mdc.Add(mainItem.hideIcon);
                                    }

                                    if (_mdc.Count > 0)
                                    {
                                        m_gui_linked_components.Add(mainItem, _mdc);
                                    }
                                }
                            }

                            // These assignments apply to both kinds of top-level item and override
                            // whatever parse_user_list_component may have set for level, style and
                            // user levels. userlevel starts as an empty list, so an item without
                            // the key still has a non-null list.
                            mainItem.uiLevel = UILevel.MainBar;
                            mainItem.userlevel = new List<string>();
                            mainItem.eGfxStyle = EGfxStyle.Icon;

                            mainItem.name = syvelinJson.GetValueAsString(jsonMenuItem["name"]);
                            mainItem.guiUUID = guiUUID;
                            mainItem.onEditUI += save_editUI;

                            // The password follows the same rule as everywhere else: present but
                            // empty gives an empty string, and absent leaves the field alone.
                            if (jsonMenuItem.ContainsKey("accesspassword"))
                            {
                                if (!string.IsNullOrEmpty(syvelinJson.GetValueAsString(jsonMenuItem["accesspassword"])))
                                {
                                    mainItem.accessPassword = syvelinJson.GetValueAsString(jsonMenuItem["accesspassword"]);
                                }
                                else
                                {
                                    mainItem.accessPassword = "";
                                }
                            }

                            if (jsonMenuItem.ContainsKey("userlevel"))
                            {
                                string userlevel = syvelinJson.GetValueAsString(jsonMenuItem["userlevel"]);
                                // Same tokenising as the map layout: "Admin, Guest" becomes
                                // ["admin", "guest"]. Only top-level items also print their levels
                                // to the console.
                                if (!string.IsNullOrEmpty(userlevel))
                                {
                                    mainItem.userlevel = userlevel.Split(',').ToList();
                                    mainItem.userlevel = mainItem.userlevel.Select(x => x.Replace(" ", "").ToLower()).ToList();
                                    Console.WriteLine("mainItem.userlevel");
                                    mainItem.userlevel.ForEach(Console.WriteLine);
                                }
                            }

                            // Only top-level items are added to m_scene directly. Child items
                            // reach the scene only through the linking loop at the end.
                            m_scene.AddChild(mainItem);

                            mapNode.Add(uId, mainItem);

                            // Items are registered in scene.editedUIComponents by guiUUID. If two
                            // items share a guiUUID, only the first is kept.
                            if (mainItem != null && scene != null && !string.IsNullOrEmpty(mainItem.guiUUID) && !scene.editedUIComponents.ContainsKey(mainItem.guiUUID))
                            {
                                scene.editedUIComponents.Add(mainItem.guiUUID, mainItem);
                            }
                        }
                        //--- is tab bar
                        else
                        {
                            //make fix for old json application
                            int uiLevel = 2;
                            // Child items default to Row style at level 2. Only a "UILevel" of
                            // exactly "level-12" (ordinal, case-sensitive) makes a child an
                            // Icon-style item at UILevel.TabBar. The "UILevel" key must exist, or
                            // the indexer throws and the parse stops.
                            EGfxStyle eGfxStyle = EGfxStyle.Row;
                            if (string.Equals(syvelinJson.GetValueAsString(jsonMenuItem["UILevel"]), "level-12"))
                            {
                                eGfxStyle = EGfxStyle.Icon;
                                uiLevel = UILevel.TabBar;
                            }
                            else
                            {
                                uiLevel = 2;
                            }

                            //--- is tab bar
                            Base tabItem = null;
                            // parentUid is read here but is used only after the whole array has
                            // been parsed.
                            string parentUId = syvelinJson.GetValueAsString(jsonMenuItem["parentUid"]);
                            // Without referenceUId the child is a TabBar, built with the same
                            // steps as a top-level MainBar. With referenceUId it is a component.
                            if (!jsonMenuItem.ContainsKey("referenceUId"))
                            {
                                tabItem = new TabBar(m_scene);
                                tabItem.icons.Add(parse_icon(syvelinJson.GetNode(jsonMenuItem["icon"]), tabItem));

                                tabItem.name = syvelinJson.GetValueAsString(jsonMenuItem["name"]);
                                tabItem.guiUUID = guiUUID;
                                tabItem.onEditUI += save_editUI;

                                if (jsonMenuItem.ContainsKey("accesspassword"))
                                {
                                    if (!string.IsNullOrEmpty(syvelinJson.GetValueAsString(jsonMenuItem["accesspassword"])))
                                    {
                                        tabItem.accessPassword = syvelinJson.GetValueAsString(jsonMenuItem["accesspassword"]);
                                    }
                                    else
                                    {
                                        tabItem.accessPassword = "";
                                    }

                                }

                                if (jsonMenuItem.ContainsKey("userlevel"))
                                {
                                    string userlevel = syvelinJson.GetValueAsString(jsonMenuItem["userlevel"]);
                                    if (!string.IsNullOrEmpty(userlevel))
                                    {
                                        tabItem.userlevel = userlevel.Split(',').ToList();
                                        tabItem.userlevel = tabItem.userlevel.Select(x => x.Replace(" ", "").ToLower()).ToList();
                                    }
                                }

                                // All four icon-rule keys must be present, and the tab gets an
                                // entry in m_gui_linked_components only if a rule names a real
                                // component.
                                if (jsonMenuItem.ContainsKey("disableIconComponent") && jsonMenuItem.ContainsKey("disableIconComponentValue")
                                && jsonMenuItem.ContainsKey("hideIconComponent") && jsonMenuItem.ContainsKey("hideIconComponentValue"))
                                {
                                    List<string> _tdc = new List<string>();
                                    tabItem.disableIcon = syvelinJson.GetValueAsString(jsonMenuItem["disableIconComponent"]);
                                    tabItem.disableIconValue = syvelinJson.GetValueAsString(jsonMenuItem["disableIconComponentValue"]);
                                    tabItem.hideIcon = syvelinJson.GetValueAsString(jsonMenuItem["hideIconComponent"]);
                                    tabItem.hideIconValue = syvelinJson.GetValueAsString(jsonMenuItem["hideIconComponentValue"]);

                                    if (!string.IsNullOrEmpty(tabItem.disableIcon) && tabItem.disableIcon.ToLower() != "never" && tabItem.disableIcon.ToLower() != "always")
                                    {
                                        _tdc.Add(tabItem.disableIcon);
                                    }

                                    if (!string.IsNullOrEmpty(tabItem.hideIcon) && tabItem.hideIcon.ToLower() != "never" && tabItem.hideIcon.ToLower() != "always")
                                    {
                                        _tdc.Add(tabItem.hideIcon);
                                    }

                                    if (_tdc.Count > 0)
                                    {
                                        m_gui_linked_components.Add(tabItem, _tdc);
                                    }
                                }

                                // Tab bars and components both go into mapNode, so either kind can
                                // be the parent of other items.
                                mapNode.Add(uId, tabItem);

                                // As with top-level items, the first item with a given guiUUID
                                // keeps the registration.
                                if (tabItem != null && scene != null && !string.IsNullOrEmpty(tabItem.guiUUID) && !scene.editedUIComponents.ContainsKey(tabItem.guiUUID))
                                {
                                    scene.editedUIComponents.Add(tabItem.guiUUID, tabItem);
                                }
                            }
                            //--- is component
                            else
                            {
                                // Component children get a name, guiUUID, the edit handler,
                                // accesspassword and userlevel. This code gives them no icon and
                                // no icon rules.
                                tabItem = parse_user_list_component(jsonMenuItem);
                                tabItem.name = syvelinJson.GetValueAsString(jsonMenuItem["name"]);
                                tabItem.guiUUID = guiUUID;
                                tabItem.onEditUI += save_editUI;

                                if (tabItem == null)
                                {
                                    throw new syvelinException(EError.InvalidPointer, "component == null");
                                }

                                if (jsonMenuItem.ContainsKey("accesspassword"))
                                {
                                    if (!string.IsNullOrEmpty(syvelinJson.GetValueAsString(jsonMenuItem["accesspassword"])))
                                    {
                                        tabItem.accessPassword = syvelinJson.GetValueAsString(jsonMenuItem["accesspassword"]);
                                    }
                                    else
                                    {
                                        tabItem.accessPassword = "";
                                    }

                                }

                                if (jsonMenuItem.ContainsKey("userlevel"))
                                {
                                    string userlevel = syvelinJson.GetValueAsString(jsonMenuItem["userlevel"]);
                                    if (!string.IsNullOrEmpty(userlevel))
                                    {
                                        tabItem.userlevel = userlevel.Split(',').ToList();
                                        tabItem.userlevel = tabItem.userlevel.Select(x => x.Replace(" ", "").ToLower()).ToList();
                                    }
                                }

                                // A component child whose UId repeats an earlier one throws here
                                // and ends the parse, just as for tab bars.
                                mapNode.Add(uId, tabItem);

                                if (tabItem != null && scene != null && !string.IsNullOrEmpty(tabItem.guiUUID) && !scene.editedUIComponents.ContainsKey(tabItem.guiUUID))
                                {
                                    scene.editedUIComponents.Add(tabItem.guiUUID, tabItem);
                                }
                            }

                            // Level and style are applied after either branch, overriding anything
                            // parse_user_list_component assigned. The link is recorded last, so an
                            // item that failed earlier never gets a link.
                            tabItem.uiLevel = uiLevel;
                            tabItem.eGfxStyle = eGfxStyle;
                            mapLinks.Add(uId, parentUId);
                        }
                    }

                    // Each child is attached to its parent's node. A parentUid that names no item
                    // throws KeyNotFoundException, which the outer catch logs, and the remaining
                    // links are left unattached. Nodes are references, so a chain such as main
                    // bar, then tab, then component ends up complete whatever order the links are
                    // visited in.
                    foreach (KeyValuePair<string, string> item in mapLinks)
                    {
                        mapNode[item.Value].AddChild(mapNode[item.Key]);
                    }

                    // Both maps serve only this build. The nodes stay reachable through m_scene
                    // once linking is done.
                    mapNode.Clear();
                    mapNode = null;

                    mapLinks.Clear();
                    mapLinks = null;
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }

        //-------------------------------------------------------------------------------------------------
        private void parse_user_root()
        {
            // Reads scene-wide settings from the user's root object. "name" and "description" are
            // required. Any failure not caught by an inner try jumps to the final catch, so every
            // setting after the failing one keeps its previous value.
            try
            {
                m_scene.name = syvelinJson.GetValueAsString(m_jsonCurrentUser["name"]);
                m_scene.description = syvelinJson.GetValueAsString(m_jsonCurrentUser["description"]);

                // isArabic defaults to false. bool.TryParse accepts "true" or "false" in any case,
                // and anything else leaves the flag false.
                m_scene.isArabic = false;
                if (m_jsonCurrentUser.ContainsKey("isArabic"))
                {

                    if (!bool.TryParse(syvelinJson.GetValueAsString(m_jsonCurrentUser["isArabic"]), out m_scene.isArabic))
                    {
                        m_scene.isArabic = false;
                    }
                }

                // locale defaults to "en-US" and is taken as is when given.
                m_scene.locale = "en-US";
                if (m_jsonCurrentUser.ContainsKey("locale"))
                {
                    m_scene.locale = syvelinJson.GetValueAsString(m_jsonCurrentUser["locale"]);
                }

                /* 2021 set logout button
                 */
                if (m_jsonCurrentUser.ContainsKey("logoutIcon"))
                {
                    // The parsed icon is appended to m_scene.logoutIcon's list. It does not
                    // replace any icon already there, and parse_icon registers its image against
                    // that node.
                    m_scene.logoutIcon.icons.Add(parse_icon(syvelinJson.GetNode(m_jsonCurrentUser["logoutIcon"]), m_scene.logoutIcon));
                }

                /* 2021 set home button
                 */
                if (m_jsonCurrentUser.ContainsKey("homeIcon"))
                {
                    // The home icon follows the same rule, appended and registered against
                    // m_scene.homeIcon.
                    m_scene.homeIcon.icons.Add(parse_icon(syvelinJson.GetNode(m_jsonCurrentUser["homeIcon"]), m_scene.homeIcon));
                }

                // Everything in this branch applies only to the map layout. The classic layout
                // reads just its three text-visibility flags.
                if (m_scene.isGuiMapStyle)
                {
                    //--- fonts size
                    m_scene.mainBarFontSize = 18;
                    if (m_jsonCurrentUser.ContainsKey("primaryBarFontsHeight"))
                    {
                        try
                        {
                            // int.TryParse writes 0 when it fails, so the default 18 is restored
                            // explicitly: "large" gives 18, and "22" gives 22.
                            if (!int.TryParse(syvelinJson.GetValueAsString(m_jsonCurrentUser["primaryBarFontsHeight"]), out m_scene.mainBarFontSize))
                            {
                                m_scene.mainBarFontSize = 18;
                            }
                        }
                        catch
                        {
                            Console.WriteLine("1");
                        }
                    }

                    //--- canvas size
                    if (m_jsonCurrentUser.ContainsKey("canvas"))
                    {
                        Dictionary<string, object> jsonCanvas = syvelinJson.GetNode(m_jsonCurrentUser["canvas"]);
                        // Width and height are in separate try blocks, so an unparsable w still
                        // lets h be read, and the old value stays where parsing fails.
                        try
                        {
                            m_scene.canvas.w = int.Parse(syvelinJson.GetValueAsString(jsonCanvas["w"]));
                        }
                        catch
                        {
                            Console.WriteLine("2");
                        }

                        try
                        {
                            m_scene.canvas.h = int.Parse(syvelinJson.GetValueAsString(jsonCanvas["h"]));
                        }
                        catch
                        {
                            Console.WriteLine("3");
                        }

                        try
                        {
                            // aspectRatio is width over height as floats, e.g. 1920 by 1080 gives
                            // about 1.778. Float division by zero does not throw, so h = 0 gives
                            // infinity, or NaN when w is also 0, instead of reaching the catch.
                            m_scene.aspectRatio = (float)m_scene.canvas.w / (float)m_scene.canvas.h;
                        }
                        catch
                        {
                            Console.WriteLine("4");
                        }
                    }

                    // topBar and the two flip flags are read only when leftBar is present. The
                    // flip flags use bool.Parse outside any inner try, so a missing or invalid one
                    // skips every root setting after it.
                    if (m_jsonCurrentUser.ContainsKey("leftBar"))
                    {
                        try
                        {
                            m_scene.mainBarWidth = int.Parse(syvelinJson.GetValueAsString(m_jsonCurrentUser["leftBar"]));
                        }
                        catch
                        {
                            Console.WriteLine("5");
                        }

                        try
                        {
                            m_scene.tabBarHeight = int.Parse(syvelinJson.GetValueAsString(m_jsonCurrentUser["topBar"]));
                        }
                        catch
                        {
                            Console.WriteLine("6");
                        }

                        m_scene.isMainBarFlipped = bool.Parse(syvelinJson.GetValueAsString(m_jsonCurrentUser["flipLeftBar"]));
                        m_scene.isTabBarFlipped = bool.Parse(syvelinJson.GetValueAsString(m_jsonCurrentUser["flipTopBar"]));
                    }

                    if (m_jsonCurrentUser.ContainsKey("barColor"))
                    {
                        string barColor = syvelinJson.GetValueAsString(m_jsonCurrentUser["barColor"]);
                        if (!string.IsNullOrEmpty(barColor))
                        {
                            int color = 0;
                            // barColor is a plain hex RGB string: "FF8000" parses to 0xFF8000,
                            // giving r = 255, g = 128, b = 0. Only the low 24 bits are used. Alpha
                            // is set separately from barAlpha.
                            if (int.TryParse(barColor, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out color))
                            {
                                m_scene.barsColors.r = (byte)((color >> 16) & 0xFF);
                                m_scene.barsColors.g = (byte)((color >> 8) & 0xFF);
                                m_scene.barsColors.b = (byte)((color) & 0xFF);
                            }
                            else
                            {
                                // An unparsable hex string turns the bars black. An empty string
                                // does the same in the else below.
                                m_scene.barsColors.r = m_scene.barsColors.g = m_scene.barsColors.b = (byte)0;
                            }
                        }
                        else
                        {
                            m_scene.barsColors.r = m_scene.barsColors.g = m_scene.barsColors.b = (byte)0;
                        }
                    }

                    //--- 0.0-100.0 (100 = visible, 0 = transparent)
                    if (m_jsonCurrentUser.ContainsKey("barAlpha"))
                    {
                        string barAlpha = syvelinJson.GetValueAsString(m_jsonCurrentUser["barAlpha"]);
                        if (!string.IsNullOrEmpty(barAlpha))
                        {
                            // barAlpha is a 0 to 100 percentage parsed with the invariant culture.
                            // "50" gives 0.5 x 255 = 127.5, which the cast truncates to 127. A
                            // missing or empty value means fully opaque (255).
                            m_scene.barsColors.a = (byte)((float.Parse(barAlpha, CultureInfo.InvariantCulture) / 100.0f) * 255.0f);
                        }
                        else
                        {
                            m_scene.barsColors.a = 255;
                        }
                    }
                    else
                    {
                        m_scene.barsColors.a = 255;
                    }

                    if (m_jsonCurrentUser.ContainsKey("barBlur"))
                    {
                        // bool.Parse accepts only "true" or "false" in any case. Any other value
                        // throws and ends the method.
                        m_scene.isBlurred = bool.Parse(syvelinJson.GetValueAsString(m_jsonCurrentUser["barBlur"]));
                    }

                    if (m_jsonCurrentUser.ContainsKey("backgroundImage"))
                    {
                        // A new SourceImage is created each time. As with tab backgrounds, it is
                        // replaced by the shared instance when its id is already in
                        // m_scene.images, and otherwise registered against the scene itself.
                        m_scene.sceneBackgroundImage = new SourceImage();
                        m_scene.sceneBackgroundImage.id = syvelinJson.GetValueAsString(m_jsonCurrentUser["backgroundImage"]);
                        m_scene.sceneBackgroundImage.path = parse_resource_id(m_scene.sceneBackgroundImage.id);
                        if (!string.IsNullOrEmpty(m_scene.sceneBackgroundImage.id))
                        {
                            if (!m_scene.images.ContainsKey(m_scene.sceneBackgroundImage.id))
                            {
                                scene_add_reference_image(m_scene, m_scene.sceneBackgroundImage.id, m_scene.sceneBackgroundImage);
                            }
                            else
                            {
                                m_scene.sceneBackgroundImage = m_scene.images[m_scene.sceneBackgroundImage.id];
                            }
                        }
                    }
                    if (m_jsonCurrentUser.ContainsKey("backgroundColor"))
                    {
                        string backgroundColor = syvelinJson.GetValueAsString(m_jsonCurrentUser["backgroundColor"]);
                        if (!string.IsNullOrEmpty(backgroundColor))
                        {
                            int color = 0;
                            // Unlike barColor, an unparsable hex string here leaves the previous
                            // background color untouched. Only an empty string sets black, and
                            // alpha is never changed.
                            if (int.TryParse(backgroundColor, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out color))
                            {
                                m_scene.sceneBackgroundColor.r = (byte)((color >> 16) & 0xFF);
                                m_scene.sceneBackgroundColor.g = (byte)((color >> 8) & 0xFF);
                                m_scene.sceneBackgroundColor.b = (byte)((color) & 0xFF);
                            }
                        }
                        else
                        {
                            m_scene.sceneBackgroundColor.r = m_scene.sceneBackgroundColor.g = m_scene.sceneBackgroundColor.b = (byte)0;
                        }
                    }
                    if (m_jsonCurrentUser.ContainsKey("backgroundLetterBox"))
                    {
                        // Letterboxing is only set when the key is present, and an invalid value
                        // throws into the final catch.
                        m_scene.sceneBackgroundImageLetterBox = bool.Parse(syvelinJson.GetValueAsString(m_jsonCurrentUser["backgroundLetterBox"]));
                    }

                    // Each text-visibility flag is optional. When present it must be "true" or
                    // "false", because bool.Parse throws on anything else.
                    if (m_jsonCurrentUser.ContainsKey("mapmainmenutextvisible"))
                    {
                        m_scene.isMapMainMenuTextVisible = bool.Parse(syvelinJson.GetValueAsString(m_jsonCurrentUser["mapmainmenutextvisible"]));
                    }
                    if (m_jsonCurrentUser.ContainsKey("mapsubmenutextvisible"))
                    {
                        m_scene.isMapSubMenuTextVisible = bool.Parse(syvelinJson.GetValueAsString(m_jsonCurrentUser["mapsubmenutextvisible"]));
                    }
                    if (m_jsonCurrentUser.ContainsKey("mapbarmenutextvisible"))
                    {
                        m_scene.isMapBarMenuTextVisible = bool.Parse(syvelinJson.GetValueAsString(m_jsonCurrentUser["mapbarmenutextvisible"]));
                    }
                }
                else
                {
                    // The classic layout reads only its own three flags. The map layout's flags
                    // are left untouched here, and the reverse holds in the map branch.
                    if (m_jsonCurrentUser.ContainsKey("classicmainmenutextvisible"))
                    {
                        m_scene.isClassicMainMenuTextVisible = bool.Parse(syvelinJson.GetValueAsString(m_jsonCurrentUser["classicmainmenutextvisible"]));
                    }
                    if (m_jsonCurrentUser.ContainsKey("classicsubmenutextvisible"))
                    {
                        m_scene.isClassicSubMenuTextVisible = bool.Parse(syvelinJson.GetValueAsString(m_jsonCurrentUser["classicsubmenutextvisible"]));
                    }
                    if (m_jsonCurrentUser.ContainsKey("classicbarmenutextvisible"))
                    {
                        m_scene.isClassicBarMenuTextVisible = bool.Parse(syvelinJson.GetValueAsString(m_jsonCurrentUser["classicbarmenutextvisible"]));
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }

        //-------------------------------------------------------------------------------------------------
        private void parse_user_ui_style()
        {
            // Defaults to the map layout. An explicit "userInterfaceStyle" wins: "classic" in any
            // case selects classic, and any other value selects map. Without that key the layout
            // is inferred from the items.
            try
            {
                m_scene.isGuiMapStyle = true;
                // The UI array is read before the style key is checked. A user without "UI" throws
                // here and keeps the map default, even when userInterfaceStyle says classic.
                List<object> container = syvelinJson.GetArray(m_jsonCurrentUser["UI"]);
                if (m_jsonCurrentUser.ContainsKey("userInterfaceStyle"))
                {
                    if (string.Equals(syvelinJson.GetValueAsString(m_jsonCurrentUser["userInterfaceStyle"]), "classic", StringComparison.OrdinalIgnoreCase))
                    {
                        m_scene.isGuiMapStyle = false;
                    }
                    else
                    {
                        m_scene.isGuiMapStyle = true;
                    }
                }
                else
                {
                    // Any item with parentUid means a flat list linked by ids, which is the form
                    // parse_user_ui's classic branch rebuilds. The scan stops at the first such
                    // item, and an empty array keeps the map style.
                    for (int u = 0; u < container.Count; ++u)
                    {
                        Dictionary<string, object> jsonMenuItem = syvelinJson.GetNodeAt(container, u);

                        if (jsonMenuItem.ContainsKey("parentUid"))
                        {
                            m_scene.isGuiMapStyle = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
        }

        //-------------------------------------------------------------------------------------------------
        private SceneGraph.Icon parse_icon(Dictionary<string, object> jsonIcon, Base node)
        {
            // The Icon is created outside the try so it is returned even when parsing fails.
            // Callers never get null; fields after the first failing value keep their defaults.
            Icon icon = new Icon();

            try
            {
                // position, color, size and setSize are all required. setSize fills canvasSize,
                // not size.
                Dictionary<string, object> jsonPosition = syvelinJson.GetNode(jsonIcon["position"]);
                Dictionary<string, object> jsonColor = syvelinJson.GetNode(jsonIcon["color"]);
                Dictionary<string, object> jsonSize = syvelinJson.GetNode(jsonIcon["size"]);
                Dictionary<string, object> jsonSizeCanvas = syvelinJson.GetNode(jsonIcon["setSize"]);
                icon.position.x = int.Parse(syvelinJson.GetValueAsString(jsonPosition["x"]));
                icon.position.y = int.Parse(syvelinJson.GetValueAsString(jsonPosition["y"]));
                icon.color.r = byte.Parse(syvelinJson.GetValueAsString(jsonColor["R"]));
                icon.color.g = byte.Parse(syvelinJson.GetValueAsString(jsonColor["G"]));
                icon.color.b = byte.Parse(syvelinJson.GetValueAsString(jsonColor["B"]));
                // Icon alpha is always opaque. Only R, G and B come from the JSON, as decimal
                // bytes from 0 to 255.
                icon.color.a = 255;
                icon.size.w = int.Parse(syvelinJson.GetValueAsString(jsonSize["w"]));
                icon.size.h = int.Parse(syvelinJson.GetValueAsString(jsonSize["h"]));
                icon.canvasSize.w = int.Parse(syvelinJson.GetValueAsString(jsonSizeCanvas["w"]));
                icon.canvasSize.h = int.Parse(syvelinJson.GetValueAsString(jsonSizeCanvas["h"]));

                if (jsonIcon.ContainsKey("scaleFactor"))
                {
                    // scaleFactor uses the invariant culture, so "1.5" parses the same under every
                    // system locale. When the key is absent the factor is 1.
                    icon.scaleFactor = float.Parse(syvelinJson.GetValueAsString(jsonIcon["scaleFactor"]), CultureInfo.InvariantCulture);
                }
                else
                {
                    icon.scaleFactor = 1;
                }

                if (jsonIcon.ContainsKey("enableColors"))
                {
                    // enableColors must be "true" or "false" in any case when present, and it
                    // defaults to false.
                    icon.enableColors = bool.Parse(syvelinJson.GetValueAsString(jsonIcon["enableColors"]));
                }
                else
                {
                    icon.enableColors = false;
                }


                // status is parsed only when present and non-empty. Otherwise the Icon keeps its
                // initial status.
                if (jsonIcon.ContainsKey("status"))
                {
                    if (!string.IsNullOrEmpty(syvelinJson.GetValueAsString(jsonIcon["status"])))
                    {
                        icon.status = int.Parse(syvelinJson.GetValueAsString(jsonIcon["status"]));
                    }
                }

                icon.srcId = syvelinJson.GetValueAsString(jsonIcon["srcId"]);
                // ComputeTextureTransform runs after position, size, canvas size, scale and srcId
                // are all set on the icon.
                Icon.ComputeTextureTransform(icon);


                // srcId must name an entry in m_mapIconsPans. The first icon that uses an image id
                // passes that SourceImage to scene_add_reference_image with the owning node, and
                // later icons with the same id add nothing. An unknown srcId throws and is caught
                // just below, so the icon is still returned but its image is not registered.
                if (m_mapIconsPans.ContainsKey(icon.srcId))
                {
                    SourceImage img = m_mapIconsPans[icon.srcId];
                    if (!string.IsNullOrEmpty(img.id))
                    {
                        if (!m_scene.images.ContainsKey(img.id))
                        {
                            scene_add_reference_image(node, img.id, img);
                        }
                    }
                }
                else
                {
                    throw new syvelinException(EError.Failed, "No " + icon.srcId + " found in m_mapIconsPans");
                }

            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }

            // Whatever was parsed is returned, whether or not an exception occurred along the way.
            return (icon);
        }

        //-------------------------------------------------------------------------------------------------
        private string parse_resource_id(string resource)
        {
            // Returns the input unchanged when it is null, empty or has no "../". Otherwise
            // everything up to and including the ".." of the first "../" is cut and the slash is
            // kept: "images/../assets/bg.png" gives "/assets/bg.png", and "../../x.png" gives
            // "/../x.png" because only the first occurrence is removed.
            string out_resource = resource;
            try
            {
                if (!string.IsNullOrEmpty(resource))
                {
                    int index = resource.IndexOf("../");
                    if (index > -1)
                    {
                        out_resource = resource.Substring(index + 2);
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }
            return (out_resource);
        }
        //-------------------------------------------------------------------------------------------------

    }
}
