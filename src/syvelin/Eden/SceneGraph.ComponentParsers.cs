using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace syvelin.Eden
{
    /// <summary>
    /// Scene is an object in charge of seriliazing received GUI Scene and feeding a data structure that permits to perform a 3D/2D GUI
    /// </summary>
    public partial class SceneGraph
    {
        /// <summary>
        /// This Function is in charge ot building a user list component
        /// </summary>
        /// <param name="jsonUIComponent">json data structure of a user list component</param>
        /// <returns> SceneGraph base object of a user list component</returns>
        private SceneGraph.Base parse_user_list_component(Dictionary<string, object> jsonUIComponent)
        {
            // Base classes
            SceneGraph.Base sceneComponent = null;

            // If referenceUId is not in m_jsonComponents, type stays empty and jsonComponent stays
            // null for the rest of the parse.
            try
            {
                // Json data structure to find component in generic component list
                Dictionary<string, object> jsonComponent = null;

                // Get Icons node
                List<object> jsonIcons = null;

                // Get Icon node
                Dictionary<string, object> jsonIcon = syvelinJson.GetNode(jsonUIComponent["icon"]);

                // Get reference
                string reference = syvelinJson.GetValueAsString(jsonUIComponent["referenceUId"]);

                // Guess UUid
                string uuid = "";

                // Find in generic component list
                string type = "";

                // Initialize tags
                string[] tags = null;

                // As default cache is always true
                bool Cache = false;

                // Find entry in generic component list
                if (m_jsonComponents.ContainsKey(reference))
                {
                    // Get json data structure node from generic component list
                    jsonComponent = m_jsonComponents[reference];

                    // Get type of component as string
                    type = syvelinJson.GetValueAsString(jsonComponent["type"]);

                    // Get cache
                    if (jsonComponent.ContainsKey("cache"))
                    {
                        // bool.Parse accepts only "true" or "false" in any letter case. Any other
                        // text throws and aborts the whole component.
                        Cache = bool.Parse(syvelinJson.GetValueAsString(jsonComponent["cache"]));
                    }

                    // Get tags
                    if (jsonComponent.ContainsKey("tags"))
                    {
                        string value = syvelinJson.GetValueAsString(jsonComponent["tags"]);
                        // An empty or missing tags value leaves tags null rather than an empty
                        // array.
                        if (!string.IsNullOrEmpty(value))
                        {
                            // Tags are lower-cased before splitting on '|'. For example,
                            // "Light|Door" becomes ["light", "door"].
                            tags = value.ToLower().Split('|');
                        }
                    }

                    // Get icons if provided
                    jsonIcons = syvelinJson.GetArray(jsonComponent["icons"]);
                }

                // Check if UUID have been provided
                if (jsonComponent != null && jsonComponent.ContainsKey("guiUUID"))
                {
                    // Get UUID as string
                    uuid = syvelinJson.GetValueAsString(jsonComponent["guiUUID"]);
                }

                // Basic component creation
                sceneComponent = parse_component(type, jsonComponent);

                // 3 - complete component
                sceneComponent.reference = reference;
                // guiUUID stays empty when the key is absent, which keeps the component out of
                // editedUIComponents below.
                sceneComponent.guiUUID = uuid;

                // Save editUI press to call associated function in phone manager
                sceneComponent.onEditUI += save_editUI;

                // Set tags
                sceneComponent.tags = tags;

                // Set Cache
                sceneComponent.withoutCache = Cache;

                // Initialize the rest of the component
                try
                {
                    // add icons
                    if (jsonIcons != null)
                    {
                        // Any icon failure is rewrapped as a syvelinException naming the
                        // reference. The outer catch still swallows it.
                        for (int i = 0; i < jsonIcons.Count; i++)
                        {
                            sceneComponent.icons.Add(parse_icon(syvelinJson.GetNodeAt(jsonIcons, i), sceneComponent));
                        }
                    }
                    else
                    {
                        // When no icons array was read because the reference is not in the generic
                        // list, the single icon node from the UI description is used. In that case
                        // the component gets exactly one icon.
                        sceneComponent.icons.Add(parse_icon(jsonIcon, sceneComponent));
                    }
                }

                catch (System.Exception ex)
                {
                    // Return exception
                    throw new syvelinException(EError.Failed, "Icon parse error for item " + reference + "\n" + ex.ToString());

                }

                // set view mode
                if (jsonUIComponent.ContainsKey("viewmode"))
                {
                    // viewmode arrives as a string holding an integer. Text that is not an integer
                    // throws and ends in the outer catch. Integers outside -1 to 7 map to Unknown.
                    switch (int.Parse(syvelinJson.GetValueAsString(jsonUIComponent["viewmode"])))
                    {
                        case -1:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.Widget;
                            break;
                        case 0:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.Classic;
                            break;
                        case 1:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.Modal;
                            break;
                        case 2:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.TextOnly;
                            break;
                        case 3:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.Hidden;
                            break;
                        case 4:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.KeepOpened;
                            break;
                        case 5:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.ClassicWithText;
                            break;
                        case 6:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.Center;
                            break;
                        // Both 6 and 7 map to Center.
                        case 7:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.Center;
                            break;
                        default:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.Unknown;
                            break;
                    }
                }
                else
                {
                    // Without a viewmode key, a user list component defaults to Classic. The map
                    // parser defaults to Unknown instead.
                    sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.Classic;
                }

                // set icon Disable and Hide
                if (jsonUIComponent.ContainsKey("disableIconComponent") &&
                jsonUIComponent.ContainsKey("disableIconComponentValue") &&
                jsonUIComponent.ContainsKey("hideIconComponent") &&
                jsonUIComponent.ContainsKey("hideIconComponentValue"))
                {
                    List<string> guiListLink = new List<string>();
                    sceneComponent.disableIcon = syvelinJson.GetValueAsString(jsonUIComponent["disableIconComponent"]);
                    sceneComponent.disableIconValue = syvelinJson.GetValueAsString(jsonUIComponent["disableIconComponentValue"]);
                    sceneComponent.hideIcon = syvelinJson.GetValueAsString(jsonUIComponent["hideIconComponent"]);
                    sceneComponent.hideIconValue = syvelinJson.GetValueAsString(jsonUIComponent["hideIconComponentValue"]);
                    // "never" and "always" are compared case-insensitively and name fixed states
                    // rather than another component. They are skipped, as is an empty value, so
                    // only real component references are recorded as links.
                    if (!string.IsNullOrEmpty(sceneComponent.disableIcon) &&
                        sceneComponent.disableIcon.ToLower() != "never" &&
                        sceneComponent.disableIcon.ToLower() != "always")
                    {
                        guiListLink.Add(sceneComponent.disableIcon);
                    }
                    if (!string.IsNullOrEmpty(sceneComponent.hideIcon) &&
                        sceneComponent.hideIcon.ToLower() != "never" &&
                        sceneComponent.hideIcon.ToLower() != "always")
                    {
                        guiListLink.Add(sceneComponent.hideIcon);
                    }
                    // The entry is added only when at least one real target was found. A component
                    // whose disable and hide rules are both fixed or empty gets no entry.
                    if (guiListLink.Count > 0) m_gui_linked_components.Add(sceneComponent, guiListLink);
                }
                // set icon blink
                if (jsonUIComponent.ContainsKey("blinkIconComponent") && jsonUIComponent.ContainsKey("blinkIconComponentValue"))
                {
                    List<string> guiListLink = new List<string>();
                    sceneComponent.blinkIcon = syvelinJson.GetValueAsString(jsonUIComponent["blinkIconComponent"]);
                    sceneComponent.blinkIconValue = syvelinJson.GetValueAsString(jsonUIComponent["blinkIconComponentValue"]);
                    if (!string.IsNullOrEmpty(sceneComponent.blinkIcon) &&
                        sceneComponent.blinkIcon.ToLower() != "never" &&
                        sceneComponent.blinkIcon.ToLower() != "always")
                    {
                        guiListLink.Add(sceneComponent.blinkIcon);
                    }
                    if (guiListLink.Count > 0 && m_gui_linked_components.ContainsKey(sceneComponent)) m_gui_linked_components[sceneComponent].AddRange(guiListLink);
                    else if (guiListLink.Count > 0) m_gui_linked_components.Add(sceneComponent, guiListLink);
                }

                // This runs only when every step above succeeded. Any exception skips it, so a
                // failed component is never registered under its reference.
                scene_update_component_reference(sceneComponent.reference, sceneComponent);
            }
            catch (System.Exception ex)
            {
                // Any failure above is written to the console and swallowed. The caller can get
                // null if parse_component was never reached, or a partly filled component. The
                // UUID registration below still runs on whatever was built.
                Console.WriteLine(ex);
            }

            // Keep track of edited UI components by their UUID
            if (sceneComponent != null && scene != null &&
                !string.IsNullOrEmpty(sceneComponent.guiUUID) &&
                !scene.editedUIComponents.ContainsKey(sceneComponent.guiUUID))
            {
                // Only the first component seen for a given guiUUID is recorded. Later components
                // with the same UUID are left out. Nothing is recorded when scene is null, or when
                // parsing failed before a component was created.
                scene.editedUIComponents.Add(sceneComponent.guiUUID, sceneComponent);
            }

            // Return created component
            return sceneComponent;

        }

        /// <summary>
        /// This Function is in charge ot building a user map component
        /// </summary>
        /// <param name="jsonUIComponent">json data structure of a user map component</param>
        /// <returns>SceneGraph base object of a user map component</returns>
        private SceneGraph.Base parse_user_map_component(Dictionary<string, object> jsonUIComponent)
        {
            // Base classes
            SceneGraph.Base sceneComponent = null;

            // A map component reads its icons, position, name and scale factors from the UI
            // description itself. Type, cache and tags still come from the generic list entry.
            try
            {
                // Entry in generic components list
                Dictionary<string, object> jsonComponent = null;

                // lists
                List<object> jsonIcons = syvelinJson.GetArray(jsonUIComponent["icons"]);

                // Position node
                Dictionary<string, object> jsonPosition = syvelinJson.GetNode(jsonUIComponent["position"]);

                // Get Reference to reference this component in the generic components list
                string reference = syvelinJson.GetValueAsString(jsonUIComponent["reference"]);

                // Find in generic component list
                string type = "";


                // Initialize tags
                string[] tags = null;

                // As default cache is always true
                bool Cache = false;

                // Find entry in generic component list
                if (m_jsonComponents.ContainsKey(reference))
                {
                    // Get json data structure node from generic component list
                    jsonComponent = m_jsonComponents[reference];

                    // Get type of component as string
                    type = syvelinJson.GetValueAsString(jsonComponent["type"]);

                    // Get cache
                    if (jsonComponent.ContainsKey("cache"))
                    {
                        Cache = bool.Parse(syvelinJson.GetValueAsString(jsonComponent["cache"]));
                    }

                    // Get tags
                    if (jsonComponent.ContainsKey("tags"))
                    {
                        string value = syvelinJson.GetValueAsString(jsonComponent["tags"]);
                        if (!string.IsNullOrEmpty(value))
                        {
                            tags = value.ToLower().Split('|');
                        }
                    }
                }

                // Basic component creation
                sceneComponent = parse_component(type, jsonComponent);

                // 3 - complete component
                sceneComponent.reference = reference;

                // Set tags
                sceneComponent.tags = tags;

                // Set Cache
                sceneComponent.withoutCache = Cache;

                // Initialize the rest of the component
                for (int i = 0; i < jsonIcons.Count; i++)
                {
                    sceneComponent.icons.Add(parse_icon(syvelinJson.GetNodeAt(jsonIcons, i), sceneComponent));
                }
                sceneComponent.name = syvelinJson.GetValueAsString(jsonUIComponent["name"]);
                // Positions must be integer strings. A value such as "12.5" throws and aborts the
                // component.
                sceneComponent.position.x = int.Parse(syvelinJson.GetValueAsString(jsonPosition["x"]));
                sceneComponent.position.y = int.Parse(syvelinJson.GetValueAsString(jsonPosition["y"]));

                // Get Scale Factor Size as string then parsed as float
                // Scale values use point as decimal separator
                string scaleWidthVal = syvelinJson.GetValueAsString(jsonUIComponent["scaleFactor"]);
                string scaleHeightVal = jsonUIComponent["scaleFactor"].ToString();
                // InvariantCulture makes "1.5" parse as 1.5 whatever the device locale is. A
                // comma-decimal culture would otherwise reject or misread it.
                sceneComponent.scaleFactor = float.Parse(syvelinJson.GetValueAsString(jsonUIComponent["scaleFactor"]), CultureInfo.InvariantCulture.NumberFormat);
                sceneComponent.scaleSize.w = float.Parse(syvelinJson.GetValueAsString(jsonUIComponent["scaleFactorWidth"]), CultureInfo.InvariantCulture.NumberFormat);
                sceneComponent.scaleSize.h = float.Parse(syvelinJson.GetValueAsString(jsonUIComponent["scaleFactorHeight"]), CultureInfo.InvariantCulture.NumberFormat);

                // If we have a "bold" attribut with some value, we use it to set theboldText member withe a proper cast
                if (jsonUIComponent.ContainsKey("bold"))
                {
                    bool value = false;
                    // TryParse leaves value false for anything other than true or false. A
                    // malformed bold flag therefore never aborts parsing, unlike uiReadOnly and
                    // uiDisableCircle.
                    bool.TryParse(jsonUIComponent["bold"].ToString(), out value);
                    sceneComponent.boldText = value;
                }

                // set view mode
                if (jsonUIComponent.ContainsKey("viewmode"))
                {
                    switch (int.Parse(syvelinJson.GetValueAsString(jsonUIComponent["viewmode"])))
                    {
                        case -1:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.Widget;
                            break;
                        case 0:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.Classic;
                            break;
                        case 1:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.Modal;
                            break;
                        case 2:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.TextOnly;
                            break;
                        case 3:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.Hidden;
                            break;
                        case 4:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.KeepOpened;
                            break;
                        case 5:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.ClassicWithText;
                            break;
                        case 6:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.Center;
                            break;
                        default:
                            sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.Unknown;
                            break;
                    }
                }
                else
                {
                    // Map components without a viewmode key fall back to Unknown, unlike list
                    // components, which fall back to Classic.
                    sceneComponent.viewMode = SceneGraph.EComponentGuiViewMode.Unknown;
                }

                // set icon Disable and Hide
                if (jsonUIComponent.ContainsKey("disableIconComponent") &&
                    jsonUIComponent.ContainsKey("disableIconComponentValue") &&
                    jsonUIComponent.ContainsKey("hideIconComponent") &&
                    jsonUIComponent.ContainsKey("hideIconComponentValue"))
                {
                    List<string> guiListLink = new List<string>();
                    sceneComponent.disableIcon = syvelinJson.GetValueAsString(jsonUIComponent["disableIconComponent"]);
                    sceneComponent.disableIconValue = syvelinJson.GetValueAsString(jsonUIComponent["disableIconComponentValue"]);
                    sceneComponent.hideIcon = syvelinJson.GetValueAsString(jsonUIComponent["hideIconComponent"]);
                    sceneComponent.hideIconValue = syvelinJson.GetValueAsString(jsonUIComponent["hideIconComponentValue"]);
                    if (!string.IsNullOrEmpty(sceneComponent.disableIcon) &&
                        sceneComponent.disableIcon.ToLower() != "never" &&
                        sceneComponent.disableIcon.ToLower() != "always")
                    {
                        guiListLink.Add(sceneComponent.disableIcon);
                    }
                    if (!string.IsNullOrEmpty(sceneComponent.hideIcon) &&
                        sceneComponent.hideIcon.ToLower() != "never" &&
                        sceneComponent.hideIcon.ToLower() != "always")
                    {
                        guiListLink.Add(sceneComponent.hideIcon);
                    }
                    if (guiListLink.Count > 0) m_gui_linked_components.Add(sceneComponent, guiListLink);
                }



                // set icon blink
                if (jsonUIComponent.ContainsKey("blinkIconComponent") && jsonUIComponent.ContainsKey("blinkIconComponentValue"))
                {
                    sceneComponent.blinkIcon = syvelinJson.GetValueAsString(jsonUIComponent["blinkIconComponent"]);
                    sceneComponent.blinkIconValue = syvelinJson.GetValueAsString(jsonUIComponent["blinkIconComponentValue"]);
                    if (!string.IsNullOrEmpty(sceneComponent.blinkIcon) &&
                        sceneComponent.blinkIcon.ToLower() != "never" &&
                        sceneComponent.blinkIcon.ToLower() != "always")
                    {
                        // Errors while recording the blink link are ignored, so the remaining
                        // attributes are still applied.
                        try
                        {
                            // The blink target is merged into any list already created by the
                            // disable/hide step. Each component then keeps a single entry holding
                            // all of its targets.
                            if (!m_gui_linked_components.ContainsKey(sceneComponent))
                            {
                                m_gui_linked_components.Add(sceneComponent, new List<string> { sceneComponent.blinkIcon });
                            }
                            else
                            {
                                m_gui_linked_components[sceneComponent].Add(sceneComponent.blinkIcon);
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }

                // set readOnly
                // If we have a "uiReadOnly" attribut with some value, we use it to set the readOnly member withe a proper cast
                if (jsonUIComponent.ContainsKey("uiReadOnly"))
                {
                    // bool.Parse throws on anything but true or false. The parse then ends in the
                    // outer catch, with the component only partly filled and not registered.
                    sceneComponent.readOnly = bool.Parse(syvelinJson.GetValueAsString(jsonUIComponent["uiReadOnly"]));
                }

                // set disableCircle
                // If we have a "uiDisableCircle" attribut with some value, we use it to set the disableCircle member withe a proper cast
                if (jsonUIComponent.ContainsKey("uiDisableCircle"))
                {
                    sceneComponent.disableCircle = bool.Parse(syvelinJson.GetValueAsString(jsonUIComponent["uiDisableCircle"]));
                }

                // get userlevel
                if (jsonUIComponent.ContainsKey("userlevel"))
                {
                    string value = syvelinJson.GetValueAsString(jsonUIComponent["userlevel"]);
                    if (!string.IsNullOrEmpty(value))
                    {
                        // The list is split on commas, spaces are removed, and entries are
                        // lower-cased. For example, "Admin, Power User" becomes ["admin",
                        // "poweruser"].
                        sceneComponent.userlevel = value.Split(',').ToList();
                        sceneComponent.userlevel = sceneComponent.userlevel.Select(x => x.Replace(" ", "").ToLower()).ToList();
                    }
                }

                // Compute behaviour when all dependencies have been set
                sceneComponent.ComputeGuiBehaviour();

                // This is reached only after ComputeGuiBehaviour has run on the fully configured
                // component. Any earlier exception skips registration.
                scene_update_component_reference(sceneComponent.reference, sceneComponent);
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex);
            }

            // Return created component
            return sceneComponent;

        }

        /// <summary>
        /// This Function is in charge ot building a basic scene component
        /// </summary>
        /// <param name="reference">Reference of scene component to retrieve in json data structure</param>
        /// <returns>SceneGraph base object of a basic scene component</returns>
        private SceneGraph.Base parse_scene_component(string reference, string type, Dictionary<string, object> jsonSceneComponent)
        {
            // Create new scene component
            SceneGraph.Base sceneComponent = null;

            // Initialize new component
            try
            {
                // Create respective component with respect to type
                sceneComponent = parse_component(type, jsonSceneComponent);


                // 3 - complete
                sceneComponent.reference = syvelinJson.GetValueAsString(jsonSceneComponent["UId"]);
                // The reference comes from the node's own UId. The reference parameter is not
                // read.
                sceneComponent.name = syvelinJson.GetValueAsString(jsonSceneComponent["name"]);
                // Every basic scene component gets the Row style, whatever its type.
                sceneComponent.eGfxStyle = SceneGraph.EGfxStyle.Row;

                // Check if icons node exist, then create respective components
                if (jsonSceneComponent.ContainsKey("icons"))
                {
                    // The icons node is optional here. Without it, the component is returned with
                    // no icons added.
                    var nJsonIcons = syvelinJson.GetArray(jsonSceneComponent["icons"]);

                    for (int i = 0; i < nJsonIcons.Count; i++)
                    {
                        sceneComponent.icons.Add(parse_icon(syvelinJson.GetNodeAt(nJsonIcons, i), sceneComponent));

                    }
                }
            }
            catch (System.Exception ex)
            {
                Console.WriteLine(ex);
            }

            // Return created component
            return sceneComponent;

        }

        /// <summary>
        /// Returns one shared instance per reference. The first call creates and registers the
        /// component, and every later call returns that same object.
        /// </summary>
        private SceneGraph.Base parse_global_component_without_duplicates(string reference)
        {
            // component to be created
            SceneGraph.Base sceneComponent = null;

            try
            {
                // Generic components to retrieve type / icon ..
                Dictionary<string, object> jsonComponent = null;
                // With no entry in the generic list, jsonComponent stays null. Reading its icons
                // below then throws, and null is returned.
                string type = "";

                // Initialize tags
                string[] tags = null;

                // As default cache is always true
                bool Cache = false;

                // retrieve json data structure from generic component list
                if (m_jsonComponents.ContainsKey(reference))
                {
                    // Get json data structure node from generic component list
                    jsonComponent = m_jsonComponents[reference];
                    // Get type of component as string
                    type = syvelinJson.GetValueAsString(jsonComponent["type"]);

                    // Get cache
                    if (jsonComponent.ContainsKey("cache"))
                    {
                        Cache = bool.Parse(syvelinJson.GetValueAsString(jsonComponent["cache"]));
                    }

                    // Get tags
                    if (jsonComponent.ContainsKey("tags"))
                    {
                        string value = syvelinJson.GetValueAsString(jsonComponent["tags"]);
                        if (!string.IsNullOrEmpty(value))
                        {
                            tags = value.ToLower().Split('|');
                        }
                    }

                }

                // The reused instance is the one stored at index 0, so its icons, tags and name
                // are those set on first creation.
                if (m_linkedComponents.ContainsKey(reference))
                {
                    // Reuse the component already created for that reference
                    sceneComponent = m_linkedComponents[reference][0];
                }
                else
                {
                    // Basic component creation
                    sceneComponent = parse_component(type, jsonComponent);

                    // complete component
                    sceneComponent.reference = reference;

                    // Set tags
                    sceneComponent.tags = tags;

                    // Set Cache
                    sceneComponent.withoutCache = Cache;

                    // Set icons
                    List<object> jsonIcons = syvelinJson.GetArray(jsonComponent["icons"]);

                    // Icons are parsed only on first creation, so a shared instance never gets
                    // duplicate icons.
                    for (int i = 0; i < jsonIcons.Count; i++)
                    {
                        sceneComponent.icons.Add(parse_icon(syvelinJson.GetNodeAt(jsonIcons, i), sceneComponent));
                    }

                    // complete component
                    sceneComponent.name = syvelinJson.GetValueAsString(jsonComponent["name"]);

                    // Adding Component id
                    scene_update_component_reference(sceneComponent.reference, sceneComponent);

                    // Create new list of linked components for that particualar reference
                    var newLinkedComponentList = new List<SceneGraph.Base>();

                    // Keep track of the initial global generic ddefinition templated
                    newLinkedComponentList.Add(sceneComponent);

                    // Keep track of it
                    m_linkedComponents.Add(reference, newLinkedComponentList);
                }
            }
            catch (System.Exception ex)
            {
                // Failures are logged and swallowed, so the caller may receive null.
                Console.WriteLine(ex);
            }

            // Return created component
            return sceneComponent;
        }

        /// <summary>
        /// Builds a fresh component on every call and appends it to the reference's list.
        /// m_linkedComponents[reference] thus holds every instance, with the first one at index 0.
        /// </summary>
        private SceneGraph.Base parse_global_component(string reference)
        {
            // component to be created
            SceneGraph.Base sceneComponent = null;

            try
            {
                // Generic components to retrieve type / icon ..
                Dictionary<string, object> jsonComponent = null;
                string type = "";

                // Initialize tags
                string[] tags = null;

                // As default cache is always true
                bool Cache = false;

                // retrieve json data structure from generic component list
                if (m_jsonComponents.ContainsKey(reference))
                {
                    // Get json data structure node from generic component list
                    jsonComponent = m_jsonComponents[reference];
                    // Get type of component as string
                    type = syvelinJson.GetValueAsString(jsonComponent["type"]);

                    // Get cache
                    if (jsonComponent.ContainsKey("cache"))
                    {
                        Cache = bool.Parse(syvelinJson.GetValueAsString(jsonComponent["cache"]));
                    }

                    // Get tags
                    if (jsonComponent.ContainsKey("tags"))
                    {
                        string value = syvelinJson.GetValueAsString(jsonComponent["tags"]);
                        if (!string.IsNullOrEmpty(value))
                        {
                            tags = value.ToLower().Split('|');
                        }
                    }
                }
                // Basic component creation
                sceneComponent = parse_component(type, jsonComponent);

                // complete component independantly of kind of component and if already exist
                sceneComponent.reference = reference;
                // Tags are null when the entry is missing or its tags value is empty.
                sceneComponent.tags = tags;

                // Set Cache
                sceneComponent.withoutCache = Cache;

                // Set icons
                if (jsonComponent != null)
                {
                    // These lines run only when the reference exists in the generic list.
                    // Otherwise icons and name are left as parse_component set them.
                    List<object> jsonIcons = syvelinJson.GetArray(jsonComponent["icons"]);
                    for (int i = 0; i < jsonIcons.Count; i++)
                    {
                        sceneComponent.icons.Add(parse_icon(syvelinJson.GetNodeAt(jsonIcons, i), sceneComponent));
                    }
                    sceneComponent.name = syvelinJson.GetValueAsString(jsonComponent["name"]);
                }

                // Adding Component id
                scene_update_component_reference(sceneComponent.reference, sceneComponent);


                List<SceneGraph.Base> linked_component_list = null;
                // The list is created on first use. Every later instance with the same reference
                // joins it, so one reference can map to many components.
                if (m_linkedComponents.ContainsKey(reference))
                {
                    // Retrieve the list of components already linked to that reference
                    linked_component_list = m_linkedComponents[reference];
                }
                else
                {
                    // Create new list of linked components for that particualar reference
                    linked_component_list = new List<SceneGraph.Base>();
                    // Keep track of the initial global generic ddefinition templated
                    m_linkedComponents.Add(reference, linked_component_list);
                }
                // Appended only after all earlier steps succeeded. A component that failed
                // mid-parse is returned but never joins the list.
                linked_component_list.Add(sceneComponent);
            }
            catch (System.Exception ex)
            {
                // Failures are logged and swallowed, so the caller may receive null or a component
                // missing from m_linkedComponents.
                Console.WriteLine(ex);
            }

            // Return created component
            return sceneComponent;
        }
    }
}
