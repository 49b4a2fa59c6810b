using UnityEngine;
using System.Collections;

public class FramerateDebugger: MonoBehaviour
{
	// create frequency variable
	float frequency = 1.0f;
	int FramesPerSec;
	string fps;

	// Use this for initialization
	void Start()
	{
		StartCoroutine(FPS());
	}

	// Coroutine for calculating frame rate
	private IEnumerator FPS()
	{
		while (true)
		{
			// capture current frame count
			int lastFrameCount = Time.frameCount;

			// capture current time
			float lastTime = Time.realtimeSinceStartup;

			// yield for specified frequency
			yield return new WaitForSeconds(frequency);

			// time how long it's been since previous capture
			float timeSpan = Time.realtimeSinceStartup - lastTime;

			// number of frames since previous capture
			int frameCount = Time.frameCount - lastFrameCount;
			// display fps
			fps = string.Format("FPS: {0}", Mathf.RoundToInt(frameCount / timeSpan));
		}
	}

	/// <summary>
	/// The label starts 100 px from the right edge. It stays empty until the first measurement
	/// finishes.
	/// </summary>
	void OnGUI()
	{
		GUI.Label(
			new Rect(Screen.width - 100, 10f,150f,20f),
			fps
		)
		;
	}
}
