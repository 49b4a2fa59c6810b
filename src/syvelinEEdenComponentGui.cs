public enum syvelinEEdenConponentGuiViewMode
{
    /// <summary>
    /// The widget mode is the only negative value, so it sits apart from the other modes that count
    /// up from zero.
    /// </summary>
    Widget = -1,
    //
    // Descrizione:
    //     The GUI is visible in classic mode only.
    Classic = 0,
    //
    // Descrizione:
    //     The GUI is visible in modal mode.
    Modal = 1,
    //
    // Descrizione:
    //     The GUI is text only.
    TextOnly = 2,
    //
    // Descrizione:
    //     The GUI is hidden accordingly with logic side component.
    Hidden = 3,
    //
    // Descrizione:
    //     The GUI is keep opened.
    KeepOpened = 4,
    //
    // Descrizione:
    //     The GUI is visible in classic mode with text.
    ClassicWithText = 5,
    Recipe,
    Visible,
    ForcedVisible
}

/// <summary>
/// Never and Always fix the interaction state; Logic lets the logic side decide it.
/// </summary>
public enum syvelinEEdenComponentGuiInteractiveMode
{
    //
    // Descrizione:
    //     Always locked
    Never = 0,
    //
    // Descrizione:
    //     Always unlocked
    Always = 1,
    //
    // Descrizione:
    //     Lock behaviors depend by l'ogic value
    Logic = 2
}

/// <summary>
/// Same three-way split as the interactive mode: fixed off, fixed on, or driven by logic.
/// </summary>
public enum syvelinEEdenComponentGuiHideMode
{
    //
    // Descrizione:
    //     The GUI state depends by the state.
    Never = 0,
    //
    // Descrizione:
    //     The GUI state is always visible.
    Always = 1,
    //
    // Descrizione:
    //     The GUI is accordingly with logic side component state value.
    Logic = 2
}
