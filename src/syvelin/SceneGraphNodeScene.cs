/*
 * Defines the root of the scene graph, the Scene that the shown nodes are built with. It owns
 * scene-wide settings, registries and helper objects. Nodes are filed by reference in components,
 * by tag in componentsTags and by full name in a private map, and the lookups by reference, GUI
 * UUID, tags or full name read those maps. SetValue routes each incoming frame by its parameter id
 * to every node stored under that key. Init empties the registries and resets the settings in
 * place, and LoadLocalUI renames edited components from UI records stored locally.
 */
using System;
using System.Collections.Generic;

using syvelin;

using syvelin.Eden;

namespace syvelin
{
    namespace Eden
    {
        public partial class SceneGraph
        {
            // *************************************************************************
            // NODE : Scene
            // *************************************************************************
            public class Scene : Base
            {
                public bool isGuiMapStyle = false;
                public bool isArabic = false;
                public bool offlineMode = false;
                public User user = new User();
                /// <summary>
                /// The shell and the data tunnel are created by the constructor with this scene.
                /// Init resets them through their own Init rather than replacing them.
                /// </summary>
                public Shell shell = null;
                public LogicDataTunnel logicDataTunnel = null;

                public string locale = "en-US";
                public string description = "";
                public SizePx canvas = new SizePx();
                public float aspectRatio = 1.0f;

                public int mainBarWidth = 0;
                public bool isMainBarFlipped = false;
                public int mainBarFontSize = 18;
                public bool isClassicMainMenuTextVisible = true;
                public bool isClassicSubMenuTextVisible = true;
                public bool isClassicBarMenuTextVisible = true;
                public bool isMapMainMenuTextVisible = true;
                public bool isMapSubMenuTextVisible = true;
                public bool isMapBarMenuTextVisible = true;

                public int tabBarHeight = 0;
                public bool isTabBarFlipped = false;

                public PositionPx defaultLocaltion = new PositionPx();
                public bool isBlurred = false;
                public ColorByte barsColors = new ColorByte();

				// Specials components
                public MainBar logoutIcon = null;
                /// <summary>
                /// These special nodes are owned by the scene rather than filed in components. The
                /// constructor creates them and Init resets them.
                /// </summary>
                public MainBar homeIcon = null;
                public BroadcastMessage systemBroadcastMessage = null;

                public override EType eType
                {
                    get { return EType.Scene; }
                }

                public SceneWeekTimerCollection timers = new SceneWeekTimerCollection();
                public Dictionary<string, Base> weekTimers = new Dictionary<string, Base>();
                public Dictionary<string, List<Base>> weekTimersCalendars = new Dictionary<string, List<Base>>();

                private List<ColorPreset> _colorPresets = new List<ColorPreset>();
                public List<ColorPreset> colorPresets
                {
                    get { return _colorPresets; }
                    set { _colorPresets = value; }
                }

                private List<Audio> _audioComponents = new List<Audio>();
                public List<Audio> audioComponents
                {
                    get { return _audioComponents; }
                    set { _audioComponents = value; }
                }

                public List<IBeacon> iBeacons = new List<IBeacon>();

                public Dictionary<string, SourceImage> images = new Dictionary<string, SourceImage>();
                public Dictionary<string, SourceAudio> audios = new Dictionary<string, SourceAudio>();

                // Containers related members
                public Dictionary<string, List<Base>> logicComponents = new Dictionary<string, List<Base>>();
                /// <summary>
                /// Maps a reference string to every node that shares it. SetValue looks frames up
                /// here by frame.parameterID turned into text, and GetComponentsUIDs reads the
                /// numeric keys as ids.
                /// </summary>
                public Dictionary<string, List<Base>> components = new Dictionary<string, List<Base>>();
                /// <summary>
                /// Keyed by GUI UUID. LoadLocalUI matches stored UI records against these keys.
                /// </summary>
                public Dictionary<string, Base> editedUIComponents = new Dictionary<string, Base>();
				public Dictionary<string, List<Base>> componentsTags = new Dictionary<string, List<Base>>();

                // Sunrise - Sunset
                public bool isSunriseSunsetPresent = false;
                
                // Background & componentsFolder
                public bool sceneBackgroundImageLetterBox = false;
                public SourceImage sceneBackgroundImage = null;
                public ColorByte sceneBackgroundColor = new ColorByte();
                
                /// <summary>
                /// A plain Base named "My components". Init removes its children but keeps the node
                /// and its name.
                /// </summary>
                public Base componentsFolder = null;

