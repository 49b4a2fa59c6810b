/*
 * Snapshot image with a url and format, Start and Stop methods, an isStarted flag, callbacks for
 * start, stop and first frame, and FitImage.
 */
using UnityEngine;

public interface syvelinIGui3dImageSnapshotController : syvelinIGui3dBaseController {
    syvelinIGui3dBackgroundController image { get; }
    string url { get; set; }
    string format { get; set; }
    bool isStarted { get; }
    syvelinImageSnapshotOnStartCallback onStartCallback { get; set; }
    syvelinImageSnapshotOnStopCallback onStopCallback { get; set; }
    syvelinImageSnapshotOnFirstFrameCallback onFirstFrameCallback { get; set; }
    void Start();
    void Stop();
    void FitImage();
}
