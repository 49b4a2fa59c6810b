using UnityEngine;

/// <summary>
/// Easy web cam.
/// </summary>
public interface IEasyWebCam
{
    /// <summary>
    /// Gets the web cam preview.
    /// </summary>
    /// <value>The web cam preview.</value>
    Texture2D WebCamPreview { get; }
    /// <summary>
    /// Preview size requested from the camera; setPreviewResolution sets both values in a single
    /// call.
    /// </summary>
    int previewWidth { get; set; }
    int previewHeight { get; set; }

    /// <summary>
    /// Gets a value indicating whether this <see cref="EasyWebCam"/> is playing.
    /// </summary>
    /// <value><c>true</c> if is playing; otherwise, <c>false</c>.</value>
    bool IsPlaying { get; }

    /// <summary>
    /// Called before Play so the camera is ready to start.
    /// </summary>
    void Init();

    /// <summary>
    /// Play this instance.
    /// </summary>
    void Play();

    /// <summary>
    /// Stop this instance.
    /// </summary>
    void Stop();

    /// <summary>
    /// Updates the image.
    /// </summary>
    void UpdateImage();

    /// <summary>
    /// Sets the preview resolution.
    /// </summary>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    void setPreviewResolution(int width, int height);

    /// <summary>
    /// Takes the photo.
    /// </summary>
    void TakePhoto();

    /// <summary>
    /// Sets the focus mode.
    /// </summary>
    /// <param name="paramode">Paramode.</param>
    void setFocusMode(int paramode);

    /// <summary>
    /// Sets the flash mode.
    /// </summary>
    /// <param name="paramode">Paramode.</param>
    void setFlashMode(int paramode);

    /// <summary>
    /// Sets the torch mode.
    /// </summary>
    /// <param name="paramode">Paramode.</param>
    void setTorchMode(bool paramode);

    /// <summary>
    /// Sets the orientation.
    /// </summary>
    /// <param name="paramode">Paramode.</param>
    void setOrientation(int paramode);

    /// <summary>
    /// Gets the enter frame.
    /// </summary>
    /// <returns>The enter frame.</returns>
    int getEnterFrame();

    /// <summary>
    /// Determines if is camera usable.
    /// </summary>
    /// <returns><c>true</c> if is camera usable; otherwise, <c>false</c>.</returns>
    bool isCameraUsable();

    /// <summary>
    /// Handles the pause state of the application.
    /// </summary>
    void OnPause(bool paused);

    /// <summary>
    /// Release this instance.
    /// </summary>
    void Release();

    /// <summary>
    /// Switches the camera.
    /// </summary>
    void SwitchCamera(int mode);

    /// <summary>
    /// Asks the camera to refocus after a tap on the preview.
    /// </summary>
    void tapFocus();
}
