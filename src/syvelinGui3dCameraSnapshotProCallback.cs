/// <summary>
/// Two camera snapshot events with the same sender-only signature.
/// </summary>
public delegate void syvelinGui3dCameraSnapshotProEvent(syvelinIGui3dCameraSnapshotProController sender);

public delegate void syvelinGui3dCameraSnapshotImageProEvent(syvelinIGui3dCameraSnapshotProController sender);
