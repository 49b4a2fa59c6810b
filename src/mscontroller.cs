/*
 * Declares the kinds of service the app knows, with Unknown as the last member. Also declares
 * callback types for location, QR decoding, app screen height, width and orientation changes, edit
 * mode and web loader index events.
 */
using UnityEngine;
using static syvelin.Eden.SceneGraph;
using syvelin;



public enum msEServiceType {
    DropBox,
    Drive,
    OneDrive,
    SoundCloud,
    Radio,
    Unknown
};
public delegate void msLocationManagerEvent();
public delegate void msQRCodeDecodingEvent(string text);
public delegate void msScreenAppHeigthChange(float newHeight);
public delegate void msScreenAppWidthChange(float newWidth);
public delegate void msScreenOrientationChange(EMsScreenOrientation screenOrientation);
public delegate void msUtilityEvent(EEditMode mode);
public delegate void msWebLoaderEvent(int index);
