using System;

/// <summary>
/// Type of the skin.
/// </summary>
public enum syvelinEGui3dSkinPro
{
    /// <summary>
    /// Whatever.
    /// </summary>
    Unknown,
    /// <summary>
    /// QuaderaSkin.prefab
    /// </summary>
    Quadera,
    /// <summary>
    /// EveSkin.prefab
    /// </summary>
    Eve,
    /// <summary>
    /// DalteniaSkin.prefab
    /// </summary>
    Daltenia,
    /// <summary>
    /// Entries are numbered by position, so new skins go at the end to keep existing values.
    /// </summary>
    Bravotro,
    GalteNex,
    GalteNex_Norvora,
    Cysanex_i,
    MELNOBEX,
    BRIVIFEN,
    VelneNix,
    belveRia,
    GaldaFen,
    SmartFountain,
    airHome
}
