using syvelin.Unity;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

namespace syvelin
{
#if (UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS)
	public class eden_main : MonoBehaviour
	{
		public static string VERSION = "1.5.5 (14/04/2016) 22:10";
		
		syvelinIEdenSceneController m_scene = null;

		public Canvas UICanvas;

		public syvelinIEdenSceneController syvelinIEdenSceneController
		{
			get
			{
				return m_scene;
			}
		}
		
		void Awake()
		{
			try
			{
				Storage.Data.Setting.pathDb = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + "setting.eden";
				Storage.Data.Setting.Create();

				syvelin.Unity.Gui.System.Init(this, 60, false, syvelinEGui3dSkinPro.Eve, 0);

				syvelinGui3dSystem.BuildSharedResources();

				UnityEngine.GameObject go = new UnityEngine.GameObject("syvelinEdenScene");
				go.isStatic = true;
				syvelinEdenScene component = go.AddComponent<syvelinEdenScene>();
				m_scene = component.syvelinController;

                m_scene.autoConnect = true;
			}
			catch(Exception ex)
			{
				syvelin.Console.WriteLine (ex);
			}
		}


        void Start()
        {
            if (syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Quadera)
            {
                m_scene.autoConnect = false;
                m_scene.login.item.isActive = false;
                m_scene.client.driver.Start("server.example", 18000, "admin", "password");
            }
        }


        void Update()
		{
		}
	}
#endif

#if (UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS)
	public class eve_main : MonoBehaviour
	{
		syvelin.Eden.IEveClientController m_eve = null;

		syvelin.Unity.ResourcesManager m_resources = new syvelin.Unity.ResourcesManager();
		
		void Awake()
		{
			try
			{
				Storage.Data.Setting.pathDb = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + "setting.eden";
				Storage.Data.Setting.Create();
				
				syvelin.Unity.Gui.System.Init(this, 60, false, syvelinEGui3dSkinPro.Eve, 0);

				syvelinGui3dSystem.Init(this);
				
				m_eve = gameObject.AddComponent<syvelin.Unity.EveClient>().syvelinController;
				m_eve.syncDb = true;

				m_eve.onInfoCallback			+= onInfo;
				m_eve.onErrorCallback			+= onError;
				m_eve.onSceneReadyCallback		+= onSceneReady;
				m_eve.onSceneLoadingCallback	+= onSceneLoading;
			}
			catch(Exception ex)
			{
				syvelin.Console.WriteLine (ex);
			}
		}


		void OnDestroy()
		{
			try
			{
				m_resources.DestroyAllResources();
			}
			catch(Exception ex)
			{
				syvelin.Console.WriteLine (ex);
			}
		}


		void Start()
		{
			m_eve.Start ("10.0.0.252", 18000, "admin", "password", "Connection Name");
		}


		void onInfo(syvelin.Eden.IEveClientController sender, syvelin.Eden.TcpClient.EState eState, String strInfo)
		{
			syvelin.Console.WriteLine ("Info:" + strInfo);
		}


		void onError(syvelin.Eden.IEveClientController sender, syvelin.Eden.TcpClient.EState eState, String strInfo)
		{
			syvelin.Console.WriteLine ("Error:" + strInfo);
		}


		void onSceneReady(syvelin.Eden.IEveClientController sender)
		{
			syvelin.Profiler.Begin("Build Scene", true);
			try
			{
				m_resources.DestroyAllResources ();

				demo ();
			}
			catch(Exception ex)
			{
				syvelin.Console.WriteLine(ex);
			}
			syvelin.Profiler.End(true);
		}


		void onSceneLoading(syvelin.Eden.IEveClientController sender, syvelin.Eden.TcpClientEve.IDownloadConfiguration iDonwload)
		{
			syvelin.Console.WriteLine("Loading " + (int)(iDonwload.percentage * 100.0f) + " %");
		}


