/*
 * Defines the small value types a scene graph is built from: pixel sizes and positions, colours,
 * normalised texture regions, image and audio sources, sprite icons, users and logic commands.
 * Each has Init to reset it in place and, where present, Clone to make an independent copy. Icon
 * turns a tile's sprite offset into a normalised texture region and a grid index. The SceneGraph
 * helpers load asset bytes from the store at m_dbPath, index components into the scene's maps by
 * reference, tag and logic flag, clear parse state and persist renamed nodes. Base carries a
 * node's GUI attributes and its own copy of the scene timers, with per-timer waiting flags that
 * SetTimer raises and timer replies through SetValue lower; piecewise linear helpers derive font
 * metrics.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace syvelin.Eden
{
    public partial class SceneGraph
    {
        public class SizePx
        {
            public int w = 0;
            public int h = 0;
            public void Init()
            {
                w =
                    h = 0;
            }
            /// <summary>
            /// Builds a fresh instance, resets it with Init, then copies the fields, so the copy
            /// shares no objects with the source. The other Clone methods in this file follow the
            /// same new, Init, copy pattern.
            /// </summary>
            public SizePx Clone()
            {
                SizePx sizePx = new SizePx();
                sizePx.Init();
                sizePx.w = w;
                sizePx.h = h;
                return sizePx;
            }
            public override string ToString()
            {
                // Produces text such as "[SizePx][64x32]" for a 64 by 32 size.
                return string.Format("[SizePx][{0}x{1}]", w, h);
            }
        }

        public class PositionPx
        {
            public int x = 0;
            public int y = 0;
            public void Init()
            {
                x =
                  y = 0;
            }
            public PositionPx Clone()
            {
                var positionPx= new PositionPx();
                positionPx.Init();
                positionPx.x = x;
                positionPx.y = y;
                return positionPx;
            }
            public override string ToString()
            {
                return string.Format("[PositionPx][{0},{1}]", x, y);
            }
        }

        /// <summary>
        /// Holds one byte per channel, so each is in the range 0 to 255. Init zeroes all four
        /// channels, alpha included.
        /// </summary>
        public class ColorByte
        {
            public byte r;
            public byte g;
            public byte b;
            public byte a;
            public void Init()
            {
                a =
                    r =
                        g =
                            b = 0;
            }
            public ColorByte Clone()
            {
                ColorByte colorByte = new ColorByte();
                colorByte.Init();
                colorByte.r = r;
                colorByte.g = g;
                colorByte.b = b;
                colorByte.a = a;
                return colorByte;
            }
        }

        public class SizeUnit
        {
            public float w;
            public float h;

            public void Init()
            {
                w =
                   h = 0f;
            }
            public SizeUnit Clone()
            {
                var sizeUnit= new SizeUnit();
                sizeUnit.Init();
                sizeUnit.w = w;
                sizeUnit.h = h;
                return sizeUnit;
            }
        }

        /// <summary>
        /// size and offset are two-element [u, v] pairs given as fractions of the canvas, and
        /// ComputeTextureTransform fills them. pixelPosition and pixelSize hold the same region in
        /// pixels; pixelSize reuses PositionPx, with x as the width and y as the height.
        /// </summary>
        public class TextureTransform
        {
            public float[] size = new float[2];
            public float[] offset = new float[2];
            public PositionPx pixelPosition = new PositionPx();
            public PositionPx pixelSize = new PositionPx();
            public void Init()
            {
                size[0] =
                    size[1] =
                        offset[0] = offset[1] = 0f;
                pixelPosition.Init();
                pixelSize.Init();
            }

            public TextureTransform Clone()
            {
                var textureTransform = new TextureTransform();
                textureTransform.Init();
                // The arrays are cloned rather than assigned, so writing into the copy's size or
                // offset never changes the source's arrays.
                textureTransform.size = (float[])size.Clone();
                textureTransform.offset = (float[])offset.Clone();
                textureTransform.pixelPosition = pixelPosition.Clone();
                textureTransform.pixelSize = pixelSize.Clone();
                return textureTransform;
            }
        }

        /// <summary>
        /// id is the key under which the image is registered in the scene's images map, and
        /// load_images_from_db only loads images whose id is found there. data is filled from path,
        /// and dataSelected is filled only when pathSelected is non-empty.
        /// </summary>
        public class SourceImage
        {
            public string id = "";
            public string path = "";
            public string pathSelected = "";
            public byte[] data = null;
            public byte[] dataSelected = null;
            public SizePx imageSize = new SizePx();
            public SizePx iconsSize = new SizePx();
            public bool isIcons = false;
            public void Init()
            {
                id = "";
                path =
                    pathSelected = "";
                data =
                    dataSelected = null;
                // Zeroes the existing SizePx objects in place instead of replacing them, so any
                // other holder of those references also sees zeros.
                imageSize.w =
                    imageSize.h =
                        iconsSize.w =
                            iconsSize.h = 0;
                isIcons = false;
            }

            public override string ToString()
            {
                return string.Format("[SourceImage][id={0},path={1},pathSelected={2},isIcons={3},imageSize={4},iconsSize={5}]"
                    , id
                    , path
                    , pathSelected
                    , isIcons
                    , imageSize
                    , iconsSize);
            }
        }

        public class SourceAudio
        {
            public string id = "";
            public string path = "";
            public byte[] data = null;
            public void Init()
            {
                id = "";
                path = "";
                data = null;
            }
            public override string ToString()
            {
                return string.Format("[SourceAudio][id={0},path={1}]"
                    , id
                    , path);
            }
        }


        /// <summary>
        /// Describes one tile cut out of a sprite canvas: size is the tile's pixel size, canvasSize
        /// the whole sheet's, and position the tile's offset into the sheet.
        /// </summary>
        public class Icon
        {
            public string name = "";
            public TextureTransform textureTransform = new TextureTransform();
            public PositionPx position = new PositionPx();
            public ColorByte color = new ColorByte();
            public SizePx size = new SizePx();
            public SizePx canvasSize = new SizePx();
            public float scaleFactor = 1f;
            public bool enableColors = false;
            public int status = 0;
            public int index = 0;
            public string srcId = "";
            public void Init()
            {
                name = "";
                textureTransform.Init();
                position.Init();
                color.Init();
                size.Init();
                canvasSize.Init();
                scaleFactor = 1f;
                enableColors = false;
                status = 0;
                index = 0;
                srcId = "";
            }
            public Icon Clone()
            {
                var icon= new Icon();
                icon.Init();
                icon.name = name;
                icon.textureTransform = textureTransform.Clone();
                icon.position = position.Clone();
                icon.color = color.Clone();
                icon.size = size.Clone();
                icon.canvasSize = canvasSize.Clone();
                icon.scaleFactor = scaleFactor;
                icon.enableColors = enableColors;
                icon.status = status;
                icon.index = index;
                icon.srcId = srcId;
                return icon;
            }

            /// <summary>
            /// Derives the tile's row-major cell number from its offset. The offset is read as
            /// non-positive pixels, so dividing by the negated tile size gives the column and row.
            /// Example: position (-64,-128), size 64x64 and canvas width 256 give x = 1, y = 2 and
            /// n = 4, so index = 1 + 2*4 = 9. All of these divisions are integer divisions.
            /// </summary>
            public static void ComputerIndex(Icon icon)
            {
                var x = icon.position.x/ -icon.size.w;
                var y = icon.position.y/ -icon.size.h;
                var n = icon.canvasSize.w/ icon.size.w;
                icon.index = x + y * n;
            }

            /// <summary>
            /// Converts the tile's pixel offset into a normalised texture region and stores it in
            /// both normalised and pixel form. Example with a 256x256 canvas, a 64x64 tile and
            /// position (-64,-128): size = (0.25, 0.25); x = 64, y = 128, x2 = 128, y2 = 192;
            /// flipping gives y = 128 and y2 = 64; normalising gives offset (0.25, 0.25),
            /// pixelPosition (64, 64), pixelSize (64, 64) and index 9.
            /// </summary>
            public static void ComputeTextureTransform(Icon icon)
            {
                var cw = (float)icon.canvasSize.w;
                var ch = (float)icon.canvasSize.h;

                icon.textureTransform.size[0] = icon.size.w / cw;
                icon.textureTransform.size[1] = icon.size.h / ch;


                // cw - (cw - px) is just px, so each line takes the offset modulo the canvas and
                // negates it. C# % keeps the sign of the dividend, so -64 % 256 is -64 and the
                // result is 64. An offset of -320 wraps to -64 and also lands at 64.
                var x = (cw - (cw - (float)icon.position.x)) % cw * -1f;
                var y = (ch - (ch - (float)icon.position.y)) % ch * -1f;
                var x2 = x + (float)icon.size.w;
                var y2 = y + (float)icon.size.h;

                //Remontada
                y = ch - y;
                // After the flip, y2, which began as the tile's bottom edge in top-down pixels, is
                // the smaller distance measured from the canvas bottom. That is why it becomes the
                // vertical offset below.
                y2 = ch - y2;

                // Dividing by the canvas dimensions turns pixels into the 0 to 1 fractions stored
                // in offset.
                x /= cw;
                y /= ch;
                x2 /= cw;
                y2 /= ch;

                icon.textureTransform.offset[0] = x;
                icon.textureTransform.offset[1] = y2;

                // Multiplying back by the canvas size and truncating recovers the pixel corner of
                // the region, measured from the canvas bottom for y.
                icon.textureTransform.pixelPosition.x = (int)(x * icon.canvasSize.w);
                icon.textureTransform.pixelPosition.y = (int)(y2 * icon.canvasSize.h);
                icon.textureTransform.pixelSize.x = icon.size.w;
                icon.textureTransform.pixelSize.y = icon.size.h;

                // The index is recomputed last, so calling this method alone keeps index in step
                // with the texture region.
                ComputerIndex(icon);
            }
        }


        public class User
        {
            public string name = "";
            public string locale = "";
            public string linkedUserId = "";
            public List<string> userlevel = new List<string>();
            public override string ToString()
            {
                return string.Format("[User][name={0},locale={1},linkedUserId={2},userlevel={3}]"
                    , name
                    , locale
                    , linkedUserId
                    , userlevel);
            }
        }

        public class EditUIModel
        {
            public string Name { get { return _name; } set { _name = value; } }
            private string _name = "";
        }        

        public class LogicCommand
        {
            public bool wantsReturn = false;
            public string command = "";
            public string args = "";
            public void Init()
            {
                wantsReturn = false;
                command =
                   args = "";
            }
            public override string ToString()
            {
                // Produces text such as "[LogicCommand] wantsReturn=False,command=...,args=...".
                return string.Format("[LogicCommand] wantsReturn={0},command={1},args={2}", wantsReturn, command, args);
            }
        }


        /// <summary>
        /// m_dbPath is the store location passed to every Storage.Data.Eden load call in this file.
        /// </summary>
        private string m_dbPath = "";
        /// <summary>
        /// These parse-time maps are emptied together by destroy_parse_source_data.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> m_jsonComponents = new Dictionary<string, Dictionary<string, object>>();
        private Dictionary<string, List<Base>> m_linkedComponents = new Dictionary<string, List<Base>>();
        private Dictionary<string, SourceImage> m_mapIconsPans = new Dictionary<string, SourceImage>();
        private Dictionary<Base, List<string>> m_gui_linked_components = new Dictionary<Base, List<string>>();

        private String m_serverPatch = "";

        // tools
        #region Tools
        private void load_images_from_db(SourceImage image)
        {
            // strPaths tracks the path being loaded at each moment, so the exception message names
            // the image or selected image that failed rather than the first one.
            String strPaths = "";
            try
            {
                // An image whose id is not registered in m_scene.images is skipped silently, and
                // its data fields keep their previous values.
                if (m_scene.images.ContainsKey(image.id))
                {                    
                    strPaths = image.path;
                    image.data = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, strPaths, false);
                    if (image.data == null)
                    {
                        image.data = null;
                    }
                    if (!String.IsNullOrEmpty(image.pathSelected))
                    {
                        strPaths = image.pathSelected;
                        image.dataSelected = syvelin.Storage.Data.Eden.LoadImage(m_dbPath, strPaths, false);
                    }
                }                
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // Any failure is written to the console and then replaced by a syvelinException
                // carrying EError.Failed and the path, so callers see one exception type for every
                // load error.
                throw new syvelinException(EError.Failed, "Can not load resource " + strPaths);
            }
        }

        /// <summary>
        /// Same contract as the image loader: the audio must be registered in the scene first, and
        /// failures surface as syvelinException with the path.
        /// </summary>
        private void load_audios_from_db(SourceAudio audio)
        {
            String strPaths = "";
            try
            {
                // Audio has no selected variant, so at most one load happens. An unregistered id
                // returns without touching data.
                if (m_scene.audios.ContainsKey(audio.id))
                {
                    strPaths = audio.path;
                    audio.data = syvelin.Storage.Data.Eden.LoadAudio(m_dbPath, strPaths, false);

                    if (audio.data == null)
                    {
                        audio.data = null;
                    }

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw new syvelinException(EError.Failed, "Can not load resource " + strPaths);
            }
        }

        /// <summary>
        /// Appends the item to the list stored under its reference, creating the list on first use.
        /// The same item is then indexed under each of its tags and, for logic components, in
        /// logicComponents. Calling this twice for the same item adds it twice to each list.
        /// </summary>
        private void scene_update_component_reference(String reference, Base item)
        {
            if (m_scene.components.ContainsKey(reference))
            {
                m_scene.components[reference].Add(item);
            }
            else
            {
                var values = new List<Base> { item };
                m_scene.components.Add(reference, values);
            }
            // A null tags array is allowed and means the item gets no tag entries.
            if (item.tags != null)
                for (int i = 0; i < item.tags.Length; ++i)
                    scene_update_component_tags_reference(item.tags[i], item);
            if (item.isLogicComponent)
                scene_update_logic_component_reference(reference, item);
        }
        /// <summary>
        /// Uses the same append-or-create step as the component map, keyed by reference in
        /// m_scene.logicComponents.
        /// </summary>
        private void scene_update_logic_component_reference(String reference, Base item)
        {
            if (m_scene.logicComponents.ContainsKey(reference))
            {
                m_scene.logicComponents[reference].Add(item);
            }
            else
            {
                var values = new List<Base> { item };
                m_scene.logicComponents.Add(reference, values);
            }
        }
        /// <summary>
        /// Keys componentsTags by tag text, so one tag can list many components, and one component
        /// appears under every tag it carries.
        /// </summary>
        private void scene_update_component_tags_reference(String reference, Base item)
        {
            if (m_scene.componentsTags.ContainsKey(reference))
            {
                m_scene.componentsTags[reference].Add(item);
            }
            else
            {
                var values = new List<Base> { item };
                m_scene.componentsTags.Add(reference, values);
            }
        }
        private void scene_add_reference_image(Base node, String id, SourceImage image)
        {
            // Dictionary.Add throws ArgumentException when the id is already present, so each
            // image id can be registered only once per scene.
            m_scene.images.Add(id, image);
        }
        private void scene_add_reference_audio(Base node, String id, SourceAudio audio)
        {
            // Same rule as images: a repeated audio id throws from Dictionary.Add.
            m_scene.audios.Add(id, audio);
        }


        /// <summary>
        /// Empties the parse-time maps and releases the parsed JSON roots by clearing them and
        /// setting them to null. Exceptions are written to the console and swallowed, so this
        /// teardown never throws.
        /// </summary>
        private void destroy_parse_source_data()
        {
            try
            {
                m_mapIconsPans.Clear();
                m_jsonComponents.Clear();
                if (m_jsonCurrentUser != null) { m_jsonCurrentUser.Clear(); m_jsonCurrentUser = null; }
                if (m_jsonIconsPans != null) { m_jsonIconsPans.Clear(); m_jsonIconsPans = null; }
                if (m_jsonRoot != null) { m_jsonRoot.Clear(); m_jsonRoot = null; }

                m_linkedComponents.Clear();
                m_gui_linked_components.Clear();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

        }
        /// <summary>
        /// Persists a node's edited name through LocalUI.SaveUI and does nothing when either
        /// argument is null.
        /// </summary>
        private void save_editUI(Base sender, EditUIModel editUI)
        {
            if (sender != null && editUI != null)
            {
                Console.WriteLine("SAVE " + sender.guiUUID + " with new name " + editUI.Name);
                string jsonEditUI = "{";
                // The name is Base64 encoded before being placed between quotes. The Base64
                // alphabet contains no quotes or backslashes, so any name leaves the hand-built
                // JSON well formed.
                jsonEditUI += "\"name\":\"" + Utility.Base64Encode(editUI.Name) + "\"";
                jsonEditUI += "}";
                // The USER key joins the scene name and the node's guiUUID with "_", so the same
                // GUI node saved in two scenes gets two separate records.
                syvelin.Storage.Data.LocalUI.SaveUI(new Storage.Data.LocalUI.UI() { USER = m_scene.name + "_" + sender.guiUUID, JSON_UI = jsonEditUI, GUI_UUID = sender.guiUUID });                
            }
        }





        #endregion

        // user
        #region user
        public partial class Base : Tree
        {
            /// <summary>
            /// SetLinkWith attaches a handler to another node's copy of this delegate, so value
            /// changes fan out to the linked nodes.
            /// </summary>
            protected PtrOnValueChangeCallback m_onValueChangeCallback = null;
		    public PtrOnValueChangeCallback onValueChangeCallback{get{ return m_onValueChangeCallback;} set{ m_onValueChangeCallback = value; } }

            /// <summary>
            /// Holds this node's own SceneWeekTimerCollection, built from a scene collection and
            /// bound to the numeric reference. It stays null until SetTimers, GetTimers or a timer
            /// command creates it.
            /// </summary>
            private SceneWeekTimerCollection m_timers = null;
            /// <summary>
            /// Maps each timer id to whether a reply is still awaited: SetTimer sets the flag to
            /// true, and a timer_get or timer_set reply through SetValue resets it to false.
            /// </summary>
            private Dictionary<UInt32, bool> m_watingTimerResponse = new Dictionary<UInt32, bool>();

            public string name = "";
            public string usertitle = "";
            public string reference = "";

            public string guiUUID = "";
            public List<string> userlevel = new List<string>();
            public string[] tags;
            public List<Icon> icons = new List<Icon>();
            public PositionPx position = new PositionPx();
            public int uiLevel = 0;
            public float scaleFactor = 1f;
            public SizeUnit scaleSize = new SizeUnit();
            public EGfxStyle eGfxStyle = EGfxStyle.Icon;
            public bool withoutCache = false;
            public bool boldText = false;
            public EComponentGuiViewMode viewMode = EComponentGuiViewMode.Classic;
            public bool readOnly = false;
            public bool disableCircle = false;
            public string hideIcon = "";
            public string hideIconValue = "";
            public string disableIcon = "";
            public string disableIconValue = "";
            public string blinkIcon = "";
            public string blinkIconValue = "";
            public bool isDisable = false;
            public bool isHide = false;
            public bool isTimed = false;
            public bool isBlinking = false;
            public string accessPassword = "";


            public bool isWaitingResponse { get { return m_isWaitingResponse; } }
            /// <summary>
            /// Starts true and is set back to true by Init.
            /// </summary>
            protected bool m_isWaitingResponse = true;

            private PtrOnTimerChangeCallback m_onTimerChangeCallback = null;

            
            /// <summary>
            /// Builds this node's timers from the given collection, binds them to the numeric
            /// reference, and registers each timer id as not waiting. Ids already in the map keep
            /// their current flag, and only a message is printed.
            /// </summary>
            public void SetTimers(SceneWeekTimerCollection timers)
            {
                UInt32 paramId;
                // A reference that does not parse as UInt32 leaves the timers and the waiting map
                // unchanged.
                if (UInt32.TryParse(reference,out paramId))
                {
                    m_timers = new SceneWeekTimerCollection(timers);
                    m_timers.SetParameterID(paramId);
                    UInt32[] ids = m_timers.GetAllTimersWeekIDs();
                    for (int i = 0; i < ids.Length; i++)
                    {
                        bool isWaiting;
                        if(m_watingTimerResponse.TryGetValue(ids[i],out isWaiting))
                        {
                            Console.WriteLine(ids[i] + " already added");                            
                        }
                        else
                        {
                            m_watingTimerResponse.Add(ids[i], false);
                        }                                        
                    }                    
                }
            }
            /// <summary>
            /// Builds the timers lazily from scene.timers on first use and then returns the same
            /// instance. It returns null while the reference is not numeric.
            /// </summary>
            public SceneWeekTimerCollection GetTimers()
            {
                if (m_timers == null)
                {
                    UInt32 paramId;
                    if (UInt32.TryParse(reference, out paramId))
                    {
                        m_timers = new SceneWeekTimerCollection(scene.timers);
                        m_timers.SetParameterID(paramId);
                        var ids = m_timers.GetAllTimersWeekIDs();
                        for (int i = 0; i < ids.Length; i++)
                        {
                            m_watingTimerResponse.Add(ids[i], false);
                        }
                    }
                }
                return m_timers;
            }
            /// <summary>
            /// Given a timer, returns that timer's flag, or false for an unknown id. Without a
            /// timer, returns true only when the map is non-empty and every flag is true. Example:
            /// three timers with two waiting gives 2 != 3, so the result is false.
            /// </summary>
            public bool IsWaitingTimerResponse(SceneWeekTimer timer=null)
            {
                if (timer!=null)
                {
                    if (m_watingTimerResponse.ContainsKey(timer.tid))
                    {
                        return m_watingTimerResponse[timer.tid];
                    }
                }else
                {
                    int counter = 0;
                    if (m_watingTimerResponse.Count > 0)
                    {
                        foreach (var w in m_watingTimerResponse)
                        {
                            if (w.Value)
                            {
                                counter++;
                            }
                        }
                        return counter == m_watingTimerResponse.Count;
                    }                    
                }
                return false;
            }
            public PtrOnTimerChangeCallback onTimerChangeCallback { get { return m_onTimerChangeCallback; } set { m_onTimerChangeCallback = value; } }

            protected PtrOnValueChangeCallback m_onLinkValueChangeCallback = null;
		    public PtrOnValueChangeCallback onLinkValueChangeCallback { get{ return m_onLinkValueChangeCallback; } set{ m_onLinkValueChangeCallback = value; } }
		    /// <summary>
		    /// Subscribes to the linked node's value changes. On each change, this node
		    /// re-evaluates its GUI behaviour for the sender and then forwards the event to its own
		    /// onLinkValueChangeCallback, if one is set.
		    /// </summary>
		    public void SetLinkWith(Base linkedParameter)
		    {
                // += on the property reads the current delegate, combines it with the lambda and
                // writes the result back, so existing handlers on the linked node are kept.
                linkedParameter.onValueChangeCallback += (sender, eChanger) =>
                {                       
                    compute_gui_behaviour(sender, true);
                    if (m_onLinkValueChangeCallback != null)
                        m_onLinkValueChangeCallback.Invoke(sender, eChanger);
                };
            }
            public void ComputeGuiBehaviour() {
                compute_gui_behaviour(this, true);
            }
		    protected PtrOnGuiBehaviourChangeCallback m_onGuiBehaviourChangeCallback = null;
            public PtrOnGuiBehaviourChangeCallback onGuiBehaviourChangeCallback { get{return m_onGuiBehaviourChangeCallback;} set{m_onGuiBehaviourChangeCallback = value;} }

		    private PtrOnEditUIBehaviourChangeCallback _onEditUI = null;
		    public PtrOnEditUIBehaviourChangeCallback onEditUI { get{return _onEditUI;} set{_onEditUI = value;} }

            protected bool m_isLogicComponent = false;
		    public bool isLogicComponent { get { return m_isLogicComponent; } }
            public virtual EType eType { get { return EType.Base; } }
            protected SceneGraph.Scene m_scene;
		    public Scene scene{ get{return m_scene;} }
            public Base(Scene scene)
            {
                m_scene = scene;
            }

		    public override string ToString ()
		    {
                return string.Format("[Base] type={0},reference={1},name={2},gfxStyle{3}", eType, reference, name, eGfxStyle);
            }
		    /// <summary>
		    /// Resets the node for reuse.
		    /// </summary>
		    public virtual void Init()
		    {
                m_isWaitingResponse = true;

                m_isLogicComponent = false;
                // The node's timers are deleted and the waiting map is cleared, so a reused node
                // starts with no timers and no pending replies. The next GetTimers call rebuilds
                // them from scene.timers.
                if (m_timers != null)
                {
                    m_watingTimerResponse.Clear();
                    m_timers.DeleteAllTimersWeek();
                    m_timers = null;
                }

                name = "";
                reference = "";
                guiUUID = "";              
			    uiLevel = 0;
                // A new list is assigned rather than clearing the old one, because CopyFrom shares
                // the userlevel list with the node it copied from.
                userlevel = new List<string>();
			    eGfxStyle = EGfxStyle.Icon;
                tags = null;
			    withoutCache = false;
        
                icons.Clear();
                position.Init();
			    scaleFactor = 1f;
                viewMode = EComponentGuiViewMode.Classic;
			    
                hideIcon = "";
                hideIconValue = "";
                disableIcon = "";
                disableIconValue = "";
                readOnly = false;
                disableCircle = false;
                isDisable = false;
                isHide = false;
                isTimed = false;
                isBlinking = false;
            }
		    /// <summary>
		    /// Prefixes the names of the Base ancestors, joined by dots, and stops at the first
		    /// parent that is not a Base. Example: ancestors named A then B and this node named C
		    /// give "A.B.C". A node without Base ancestors returns just its own name.
		    /// </summary>
		    public String GetFullName()
		    {
                String fullName = "";
                Base base_parent = this.parent as Base;
                while (base_parent != null)
                {
                    fullName = base_parent.name + "." + fullName;
                    base_parent = base_parent.parent as Base;
                }

                if (String.IsNullOrEmpty(fullName))
                    fullName = this.name;
                else fullName += this.name;
                return fullName;
            }
            public virtual bool HasValueEqualTo(String strCompare) { return false; }
		    /// <summary>
		    /// The base version only re-evaluates the GUI behaviour for this node and ignores the
		    /// frame.
		    /// </summary>
		    public virtual void SetValue(IFrame frame)
		    {
                compute_gui_behaviour(this, true);
            }
            /// <summary>
            /// Handles only "timer_get" and "timer_set" replies and returns false for any other
            /// command type, so the caller can tell the command was not consumed here. parameterID
            /// selects the timer within this node's collection.
            /// </summary>
            public virtual bool SetValue(IEdenLogicParser sender, IEdenLogicFrame source, String senderCommand, UInt32 parameterID, int mid, String strCommandType, Dictionary<String,object> jsonArgs)
            {
                bool bret = true;
                if(strCommandType == "timer_get" || strCommandType == "timer_set")
                {
                    // Creates the timers lazily, in the same way as GetTimers, when a timer reply
                    // arrives before the timers were requested.
                    if (m_timers == null)
                    {
                        UInt32 paramId;
                        if (UInt32.TryParse(reference, out paramId))
                        {
                            m_timers = new SceneWeekTimerCollection(scene.timers);
                            m_timers.SetParameterID(paramId);
                            var ids = m_timers.GetAllTimersWeekIDs();
                            for (int i = 0; i < ids.Length; i++)
                            {
                                m_watingTimerResponse.Add(ids[i], false);
                            }
                        }
                    }
                    var receivedTimer = m_timers.GetTimerWeekByID(parameterID);
                    // events are read only when "enable" is also present. A reply without "enable"
                    // changes neither the enabled state nor the schedule.
                    if (receivedTimer != null && jsonArgs.ContainsKey("enable"))
                    {
                        int enable;
                        if (Int32.TryParse(syvelinJson.GetValueAsString(jsonArgs["enable"]), out enable))
                        {
                            // Any positive integer enables the timer; zero, a negative value or a
                            // value that does not parse as an integer leaves it off or unchanged.
                            receivedTimer.enable = enable > 0;
                        }
                        if (jsonArgs.ContainsKey("events"))
                        {
                            receivedTimer.BuildEventsFromJson(syvelinJson.GetArray(jsonArgs["events"]));
                        }
                    }

                    // isTimed is recomputed over all timers after each reply and is true as soon
                    // as any timer holds at least one event.
                    isTimed = false;
                    for (int i = 0; i < m_timers.timerWeekCount; ++i)
                    {
                        var t = m_timers.GetTimerWeekByIndex(i);
                        if (t.EventsCount > 0)
                        {
                            isTimed = true;
                            break;
                        }
                    }
                    
                    // The reply lowers the timer's waiting flag and notifies listeners with
                    // EChanger.Eve. This is the counterpart of SetTimer, which raises the flag and
                    // notifies with EChanger.Model.
                    if (receivedTimer != null)
                    {
                        if (m_watingTimerResponse.ContainsKey(receivedTimer.tid))
                        {
                            m_watingTimerResponse[receivedTimer.tid] = false;
                        }
                        if (m_onTimerChangeCallback != null)
                            m_onTimerChangeCallback.Invoke(this, receivedTimer, EChanger.Eve);
                    }
                }
                else
                {
                    bret = false;
                }
                return bret;
            }
            /// <summary>
            /// Marks the timer as awaiting a reply, provided its id is registered, and raises the
            /// timer callback with EChanger.Model. An unregistered id still triggers the callback.
            /// </summary>
            public void SetTimer(SceneWeekTimer timer)
            {
                if (m_watingTimerResponse.ContainsKey(timer.tid))
                {
                    m_watingTimerResponse[timer.tid] = true;
                }
                if (m_onTimerChangeCallback!=null)
                    m_onTimerChangeCallback.Invoke(this, timer, EChanger.Model);
            }
            /// <summary>
            /// Applies the edited name to this node and then hands the model to onEditUI. A null
            /// model changes nothing and raises nothing.
            /// </summary>
            public void SetEditUI(EditUIModel editUI)
            {
                if (editUI != null)
                {
                    name = editUI.Name;
                    if (_onEditUI != null)
                        _onEditUI.Invoke(this, editUI);
                }                
            }
            /// <summary>
            /// Returns null at this level, so callers get null unless the runtime type overrides
            /// this method.
            /// </summary>
            public virtual Base Clone()
            {
                return null;
            }
            /// <summary>
            /// Copies display and access settings from the node, including its scene reference.
            /// Callbacks, timers, the waiting map, guiUUID and m_isWaitingResponse keep this node's
            /// values.
            /// </summary>
            public virtual void CopyFrom(Base node)
            {
                accessPassword = node.accessPassword;
                boldText = node.boldText;
                disableCircle = node.disableCircle;
                disableIcon = node.disableIcon;
                disableIconValue = node.disableIconValue;
                blinkIcon = node.blinkIcon;
                blinkIconValue = node.blinkIconValue;
                eGfxStyle = node.eGfxStyle;
                hideIcon = node.hideIcon;
                hideIconValue = node.hideIconValue;
                // Icons are deep-cloned into a new list, so editing the copy's icons or their
                // geometry leaves the source's icons unchanged.
                List<Icon> newIcons = new List<Icon>();
                foreach (Icon icon in node.icons)
                {
                    newIcons.Add(icon.Clone());
                }
                icons = newIcons;
                isDisable = node.isDisable;
                isHide = node.isHide;
                isTimed = node.isTimed;
                isBlinking = node.isBlinking;
                m_isLogicComponent = node.m_isLogicComponent;
                m_scene = node.m_scene;
                name = node.name;
                position = node.position.Clone();
                readOnly = node.readOnly;
                reference = node.reference;
                scaleFactor = node.scaleFactor;
                scaleSize = node.scaleSize.Clone();
                // tags and userlevel are assigned by reference, so both nodes share the same array
                // and list until one of them is replaced.
                tags = node.tags;
                uiLevel = node.uiLevel;
                userlevel = node.userlevel;
                usertitle = node.usertitle;
                viewMode = node.viewMode;
                withoutCache = node.withoutCache;
            }

            public virtual string ValueToString()
            {
                return "";
            }
        }

        #endregion


        #region MC2 New Format
        private Tree m_root = new Tree();
        #endregion



        #region StyleGuide
        /// <summary>
        /// Maps a font size to a character size by linear interpolation within a band. Each later
        /// if overrides the earlier ones, so the highest threshold reached picks the band. The
        /// result is divided by 10000.
        /// </summary>
        private float calculateCharSize(float fontSize, EType cmpType = EType.Label)
        {
            float sFs = 1f, sFe = 1f, cFs = 1f, cFe = 1f;  // start | end
            // Map-style scenes use smaller output bands than other scenes for the same font size.
            if (scene.isGuiMapStyle)
            {
                if (fontSize < 50)
                {
                    sFs = 1f; sFe = 50f; cFs = 1f; cFe = 12f; // Empirical values   
                }
                if (fontSize >= 50)
                {
                    sFs = 50f; sFe = 100f; cFs = 12f; cFe = 22f; // Empirical values    
                }
                if (fontSize >= 100)
                {
                    sFs = 100f; sFe = 150f; cFs = 22f; cFe = 32f; // Empirical values         
                }
                if (fontSize >= 150)
                {
                    sFs = 150f; sFe = 200f; cFs = 32f; cFe = 42f; // Empirical values         
                }
                if (fontSize >= 200)
                {
                    sFs = 200f; sFe = 250f; cFs = 42f; cFe = 54f; // Empirical values         
                }
                if (fontSize >= 250)
                {
                    sFs = 250f; sFe = 300f; cFs = 54f; cFe = 64f; // Empirical values         
                }
                if (fontSize >= 300)
                {
                    sFs = 250f; sFe = 300f; cFs = 64f; cFe = 74f; // Empirical values         
                }
            }
            else
            {
                if (fontSize < 50)
                {
                    sFs = 1f; sFe = 50f; cFs = 1f; cFe = 20f; // Empirical values   
                }
                if (fontSize >= 50)
                {
                    sFs = 50f; sFe = 100f; cFs = 20f; cFe = 40f; // Empirical values    
                }
                if (fontSize >= 100)
                {
                    sFs = 100f; sFe = 150f; cFs = 40f; cFe = 60f; // Empirical values         
                }
                if (fontSize >= 150)
                {
                    sFs = 150f; sFe = 200f; cFs = 60f; cFe = 70f; // Empirical values         
                }
                if (fontSize >= 200)
                {
                    sFs = 200f; sFe = 250f; cFs = 70f; cFe = 80f; // Empirical values         
                }
                if (fontSize >= 250)
                {
                    sFs = 250f; sFe = 300f; cFs = 80f; cFe = 90f; // Empirical values         
                }
                if (fontSize >= 300)
                {
                    sFs = 250f; sFe = 300f; cFs = 90f; cFe = 100f; // Empirical values         
                }
            }

            // Example for a non-map scene with fontSize 75: the 50 to 100 band maps to 20 to 40,
            // giving (25/50*20 + 20)/10000 = 0.003. In a map-style scene, the same size gives
            // (0.5*10 + 12)/10000 = 0.0017.
            return ((fontSize - sFs) / (sFe - sFs) * (cFe - cFs) + cFs) / 10000f;
        }
        /// <summary>
        /// Interpolates a vertical character offset in pixels. Info components use their own bands,
        /// which start negative below font size 25, and all other types share one table.
        /// </summary>
        private int calculateCharOffsetH(float fontSize, EType cmpType = EType.Label)
        {
            float sFs = 0f, sFe = 0f, cFs = 0f, cFe = 0f;  // start | end 
            
            if (cmpType == EType.Info)
            {
                if (fontSize < 25)
                {
                    sFs = 0f; sFe = 25f; cFs = -7f; cFe = -2f; // Empirical values   
                }
                if (fontSize >= 25)
                {
                    sFs = 0f; sFe = 50f; cFs = -2f; cFe = 4f; // Empirical values    
                }
                if (fontSize >= 50)
                {
                    sFs = 50f; sFe = 100f; cFs = 4f; cFe = 13f; // Empirical values    
                }
                if (fontSize >= 100)
                {
                    sFs = 100f; sFe = 150f; cFs = 13f; cFe = 25f; // Empirical values          
                }
                if (fontSize >= 150)
                {
                    sFs = 150f; sFe = 200f; cFs = 25f; cFe = 33f; // Empirical values         
                }
                if (fontSize >= 200)
                {
                    sFs = 200f; sFe = 250f; cFs = 33f; cFe = 45f; // Empirical values         
                }
                if (fontSize >= 250)
                {
                    sFs = 250f; sFe = 300f; cFs = 45f; cFe = 55f; // Empirical values         
                }
                if (fontSize >= 300)
                {
                    sFs = 250f; sFe = 300f; cFs = 55f; cFe = 65f; // Empirical values         
                }
            }
            else
            {
                if (fontSize < 50)
                {
                    sFs = 0f; sFe = 50f; cFs = 0f; cFe = 12f; // Empirical values   
                }
                if (fontSize >= 50)
                {
                    sFs = 50f; sFe = 100f; cFs = 12f; cFe = 19f; // Empirical values    
                }
                if (fontSize >= 100)
                {
                    sFs = 100f; sFe = 150f; cFs = 19f; cFe = 25f; // Empirical values         
                }
                if (fontSize >= 150)
                {
                    sFs = 150f; sFe = 200f; cFs = 25f; cFe = 35f; // Empirical values         
                }
                if (fontSize >= 200)
                {
                    sFs = 200f; sFe = 250f; cFs = 35f; cFe = 45f; // Empirical values         
                }
                if (fontSize >= 250)
                {
                    sFs = 250f; sFe = 300f; cFs = 45f; cFe = 55f; // Empirical values         
                }
                if (fontSize >= 300)
                {
                    sFs = 250f; sFe = 300f; cFs = 55f; cFe = 65f; // Empirical values         
                }
            }
            

            // The cast truncates toward zero. Example: Info at fontSize 30 gives 30/50*6 - 2 =
            // 1.6, which becomes 1; a Label at fontSize 120 gives 20/50*6 + 19 = 21.4, which
            // becomes 21; Info at fontSize 10 gives -5.
            return (int)((fontSize - sFs) / (sFe - sFs) * (cFe - cFs) + cFs);
        }
        /// <summary>
        /// Interpolates a horizontal character offset in pixels using one table for every component
        /// type. Between font sizes 100 and 200, both band ends are 12, so the offset stays flat.
        /// </summary>
        private int calculateCharOffsetW(float fontSize, EType cmpType = EType.Label)
        {
            float sFs = 0f, sFe = 0f, cFs = 0f, cFe = 0f;  // start | end 
            if (fontSize < 50)
            {
                sFs = 0f; sFe = 50f; cFs = 0f; cFe = 7f; // Empirical values   
            }
            if (fontSize >= 50)
            {
                sFs = 50f; sFe = 100f; cFs = 7f; cFe = 12f; // Empirical values    
            }
            if (fontSize >= 100)
            {
                sFs = 100f; sFe = 150f; cFs = 12f; cFe = 12f; // Empirical values    
            }
            if (fontSize >= 150)
            {
                sFs = 150f; sFe = 200f; cFs = 12f; cFe = 12f; // Empirical values         
            }
            if (fontSize >= 200)
            {
                sFs = 200f; sFe = 250f; cFs = 12f; cFe = 16f; // Empirical values         
            }
            if (fontSize >= 250)
            {
                sFs = 250f; sFe = 300f; cFs = 16f; cFe = 20f; // Empirical values         
            }
            if (fontSize >= 300)
            {
                sFs = 250f; sFe = 300f; cFs = 20f; cFe = 24f; // Empirical values         
            }

            // Example: fontSize 220 gives 20/50*4 + 12 = 13.6, which truncates to 13; fontSize 120
            // gives 12.
            return (int)((fontSize - sFs) / (sFe - sFs) * (cFe - cFs) + cFs);
        }
        #endregion
    }
}
