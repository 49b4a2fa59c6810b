/*
 * Shows a network JPEG or MJPEG stream as an image item. An inner image controller, set to
 * letterbox on black, supplies the item, text and depth. Setting url and format does nothing by
 * itself; Start stops any running stream, then starts the one matching format. Each onUpdate
 * decodes at most one dequeued frame into a texture, refreshes the image and clears the stream's
 * queue. onEnable creates the texture before starting, and onDisable releases it and stops.
 */
using UnityEngine;
using System.Net.Sockets;

using syvelin;
using syvelin.Video;
using syvelin.Unity;

public class syvelinGui3dVideoStreamProController : syvelinIGui3dVideoStreamProController
{
	//////////////////////////////////////////////////////////////////////////////// from syvelinIGui3dAbstractProController
	public syvelinIGui3dItem item
	{
		get {
			return _image.item;
		}
	}
	public syvelinIGui3dMeshText text
	{
		get {
			return _image.text;
		}
	}
	public float zHeight
	{
		get {
			return _zHeight;
		}
	}
	public void Update()
	{
		update_presentation();
	}

	//////////////////////////////////////////////////////////////////////////////// from syvelinIGui3dComputedPro
	public string url
	{
		get { return _url; }
		set { _url = value; }
	}
	public string format
	{
		get { return _format; }
		set { _format = value; }
	}
	public void Start()
	{
		// Stopping first lets Start be called again to restart. A null url then leaves everything
		// stopped, and a format other than "jpeg" or "mjpeg" starts nothing.
		Stop();
		if (_url == null)
			return;

		if (_format == "jpeg") {
			// Stream objects are created once and reused across restarts with the same format; only the source changes.
			_mjpegStream = null;
			if (_imageStream == null) {
				_imageStream = new ImageStream();
				_imageStream.onErrorCallback = new ImageStream.PtrOnErrorCallback(onImageError);
			}
			_imageStream.source = _url;
			// Connections are made over IPv4 only.
			_imageStream.Start(AddressFamily.InterNetwork);
		}
		else if (_format == "mjpeg") {
			_imageStream = null;
			if (_mjpegStream == null) {
				_mjpegStream = new MjpegStream();
				_mjpegStream.onErrorCallback = new MjpegStream.PtrOnErrorCallback(onMjpegError);
			}
			_mjpegStream.source = _url;
			_mjpegStream.Start(AddressFamily.InterNetwork);
		}
	}
	public void Stop()
	{
		_bFirstFrameDone = false;
		if (_mjpegStream != null) {
			_mjpegStream.Stop();
		}
		if (_imageStream != null) {
			_imageStream.Stop();
		}
	}

	//////////////////////////////////////////////////////////////////////////////// from syvelinIGui3dAbstractProController
	public void onAwake(MonoBehaviour behaviour)
	{
		_image = new syvelinGui3dImageProController();
		_image.onAwake(behaviour);
		_image.letterBox = true;
		_image.backgroundColor = Color.black;
		_zHeight = _image.zHeight;
	}
	public void onStart() {}
	public void onUpdate()
	{
		if (_mjpegStream != null) {
			byte[] data = _mjpegStream.DequeueFrame();
			if (data != null) {
				// LoadImage decodes the bytes and resizes the texture to the frame, so the 0 by 0
				// texture from create_resource takes the stream's size on the first frame.
				_canvas.LoadImage(data);
				update_presentation();

				data = null;

				if (!_bFirstFrameDone) {
					_bFirstFrameDone = true;
				}
			}
			// The queue is emptied after each dequeue, so at most one frame is shown per Update
			// and any others waiting are dropped.
			_mjpegStream.DeleteAllFrames();
		}
		else if (_imageStream != null) {
			byte[] data = _imageStream.DequeueFrame();
			if (data != null) {
				_canvas.LoadImage(data);
				update_presentation();

				data = null;

				if (!_bFirstFrameDone) {
					_bFirstFrameDone = true;
				}
			}
			_imageStream.DeleteAllFrames();
		}
	}
	public void onDestroy()
	{
		Stop();
		destroy_resource();
		_image.onDestroy();
		_image = null;
	}
	public void onEnable()
	{
		create_resource();
		Start();
	}
	public void onDisable()
	{
		destroy_resource();
		Stop();
	}

	//////////////////////////////////////////////////////////////////////////////// event handlers
	private void onMjpegError(IMjpegStream sender, object info)
	{
	}
	private void onImageError(IImageStream sender, object info) 
	{
	}

	//////////////////////////////////////////////////////////////////////////////// private
	private void create_resource()
	{
		// The zero size is replaced by the first decoded frame; no mipmaps are kept.
		_canvas = new Texture2D(0, 0, TextureFormat.RGB24, false);
		_image.image = _canvas;
	}
	private void destroy_resource()
	{
		_image.image = null;
		// The image is detached first so it no longer refers to the texture being destroyed.
		GameObject.Destroy(_canvas);
		if (_mjpegStream != null)
			_mjpegStream.DeleteAllFrames();
	}
	private void update_presentation()
	{
		_image.Update();
	}

	//////////////////////////////////////////////////////////////////////////////// private members
	private syvelinGui3dImageProController _image = null;
	private float _zHeight = 0f;
	private bool	_bFirstFrameDone = false;
	private MjpegStream _mjpegStream = null;
	private ImageStream _imageStream = null;
	private Texture2D _canvas = null;

	private string _url = "";
	private string _format = "";
}
