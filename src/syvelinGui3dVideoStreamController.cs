/*
 * Shows a network camera picture inside a 3D GUI panel, either by repeating single HTTP image
 * requests ("jpeg") or from a continuous MJPEG stream ("mjpeg"). onAwake builds the background,
 * text, image quad and a spinning loader as children of the panel. Start stops any earlier source
 * and opens the chosen one. onUpdate, run each frame, copies the newest image into the image
 * texture, hides the loader and fires the first-frame callback once, and in jpeg mode issues the
 * next request at once. update_presentation fits the image and centers the loader after frames,
 * size or screen changes.
 */
using System;
using syvelin.Unity;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using syvelin;
using syvelin.Video;

public class syvelinGui3dVideoStreamController:syvelinIGui3dVideoStreamController, syvelinIGui3dBaseController
{
		private string _url = "";
		private string _format = "";
		
		/// <summary>
		/// These are rebuilt by build_http_get from the URL before each follow-up jpeg request; the
		/// host, port, path, user and password fields hold its parsed parts.
		/// </summary>
		private string _strAuthInfo = "";
		private string _strUrlNoAuth = "";
		
		private string _strHost = "";
		private ushort _usPort = 80;
		private string _strUrl = "";
		private string _strUser = "";
		private string _strPassword = "";
		
		// region BLRI_GUI3D_BASE_CONTROLLER

		private syvelinGui3dItem _baseItem;
		private syvelinGui3dMeshText _textItem;
	
		public syvelinIGui3dItem item
		{
			get { return _baseItem; }
		}

		public syvelinIGui3dMeshText text
		{
			get { return _textItem; }
		}
	
		public float zHeight
		{	
			get { return 0; }
		}
		
		// endregion
		
		// region BLRI_GUI3D_VIDEO_STREAM_CONTROLLER

		private syvelinIGui3dLoaderProController _loader;
		private syvelinIGui3dBackgroundController _image;
		/// <summary>
		/// Cleared by Stop, so the loader hides and the first-frame callback fires once per Start.
		/// </summary>
		private bool _bFirstFrameDone;
		private syvelin.Video.MjpegStream _mjpeg;
		private WWW _www;
		private syvelinVideoStreamOnStartCallback _onStartCallback;
		private syvelinVideoStreamOnFirstFrameCallback _onFirstFrameCallback;
		
		public syvelinIGui3dLoaderProController loader
		{
			get { return _loader; }
		}

		public syvelinIGui3dBackgroundController image
		{
			get { return _image; }
		}

		public string url
		{
			get { return _url; }
			set { _url = value;	}
		}
		
		public string format
		{
			get { return _format;} 
			set { _format = value;}
		}

		public syvelinVideoStreamOnStartCallback onStart
		{
			get { return _onStartCallback;}
			set { _onStartCallback = value;}
		}

		public syvelinVideoStreamOnFirstFrameCallback onFirstFrameCallback
		{
			get { return _onFirstFrameCallback;}
			set { _onFirstFrameCallback = value;}
		}
		
		public void Start()
		{
			// Stopping first resets the first-frame flag, stops a running MJPEG stream and
			// releases any pending request.
			Stop();
			
			// Only null is rejected; any other value, empty included, is used as given.
			if (_url == null) {
				return;
			}
				
			if (_format == "jpeg") {
			
				// The MJPEG object is dropped here because onUpdate checks _mjpeg before _www and
				// would otherwise never poll the jpeg request.
				if (_mjpeg != null) {
					_mjpeg.onErrorCallback -= mjpeg_onError;
					_mjpeg = null;
				}
			
				// The first request uses _url as given; build_http_get and the auth header are
				// only applied to the follow-up requests made in onUpdate.
				if (_www == null) {
					_www = new WWW(_url);
					_loader.item.Show(true);
					
					if (_onStartCallback != null) {
						_onStartCallback(this);
					}
					
				}
			
			} else if (_format == "mjpeg") {
			
				// The stream object is reused across restarts, and the error handler is attached
				// only on creation so it is never added twice.
				if (_mjpeg == null) {
					_mjpeg = new syvelin.Video.MjpegStream();
					_mjpeg.onErrorCallback += mjpeg_onError;
				} 
				
				_mjpeg.source = _url;
				_mjpeg.Start(AddressFamily.InterNetwork);
				
				_loader.item.Show(true);
				
				if (_onStartCallback != null) {
					_onStartCallback(this);
				}
			}
		}
		
		public void Stop()
		{
			_bFirstFrameDone = false;
			
			if (_mjpeg != null) {
				_mjpeg.Stop();
			}
			
			if (_www != null) {
				// A finished request is disposed; an unfinished one only has its reference
				// cleared, so onUpdate stops polling it.
				if (_www.isDone) {
					_www.Dispose();
					_www = null;
				} else {
					_www = null;
				}
			}
		}
		
		public void Update()
		{
			update_presentation();
		}
	
