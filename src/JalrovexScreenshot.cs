/*
 * Captures a set of PNG screenshots at fixed pixel sizes from a dedicated orthographic camera when
 * the number keys 1 to 5 are pressed. Awake builds and configures the camera. Update maps each key
 * to one of five lists of screenshotData. co_TakeResolution walks the chosen list: it resizes the
 * window, waits, renders the camera into an off-screen texture of the entry's size, and writes the
 * PNG into a Screenshots folder under the current directory.
 */
using System;
using syvelin.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mutable record for one capture: the output size in pixels and the file name that is appended to
/// the Screenshots folder path.
/// </summary>
public class screenshotData
{
    private int _width;
    private int _height;
    private string _name = "";

    public screenshotData(int width, int height, string name)
    {
        _width = width;
        _height = height;
        _name = name;
    }

    public int Width
    {
        get { return _width; }
        set { _width = value; }
    }

    public int Height
    {
        get { return _height; }
        set { _height = value; }
    }

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }
}

public class JalrovexScreenshot : MonoBehaviour
{
    /// <summary>
    /// Camera created in Awake and used only by co_TakeResolution, which sets its targetTexture for
    /// each capture and clears it afterwards so the camera draws to the screen between captures.
    /// </summary>
    private Camera oCam;

    private void Awake()
    {
        oCam = Factory.CreateCamera(null);
        GameObject ref_ThisGO = oCam.gameObject;
        // Placed at z = -100 and made orthographic with size 1, the camera sees a view 2 world
        // units tall centred on the origin for every output size, while the width follows the
        // aspect ratio of the texture.
        oCam.transform.position = new Vector3(0, 0, -100);
        //Hardcoded, we set the camera to orthographic, and size 1
        oCam.orthographic = true;
        oCam.orthographicSize = 1;
        // Clears to solid black before drawing, so any area no object covers comes out black in
        // the PNG.
        oCam.clearFlags = CameraClearFlags.Color;
        oCam.backgroundColor = Color.black;
        oCam.rect = new Rect(0, 0, 1, 1);
        // Depth 1000 makes it render after every camera with a lower depth when it draws to the
        // screen.
        oCam.depth = 1000;
        oCam.useOcclusionCulling = false;
    }

    /// <summary>
    /// Entry lists for keys 1 to 5. All five lists repeat the same ten sizes and differ only in the
    /// trailing digit of each file name, 0 to 4, so captures from different keys never overwrite
    /// each other. Two entries in each list share 2048 x 2732 but have distinct names.
    /// </summary>
    private List<screenshotData> _firstScene = new List<screenshotData>()
    {
        new screenshotData(640, 960, "_3_5_0.png"),

        new screenshotData(640, 1136, "_4_0_0.png"),

        new screenshotData(750, 1334, "_4_7_0.png"),

        new screenshotData(1242, 2208, "_5_5_0.png"),

        new screenshotData(1536, 2008, "_ipad_0.png"),

        new screenshotData(2048, 2732, "_ipad_pro_0.png"),

        new screenshotData(1080, 1920, "_play_store_mobile_0.png"),

        new screenshotData(1269, 2304, "_play_store_tablet_0.png"),

        new screenshotData(1242, 2688, "_6_5_0.png"),

        new screenshotData(2048, 2732, "_ipad_pro_3gen_0.png"),
    };

    private List<screenshotData> _secondScene = new List<screenshotData>()
    {
        new screenshotData(640, 960, "_3_5_1.png"),

        new screenshotData(640, 1136, "_4_0_1.png"),

        new screenshotData(750, 1334, "_4_7_1.png"),

        new screenshotData(1242, 2208, "_5_5_1.png"),

        new screenshotData(1536, 2008, "_ipad_1.png"),

        new screenshotData(2048, 2732, "_ipad_pro_1.png"),

        new screenshotData(1080, 1920, "_play_store_mobile_1.png"),

        new screenshotData(1269, 2304, "_play_store_tablet_1.png"),

        new screenshotData(1242, 2688, "_6_5_1.png"),

        new screenshotData(2048, 2732, "_ipad_pro_3gen_1.png"),
    };

    private List<screenshotData> _thirdScene = new List<screenshotData>()
    {
        new screenshotData(640, 960, "_3_5_2.png"),

        new screenshotData(640, 1136, "_4_0_2.png"),

        new screenshotData(750, 1334, "_4_7_2.png"),

        new screenshotData(1242, 2208, "_5_5_2.png"),

        new screenshotData(1536, 2008, "_ipad_2.png"),

        new screenshotData(2048, 2732, "_ipad_pro_2.png"),

        new screenshotData(1080, 1920, "_play_store_mobile_2.png"),

        new screenshotData(1269, 2304, "_play_store_tablet_2.png"),

        new screenshotData(1242, 2688, "_6_5_2.png"),

        new screenshotData(2048, 2732, "_ipad_pro_3gen_2.png"),
    };

