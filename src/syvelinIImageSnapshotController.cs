/*
 * Callback types for the start and stop of a snapshot and for first-frame progress as a float.
 */
using UnityEngine;

	public delegate void syvelinImageSnapshotOnStartCallback				();
	public delegate void syvelinImageSnapshotOnStopCallback					();
	public delegate void syvelinImageSnapshotOnFirstFrameCallback			(float progress);
