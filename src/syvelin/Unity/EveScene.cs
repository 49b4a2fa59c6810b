/*
 * Hosts the Eden scene client inside a Unity object and turns each loaded scene into an on-screen
 * menu. EveScene creates an EveSceneController along with the component, then calls Init from
 * Awake and Term from OnDestroy. Init adds an EveClient to the same GameObject and subscribes to
 * its info, error, loading and ready callbacks. On each ready callback the previous textures and
 * menu are cleared. demo then builds textures from the scene images and one square button per
 * scene child, inside a scrolling menu pinned to the top-left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using syvelin;
using syvelin.Eden;
using static syvelin.Eden.SceneGraph;
using static syvelin.Eden.TcpClient;
using static syvelin.Eden.TcpClientEve;

namespace syvelin.Unity
{
    public class EveScene : MonoBehaviour
    {
        public IEveSceneController syvelinController
        {
            get { return _controller; }
        }
        /// <summary>
        /// Created with the component, so the controller exists before Awake runs and
        /// syvelinController is never null.
        /// </summary>
        private EveSceneController _controller = new EveSceneController();

        void Awake()
        {
            useGUILayout = false;

            // Runs in Awake, so the EveClient and its callbacks are in place before any Start on
            // this object.
            _controller.Init(this);
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        void OnDestroy()
        {
            // Releases the textures built for the current scene when the component goes away.
            _controller.Term();
        }

    } // public class EveScene 

    /// <summary>
    /// Does the work for EveScene. Init must be called before any callback can arrive, because Init
    /// is what creates the client.
    /// </summary>
    public class EveSceneController : IEveSceneController
    {
        private MonoBehaviour m_mono = null;
        private syvelin.Eden.IEveClientController m_eve = null;
        /// <summary>
        /// Holds the textures built from scene images, keyed by image id, and is emptied at each
        /// new scene and in Term.
        /// </summary>
        private ResourcesManager m_resources = new ResourcesManager();
        /// <summary>
        /// Holds the menu built for the last scene, so the next ready callback can destroy it.
        /// </summary>
        private syvelinIGui3dMenuProController m_menu = null;

        public void Init(MonoBehaviour oBehaviour)
        {
            m_mono = oBehaviour;
            // The client lives on the same GameObject as the host, so destroying the host destroys
            // the client too.
            EveClient eve = m_mono.gameObject.AddComponent<EveClient>();
            m_eve = eve.syvelinController;
            m_eve.syncDb = true;

            m_eve.onInfoCallback += onInfo;
            m_eve.onErrorCallback += onError;
            m_eve.onSceneReadyCallback += onSceneReady;
            m_eve.onSceneLoadingCallback += onSceneLoading;
        }

        public void Term()
        {
            try
            {
                // Exceptions are only logged, so teardown does not throw out of OnDestroy.
                m_resources.DestroyAllResources();
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp);
            }
        }

        private void onInfo(syvelin.Eden.IEveClientController sender, EState eState, string strInfo)
        {
            Console.WriteLine("Info:" + strInfo);
        }

        private void onError(syvelin.Eden.IEveClientController sender, EState eState, string strInfo)
        {
            Console.WriteLine("Error:" + strInfo);
        }

        /// <summary>
        /// Textures and the menu from the previous scene are destroyed first, so every scene arrival
        /// starts from an empty resource set. Any failure is logged and the profiler section is still
        /// closed.
        /// </summary>
        private void onSceneReady(syvelin.Eden.IEveClientController sender)
        {
            Profiler.Begin("Build Scene", true);
            try
            {
                m_resources.DestroyAllResources();
                if (m_menu != null)
                    GameObject.Destroy(m_menu.item.gameObject);
                demo();
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp);
            }
            Profiler.End(true);
        }

        private void onSceneLoading(syvelin.Eden.IEveClientController sender, IDownloadConfiguration iDonwload)
        {
            // The cast truncates rather than rounds: a percentage of 0.456 prints as 45 %.
            Console.WriteLine("Loading " + (int)(iDonwload.percentage * 100) + " %");
        }

        private void demo()
        {
            try
            {
                Scene scene = m_eve.scene;

                // Only the log line depends on the style; the menu built below is the same for
                // both.
                if(scene.isGuiMapStyle)
                {
                    Console.WriteLine("Map Interface");
                }
                else
                {                    
                    Console.WriteLine("List Interface");
                }

                // Each image can yield two textures: an image with id icons stores data as icons
                // and dataSelected as icons_selected. A null payload just skips that texture.
                foreach (KeyValuePair<string, SourceImage> pairs in scene.images)
                {
                    if( pairs.Value.data != null) 
                    {
                        m_resources.CreateTexture2D(pairs.Value.id, pairs.Value.data);
                    }
                    if( pairs.Value.dataSelected != null)
                    {
                        m_resources.CreateTexture2D(pairs.Value.id + "_selected", pairs.Value.dataSelected);
                    }
                }

                // Menu width as a fraction of the canvas width. The float casts make a 200 wide
                // bar on a 1000 wide canvas give 0.2 rather than an integer quotient of 0.
                float size = (float)scene.mainBarWidth / (float)scene.canvas.w;

                // Also stored in m_menu so the next scene can remove it; the menu is parented
                // under the host's transform.
                syvelinIGui3dMenuProController menu = m_menu = Factory.CreateMenu(m_mono.transform, false);
                menu.titleBar.item.isActive = true;
                menu.label = "eVe";
                menu.itemPixelHeight = 150;
                menu.scrollBar.item.isActive = true;
                menu.scrollBar.orientation = EScrollBarOrientation.LeftVertical;
                menu.horizontal = false;
                menu.item.size = new Vector3(size, 2);
                menu.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                for (int i = 0; i < scene.children.Count; i++)
                {
                    Base child = scene.children[i] as Base;
                    // Only the first icon of each child is shown.
                    syvelin.Eden.SceneGraph.Icon icon = child.icons[0];
                    syvelinIGui3dButtonProController item = syvelin.Unity.Gui.System.CreateButton();
                    item.text.text = child.name;
                    // Looks up a texture made in the image loop above by its id; the _selected
                    // variant is not used for the buttons.
                    item.item.mesh.texture = m_resources.GetTexture2D(icon.srcId);
                    item.item.mesh.textureSize = new Vector2(icon.textureTransform.size[0], icon.textureTransform.size[1]);
                    item.item.mesh.textureOffset = new Vector2(icon.textureTransform.offset[0], icon.textureTransform.offset[1]);
                    // Buttons are square, each side equal to the menu width.
                    item.item.size = new Vector3(size, size);                    
                    item.Update();
                    item.onDownCallback += (syvelinIGui3dButtonProController sender) =>
                    {                        
                        return;
                    };
                    menu.AddItem(item);
                }
                // Assigned with =, which replaces any earlier handler, so the menu is re-pinned to
                // the top-left whenever the screen size changes.
                menu.item.onScreenChangedCallback = (float w, float h) =>
                {
                    menu.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                };
                menu.Update();
            }
            catch(Exception exp)
            {
                Console.WriteLine(exp);
            }
        }

    } // public class EveSceneController : IEveSceneController
} // namespace syvelin.Unity
