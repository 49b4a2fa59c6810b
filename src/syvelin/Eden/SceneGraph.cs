/*
 * Builds a SceneGraph's scene tree from a stored project, either from the project database for one
 * user and server version, or from a JSON project string. ParseFromDb reads the server version and
 * resets the scene through Destroy. It then checks the required Application, Components and Users
 * nodes, resolves the current user, creates icon pans and fixed components, and turns each
 * component entry into a scene object. After that it links parents, runs the user UI parse steps,
 * wires linked components and week timers, and loads images and audio. ParseFromJson instead walks
 * a scene node through parse_component_recursive and parse_quantum_component. Both paths register
 * components by reference with scene_update_component_reference so later steps can look them up by
 * UId.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;

namespace syvelin.Eden
{
   

    public partial class SceneGraph
    {
 
        /// <summary>
        /// Parsed project document, set by both parse methods right after Destroy has rebuilt the
        /// scene.
        /// </summary>
        private Dictionary<string, object> m_jsonRoot = null;
        /// <summary>
        /// Application -&gt; iconsPans array of the database project; ParseFromDb walks it once to
        /// fill m_mapIconsPans.
        /// </summary>
        private List<object> m_jsonIconsPans = null;
        /// <summary>
        /// Used first as a loop temporary while users are indexed by name, then as the resolved
        /// user's JSON entry; ParseFromDb throws if it is still null once user resolution ends.
        /// </summary>
        private Dictionary<string, object> m_jsonCurrentUser = null;

        /// <summary>
        /// Numeric parts of the server version string, filled in ParseFromDb; absent or unreadable
        /// parts stay 0. Only the first two feed the color preset check.
        /// </summary>
        private int m_serverV0 = 0;
        private int m_serverV1 = 0;
        private int m_serverV2 = 0;

        /// <summary>
        /// Current scene, replaced with a new object by init_members on every reset, so a Scene
        /// reference obtained before a parse still points at the old scene afterwards.
        /// </summary>
        private SceneGraph.Scene m_scene = null;
#region MEMBERS


		/// <summary>
		/// Empties the root tree and attaches a freshly initialised Scene; removing the old
		/// children first keeps the previous scene from staying under the root beside the new one.
		/// </summary>
		private void init_members()
		{
            m_root.RemoveAllChildren();
            m_scene = new Scene();
            m_scene.Init();
            m_root.AddChild(m_scene);
		}

		public Tree root { get { return m_root; } }

		public Scene scene
		{
            get { return m_scene;}
		}
#endregion
#region PARSE

        /// <summary>
        /// Sets up an empty scene with only the shell, under the fixed reference 999999, registered
        /// so it can be looked up by reference like a parsed shell.
        /// </summary>
        private void InitWithoutParse()
        {
            init_members();

            m_scene.shell.name = "shell";
            m_scene.shell.reference = "999999";
            scene_update_component_reference(m_scene.shell.reference, m_scene.shell);
        }

        /// <summary>
        /// Builds the scene from the project at dbPath for userName. The steps run in a fixed
        /// order: version parse, reset, required-node checks, user resolution, icon pans, fixed
        /// components, component parse, parent linking, user UI parsing, linked-component wiring,
        /// week timer wiring, then media loading. Later steps look up references that earlier steps
        /// registered, so moving a step earlier can leave those lookups empty.
        /// </summary>
        public void ParseFromDb(string dbPath, string userName, string serverVersion)
        {
            try
            {
                // The version fields are reset first so a shorter version string cannot keep parts
                // from a previous call.
                m_serverV0 = 0;
                m_serverV1 = 0;
                m_serverV2 = 0;
                m_serverPatch = "";
                if (!string.IsNullOrEmpty(serverVersion))
                {
                    // The segment count decides how many leading parts are numeric; the last used
                    // segment is kept as text in m_serverPatch. For example "3.2.15" gives V0 = 3,
                    // V1 = 2 and patch "15", while "3.5" gives V0 = 3, patch "5" and V1 left at 0.
                    String[] segments = serverVersion.Split('.');
                    switch (segments.Length)
                    {
                        case 2:
                            {
                                if (!int.TryParse(segments[0], out m_serverV0))
                                {
                                    m_serverV0 = 0;
                                }
                                m_serverPatch = segments[1];
                                break;
                            }
                        case 3:
                            {
                                if (!int.TryParse(segments[0], out m_serverV0))
                                {
                                    m_serverV0 = 0;
                                }
                                if (!int.TryParse(segments[1], out m_serverV1))
                                {
                                    m_serverV1 = 0;
                                }
                                m_serverPatch = segments[2];
                                break;
                            }
                        case 4:
                            {
                                if (!int.TryParse(segments[0], out m_serverV0))
                                {
                                    m_serverV0 = 0;
                                }
                                if (!int.TryParse(segments[1], out m_serverV1))
                                {
                                    m_serverV1 = 0;
                                }
                                if (!int.TryParse(segments[2], out m_serverV2))
                                {
                                    m_serverV2 = 0;
                                }
                                m_serverPatch = segments[3];
                                break;
                            }
                        // With five segments the first three are numeric, the fourth becomes the
                        // patch and the fifth is not read.
                        case 5:
                            {
                                if (!int.TryParse(segments[0], out m_serverV0))
                                {
                                    m_serverV0 = 0;
                                }
                                if (!int.TryParse(segments[1], out m_serverV1))
                                {
                                    m_serverV1 = 0;
                                }
                                if (!int.TryParse(segments[2], out m_serverV2))
                                {
                                    m_serverV2 = 0;
                                }
                                m_serverPatch = segments[3];
                                break;
                            }
                        // One segment, or six or more, leaves all numeric parts at 0 and stores
                        // the whole string as the patch.
                        default:
                            {
								m_serverPatch = serverVersion;
								break;
                            }
                        
                    }

                }
                    
                    
                // Packs the low bytes of V0 and V1 into one 16-bit value and compares it to 0x302,
                // i.e. version 3.2. "3.2.15" gives (3 << 8) | 2 = 0x302, true; "3.1.9" gives
                // 0x301, false; "4.0.1" gives 0x400, true; "3.5" gives 0x300, false, because V1
                // stays 0. The byte casts keep only the low 8 bits, so a part of 256 counts as 0.
                bool canLoadColorPresets = ((ushort)(((byte)m_serverV0 << 8) | (byte)m_serverV1)) >= 0x302;
                
                // Destroy rebuilds the scene through init_members, so every object added below
                // goes into a new m_scene.
                Destroy();

                m_dbPath = dbPath;
                // The project text comes from the storage layer and is parsed as one JSON object;
                // a null result stops the load.
                m_jsonRoot = syvelinJson.Parse(syvelin.Storage.Data.Eden.LoadProject(m_dbPath));
                if(m_jsonRoot == null)
                {
                    throw new syvelinException(EError.Failed, "No root node found");
                }
                Dictionary<string, object> jsonApplication = null;
                if (m_jsonRoot.ContainsKey("Application"))
                {
                    jsonApplication = syvelinJson.GetNode(m_jsonRoot["Application"]);
                }
                else
                {
                    throw new syvelinException(EError.Failed, "No Application node found");
                }
                // Application, its iconsPans array, Components and Users are all required; each
                // missing node throws syvelinException, which the outer catch logs and rethrows.
                if(jsonApplication.ContainsKey("iconsPans"))
                {
                    m_jsonIconsPans = syvelinJson.GetArray(jsonApplication["iconsPans"]);
                }
                else
                {
                    throw new syvelinException(EError.Failed, "No Application -> iconsPans node found");
                }
                List<object> jsonComponents = null;
                if (m_jsonRoot.ContainsKey("Components"))
                {
                    jsonComponents = syvelinJson.GetArray(m_jsonRoot["Components"]);
                }
                else
                {
                    throw new syvelinException(EError.Failed, "No Components node found");
                }
                List<object> jsonUsers = null;
                if (m_jsonRoot.ContainsKey("Users"))
                {
                    jsonUsers = syvelinJson.GetArray(m_jsonRoot["Users"]);
                }
                else
                {
                    throw new syvelinException(EError.Failed, "No Users node found");
                }

                // Users are indexed by name, and entries without a name are left out. Two users
                // with the same name make Add throw, which aborts the whole load.
                Dictionary<string, Dictionary<string, object>> mapJsonUsers = new Dictionary<string, Dictionary<string, object>>();
                for (int i = 0; i < jsonUsers.Count; ++i)
                {
                    m_jsonCurrentUser = syvelinJson.GetNodeAt(jsonUsers, i);
                    if (m_jsonCurrentUser.ContainsKey("name"))
                    {
                        string curName = syvelinJson.GetValueAsString(m_jsonCurrentUser["name"]);
                        mapJsonUsers.Add(curName, m_jsonCurrentUser);
                    }
                }
                // The list is emptied once indexed, and m_jsonCurrentUser goes back to null so the
                // check after user resolution reflects only the lookup below.
                jsonUsers.Clear();
                jsonUsers = null;
                m_jsonCurrentUser = null;

                // The requested user must exist and carry a linkedUserId key; otherwise
                // m_jsonCurrentUser stays null and the check after this block throws.
                if(mapJsonUsers.ContainsKey(userName))
                {
                    m_jsonCurrentUser = mapJsonUsers[userName];
                    if(m_jsonCurrentUser.ContainsKey("linkedUserId"))
                    {
                        m_scene.user.name = userName;
                            
                		m_scene.user.linkedUserId = syvelinJson.GetValueAsString(m_jsonCurrentUser["linkedUserId"]);
                        if (!string.IsNullOrEmpty(m_scene.user.linkedUserId))
                        {
                            // When linkedUserId differs from the requested name, the user whose id
                            // equals it becomes the scene user. For example, requesting "operator"
                            // with linkedUserId "7" while user "owner" has id 7 sets the scene
                            // user name to "owner". With no match the requested name stays.
                            if (m_scene.user.name != m_scene.user.linkedUserId)
                            {
                                foreach (KeyValuePair<string, Dictionary<string, object>> kvp in mapJsonUsers)
                                {
                                    if (kvp.Value.ContainsKey("id"))
                                    {
                                        // The id is compared as text through ToString, so a
                                        // numeric id 7 matches the string "7".
                                        if (kvp.Value["id"].ToString() == m_scene.user.linkedUserId)
                                        {
                                            m_scene.user.name = kvp.Key;
                                            break;
                                        }
                                    }
                                    
                                }
                            }
                        }
                        
                        // The user is looked up again under the final name. Locale, userlevel and
                        // the second linkedUserId read below still come from the originally
                        // requested user's entry, not from the linked one.
                        m_jsonCurrentUser = null;
                        if (mapJsonUsers.ContainsKey(m_scene.user.name))
                        {
                            m_jsonCurrentUser = mapJsonUsers[m_scene.user.name];
                            if (m_jsonCurrentUser.ContainsKey("linkedUserId"))
                            {
                                var userplus = mapJsonUsers[userName];
								m_scene.user.linkedUserId = syvelinJson.GetValueAsString(userplus["linkedUserId"]);
                            }


                            if (mapJsonUsers[userName].ContainsKey("locale"))
                            {
                                var userplus = mapJsonUsers[userName];
								m_scene.user.locale = syvelinJson.GetValueAsString(userplus["locale"]);
                            }

                            if (mapJsonUsers[userName].ContainsKey("userlevel"))
                            {
                                var userplus = mapJsonUsers[userName];
								var userLevel = syvelinJson.GetValueAsString(userplus["userlevel"]);
                                if (!String.IsNullOrEmpty(userLevel))
                                {
                                    // The comma list is split, then each entry has its spaces
                                    // removed and is lowercased, so " Admin, View Only" becomes
                                    // ["admin", "viewonly"].
                                    m_scene.user.userlevel = userLevel.Split(',').ToList();
                                    m_scene.user.userlevel = m_scene.user.userlevel.Select(x => x.Replace(" ", "").ToLower()).ToList();
                                }
                            }
                        }
                        
                    }
                }
                // Null here means the user was absent, had no linkedUserId key, or the resolved
                // name is not a key of the map.
                if (m_jsonCurrentUser == null)
                {
                    throw new syvelinException(EError.Failed, "User " + userName + " node found");
                }
                mapJsonUsers.Clear();
                mapJsonUsers = null;

                // Each icon pan needs id, path and pathSelected; a missing key throws from the
                // dictionary indexer. A later pan with an id already in the map replaces the
                // earlier entry.
                for (int i = 0; i < m_jsonIconsPans.Count; ++i)
                {
                    Dictionary<string, object> jsonIconPan = syvelinJson.GetNodeAt(m_jsonIconsPans, i);
                    SourceImage currIconPan = new SourceImage();

                    currIconPan.id = syvelinJson.GetValueAsString(jsonIconPan["id"]);
                    currIconPan.path = syvelinJson.GetValueAsString(jsonIconPan["path"]);
                    currIconPan.pathSelected = syvelinJson.GetValueAsString(jsonIconPan["pathSelected"]);

                    if (m_mapIconsPans.ContainsKey(currIconPan.id))
                    {
                        m_mapIconsPans[currIconPan.id] = currIconPan;
                    }
                    else
                    {
                        m_mapIconsPans.Add(currIconPan.id, currIconPan);
                    }

                    // Only pans with a Pan node are marked isIcons. Its params give image and icon
                    // sizes through int.Parse, so a non-numeric value throws and aborts the load.
                    if (jsonIconPan.ContainsKey("Pan"))
                    {
                        currIconPan.isIcons = true;
                        Dictionary<string, object> jsonPan = syvelinJson.GetNode(jsonIconPan["Pan"]);
                        if (jsonPan.ContainsKey("params"))
                        {
                            Dictionary<string, object> jsonParams = syvelinJson.GetNode(jsonPan["params"]);
                            if (jsonParams.ContainsKey("imgHeight"))
                            {
								currIconPan.imageSize.h = int.Parse(syvelinJson.GetValueAsString(jsonParams["imgHeight"]));
                            }
                            if (jsonParams.ContainsKey("imgWidth"))
                            {
								currIconPan.imageSize.w = int.Parse(syvelinJson.GetValueAsString(jsonParams["imgWidth"]));
                            }
                            if (jsonParams.ContainsKey("iconsHeight"))
                            {
								currIconPan.iconsSize.h = int.Parse(syvelinJson.GetValueAsString(jsonParams["iconsHeight"]));
                            }
                            if (jsonParams.ContainsKey("iconsWidth"))
                            {
								currIconPan.iconsSize.w = int.Parse(syvelinJson.GetValueAsString(jsonParams["iconsWidth"]));
                            }
                        }
                    }
                }


                //Color Presets
                for (int i = 0; i < 12; ++i)
                {
                    var c = new ColorPreset(m_scene);
                    c.name = "Global Color Preset " + (i + 1);
                    // Twelve global color presets are created on every load. Their references run
                    // from 900001 to 900012 when the server is 3.2 or later, and from 10001 to
                    // 10012 otherwise; the third preset, for example, gets "900003" or "10003".
                    c.reference = ((canLoadColorPresets ? 900000 : 10000) + (i + 1)).ToString();
                    m_scene.colorPresets.Add(c);
                    scene_update_component_reference(c.reference, c);
                }

                m_scene.systemBroadcastMessage.name = "systemBroadcastMessage";
                // The broadcast component always gets the fixed reference "1010022" and is
                // registered the same way as the presets.
                m_scene.systemBroadcastMessage.reference = 1010022u.ToString();
                scene_update_component_reference(m_scene.systemBroadcastMessage.reference, m_scene.systemBroadcastMessage);

                // Temporary maps for this parse: calendars and week timers by UId, parent ids and
                // generic components by reference, and per-calendar lists of week UIds and
                // controlled component UIds. They are resolved only after every component exists,
                // so an entry may refer to a component later in the list.
                Dictionary<string, Base> mapWeekTimersCalendar = new Dictionary <string, Base>();
                Dictionary<string, string> mapIdsParents = new Dictionary<string, string>();
                Dictionary<string, Base> mapAllData = new Dictionary<string, Base>();
                Dictionary<string, List<string>> mapTimerCalendarChildren = new Dictionary<string, List<string>>();
                Dictionary<string, List<string>> mapTimerCalendarComponentsControl = new Dictionary<string, List<string>>();
                Dictionary<string, Base> mapWeekTimers = new Dictionary<string, Base>();
                // The first pass indexes components by UId into m_jsonComponents. Entries whose
                // UId is empty or "none" in any case are skipped. A duplicate UId is logged and
                // the first entry is kept, because Add throws before anything is replaced.
                for (int i = 0; i < jsonComponents.Count; ++i)
                {
                    Dictionary<string, object> jsonCurrentComponent = syvelinJson.GetNodeAt(jsonComponents, i);
                    string id = syvelinJson.GetValueAsString(jsonCurrentComponent["UId"]);
                    if (string.IsNullOrEmpty(id) || string.Equals("none", id, StringComparison.OrdinalIgnoreCase))
                    {
                        Console.WriteLine("NONE!!!!!!!!!!!!!!!!");
                        continue;
                    }

                    try
                    {
                        m_jsonComponents.Add(id, jsonCurrentComponent);
                    }
                    catch (Exception)
                    {
                        Console.WriteLine("duplicate " + id);
                    }
                    
                }

                // The second pass creates scene objects by type. A missing type, name or UId key
                // throws from the indexer and aborts the load.
                foreach (string id in m_jsonComponents.Keys)
                {
                    Dictionary<string, object> jsonCurrentComponent = m_jsonComponents[id];
                    string type = syvelinJson.GetValueAsString(jsonCurrentComponent["type"]);

                    switch (type)
                    {
                        case "weektimercalendar":
                            {
                                // A calendar waits in mapWeekTimersCalendar and is registered by
                                // reference only later, when its weeks are matched.
                                WeekTimerCalendar comp = new WeekTimerCalendar(m_scene);
                                comp.Init();
                                comp.name = syvelinJson.GetValueAsString(jsonCurrentComponent["name"]);
                                comp.reference = syvelinJson.GetValueAsString(jsonCurrentComponent["UId"]);
                                List<object> jsonCurrentIcons = syvelinJson.GetArray(jsonCurrentComponent["icons"]);
                                for(int k = 0; k < jsonCurrentIcons.Count; ++k)
                                {
                                    comp.icons.Add(parse_icon(syvelinJson.GetNodeAt(jsonCurrentIcons, k) , comp));
                                }

                            if (jsonCurrentComponent.ContainsKey("gui/weeks"))
                            {
                                    // gui/weeks holds a JSON array encoded as a string; each
                                    // element with a UId is recorded as a week of this calendar,
                                    // and elements without one are ignored.
                                    List<object> jsonWeeks = syvelinJson.ParseAsArray(syvelinJson.GetValueAsString(jsonCurrentComponent["gui/weeks"]));
                                    for (int x=0; x< jsonWeeks.Count; ++x)
                                    {
                                        Dictionary<string, object> currWeek = syvelinJson.GetNodeAt(jsonWeeks, x);
                                        if (currWeek.ContainsKey("UId"))
                                        {
                                            List<string> childrenWeek = null;
                                            if (mapTimerCalendarChildren.ContainsKey(comp.reference))
                                            {
                                                childrenWeek = mapTimerCalendarChildren[comp.reference];
                                            }
                                            else
                                            {
                                                childrenWeek = new List<string>();
                                                mapTimerCalendarChildren.Add(comp.reference, childrenWeek);
                                            }
                                            childrenWeek.Add(syvelinJson.GetValueAsString(currWeek["UId"]));
                                        }
                                    }
                            }
                            //If there is a gui/componentstocontrol attribute
                            if (jsonCurrentComponent.ContainsKey("gui/componentstocontrol"))
                            {
                                // The components this calendar controls are collected the same
                                // way; later each of them receives the calendar's timer
                                // collection.
                                List<object> jsonComponents_tocontrol = syvelinJson.ParseAsArray(syvelinJson.GetValueAsString(jsonCurrentComponent["gui/componentstocontrol"]));
                                for (int x = 0; x < jsonComponents_tocontrol.Count; ++x)
                                {
                                    Dictionary<string, object> currComponent = syvelinJson.GetNodeAt(jsonComponents_tocontrol, x);
                                    if (currComponent.ContainsKey("UId"))
                                    {
                                        List<string> list_compoentsToControl = null;
                                        if (mapTimerCalendarComponentsControl.ContainsKey(comp.reference))
                                        {
                                            list_compoentsToControl = mapTimerCalendarComponentsControl[comp.reference];
                                        }
                                        else
                                        {
                                            list_compoentsToControl = new List<string>();
                                            mapTimerCalendarComponentsControl.Add(comp.reference, list_compoentsToControl);
                                        }
                                        list_compoentsToControl.Add(syvelinJson.GetValueAsString(currComponent["UId"]));
                                    }
                                }
                            }
                            mapWeekTimersCalendar.Add(comp.reference, comp);
                                break;
                            }
                        case "weektimer":
                            {
                                WeekTimer comp = new WeekTimer(m_scene);
                                comp.Init();
                                comp.name = syvelinJson.GetValueAsString(jsonCurrentComponent["name"]);
                                comp.reference = syvelinJson.GetValueAsString(jsonCurrentComponent["UId"]);
                                if (jsonCurrentComponent.ContainsKey("gui/default"))
                                {
                                    string state = syvelinJson.GetValueAsString(jsonCurrentComponent["gui/default"]);
                                    // bool.Parse accepts only "true" or "false", in any case; any
                                    // other text throws and aborts the load.
                                    comp.isDefault = bool.Parse(state);
                                }
                                List<object> jsonCurrentIcons = syvelinJson.GetArray(jsonCurrentComponent["icons"]);
                                for (int k = 0; k < jsonCurrentIcons.Count; ++k)
                                {
                                    comp.icons.Add(parse_icon(syvelinJson.GetNodeAt(jsonCurrentIcons, k), comp));
                                }
                                // Week timers also wait in a map and are registered only when a
                                // calendar claims them or in the fallback step.
                                mapWeekTimers.Add(comp.reference, comp);
                                break;
                            }
                        // The shell and the logic data tunnel are single objects on the scene. An
                        // entry of either type overwrites the object's name and reference, appends
                        // its icons and registers it right away.
                        case "shell":
                            {
                                m_scene.shell.name = syvelinJson.GetValueAsString(jsonCurrentComponent["name"]);
                                m_scene.shell.reference = syvelinJson.GetValueAsString(jsonCurrentComponent["UId"]);
                                List<object> jsonCurrentIcons = syvelinJson.GetArray(jsonCurrentComponent["icons"]);
                                for (int k = 0; k < jsonCurrentIcons.Count; ++k)
                                {
                                    m_scene.shell.icons.Add(parse_icon(syvelinJson.GetNodeAt(jsonCurrentIcons, k), m_scene.shell));
                                }
                                scene_update_component_reference(m_scene.shell.reference, m_scene.shell);
                                break;
                            }
                        case "logicdatatunnel":
                            {
                                m_scene.logicDataTunnel.name = syvelinJson.GetValueAsString(jsonCurrentComponent["name"]);
                                m_scene.logicDataTunnel.reference = syvelinJson.GetValueAsString(jsonCurrentComponent["UId"]);
                                List<object> jsonCurrentIcons = syvelinJson.GetArray(jsonCurrentComponent["icons"]);
                                for (int k = 0; k < jsonCurrentIcons.Count; ++k)
                                {
                                    m_scene.logicDataTunnel.icons.Add(parse_icon(syvelinJson.GetNodeAt(jsonCurrentIcons, k), m_scene.logicDataTunnel));
                                }
                                scene_update_component_reference(m_scene.logicDataTunnel.reference, m_scene.logicDataTunnel);
                                break;
                            }
                        
                        // Wait and label entries create no scene object; sunrisesunset only sets a
                        // flag on the scene.
                        case "wait": break;
                        case "label": break;
                        
                        case "sunrisesunset":
                            {
                                m_scene.isSunriseSunsetPresent = true;
                                break;
                            }
                        case "ibeacon":
                            {
                                IBeacon comp = new IBeacon(m_scene);
                                comp.Init();
                                comp.name = syvelinJson.GetValueAsString(jsonCurrentComponent["name"]);
                                comp.reference = syvelinJson.GetValueAsString(jsonCurrentComponent["UId"]);
                                List<object> jsonCurrentIcons = syvelinJson.GetArray(jsonCurrentComponent["icons"]);
                                for (int k = 0; k < jsonCurrentIcons.Count; ++k)
                                {
                                    comp.icons.Add(parse_icon(syvelinJson.GetNodeAt(jsonCurrentIcons, k), comp));
                                }
                                if (jsonCurrentComponent.ContainsKey("gui/uuid"))
                                {
                                    comp.UUID = syvelinJson.GetValueAsString(jsonCurrentComponent["gui/uuid"]);
                                }
                                if (jsonCurrentComponent.ContainsKey("gui/major"))
                                {
                                    comp.Major = syvelinJson.GetValueAsString(jsonCurrentComponent["gui/major"]);
                                }
                                if (jsonCurrentComponent.ContainsKey("gui/minor"))
                                {
                                    comp.Minor = syvelinJson.GetValueAsString(jsonCurrentComponent["gui/minor"]);
                                }
                                if (jsonCurrentComponent.ContainsKey("gui/users"))
                                {
                                    // gui/users is a JSON array string of user ids; a null parse
                                    // result leaves Users as it was.
                                    List<object> jsonBeaconUsers = syvelinJson.ParseAsArray(jsonCurrentComponent["gui/users"].ToString());
                                    if (jsonBeaconUsers != null)
                                    {
                                        comp.Users = new List<string>();
                                        foreach (string userId in jsonBeaconUsers)
                                        {
                                            comp.Users.Add(userId);
                                        }

                                    }
                                }

                                // gui/status names another component's UId. The raw Components
                                // list is searched linearly for it, and the match is parsed
                                // through parse_scene_component. The result is kept only if it is
                                // a Switch, and then it is also registered by reference.
                                if (jsonCurrentComponent.ContainsKey("gui/status"))
                                {
                                    if (!string.IsNullOrEmpty(jsonCurrentComponent["gui/status"].ToString()))
                                    {
                                        Dictionary<string, object> jsonSubComponent = null; 
                                        foreach(Dictionary<string, object> jsonSub in jsonComponents)
                                        {
                                            if(jsonSub.ContainsKey("UId"))
                                            if (jsonSub["UId"].ToString() == jsonCurrentComponent["gui/status"].ToString())
                                            {
                                                jsonSubComponent = jsonSub;
                                                break;
                                            }
                                        }
                                        if(jsonSubComponent != null)
                                        {
                                            comp.Status = parse_scene_component(jsonSubComponent["UId"].ToString(), jsonSubComponent["type"].ToString(), jsonSubComponent) as Switch;
                                            if (comp.Status != null)
                                            {
                                                scene_update_component_reference(jsonSubComponent["UId"].ToString(), comp.Status);
                                            }
                                        }
                                    }
                                }
                                
                                if (jsonCurrentComponent.ContainsKey("gui/statuslevel"))
                                {
                                    float percentaje = -1.0f;
                                    // StatusLevel changes only when the text parses as a float; a
                                    // failed parse skips the assignment, so the -1 start value is
                                    // never stored.
                                    if (float.TryParse(jsonCurrentComponent["gui/statuslevel"].ToString(), out percentaje))
                                    {
                                        comp.StatusLevel = percentaje;
                                    }
                                }
                                m_scene.iBeacons.Add(comp);
                                break;
                            }
                        default:
                            {
                                // The eve-extra entry is skipped entirely.
                                if (id == "eve-extra")
                                {
                                    continue;
                                }
                                // All other types go through parse_scene_component, and a null
                                // result is dropped. Each created component is stored by reference
                                // together with its parent id, and a component without parentUId
                                // goes straight into the components folder.
                                Base comp = parse_scene_component(id, type, jsonCurrentComponent);
                                if (comp != null)
                                {
                                    mapAllData.Add(comp.reference, comp);

                                    string parentId = "";
                                    if(jsonCurrentComponent.ContainsKey("parentUId"))
                                    {
                                        parentId = syvelinJson.GetValueAsString(jsonCurrentComponent["parentUId"]);
                                    }
                                    else
                                    {
                                        m_scene.componentsFolder.AddChild(comp);
                                    }
                                    // Components without parentUId record "" as their parent id;
                                    // those with one are attached only by the linking loop below.
                                    mapIdsParents.Add(comp.reference, parentId);
                                }
                                break;
                            }
                    }//SWITCH
                }
                // Linking runs after all components exist, so a child may come before its parent
                // in the list. A parentUId that names no generic component, such as the shell or a
                // skipped entry, leaves the child attached nowhere.
                foreach(KeyValuePair<string, string> kvp in mapIdsParents)
                {
                    if(mapAllData.ContainsKey(kvp.Value))
                    {
                        mapAllData[kvp.Value].AddChild(mapAllData[kvp.Key]);
                    }
                }
                mapAllData.Clear();
                mapAllData = null;
                mapIdsParents.Clear();
                mapIdsParents = null;
                jsonComponents.Clear();
                jsonComponents = null;
                // images and audios are emptied here and read again only at the end, after the
                // user UI parse and linking steps; whatever they hold then is loaded from the
                // database.
                m_scene.images.Clear();
                m_scene.audios.Clear();
                // The three user UI parse steps run in this order, after all components are
                // registered.
                parse_user_ui_style();
                parse_user_root();
                parse_user_ui();
                // Each GUI control is linked to the components listed for it. A reference not
                // found in the scene is parsed as a global component and linked anyway.
                foreach(Base btn in m_gui_linked_components.Keys)
                {
                    List<string> components = new List<string>();
                    if (m_gui_linked_components.TryGetValue(btn, out components))
                    {
                        foreach (string comp_id in components)
                        {
                            Base component = scene.GetComponentByReference(comp_id);
                            if (component != null)
                            {
                                btn.SetLinkWith(component);
                                
                            }
                            else
                            {
                                Console.WriteLine("Gui Linked Component, "+ comp_id + " not found load it as global component.");
                                component = parse_global_component_without_duplicates(comp_id);
                                btn.SetLinkWith(component);
                            }
                        }
                    }
                }



                // Keys are collected and removed after the loop, because a Dictionary cannot
                // change while it is being enumerated.
                List<string> mapsKeysToDelete = new List<string>();
                List<string> weekTimersToDelete = new List<string>();
                foreach(KeyValuePair<string, Base> kvp in mapWeekTimersCalendar)
                {
                    WeekTimerCalendar weekTimerCalendar = (kvp.Value as WeekTimerCalendar);
                    // Only calendars that listed weeks are handled here; the rest go to the
                    // fallback loop below.
                    if (mapTimerCalendarChildren.ContainsKey(weekTimerCalendar.reference))
                    {
                        SceneWeekTimerCollection calendarTimers = new SceneWeekTimerCollection();
                        scene_update_component_reference(weekTimerCalendar.reference, weekTimerCalendar);
                        List<string> children = mapTimerCalendarChildren[weekTimerCalendar.reference];
                        for (int x = 0; x < children.Count; ++x)
                        {
                            // Week UIds that match no parsed week timer are ignored. A timer whose
                            // reference does not parse as a uint is still registered but is left
                            // out of the collection.
                            if (mapWeekTimers.ContainsKey(children[x]))
                            {
                                WeekTimer weekTimer = (mapWeekTimers[children[x]] as WeekTimer);
                                uint comp_reference = 0;
                                if (uint.TryParse(weekTimer.reference, out comp_reference))
                                {
                                    calendarTimers.AddTimerWeek(weekTimer.name, comp_reference, weekTimer.isDefault);
                                }
                                scene_update_component_reference(weekTimer.reference, weekTimer);
                                // A week timer claimed by two calendars is still in mapWeekTimers
                                // for the second one, so this Add throws on the duplicate key.
                                m_scene.weekTimers.Add(weekTimer.reference, weekTimer);
                                
                                weekTimersToDelete.Add(children[x]);
                            }
                        }
                        // Every component registered under a controlled UId receives this
                        // calendar's collection through SetTimers.
                        if (mapTimerCalendarComponentsControl.ContainsKey(weekTimerCalendar.reference))
                        {
                            children = mapTimerCalendarComponentsControl[weekTimerCalendar.reference];
                            for (int x = 0; x < children.Count; ++x)
                            {
                                if (m_scene.components.ContainsKey(children[x]))
                                {
                                    List<Base> components = m_scene.components[children[x]];
                                    for (int y = 0; y < components.Count; ++y)
                                    {
                                        components[y].SetTimers(calendarTimers);
                                    }
                                }
                            }
                        }
                        // Components registered under the calendar's own reference that are
                        // WeekTimerCalendar instances receive the collection; the calendar itself
                        // was registered a few lines above.
                        if (m_scene.components.ContainsKey(weekTimerCalendar.reference))
                        {
                            List<Base> components = m_scene.components[weekTimerCalendar.reference];
                            for (int y = 0; y < components.Count; ++y)
                            {
                                WeekTimerCalendar weekTimerCalendarComponent = (components[y] as WeekTimerCalendar);
                                if (weekTimerCalendarComponent != null)
                                {
                                    weekTimerCalendarComponent.SetWeekTimerCollection(calendarTimers);
                                }
                            }
                        }
                        mapsKeysToDelete.Add(kvp.Key);
                    }
                }
                for(int i = 0; i < mapsKeysToDelete.Count; ++i)
                {
                    mapWeekTimersCalendar.Remove(mapsKeysToDelete[i]);
                }
                for (int i = 0; i < weekTimersToDelete.Count; ++i)
                {
                    mapWeekTimers.Remove(weekTimersToDelete[i]);
                }
                // Fallback for calendars without weeks: only the first remaining calendar is
                // handled, because of the break at the end of the loop body. It gets an empty
                // weekTimersCalendars entry if it has none, and every unclaimed week timer is
                // added to the scene-wide m_scene.timers, which becomes its collection. With no
                // such calendar, unclaimed timers are not added to the scene.
                foreach (KeyValuePair<string, Base> kvp in mapWeekTimersCalendar)
                {
                    WeekTimerCalendar weekTimerCalendar = (kvp.Value as WeekTimerCalendar);
                    if (!m_scene.weekTimersCalendars.ContainsKey(weekTimerCalendar.reference))
                    {
                        m_scene.weekTimersCalendars.Add(weekTimerCalendar.reference, new List<Base>());
                    }
                    scene_update_component_reference(weekTimerCalendar.reference, weekTimerCalendar);
                    foreach (KeyValuePair<string, Base> kvp2 in mapWeekTimers)
                    {
                        WeekTimer weekTimer = (kvp2.Value as WeekTimer);
                        uint comp_reference = 0;
                        if (uint.TryParse(weekTimer.reference, out comp_reference))
                        {
                            m_scene.timers.AddTimerWeek(weekTimer.name, comp_reference, weekTimer.isDefault);
                        }
                        scene_update_component_reference(weekTimer.reference, weekTimer);
                        m_scene.weekTimers.Add(weekTimer.reference, weekTimer);
                    }
                    if (m_scene.components.ContainsKey(weekTimerCalendar.reference))
                    {
                        List<Base> components = m_scene.components[weekTimerCalendar.reference];
                        for (int y = 0; y < components.Count; ++y)
                        {
                            WeekTimerCalendar weekTimerCalendarComponent = (components[y] as WeekTimerCalendar);
                            if (weekTimerCalendarComponent != null)
                            {
                                weekTimerCalendarComponent.SetWeekTimerCollection(m_scene.timers);
                            }
                        }
                    }
                    break;
                }

                // Parse source data is released before media loading; each collected image and
                // audio is then read from the database.
                destroy_parse_source_data();
                foreach(KeyValuePair<string, SourceImage> kvp in m_scene.images)
                {
                    load_images_from_db(kvp.Value);
                }
                foreach (KeyValuePair<string, SourceAudio> kvp in m_scene.audios)
                {
                    load_audios_from_db(kvp.Value);
                }
            }
            catch (Exception e)
            {
                // The error is logged and rethrown, so callers see the failure while the scene
                // keeps whatever was built before it.
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Builds the scene from a JSON project string: the version parts are reset to 0, the scene
        /// is rebuilt, and a scene node is required.
        /// </summary>
        public void ParseFromJson(string strJsonProject, string serverVersion)
        {
            try
            {
                m_serverV0 = 0;
                m_serverV1 = 0;
                m_serverV2 = 0;
                m_serverPatch = "";
                
                Destroy();
                m_jsonRoot = syvelinJson.Parse(strJsonProject);
                if (m_jsonRoot == null)
                {
                    throw new syvelinException(EError.Failed, "No root node found");
                }
                Dictionary<string, object> jsonScene = null;
                if (m_jsonRoot.ContainsKey("scene"))
                {
                    jsonScene = syvelinJson.GetNode(m_jsonRoot["scene"]);
                }
                else
                {
                    throw new syvelinException(EError.Failed, "No scene node found");
                }
                List<object> parameters = null;
                // For scene parameters, eveStyle with the value "map" in any case turns on
                // isGuiMapStyle, and eveUser sets the scene name. Each parameter needs a name key,
                // and a matching one also needs a value key.
                if (jsonScene.ContainsKey("parameters"))
                {
                    parameters = syvelinJson.GetArray(jsonScene["parameters"]);
                    for (int i = 0; i < parameters.Count; ++i)
                    {
                        Dictionary<string, object> currentParameter = syvelinJson.GetNodeAt(parameters, i);
                        if(string.Equals("eveStyle", syvelinJson.GetValueAsString(currentParameter["name"]), StringComparison.OrdinalIgnoreCase))
                        {
                            m_scene.isGuiMapStyle = string.Equals("map", syvelinJson.GetValueAsString(currentParameter["value"]), StringComparison.OrdinalIgnoreCase);
                        }
                        else if (string.Equals("eveUser", syvelinJson.GetValueAsString(currentParameter["name"]), StringComparison.OrdinalIgnoreCase))
                        {
                            m_scene.name = syvelinJson.GetValueAsString(currentParameter["value"]);
                        }
                    }
                }
                

                // Top-level children are parsed recursively with the scene as parent; a child that
                // fails yields null and does not stop its siblings.
                if (jsonScene.ContainsKey("children"))
                {
                    List<object> children = syvelinJson.GetArray(jsonScene["children"]);
                    for (int i = 0; i < children.Count; ++i)
                    {
                        Dictionary<string, object> currentChild = syvelinJson.GetNodeAt(children, i);
                        parse_component_recursive(m_scene, currentChild);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Releases the parse source data and starts over with a new scene. Errors are logged and
        /// swallowed, so a failed reset does not stop the caller's parse.
        /// </summary>
        public void Destroy()
        {
            try
            {
                destroy_parse_source_data();
                init_members();
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
        /// <summary>
        /// Creates one component from its JSON, sets its parent, registers its full name on the
        /// scene, then descends into its children. An exception at this node is logged and yields
        /// null. Each child call has its own catch, so one bad child does not drop its siblings,
        /// but an error at this node skips the children not yet parsed.
        /// </summary>
        private Base parse_component_recursive(Base parent, Dictionary<string, object> jsonReference)
        {
            Base comp = null;
            try
            {
                if (jsonReference != null)
                {
                    comp = parse_quantum_component(jsonReference);
                    if (comp != null)
                    {
                        comp.SetParent(parent);
                        comp.scene.add_fullname_reference(comp);
                        if (jsonReference.ContainsKey("children"))
                        {
                            List<object> children = syvelinJson.GetArray(jsonReference["children"]);
                            for (int i = 0; i < children.Count; ++i)
                            {
                                Dictionary<string, object> currentChild = syvelinJson.GetNodeAt(children, i);
                                parse_component_recursive(comp, currentChild);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                comp = null;
            }
            return comp;
        }
        /// <summary>
        /// Turns one JSON scene node into a component. The node's parameters give its type and a
        /// data payload. mainbar and tabbar are built directly; every other type goes through
        /// parse_component using the type stored inside the payload.
        /// </summary>
        private Base parse_quantum_component(Dictionary<string, object> jsonComponent)
        {
            Base comp = null;
            try
            {
                string name = syvelinJson.GetValueAsString(jsonComponent["name"]);
                string str_type = "";
                Dictionary<string, object> data = null;
                bool jsonHasReference = true;
                if (jsonComponent.ContainsKey("parameters"))
                {
                    List<object> parameters = syvelinJson.GetArray(jsonComponent["parameters"]);
                    for (int i = 0; i < parameters.Count; ++i)
                    {
                        Dictionary<string, object> currentParameter = syvelinJson.GetNodeAt(parameters, i);
                        string parameterName = syvelinJson.GetValueAsString(currentParameter["name"]);
                        if (string.Equals("type", parameterName, StringComparison.OrdinalIgnoreCase))
                        {
                            str_type = syvelinJson.GetValueAsString(currentParameter["value"]);
                        }
                        else if (string.Equals("data", parameterName, StringComparison.OrdinalIgnoreCase))
                        {
                            // The data parameter is Base64 text; its bytes are decoded with
                            // Globals.encoding and parsed as a JSON object.
                            data = syvelinJson.Parse(Globals.encoding.GetString(Convert.FromBase64String(syvelinJson.GetValueAsString(currentParameter["value"]))));
                        }
                    }
                }
                if(str_type.StartsWith("chart_"))
                {
                    str_type = "chart";
                }

				switch (str_type)
				{
				// Bars have no reference of their own, so they are not registered; a payload, when
				// present, is read as a single icon.
				case "mainbar":
					{
						comp = new MainBar(m_scene);
						jsonHasReference = false;
						comp.name = name;
						if (data != null)
						{
							comp.icons.Add(parse_icon(data, comp));
						}
						break;
					}

				case "tabbar":
					{
						comp = new TabBar(m_scene);
						jsonHasReference = false;
						comp.name = name;
						if (data != null)
						{
							comp.icons.Add(parse_icon(data, comp));
						}
						break;
					}
				// Here the payload sets the real type and the UId. When the payload is missing or
				// has no type, comp stays null and the registration step throws, which the catch
				// turns into a null result.
				default:
					{
						if (data != null)
						{
							if (data.ContainsKey("type"))
							{
								comp = parse_component(syvelinJson.GetValueAsString(data["type"]), data);
								comp.reference = syvelinJson.GetValueAsString(data["UId"]);
								comp.name = name;
							}
							if (data.ContainsKey("icons"))
							{
								List<object> childComponents = syvelinJson.GetArray(data["icons"]);
								for (int i = 0; i < childComponents.Count; ++i)
								{
									comp.icons.Add(parse_icon(syvelinJson.GetNodeAt(childComponents,i), comp));
								}
							}
						}
						break;
					}
				}



                // Components with a reference are registered by UId, and each of their tags is
                // registered too, so lookups by tag also find the component.
                if (jsonHasReference)
                {
                    scene_update_component_reference(comp.reference, comp);
                    if (comp.tags != null)
                    {
                        for (int i = 0; i < comp.tags.Length; ++i)
                        {
                            scene_update_component_tags_reference(comp.tags[i], comp);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and returns null, which the recursive caller treats as a
                // skipped subtree.
                Console.WriteLine(e);
                comp = null;
            }
            return comp;
        }


#endregion
    }
}