		public void onAwake(GameObject oObj)
		{
			_baseItem = new syvelinGui3dItem();
			_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
			_baseItem.onScreenChangedCallback += onScreenChanged;
			_baseItem.onLayerChangedCallback += onLayerChanged;
			_baseItem.onSizeChangedCallback += onSizeChanged;
			
			// Bg
			_baseItem.mesh.isTrasparent = true;
			_baseItem.mesh.color = syvelinGui3dSystem.backgroundColor;
			_baseItem.mesh.cornerResolution = syvelinGui3dSystem.cornerResolutionWidget;
			_baseItem.mesh.cornerRadius = syvelinGui3dSystem.cornerRadiusWidget;
			_baseItem.mesh.Update();
			
			// Text
			_textItem = new syvelinGui3dMeshText();
			_textItem.Init();
			_textItem.gameObject.transform.parent = oObj.transform;
			// Text and image sit at local z -0.01 and the loader at -0.02, giving each child its
			// own depth step off the background.
			_textItem.gameObject.transform.localPosition = new Vector3(0, 0, -0.01f);
			
			// Image
			syvelinGui3dBackground objImageBg = syvelinGui3dSystem.Create3dBackground();
			objImageBg.gameObject.transform.parent = oObj.transform;
			objImageBg.gameObject.transform.localPosition = new Vector3(0, 0, -0.01f);
			_image = objImageBg.syvelinController;
			_image.item.isInteractive = false;
			_image.item.size = Vector3.zero;
			_image.item.mesh.color = Color.white;
			
			// need this for future "Create image resource"
			_image.item.mesh.texture = new Texture2D(0, 0, TextureFormat.RGB24, false);
			
			// Loader
			_loader = syvelinGui3dSystem.Create3dLoaderPro().syvelinController;
			_loader.item.name = "_loader";
			_loader.item.size = new Vector3(0.25f, 0.25f, 0);
			_loader.item.transform.parent = oObj.transform;
			_loader.item.transform.localPosition = new Vector3(0, 0, -0.02f);
			_loader.color = syvelinGui3dSystem.skin.warningColor;
			_loader.speed = 360;
			_loader.text.text = "...";
			_loader.Update();
			_loader.item.Show(true);
		}

		public void onUpdate()
		{
			if (_mjpeg != null) {
				// One frame is shown per update, and DeleteAllFrames then throws away anything
				// still queued, so display keeps to the newest frames instead of falling behind
				// the stream.
				byte[] d = _mjpeg.DequeueFrame();
				if (d != null) {
					_image.item.mesh.texture.LoadImage(d);
					update_presentation();
					d = null;
					
					if (_bFirstFrameDone == false) {
						_bFirstFrameDone = true;
						_loader.item.Show(false);
						
						if (_onFirstFrameCallback != null) {
							_onFirstFrameCallback(this, 1);
						}
					}
				}
				_mjpeg.DeleteAllFrames();
			} else if (_www != null) {
				// Each completed image is loaded and a new request started in the same update, so
				// jpeg mode polls as fast as responses return, at most once per frame.
				if (_www.isDone) {
					_www.LoadImageIntoTexture(_image.item.mesh.texture);
					update_presentation();
					_www.Dispose();
					_www = null;
					
					// The URL is reparsed every time; when user and password are found, the
					// request goes to the URL without credentials with a Basic Authorization
					// header, and the placeholder form field gives it a body, which makes WWW send
					// a POST.
					build_http_get(_url);
					if (string.IsNullOrEmpty(_strAuthInfo)) {
						_www = new WWW(_url);
					} else {
						WWWForm f = new WWWForm();
						f.AddField( "dummy", "field" );
						
						var authInfo = "Basic " + _strAuthInfo;
						var headers = new Dictionary<string, string>();
						headers.Add("Authorization", authInfo); 
						
						_www = new WWW(_strUrlNoAuth, f.data, headers);
					}
					
					if (_bFirstFrameDone == false) {
						_bFirstFrameDone = true;
						_loader.item.Show(false);
						
						if (_onFirstFrameCallback != null) {
							_onFirstFrameCallback(this, 1);
						}
					}
				}
			}
		}
		
		public void onDestroy()
		{
			Stop();
			
			// The texture is destroyed explicitly and the mesh reference cleared so nothing keeps
			// using the destroyed object.
			GameObject.Destroy(_image.item.mesh.texture);
			_image.item.mesh.texture = null;
			_baseItem.Term();
		}
		
		public void CreateResource()
		{
			// Supplies a fresh empty texture after DestroyResource, which destroys the old one
			// without replacing it.
			_image.item.mesh.texture = new Texture2D(0, 0, TextureFormat.RGB24, false);
		}
		
		public void DestroyResource()
		{
			GameObject.Destroy(_image.item.mesh.texture);
			if (_mjpeg != null) {
				_mjpeg.DeleteAllFrames();
			}
		}
	
		private void onScreenChanged(float w, float h)
		{
			update_presentation();
		}