    private List<screenshotData> _fourthScene = new List<screenshotData>()
    {
        new screenshotData(640, 960, "_3_5_3.png"),

        new screenshotData(640, 1136, "_4_0_3.png"),

        new screenshotData(750, 1334, "_4_7_3.png"),

        new screenshotData(1242, 2208, "_5_5_3.png"),

        new screenshotData(1536, 2008, "_ipad_3.png"),

        new screenshotData(2048, 2732, "_ipad_pro_3.png"),

        new screenshotData(1080, 1920, "_play_store_mobile_3.png"),

        new screenshotData(1269, 2304, "_play_store_tablet_3.png"),

        new screenshotData(1242, 2688, "_6_5_3.png"),

        new screenshotData(2048, 2732, "_ipad_pro_3gen_3.png"),
    };

    private List<screenshotData> _fifthScene = new List<screenshotData>()
    {
        new screenshotData(640, 960, "_3_5_4.png"),

        new screenshotData(640, 1136, "_4_0_4.png"),

        new screenshotData(750, 1334, "_4_7_4.png"),

        new screenshotData(1242, 2208, "_5_5_4.png"),

        new screenshotData(1536, 2008, "_ipad_4.png"),

        new screenshotData(2048, 2732, "_ipad_pro_4.png"),

        new screenshotData(1080, 1920, "_play_store_mobile_4.png"),

        new screenshotData(1269, 2304, "_play_store_tablet_4.png"),

        new screenshotData(1242, 2688, "_6_5_4.png"),

        new screenshotData(2048, 2732, "_ipad_pro_3gen_4.png"),
    };

    /// <summary>
    /// Starts as the working directory but is replaced with its Screenshots subfolder at the start
    /// of each capture run.
    /// </summary>
    private string path = System.Environment.CurrentDirectory;

    void Update()
    {
        // Only one key is handled per frame, checked in order 1 to 5. A key pressed while a run is
        // still going starts a second coroutine that runs alongside the first.
        if (Input.GetKeyDown("1"))
        {
            StartCoroutine("co_TakeResolution", _firstScene);
            return;
        }

        if (Input.GetKeyDown("2"))
        {
            StartCoroutine("co_TakeResolution", _secondScene);
            return;
        }

        if (Input.GetKeyDown("3"))
        {
            StartCoroutine("co_TakeResolution", _thirdScene);
            return;
        }

        if (Input.GetKeyDown("4"))
        {
            StartCoroutine("co_TakeResolution", _fourthScene);
            return;
        }

        if (Input.GetKeyDown("5"))
        {
            StartCoroutine("co_TakeResolution", _fifthScene);
            return;
        }
    }

    IEnumerator co_TakeResolution(List<screenshotData> dataScene)
    {
        // CreateDirectory does nothing when the folder already exists, so repeated runs reuse it.
        path = System.Environment.CurrentDirectory + "/Screenshots/";
        System.IO.Directory.CreateDirectory(path);
        foreach (screenshotData data in dataScene)
        {
            int width = data.Width;
            int height = data.Height;

            System.IO.FileStream fs;

            Resolution previewResolution = Screen.currentResolution;
            // The window is resized to the LetterBox result for the current screen resolution and
            // the entry's size, truncated to int. The saved image size comes from rt, not from the
            // window.
            Vector3 newResolution = syvelinMathUtility.LetterBox(
                new Vector3(previewResolution.width, previewResolution.height),
                new Vector3(width, height)
            );
            Screen.SetResolution((int)newResolution.x, (int)newResolution.y, false);

            // wait for resizing
            yield return new WaitForSeconds(1f);
            // Example: the 750 x 1334 entry gets a 750 x 1334 RenderTexture with a 24-bit depth
            // buffer and a matching RGB24 Texture2D, which has no alpha channel, so the PNG is
            // opaque.
            RenderTexture rt = new RenderTexture(width, height, 24, RenderTextureFormat.ARGB32);
            oCam.targetTexture = rt;
            Texture2D screenShot = new Texture2D(width, height, TextureFormat.RGB24, false);
            oCam.Render();
            // ReadPixels copies from RenderTexture.active, so rt must be made active after Render
            // and before the read. The rectangle starts at 0,0 and covers the whole texture.
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);

            // Detaching the camera target and clearing the active texture before releasing rt
            // leaves neither reference pointing at a destroyed texture.
            oCam.targetTexture = null;
            RenderTexture.active = null;
            rt.Release();
            Destroy(rt);
            // The PNG is encoded before Destroy because its bytes come from screenShot's pixel
            // data.
            byte[] bytes = screenShot.EncodeToPNG();
            Destroy(screenShot);
            // FileMode.Create overwrites any file of the same name left by an earlier run with the
            // same key.
            fs = System.IO.File.Open(
                path + data.Name,
                System.IO.FileMode.Create,
                System.IO.FileAccess.ReadWrite
            );
            fs.Write(bytes, 0, bytes.Length);
            fs.Flush();
            fs.Close();
            fs.Dispose();
        }
    }
}
