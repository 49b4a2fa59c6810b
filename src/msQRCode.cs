using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using ZXing;

/// <summary>
/// Reads QR codes from the camera of camController: while the camera plays, a snapshot is taken
/// every half second and decoded off the main thread; each new text found is handed to
/// onQRCodeDecoded on the main thread.
/// </summary>
public class msQRCode : MonoBehaviour
{
    public syvelinIGui3dCameraSnapshotProController camController;
    public msQRCodeDecodingEvent onQRCodeDecoded;

    const float ScanInterval = 0.5f;
    float _nextScan;
    Task<string> _decoding;
    string _lastText;

    void Update()
    {
        if (_decoding != null)
        {
            if (!_decoding.IsCompleted) return;
            string text = _decoding.Status == TaskStatus.RanToCompletion ? _decoding.Result : null;
            _decoding = null;
            if (!string.IsNullOrEmpty(text) && text != _lastText)
            {
                _lastText = text;
                if (onQRCodeDecoded != null) onQRCodeDecoded(text);
            }
        }

        if (camController == null || !camController.isInPlay || Time.realtimeSinceStartup < _nextScan) return;
        _nextScan = Time.realtimeSinceStartup + ScanInterval;

        Texture2D snapshot = camController.GetSnapshot(true);
        if (snapshot == null) return;
        int width = snapshot.width, height = snapshot.height;
        Color[] pixels = snapshot.GetPixels();
        Destroy(snapshot);
        _decoding = Task.Run(() => Decode(pixels, width, height));
    }

    /// <summary>
    /// Texture rows run bottom-up, so they are copied top-down into the RGBA buffer ZXing reads.
    /// </summary>
    static string Decode(Color[] pixels, int width, int height)
    {
        byte[] rgba = new byte[width * height * 4];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                Color c = pixels[(height - 1 - y) * width + x];
                int i = (y * width + x) * 4;
                rgba[i] = (byte)(c.r * 255);
                rgba[i + 1] = (byte)(c.g * 255);
                rgba[i + 2] = (byte)(c.b * 255);
                rgba[i + 3] = (byte)(c.a * 255);
            }
        }
        BarcodeReaderGeneric reader = new BarcodeReaderGeneric();
        reader.Options.PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.QR_CODE };
        reader.Options.TryHarder = true;
        Result result = reader.Decode(new RGBLuminanceSource(rgba, width, height, RGBLuminanceSource.BitmapFormat.RGBA32));
        return result != null ? result.Text : null;
    }
}