		private void onLayerChanged(GameObject oObj, int previousLayer)
		{
			// Chained assignment copies the panel's layer onto text, image and loader.
			_textItem.gameObject.layer = 
			_image.item.layer =
			_loader.item.layer =
				oObj.layer;
		}
		
		private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
		{
			update_presentation();
		}
		
		private void mjpeg_onError(syvelin.Video.IMjpegStream sender, object info)
		{
		}

		private void update_presentation()
		{
			_textItem.containerSize = _baseItem.size;
			_textItem.Update();
			
			float autoWidth = 0;
			float autoHeight = 0;
			
			if (_image.item.mesh.texture != null) {
				autoWidth = _image.item.mesh.texture.width;
				autoHeight = _image.item.mesh.texture.height;

				// LetterBox gets the panel size and the texture's pixel size; its result becomes
				// the image size, and the position offsets it along whichever axis differs from
				// the panel, treating the local origin as the top-left corner with y going
				// negative downward. A 4x3 panel with a 3x3 result gives x = 0.5; a 4x2 result
				// gives y = -0.5.
				Vector3 newImageSize = syvelinMathUtility.LetterBox(_baseItem.size, new Vector3(autoWidth, autoHeight, 0));
				_image.item.mesh.size = newImageSize;
				
				Vector3 imgPos = Vector3.zero;
				imgPos.z = _image.item.gameObject.transform.localPosition.z;
				if (newImageSize.x != _baseItem.size.x) {
					imgPos.x = (_baseItem.size.x - newImageSize.x) * 0.5f;
				} else {
					imgPos.y = (_baseItem.size.y - newImageSize.y) * -0.5f;
				}
				
				_image.item.gameObject.transform.localPosition = imgPos;
				_image.item.mesh.Update();
				
				// Centers the loader: a 4x3 panel and 0.25 loader put it at (1.875, -1.375).
				imgPos.x = (_baseItem.size.x - _loader.item.size.x) * 0.5f;
				imgPos.y = (_baseItem.size.y - _loader.item.size.y) * -0.5f;
				imgPos.z = _loader.item.transform.localPosition.z;
				_loader.item.transform.localPosition = imgPos;
				_loader.Update();
				
			} else {
				// With no texture only the loader is placed, using the same centering.
				Vector3 imgPos = Vector3.zero;
				imgPos.x = (_baseItem.size.x - _loader.item.size.x) * 0.5f;
				imgPos.y = (_baseItem.size.y - _loader.item.size.y) * -0.5f;
				imgPos.z = _loader.item.transform.localPosition.z;
				_loader.item.transform.localPosition = imgPos;
				_loader.Update();
			}
		}
		
		private void build_http_get(string strSource)
		{
			try {
				_strAuthInfo = "";
				_strUrlNoAuth = "";
				
				_strHost = "";
				_usPort = 80;
				_strUrl = "";
				_strUser = "";
				_strPassword = "";

			    const string defHeader_http = "http://";
				
				int sh = strSource.IndexOf(defHeader_http, StringComparison.OrdinalIgnoreCase);
				if (sh == -1) {
					return;	
				}
				
				string hostAndPath = strSource.Substring(sh+defHeader_http.Length);
				
				sh = hostAndPath.IndexOf('/');
				if (sh == -1) {
					_strUrl = "/";
					_strHost = hostAndPath;
				} else {
					_strUrl = hostAndPath.Substring(sh);
					_strHost = hostAndPath.Substring(0, sh);
				}
				
				int authEnd = _strHost.IndexOf('@');
				if (authEnd != -1) {
					// User and password split at the first ':' of the host part; a '@' without a
					// ':' makes Substring throw, which the catch logs with auth info still empty.
					sh = _strHost.IndexOf(':');
					_strUser = _strHost.Substring(0, sh);
					_strPassword = _strHost.Substring(sh+1, authEnd-sh-1);
					_strHost = _strHost.Substring(authEnd+1);
				}
				
				sh = _strHost.IndexOf(':');
				if (sh != -1) {
					// A port that is not a number in ushort range falls back to 80.
					if (!ushort.TryParse(_strHost.Substring(sh + 1), out _usPort)) {
						_usPort = 80;
					}
					_strHost = _strHost.Substring(0, sh);
				} else {
					_usPort = 80;
				}
				
				if (string.IsNullOrEmpty(_strUser) == false && string.IsNullOrEmpty(_strPassword) == false) {
					_strAuthInfo = string.Format("{0}:{1}", _strUser, _strPassword);
					_strAuthInfo = Convert.ToBase64String(Globals.encoding.GetBytes(_strAuthInfo));
					// Credentials are stripped by plain text replacement of "user:password@" in
					// the original URL.
					_strUrlNoAuth = strSource.Replace(_strUser + ":" + _strPassword + "@", "");
				} else {
					_strUrlNoAuth = strSource;
				}
			} catch(Exception e) {
				syvelin.Console.WriteLine(e);
			}
		}		
}