		void demo()
		{
			try 
			{
				syvelin.Eden.SceneGraph.Scene scene = m_eve.scene;
				if(scene.isGuiMapStyle)
				{
					syvelin.Console.WriteLine("Map Interface");
				}
				else
				{
					syvelin.Console.WriteLine("List Interface");
				}

				foreach(var item in scene.images)
				{
					if( item.Value.data != null )
						m_resources.CreateTexture2D(item.Value.id, item.Value.data);

					if( item.Value.dataSelected != null )
						m_resources.CreateTexture2D(item.Value.id + "_selected" , item.Value.dataSelected);
				}

				syvelin.Tree.Traverse (scene, 0);
				
				foreach (var list in scene.components)
				{
					syvelin.Console.WriteLine(list.Key);
				}

				m_eve.QueryAllParametersValue();
			}
			catch(Exception ex)
			{
				syvelin.Console.WriteLine (ex);
			}
		}
	}
#endif

#if (UNITY_EDITOR || UNITY_ANDROID || UNITY_IOS)
	public class quadera_main : MonoBehaviour
	{
		public static string VERSION = "1.5.3 (08/02/2016 16:13:16)";
		
		syvelinIEdenSceneController m_scene = null;
		
		public Canvas UICanvas;
		
		public syvelinIEdenSceneController syvelinIEdenSceneController
		{
			get
			{
				return m_scene;
			}
		}
		
		void Awake()
		{
			try
			{
                Storage.Data.Setting.pathDb = Globals.DirectoryUserData + Globals.DirectorySeparatorChar + "setting.eden";
                Storage.Data.Setting.Create();

                syvelin.Unity.Gui.System.Init(this, 60, false, syvelinEGui3dSkinPro.Quadera, 0);

                syvelinGui3dSystem.BuildSharedResources();

                GameObject go = new GameObject("syvelinEdenScene");
				go.isStatic = true;
				syvelinEdenScene component = go.AddComponent<syvelinEdenScene>();
				m_scene = component.syvelinController;

                m_scene.autoConnect = true;
			}
			catch(Exception ex)
			{
				syvelin.Console.WriteLine (ex);
			}
		}
		
		
		void Start()
		{
            if (syvelinGui3dSystem.skin.eSkin == syvelinEGui3dSkinPro.Quadera)
            {
                m_scene.autoConnect = false;
                m_scene.login.item.isActive = false;
                m_scene.client.driver.Start("server.example", 18000, "admin", "password");
            }
        }


        void Update()
		{
		}
	}
#endif

    public class tecno_main : MonoBehaviour
    {
        Eden.TcpClientDeviceInput m_deviceInput = new Eden.TcpClientDeviceInput();

        bool m_alwaysStart = false;
        string m_lastString = "";

        public Transform m_show;
        public Button m_options;
        public Slider m_sensitivity;
        public InputField m_text;
        public InputField m_gateway;
        public Toggle m_start;
        public Button m_back;
        public Button m_esc;

        bool _show = false;

