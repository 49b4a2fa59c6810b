/// <summary>
/// Bits of the effect mask handed to Gui.System.Init. ActiveCell is bit 0, the bit eve_model sets
/// for "use effects".
/// </summary>
public enum EFX
{
    ActiveCell = 1 << 0
}