                /// <summary>
                /// Passes null to base because no Scene exists yet, then makes itself its own scene
                /// through m_scene. The helpers and special nodes are built afterwards because
                /// their constructors take this scene.
                /// </summary>
                public Scene() : base(null)
                {
                    m_scene = this;
                    this.shell = new Shell(this);
                    this.logicDataTunnel = new LogicDataTunnel(this);
                    this.iBeacons = new List<IBeacon>();
                    this.isSunriseSunsetPresent = false;

                    this.logoutIcon = new MainBar(this);
                    this.homeIcon = new MainBar(this);
                    this.systemBroadcastMessage = new BroadcastMessage(this);
                    this.componentsFolder = new Base(this);
                    this.componentsFolder.name = "My components";
                }

                /// <summary>
                /// Returns the source unchanged, so "Kitchen" gives "Kitchen".
                /// </summary>
                public string GetNameByDictionary(string source)
                {
                    string localizedName = source;

                    return localizedName;
                }

                /// <summary>
                /// Returns the component with the given reference, preferring one that has icons.
                /// </summary>
                /// <param name="reference"></param>
                /// <returns></returns>
                public Base GetComponentByReference(string reference)
                {
                    // Walks the list stored under the reference and checks each entry's own
                    // reference as well. It returns the first match that has at least one icon
                    // right away; if no match has icons, it returns the last match seen. For
                    // example, [A, B] with no icons gives B, and [A, B(icons), C(icons)] gives B.
                    // An unknown reference gives null.
                    Base component = null;
                    Base componentWithIcons = null;
                    
                    if(this.components.ContainsKey(reference) == true)
                    {
                        List<Base> components = this.components[reference];
    
                        for(int i=0; i<components.Count; ++i)
                        {
                            if(components[i].reference == reference)
                            {
                                component = components[i];
                                
                                if (component.icons.Count > 0)
                                {
                                    componentWithIcons = components[i];
                                    break;
                                }
                            }
                        }
                    }

                    if (componentWithIcons == null)
                    {
                        return component;
                    }

                    return componentWithIcons;
                }
				
				/// <summary>
				/// Scans every list in components in dictionary order and returns the first node
				/// whose guiUUID equals the argument, or null. The cost grows with the total number
				/// of filed nodes.
				/// </summary>
				public Base GetComponentByGuiUUID(string guiUUID)
				{
					foreach(KeyValuePair<string, List<Base>> kvp in this.components)
					{
						foreach(Base base_ in kvp.Value)
						{
							if (base_.guiUUID == guiUUID)
							{
								return base_;
							}
						}
					}

					return null;
				}

                /// <summary>
                /// Returns the stored List object itself, so changes made through the result change
                /// the registry. Returns null when the reference has no entry.
                /// </summary>
                public IList<Base> GetComponentsByReference(string reference)
                {
                    IList<Base> components = null;

                    if (this.components.ContainsKey(reference) == true)
                    {
                        components = this.components[reference];
                    }

                    return components;
                }

				/// <summary>
				/// Builds the union of the nodes that carry any of the tags, in tag order and then
				/// list order, skipping repeats. For example, t1→[A,B] and t2→[B,C] give [A,B,C].
				/// Unknown tags add nothing, and an empty tag list gives an empty list.
				/// </summary>
				public IList<Base> GetNodesByTags(IList<string> aTags)
				{
					IList<Base> aComponents = new List<Base>();

					for(int i=0; i<aTags.Count; i++)
					{
						if(this.componentsTags.ContainsKey(aTags[i]))
						{
							List<Base> lComponents = this.componentsTags[aTags[i]];

							for(int j=0; j<lComponents.Count; j++)
							{
								if(!aComponents.Contains(lComponents[j]))
								{
									aComponents.Add(lComponents[j]);
								}
							}
						}
					}

					return aComponents;
				}

				/// <summary>
				/// Collects the keys of components that parse as unsigned integers, leaving out
				/// keys that aren't numbers and the one id 1010022. For example, the keys "12",
				/// "abc" and "7" give [12, 7] in dictionary order.
				/// </summary>
				public IList<uint> GetComponentsUIDs()
                {
					IList<uint> uids = new List<uint>(); 

                    foreach(KeyValuePair<string, List<Base>> item in this.components)
                    {
						uint uid = 0;
						if  (  uint.TryParse(item.Key,out uid)
							&& uid != 1010022u
							)
						{
							uids.Add(uid);
						}
                    }

                    return uids;
                }

				/// <summary>
				/// Switch.SetValue(byte) adds entries through this while isRecording is true, and
				/// Init clears it.
				/// </summary>
				public ISceneRecorder sceneRecorder{ get { return m_sceneRecorder; } }
				private SceneRecorder m_sceneRecorder = new SceneRecorder();

				private Dictionary<string, Base> m_fullnameToNode = new Dictionary<string, Base>();