        void Awake()
        {
            // Restore configuration.
            //-------------------------------------------------
            m_alwaysStart = PlayerPrefs.GetInt("start") == 0 ? false : true;
            string type = PlayerPrefs.GetString("type");
            string gateway = PlayerPrefs.GetString("gateway");
            ushort gateway_port = (ushort)PlayerPrefs.GetInt("gateway_port");
            float sensitivity = PlayerPrefs.GetFloat("sensitivity");

            if (string.IsNullOrEmpty(type))
            {
                type = "udp";
            }

            if (string.IsNullOrEmpty(gateway))
            {
                gateway = "192.168.11.202";
            }

            if (gateway_port == 0)
            {
                gateway_port = 19000;
            }

            if (sensitivity < 1.0)
            {
                sensitivity = 1.0f;
            }

            // Sensitivity
            //-------------------------------------------------
            m_sensitivity.value = sensitivity;
            m_sensitivity.onValueChanged.AddListener(onSensitivity);


            // Gateway
            //-------------------------------------------------
            m_gateway.text = gateway + ":" + gateway_port + ":" + type;
            m_gateway.onEndEdit.AddListener(onEndEditGateway);
            m_gateway.onValueChanged.AddListener(onChangeGateway);

            m_start.isOn = m_alwaysStart;
            m_start.onValueChanged.AddListener(onChangeStart);


            m_deviceInput.sensitivity = sensitivity;
            m_deviceInput.SetGateway(gateway, gateway_port, type);

            if (m_alwaysStart)
            {
                m_deviceInput.Start();
            }

            syvelin.Unity.Gui.System.Init(this, 60, false, syvelinEGui3dSkinPro.Eve, 0);

            // Create 3D object.
            //-------------------------------------------------
            syvelinIGui3dDeviceInputProController controller = syvelinGui3dSystem.Create3dDeviceInputPro().syvelinController;
            controller.eMode = syvelinGui3dDeviceInputProController.EMode.TrackPad;
            controller.item.mesh.color = new Color(1f, 1f, 1f, 0f);
            controller.text.text = "T E C N O";

            controller.item.onScreenChangedCallback += (float w, float h) =>
            {
                // Input
                RectTransform rt = m_text.GetComponent<RectTransform>();
                int height = syvelin.Unity.syvelinSystem.height;
                Vector2 size = new Vector2(0f, height / 15);
                if (size.y < 45) size.y = 45;
                rt.sizeDelta = size;

                size.y = size.y*2;
                // Back
                rt = m_back.GetComponent<RectTransform>();
                size.x = size.y;
                rt.sizeDelta = size;

                // Esc
                rt = m_esc.GetComponent<RectTransform>();
                size.x = size.y;
                rt.sizeDelta = size;

                var d = size.y / height * 2;
                Vector3 screen = syvelin.Unity.Gui.System.mainCamera.worldViewDelta;
                Vector3 newSize = new Vector3(screen.x, screen.y - d, 0 );

                controller.item.AlignToScreen(syvelinAlignUtility.EMode.TopLeft);
                controller.item.size = newSize;

                float aspect = newSize.x / newSize.y;
                Vector3 scale = Vector3.one;
                if (aspect >= 1)
                    scale.x = scale.x / aspect;
                else
                    scale.y = scale.y * aspect;

                scale = scale * 0.5f;
                scale.z = 1;

                controller.item.mesh.scale = scale;
                controller.item.mesh.Update();

                // Options
                var pos = m_show.transform.position;
                pos.x = _show ? 0 : -m_options.transform.position.x;
                m_show.transform.position = pos;


                // Input
                rt = m_text.GetComponent<RectTransform>();

                // Back
                pos = m_back.transform.position;
                pos.y = rt.rect.size.y;
                m_back.transform.position = pos;
                // Esc
                pos = m_esc.transform.position;
                pos.y = rt.rect.size.y;
                m_esc.transform.position = pos;
            };

            // Input
            //-------------------------------------------------
            controller.onMouseDownCallback +=	(syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition) =>
            {
                m_deviceInput.SendMouseAction(Eden.EDeviceInputAction.MouseLeftDown);
            };

            controller.onMouseMoveCallback +=	(syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition) =>
            {
                var x = pixelDeltaPosition.x / (float)Screen.width;
                var y = -(pixelDeltaPosition.y / (float)Screen.height);

                m_deviceInput.SendMouseMove(x, y);
            };

            controller.onMouseDragCallback +=	(syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition) =>
            {
                var x = pixelDeltaPosition.x / (float)Screen.width;
                var y = -(pixelDeltaPosition.y / (float)Screen.height);

                m_deviceInput.SendMouseMove(x, y);
            };

            controller.onMouseScrollCallback +=	(syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition) =>
            {
                var x = pixelDeltaPosition.x / (float)Screen.width;
                var y = -(pixelDeltaPosition.y / (float)Screen.height);

                m_deviceInput.SendMouseScroll (x, y);
            };

            controller.onMouseUpCallback +=	(syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition) =>
            {
                m_deviceInput.SendMouseAction (Eden.EDeviceInputAction.MouseLeftUp);
            };


            controller.onMouseLeftClickCallback +=	(syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition) =>
            {
                m_deviceInput.SendMouseAction (Eden.EDeviceInputAction.MouseLeftClick);
            };

            controller.onMouseRightClickCallback +=	(syvelinIGui3dDeviceInputProController sender, Vector2 pixelPosition, Vector2 pixelDeltaPosition) =>
            {
                m_deviceInput.SendMouseAction (Eden.EDeviceInputAction.MouseRightClick);
            };


            // Text
            //-------------------------------------------------
            m_text.onEndEdit.AddListener(onEndEditText);
            m_text.onValueChanged.AddListener(onChangeText);


            // Show
            //-------------------------------------------------
            var showPosition = m_show.transform.position;
            showPosition.x = showPosition.x - m_options.transform.position.x;
            m_show.transform.position = showPosition;

            m_options.onClick.AddListener(onShow);


            // Back.
            //-------------------------------------------------
            m_back.onClick.AddListener( onBack );

            // Esc.
            //-------------------------------------------------
            m_esc.onClick.AddListener( onEsc );
        }


