/// <summary>
/// Color events pass the sender and a color; the preset event also passes an id.
/// </summary>
public delegate void syvelinGui3dColorProEvent(syvelinIGui3dColorProController sender, UnityEngine.Color color);

public delegate void syvelinGui3dColorProPresetEvent(syvelinIGui3dColorProController sender, int id, UnityEngine.Color color);
