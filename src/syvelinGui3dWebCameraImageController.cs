/*
 * Shows a live webcam picture in a 3D GUI panel, scaled to the panel width, with top and bottom
 * bars sized from visibleArea. onAwake builds the panel, a text item and three button children:
 * image, top bar and bottom bar. Resize creates the WebCamTexture, Play and Stop control it, and
 * onUpdate attaches it to the image mesh once the camera delivers a frame. update_presentation
 * lays out image and bars on size, screen or texture change, and CreateTexture2D copies current
 * camera pixels, optionally only the visible band.
 */
using UnityEngine;
using syvelin.Unity;
using syvelin;

public class syvelinGui3dWebCameraImageController:syvelinIGui3dWebCameraImageController, syvelinIGui3dBaseController
{
		private MonoBehaviour _behaviour;
	
		private syvelinIGui3dButtonController _btnWebImage;
		private syvelinIGui3dButtonController _btnTop;
		private syvelinIGui3dButtonController _btnBottom;
		private WebCamTexture _webCamTexture;
		/// <summary>
		/// Only y is used: the panel height left uncovered between the bars and the band height
		/// copied by CreateTexture2D.
		/// </summary>
		private Vector2 _visibleArea = Vector2.zero;
	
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
	
		public void onAwake(MonoBehaviour behaviour)
		{
			_behaviour = behaviour;
			GameObject oObj = _behaviour.gameObject;
			
			_baseItem = new syvelinGui3dItem();
			_baseItem.Init(oObj, oObj.GetComponent<BoxCollider>(), this);
			
			// Bg
			_baseItem.mesh.isTrasparent = true;
			
			_baseItem.onScreenChangedCallback += onScreenChanged;
			_baseItem.onLayerChangedCallback += onLayerChanged;
			_baseItem.onSizeChangedCallback += onSizeChanged;
			
			_baseItem.mesh.Update();
	
			// Webview
			_textItem = new syvelinGui3dMeshText();
			_textItem.Init();
			_textItem.editable = false;
			_textItem.gameObject.transform.parent = oObj.transform;
			_textItem.gameObject.transform.localPosition = new Vector3(0, 0, -0.01f);
			
			_btnWebImage = syvelinGui3dSystem.Create3dButton().syvelinController;
			_btnWebImage.item.name = "_btnWebImage";
			_btnWebImage.item.mesh.color = Color.black;
			_btnWebImage.item.transform.parent = oObj.transform;
			_btnWebImage.item.transform.localPosition = new Vector3(0, 0, -0.02f);

			_btnTop = syvelinGui3dSystem.Create3dButton().syvelinController;
			_btnTop.item.name = "_btnTop";
			_btnTop.item.transform.parent = oObj.transform;
			_btnTop.item.transform.localPosition = new Vector3(0, 0, -0.03f);
			
			_btnBottom = syvelinGui3dSystem.Create3dButton().syvelinController;
			_btnBottom.item.name = "_btnBottom";
			_btnBottom.item.transform.parent = oObj.transform;
			_btnBottom.item.transform.localPosition = new Vector3(0, 0, -0.03f);
		}

		public void onUpdate()
		{
			// No camera texture exists until Resize is called, so updates do nothing before that.
			if (_webCamTexture == null) {
				return;
			}
			
			if (_webCamTexture.isPlaying && _webCamTexture.didUpdateThisFrame) {
				// The comparison attaches a texture once; after Resize creates a new one, it is
				// attached on its first updated frame.
				if (_btnWebImage.item.mesh.textureWebCam != _webCamTexture) {
					on_webcam_texture_view();
				}
			}
		}
		
		public void onDestroy()
		{
			_baseItem.Term();

			destroy_webtexture();
		}
		
		public void Update()
		{
			update_presentation();
		}
		
		public Vector2 visibleArea
		{
			get { return _visibleArea; }
			set { _visibleArea = value; }
		}
		
		public Color colorBars
		{
			get { return _btnTop.item.mesh.color; }
			// The getter reads the top bar only; the setter keeps both bars the same color.
			set { _btnTop.item.mesh.color = _btnBottom.item.mesh.color = value; }
		}
		
		public bool isPlaying
		{
			get { return _webCamTexture != null && _webCamTexture.isPlaying; }
		}
		
		public void Play()
		{
			if (_webCamTexture != null && !_webCamTexture.isPlaying) {
				_webCamTexture.Play();
			}
		}
		
		public void Stop()
		{
			if (_webCamTexture != null && _webCamTexture.isPlaying) {
				_webCamTexture.Stop();
			}
		}
		