				/// <summary>
				/// Keys the node by GetFullName(). A second node with the same full name replaces
				/// the first, so the map holds the latest node filed under each name.
				/// </summary>
				internal void add_fullname_reference (SceneGraph.Base node)
				{
					string fullname = node.GetFullName();

					if(m_fullnameToNode.ContainsKey(fullname) == true)
					{
						m_fullnameToNode[fullname] = node;
					}
					else
					{
						m_fullnameToNode.Add(fullname, node);
					}
				}

				public Base GetNodeByFullName(string fullname)
				{
					Base node = null;

					if(m_fullnameToNode.ContainsKey(fullname) == true)
					{
						node = m_fullnameToNode[fullname];
					}

					return node;
				}

                /// <summary>
                /// For each stored UI record whose GUI_UUID is a key of editedUIComponents, it
                /// parses JSON_UI. When that JSON has a "name" key, it base64-decodes the value
                /// into the component's name. A failure inside one record is swallowed so the rest
                /// still load. A failure outside that inner block, such as in LoadAllUI, is written
                /// to the console and ends the pass.
                /// </summary>
                public void LoadLocalUI()
                {
                    try
                    {
                        if (m_scene != null)
                        {
                            List<syvelin.Storage.Data.LocalUI.UI> uiList = syvelin.Storage.Data.LocalUI.LoadAllUI();
                            if (uiList != null && editedUIComponents != null)
                            {
                                foreach (syvelin.Storage.Data.LocalUI.UI localUi in uiList)
                                {
                                    if (localUi != null && editedUIComponents.ContainsKey(localUi.GUI_UUID))
                                    {
                                        try
                                        {
                                            if (!String.IsNullOrEmpty(localUi.JSON_UI))
                                            {
                                                Dictionary<string, object> jsonUi = syvelinJson.Parse(localUi.JSON_UI);
                                                if (jsonUi != null && jsonUi.ContainsKey("name"))
                                                {
                                                    editedUIComponents[localUi.GUI_UUID].name = Utility.Base64Decode(jsonUi["name"].ToString());
                                                }
                                            }
                                        }
                                        catch 
                                        { }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        System.Console.WriteLine(e.Message);
                    }
                }

                /// <summary>
                /// Resets scene-wide state in place. Settings go back to their field defaults,
                /// helpers and special nodes run their own Init, and every registry, timer, preset
                /// and audio list is emptied. The user object is replaced rather than reset, and
                /// componentsFolder keeps its identity and name but loses its children.
                /// </summary>
                public override void Init()
                {
                    this.user = new User();

                    this.isGuiMapStyle = false;
                    this.isArabic = false;

                    this.locale = "en-US";

                    this.shell.Init();
                    this.logicDataTunnel.Init();

                    this.description = "";
                    this.canvas.Init();
                    this.defaultLocaltion.Init();

                    this.sceneBackgroundImage = null;
                    this.sceneBackgroundImageLetterBox = false;
                    this.sceneBackgroundColor.Init();

                    this.mainBarWidth = this.tabBarHeight = 0;
                    this.mainBarFontSize = 18;
                    this.isMainBarFlipped = this.isTabBarFlipped = this.isBlurred = false;
                    this.barsColors.Init();

                    this.logoutIcon.Init();
                    this.homeIcon.Init();
                    this.systemBroadcastMessage.Init();

                    this.images.Clear();
                    this.audios.Clear();

                    this.weekTimers.Clear();
                    this.weekTimersCalendars.Clear();
                    this.timers.DeleteAllTimersWeek();

                    this.components.Clear();
					this.componentsTags.Clear();
                    this.logicComponents.Clear();

                    this.colorPresets.Clear();
                    this.audioComponents.Clear();

                    this.m_sceneRecorder.Clear();

                    this.componentsFolder.RemoveAllChildren();
                }

                /// <summary>
                /// Forwards the frame to every component registered under its parameter id.
                /// </summary>
                /// <param name="frame"></param>
                public override void SetValue(IFrame frame)
                {
                    // For example, a frame with parameterID 42 looks up the key "42", and each
                    // node stored there receives the frame in list order. An id with no entry is
                    // ignored, and the scene keeps no copy of the value.
                    string strID = frame.parameterID.ToString();

                    if (this.components.ContainsKey(strID) == true)
                    {
                        List<Base> components = this.components[strID];

                        for (int i = 0; i < components.Count; ++i)
                        {
                            Base node = components[i];

                            node.SetValue(frame);
                        }
                    }
                }

                public override string ToString()
                {
                    return String.Format("[Scene] type={0},reference={1},name={2}",
                        this.eType, this.reference, this.name);
                }

            }
        }
    }
}
