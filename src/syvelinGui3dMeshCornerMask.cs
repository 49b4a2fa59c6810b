/// <summary>
/// Corner bits of a rounded mesh (cornerMask), as MeshFactory.CreateRectangle reads them.
/// </summary>
public enum syvelinGui3dMeshCornerMask
{
    TopLeft     = 1,
    TopRight    = 2,
    BottomRight = 4,
    BottomLeft  = 8,
}