		public void Resize(int w, int h, int fps = 15)
		{
			// Resize replaces the camera texture and keeps its playing state; the new one is not
			// shown until onUpdate sees it deliver a frame.
			bool wasPlaying = isPlaying;
			destroy_webtexture();
			
			_webCamTexture = new WebCamTexture(w, h, fps);
			if (wasPlaying) {
				_webCamTexture.Play();
			}
		}
		
		public Texture2D CreateTexture2D(bool bVisibleArea = true)
		{
			Texture2D result = null;
			
			if (bVisibleArea) {
				// Needs a texture from Resize; with visible height 2, image height 4 and a 640x480
				// camera, factor 0.5 gives 240 rows starting at row 120, the centered band.
				float visibleFactor = _visibleArea.y / _btnWebImage.item.size.y;
				int width = _webCamTexture.width;
				int height = (int)(_webCamTexture.height * visibleFactor);
				int top = (int)((_webCamTexture.height - height) * 0.5f);
				
				Color[] pixels = _webCamTexture.GetPixels(0, top, width, height);
				result = new Texture2D(width, height, TextureFormat.RGB24, false);
				result.SetPixels(pixels);
				result.Apply();
			} else {
				// The full copy uses Texture2D's default format, RGBA32 with mipmaps, unlike the
				// RGB24 band copy.
				result = new Texture2D(_webCamTexture.width, _webCamTexture.height);
				result.SetPixels(_webCamTexture.GetPixels());
				result.Apply();
			}
			
			return result;
		}
		
		private void onScreenChanged(float w, float h)
		{
			update_presentation();
		}

		private void onLayerChanged(GameObject oObj, int previousLayer)
		{
			_textItem.gameObject.layer = _btnTop.item.layer = _btnBottom.item.layer =
				_btnWebImage.item.layer = oObj.layer;
		}
		
		private void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
		{
			update_presentation();
		}
	
		private void on_webcam_texture_view()
		{
			_btnWebImage.item.mesh.textureWebCam = _webCamTexture;
			_btnWebImage.item.mesh.color = Color.white;
			
			update_presentation();
		}
	
		private void destroy_webtexture()
		{
			if (_webCamTexture == null) {
				return;
			}
			
			_webCamTexture.Stop();
			GameObject.Destroy(_webCamTexture);
			// Clearing the field keeps isPlaying, Play, Stop and onUpdate from touching the
			// destroyed texture.
			_webCamTexture = null;
		}
		
		private void update_presentation()
		{
			_baseItem.mesh.Update();
			
			// txt
			_textItem.containerSize = _baseItem.size;
			_textItem.offset = new Vector3(_baseItem.mesh.cornerRadius, -_baseItem.mesh.cornerRadius, 0);
			_textItem.Update();
	
			// mesh web
			_btnWebImage.item.size = _baseItem.size;

			Vector3 newSize = _btnWebImage.item.size;
			
			if (_webCamTexture != null) {
				// After LetterBox the size is scaled so its width equals the panel width, up to
				// float rounding; a 4x3 panel with a 3x3 result becomes 4x4, so the y branch
				// normally applies, here y = 0.5, centering the image vertically.
				newSize = syvelinMathUtility.LetterBox(_btnWebImage.item.size, new Vector3(_webCamTexture.width, 
					_webCamTexture.height));
				
				float wFactor = _baseItem.size.x / newSize.x;
				newSize.x *= wFactor;
				newSize.y *= wFactor;
			}
			
			_btnWebImage.item.size = newSize;
			
			Vector3 imgPos = Vector3.zero;
			imgPos.z = _btnWebImage.item.gameObject.transform.localPosition.z;
			if (newSize.x != _baseItem.size.x) {
				imgPos.x = (_baseItem.size.x - newSize.x) * 0.5f;
			} else {
				imgPos.y = (_baseItem.size.y - newSize.y) * -0.5f;
			}
			
			_btnWebImage.item.gameObject.transform.localPosition = imgPos;
			
			Vector3 pos = _btnWebImage.item.transform.localPosition;
			// maskHeight is half the panel height outside the visible band. With panel height 3,
			// visible 2 and image y 0.5, the top bar starts at 0.5 with height 1, ending 0.5 below
			// the panel top; the bottom bar sits at -2.5 with the same height, reaching the image
			// bottom at -3.5.
			float maskHeight = (_baseItem.size.y - _visibleArea.y) * 0.5f;
	
			imgPos = _btnTop.item.transform.localPosition;
			imgPos.y = pos.y;
			_btnTop.item.transform.localPosition = imgPos;
			_btnTop.item.size = new Vector3(_baseItem.size.x, maskHeight + pos.y, 0);
			
			
			imgPos.y = -(_baseItem.size.y - _btnTop.item.size.y + pos.y);
			_btnBottom.item.gameObject.transform.localPosition = imgPos;
			_btnBottom.item.size = _btnTop.item.size;
		}
}
