/*
 * Describes a webcam snapshot control: Play, Pause and Stop with isInPlay, a WebCamTexture, a
 * snapshot mode, and snapshots returned as Texture2D. Callbacks cover snapshot, snapshot deletion
 * and image size change.
 */
using UnityEngine;
using syvelin.Unity;

public interface syvelinIGui3dCameraSnapshotProController : syvelinIGui3dBaseController
{
	// Properties
	int width { get; }
	int height { get; }

	// Callbacks
	syvelinGui3dCameraSnapshotProEvent onSnapshotCallback { get; set; }
	syvelinGui3dCameraSnapshotProEvent onDeleteSnapshotCallback { get; set; }

	// Public Functions
	void Play();
	void Pause();
	void Stop();
	/// <summary>
	/// scale defaults to 1 and the filter mode defaults to Average, from syvelinImageUtility.
	/// </summary>
	Texture2D CreateTexture2D(float scale = 1.0f, syvelinImageUtility.ImageFilterMode filterMode = syvelinImageUtility.ImageFilterMode.Average);
	void setVisibleArea(Vector2 size);
	bool isInPlay { get; }
	syvelinGui3dCameraSnapshotImageProEvent onImageWebCamChangeSize { get; set; }
	/// <summary>
	/// bVisibleArea defaults to true. The visible area is set as a Vector2 size through
	/// setVisibleArea.
	/// </summary>
	Texture2D GetSnapshot(bool bVisibleArea = true);
	ESyvelinCameraSnapshotMode snapshotMode { get; set; }
	WebCamTexture cameraTexture { get; }
	bool isBackgroundTrasparent { get; set; }
}
