/*
 * Static helpers that build camera and GUI objects under a given parent transform. The camera
 * methods share CreateCamera for the bare GameObject, then set projection, clear mode and
 * viewport. When the layer is non-negative, they move that layer out of the main camera and into
 * the new one, and the Pro variants add a syvelin camera component on top. Most GUI methods make a
 * named child object with a flat 1x1 BoxCollider, add one syvelin component and set its controller
 * item's layer. The EVE methods create static objects for EveScene or EveClient, and CreateMenu
 * wraps a menu created by syvelinGui3dSystem.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace syvelin.Unity
{
    public class Factory
    {
        #region Camera Views
        /// <summary>
        /// Builds the orthographic camera first, then adds the syvelin component to the same
        /// GameObject and returns that component. The plain Camera stays reachable through its
        /// gameObject.
        /// </summary>
        public static syvelinGui3dOrthogonalCameraPro CreateOrthographicCameraPro(Transform parent , int layerID=-1 , float depth = 1) 
        {
            Camera camera = CreateOrthographicCamera(parent, layerID, depth);
            return camera.gameObject.AddComponent<syvelinGui3dOrthogonalCameraPro>();
        }
        /// <summary>
        /// Same two-step build as the orthographic variant, on a perspective camera.
        /// </summary>
        public static syvelinGui3dPerspectiveCameraPro CreatePerspectiveCameraPro(Transform parent, int layerID = -1, float depth = 1)
        {
            Camera camera = CreatePerspectiveCamera(parent, layerID, depth);
            return camera.gameObject.AddComponent<syvelinGui3dPerspectiveCameraPro>();
        }
        /// <summary>
        /// Camera for flat overlays: orthographic, clearing depth only, and, when a layer is given,
        /// the only camera drawing that layer.
        /// </summary>
        public static UnityEngine.Camera CreateOrthographicCamera(Transform parent,int layerID = -1, float depth = 1)
        {
            Camera camera = Factory.CreateCamera(parent);
            GameObject obj = camera.gameObject;
            // Set after parenting, and position is in world space, so the camera sits at world (0,
            // 0, -100) whatever the parent's placement. With no rotation it faces +z toward
            // content at z = 0.
            camera.transform.position = new Vector3(0, 0, -100);
            camera.orthographic = true;
            // Half the view height in world units, so the visible area spans y from -1 to 1 around
            // the camera, and its width scales with the screen aspect ratio.
            camera.orthographicSize = 1;
            // Clears only the depth buffer, so whatever cameras with lower depth drew stays
            // visible underneath; for the same reason backgroundColor has no effect in this mode.
            camera.clearFlags = CameraClearFlags.Depth;
            camera.backgroundColor = UnityEngine.Color.black;
            camera.rect = new Rect(0, 0, 1, 1);
            // Higher depth renders later and draws on top; the default 1 places this camera after
            // one at the usual main-camera depth of -1.
            camera.depth = depth;
            camera.useOcclusionCulling = false;
            camera.allowHDR = false;
            camera.allowMSAA = true;

            // The default -1 means no layer: the camera keeps Unity's default culling mask and the
            // main camera is left untouched.
            if (layerID > -1)
            {
                obj.layer = layerID;
                // One bit per layer: layer 8 gives a mask of 256, so this camera draws only
                // objects on layer 8. Unity layers run from 0 to 31.
                camera.cullingMask = 1 << layerID;
                if (Camera.main != null)
                {
                    // Clears that bit from the main camera's mask so the layer is not drawn twice.
                    // With a main mask of all bits and layer 8, every bit except 256 remains.
                    // Camera.main is null when no enabled camera carries the MainCamera tag, and
                    // then nothing changes.
                    Camera.main.cullingMask &= ~(camera.cullingMask);
                }
            }
            return camera;
        }
        /// <summary>
        /// Same steps as the orthographic version except the projection; field of view is left at
        /// Unity's default.
        /// </summary>
        public static UnityEngine.Camera CreatePerspectiveCamera(Transform parent, int layerID = -1, float depth = 1)
        {
            Camera camera = Factory.CreateCamera(parent);
            GameObject obj = camera.gameObject;
            // Under perspective, distance sets apparent size: at world z -10, content at z = 0 is
            // ten units in front of the camera.
            camera.transform.position = new Vector3(0, 0, -10);
            camera.orthographic = false;
            camera.clearFlags = CameraClearFlags.Depth;
            camera.backgroundColor = UnityEngine.Color.black;
            camera.rect = new Rect(0, 0, 1, 1);
            camera.depth = depth;
            camera.useOcclusionCulling = false;
            camera.allowHDR = false;
            camera.allowMSAA = true;

            if (layerID > -1)
            {
                obj.layer = layerID;
                camera.cullingMask = 1 << layerID;
                if (Camera.main != null)
                {
                    Camera.main.cullingMask &= ~(camera.cullingMask);
                }
            }
            return camera;
        }
        /// <summary>
        /// Shared by both camera builders. It creates a named GameObject under parent, or at the
        /// scene root when parent is null, and adds a Camera with Unity's defaults.
        /// </summary>
        public static UnityEngine.Camera CreateCamera(Transform parent)
        {
            GameObject container = new GameObject("syvelin.Unity.Camera")
            {
                transform = { parent = parent }
            };
            return container.AddComponent<UnityEngine.Camera>();
        }
        #endregion

        #region Gui
        /// <summary>
        /// Bare GUI placeholder: a named child with a 1x1 collider of zero depth and no syvelin
        /// component.
        /// </summary>
        public static GameObject CreateObject(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Object")
            {
                transform = { parent = parent }
            };
            // Zero thickness along z gives a flat square in the XY plane that raycasts can hit;
            // scaling the object scales the clickable area with it.
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            return container;
        }
        /// <summary>
        /// Template for nearly every GUI builder below: parent, flat collider, one syvelin
        /// component, then the layer. The caller gets the component and reaches the GameObject
        /// through it.
        /// </summary>
        public static syvelinGui3dButtonPro CreateButton(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Button")
            {
                transform = { parent = parent }
            };
            // The collider is added first, so it already exists when AddComponent runs the
            // button's Awake on an active object.
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dButtonPro button = container.AddComponent<syvelinGui3dButtonPro>();
            // The layer goes through the component's controller item rather than container.layer,
            // and unlike the camera builders, -1 gets no special treatment here.
            button.syvelinController.item.layer = layerID;
            return button;
        }
        /// <summary>
        /// From here to CreateCanvas, each builder repeats CreateButton's steps with its own object
        /// name and component type; CreateImage360 is the one that differs.
        /// </summary>
        public static syvelinGui3dButtonMatrixPro CreateButtonMatrix(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.ButtonMatrix")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dButtonMatrixPro buttonMatrix = container.AddComponent<syvelinGui3dButtonMatrixPro>();
            buttonMatrix.syvelinController.item.layer = layerID;
            return buttonMatrix;
        }

        public static syvelinGui3dLoaderPro CreateLoader(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Loader")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dLoaderPro loader = container.AddComponent<syvelinGui3dLoaderPro>();
            loader.syvelinController.item.layer = layerID;
            return loader;
        }

        public static syvelinGui3dTitleBarPro CreateTitleBar(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.TitleBar")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dTitleBarPro titleBar = container.AddComponent<syvelinGui3dTitleBarPro>();
            titleBar.syvelinController.item.layer = layerID;
            return titleBar;
        }

        public static syvelinGui3dWindowPro CreateWindow(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Window")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dWindowPro view = container.AddComponent<syvelinGui3dWindowPro>();
            view.syvelinController.item.layer = layerID;
            return view;
        }

        public static syvelinGui3dYearCalendarPro CreateYearCalendar(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.YearCalendar")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dYearCalendarPro calender = container.AddComponent<syvelinGui3dYearCalendarPro>();
            calender.syvelinController.item.layer = layerID;
            return calender;
        }

        public static syvelinGui3dNumericPadPro CreateNumbericPad(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.NumericPad")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dNumericPadPro numericPad = container.AddComponent<syvelinGui3dNumericPadPro>();
            numericPad.syvelinController.item.layer = layerID;
            return numericPad;
        } // public static syvelinGui3dNumericPadPro CreateNumbericPad (...

        public static syvelinGui3dDaysPro CreateDays(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Days")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dDaysPro days = container.AddComponent<syvelinGui3dDaysPro>();
            days.syvelinController.item.layer = layerID;
            return days;
        }

        public static syvelinGui3dLineBorderPro CreateLineBorder(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.LineBorder")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dLineBorderPro lineBorder = container.AddComponent<syvelinGui3dLineBorderPro>();
            lineBorder.syvelinController.item.layer = layerID;
            return lineBorder;
        }

        public static syvelinGui3dEventPro CreateEvent(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Event")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dEventPro veventeNumPad = container.AddComponent<syvelinGui3dEventPro>();
            veventeNumPad.syvelinController.item.layer = layerID;
            return veventeNumPad;
        }

        public static syvelinGui3dEventSummaryPro CreateEventSummary(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.EventSummary")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dEventSummaryPro eventSummary = container.AddComponent<syvelinGui3dEventSummaryPro>();
            eventSummary.syvelinController.item.layer = layerID;
            return eventSummary;
        }

        public static syvelinGui3dTabPro CreateTab(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Tab")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dTabPro tab = container.AddComponent<syvelinGui3dTabPro>();
            tab.syvelinController.item.layer = layerID;
            return tab;
        }

        public static syvelinGui3dYearTimerCalendarPro CreateYearTimerCalendar(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.YearTimerCalendar")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dYearTimerCalendarPro calender = container.AddComponent<syvelinGui3dYearTimerCalendarPro>();
            calender.syvelinController.item.layer = layerID;
            return calender;
        }

        public static syvelinGui3dTimerPro CreateTimer(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Timer")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dTimerPro timer = container.AddComponent<syvelinGui3dTimerPro>();
            timer.syvelinController.item.layer = layerID;
            return timer;
        }

        /// <summary>
        /// Returns syvelinGui3dList, the only type in this group without the Pro suffix;
        /// construction is otherwise identical.
        /// </summary>
        public static syvelinGui3dList CreateList(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.List")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dList lst = container.AddComponent<syvelinGui3dList>();
            lst.syvelinController.item.layer = layerID;
            return lst;
        }

        public static syvelinGui3dLoginPro CreateLogin(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Login")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dLoginPro loginPro = container.AddComponent<syvelinGui3dLoginPro>();
            loginPro.syvelinController.item.layer = layerID;
            return loginPro;
        }

        public static syvelinGui3dScrollBarPro CreateScrollBar(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.ScrollBar")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dScrollBarPro scrollbar = container.AddComponent<syvelinGui3dScrollBarPro>();
            scrollbar.syvelinController.item.layer = layerID;
            return scrollbar;
        }

        public static syvelinGui3dDropDownPro CreateDropDown(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.DropDown")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dDropDownPro dropDown = container.AddComponent<syvelinGui3dDropDownPro>();
            dropDown.syvelinController.item.layer = layerID;
            return dropDown;
        }

        public static syvelinGui3dDropDownItemPro CreateDropDownItem(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.DropDownItem")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dDropDownItemPro dropDownItem = container.AddComponent<syvelinGui3dDropDownItemPro>();
            dropDownItem.syvelinController.item.layer = layerID;
            return dropDownItem;
        } // public static syvelinGui3dDropDownItemPro CreateDropDownItem        

        public static syvelinGui3dMessageBoxPro CreateMessageBox(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.MessageBox")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dMessageBoxPro messageBox = container.AddComponent<syvelinGui3dMessageBoxPro>();
            messageBox.syvelinController.item.layer = layerID;
            return messageBox;
        }

        public static syvelinGui3dResizePro CreateResize(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Resize")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dResizePro resize = container.AddComponent<syvelinGui3dResizePro>();
            resize.syvelinController.item.layer = layerID;
            return resize;
        }

        public static syvelinGui3dImagePro CreateImage(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Image")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dImagePro image = container.AddComponent<syvelinGui3dImagePro>();
            image.syvelinController.item.layer = layerID;
            return image;
        }

        public static syvelinGui3dSliderPro CreateSlider(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Slider")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dSliderPro slider = container.AddComponent<syvelinGui3dSliderPro>();
            slider.syvelinController.item.layer = layerID;
            return slider;
        }
                
        public static syvelinGui3dColorPro CreateColor(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Color")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dColorPro color = container.AddComponent<syvelinGui3dColorPro>();
            color.syvelinController.item.layer = layerID;
            return color;
        }

        public static syvelinGui3dTextPro CreateText(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Text")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dTextPro text = container.AddComponent<syvelinGui3dTextPro>();
            text.syvelinController.item.layer = layerID;
            return text;
        }

        public static syvelinGui3dCameraSnapshotPro CreateCameraSnapshot(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.CameraSnapshot")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dCameraSnapshotPro cameraSnapshot = container.AddComponent<syvelinGui3dCameraSnapshotPro>();
            cameraSnapshot.syvelinController.item.layer = layerID;
            return cameraSnapshot;
        }

        public static syvelinGui3dBarGraphPro CreateBarGraph(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.BarGraph")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dBarGraphPro barGraph = container.AddComponent<syvelinGui3dBarGraphPro>();
            barGraph.syvelinController.item.layer = layerID;
            return barGraph;
        }

        public static syvelinGui3dChartPro CreateChart(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Chart")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dChartPro chart = container.AddComponent<syvelinGui3dChartPro>();
            chart.syvelinController.item.layer = layerID;
            return chart;
        }

        public static syvelinGui3dCharStencilPro CreateStencilChart(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.StencilChart")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dCharStencilPro stecilChart = container.AddComponent<syvelinGui3dCharStencilPro>();
            stecilChart.syvelinController.item.layer = layerID;
            return stecilChart;
        }

        public static syvelinGui3dVideoStreamPro CreateVideoStream(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.VideoSteram")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dVideoStreamPro streamVideo = container.AddComponent<syvelinGui3dVideoStreamPro>();
            streamVideo.syvelinController.item.layer = layerID;
            return streamVideo;
        }

        /// <summary>
        /// Unlike the other GUI builders, the layer is set directly on the GameObject in the
        /// initializer, no collider is added, and the component is returned as added.
        /// </summary>
        public static syvelinGui3dImage360Pro CreateImage360(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Image360")
            {
                layer = layerID,
                transform = { parent = parent }
            };
            return container.AddComponent<syvelinGui3dImage360Pro>();
        }

        public static syvelinGui3dCanvasPro CreateCanvas(Transform parent, int layerID)
        {
            GameObject container = new GameObject("syvelin.Unity.Canvas")
            {
                transform = { parent = parent }
            };
            container.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            syvelinGui3dCanvasPro canvas = container.AddComponent<syvelinGui3dCanvasPro>();
            canvas.syvelinController.item.layer = layerID;
            return canvas;
        }
        #endregion

        #region EVE
        /// <summary>
        /// Static scene host, at the scene root by default. AddComponent runs EveScene's Awake at
        /// once on an active object, so the returned component already has its EveClient beside it
        /// and its callbacks wired.
        /// </summary>
        public static EveScene CreateEveScene(Transform parent = null)
        {
            EveScene container = new GameObject("syvelin.Unity.EveScene")
            {
                isStatic = true,
                transform = { parent = parent }
            }.AddComponent<EveScene>();
            return container;
        }

        /// <summary>
        /// Bare client without EveScene, so none of the scene-building callbacks are attached; the
        /// caller subscribes to what it needs.
        /// </summary>
        public static EveClient CreateEveClient(Transform parent = null)
        {
            EveClient container = new GameObject("syvelin.Unity.EveClient")
            {
                isStatic = true,
                transform = { parent = parent }
            }.AddComponent<EveClient>();
            return container;
        }
        #endregion

        #region Free Interface
        /// <summary>
        /// The menu is created by syvelinGui3dSystem, then reparented and renamed; setting
        /// transform.parent keeps its world position.
        /// </summary>
        public static syvelinIGui3dMenuProController CreateMenu(Transform parent = null, bool isViewPort=false)
        {
            syvelinIGui3dMenuProController container = syvelinGui3dSystem.Create3dMenuPro().syvelinController;
            container.item.transform.parent = parent;
            container.item.name = "syvelin.Unity.Menu";
            return container;
        }
        #endregion
    }
}