        void Update()
        {
        }


        void OnApplicationPause(bool pause)
        {
            if( pause )
            {
                // Pause
                if (m_alwaysStart)
                    m_deviceInput.Stop();
            }
            else
            {
                // Start
                if (m_alwaysStart)
                    m_deviceInput.Start();
            }
        }


        void onShow()
        {
            _show = !_show;

            StopAllCoroutines();
            StartCoroutine("co_show", _show);
        }


        void onBack()
        {
            m_deviceInput.SendKeyboardVirtualKey(Eden.EVirtualKey.Back);
        }


        void onEsc()
        {
            m_deviceInput.SendKeyboardVirtualKey(Eden.EVirtualKey.Escape);
        }

        void onEndEditGateway(string text)
        {
            save_setting(text);
        }

        void onChangeGateway(string text)
        {
            save_setting(text);
        }


        void onSensitivity(float value)
        {
            PlayerPrefs.SetFloat("sensitivity", value);
            m_deviceInput.sensitivity = value;
        }
        
        
        void onChangeStart(bool isOn)
        {
            PlayerPrefs.SetInt("start", isOn ? 1 : 0);
            m_alwaysStart = isOn;

            if( isOn )
            {
                string type = PlayerPrefs.GetString("type");
                string gateway = PlayerPrefs.GetString ("gateway");
                ushort gateway_port = ( ushort )PlayerPrefs.GetInt ("gateway_port");
                if (string.IsNullOrEmpty(type)) type = "udp";
                if (string.IsNullOrEmpty(gateway)) gateway = "192.168.11.202";
                if (gateway_port == 0) gateway_port = 19000;

                m_deviceInput.SetGateway(gateway, gateway_port, type);
                m_deviceInput.Start();
            }
            else
            {
                m_deviceInput.Stop();
            }
        }


        void save_setting(string text)
        {
            string type = "tcp";
            string gateway = "";
            ushort gateway_port = 19000;

            char[] delimiterChars = { ':' };
            var splitString = text.Split(delimiterChars);

            switch(splitString.Length)
            {
                case 1:
                    gateway = splitString[0];
                break;

                case 2:
                    gateway = splitString[0];
                    ushort.TryParse(splitString[1], out gateway_port);
                break;

                case 3:
                    gateway = splitString[0];
                    ushort.TryParse(splitString[1], out gateway_port);
                    type = splitString[2];
                break;
            }
                        
            PlayerPrefs.SetString("type", type);
            PlayerPrefs.SetString("gateway", gateway);
            PlayerPrefs.SetInt("gateway_port", gateway_port);
        }


        void onEndEditText(string text)
        {
            var currentLenght = text.Length;
            var lastLenght = m_lastString.Length;
            
            if( currentLenght > lastLenght )
            {
                m_deviceInput.SendKeyboardText(text.Substring(lastLenght, currentLenght - lastLenght));
            }
            
            
            m_deviceInput.SendKeyboardVirtualKey(Eden.EVirtualKey.Return);
            m_lastString = "";
            m_text.text = "";
        }
        
        
        void onChangeText( string text )
        {
            syvelin.Console.WriteLine("Text Changed!!!");
            
            var currentLenght = text.Length;
            var lastLenght = m_lastString.Length;
            
            if( currentLenght > lastLenght )
            {
                m_deviceInput.SendKeyboardText(text.Substring(lastLenght, currentLenght - lastLenght));
            }
            else if( currentLenght < lastLenght )
            {
                m_deviceInput.SendKeyboardVirtualKey(Eden.EVirtualKey.Back);
            }
            
            m_lastString = text;
        }


        IEnumerator co_show(bool show)
        {
            Vector3 start = m_show.transform.position;
            Vector3 end = start;

            if (show)
            {
                start.x = 0;
            }
            else
            {
                start.x = start.x - m_options.transform.position.x;
            }

            float time = 0;
            float delta = 0;
            
            while (true)
            {
                delta = time / 0.25f;
                if (delta > 1) delta = 1;
                
                m_show.transform.position = Vector3.Lerp(end, start, delta);
                
                time += Time.deltaTime;
                
                if (delta == 1) break;
                
                yield return null;
            }
        }
    }
}
