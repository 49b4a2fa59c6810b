using static syvelin.Eden.SceneGraph;

/// <summary>
/// Base M V controller.
/// </summary>
public interface IBaseMVController
{
    /// <summary>
    /// The graphics controller that this model-view pair drives.
    /// </summary>
    syvelinIGui3dBaseController baseGfx { get; }

    /// <summary>
    /// The Eden.
    /// </summary>
    Base nodeBase { get; }

    /// <summary>
    /// The reference ID.
    /// </summary>
    string referenceID { get; }

    #region Functions

    /// <summary>
    /// Destroy this instance.
    /// </summary>
    void Destroy();

    /// <summary>
    /// Updates the presentation.
    /// </summary>
    void UpdatePresentation();

    #endregion Functions
}

/// <summary>
/// Raised with the controller that fired it, so one handler can serve several controllers.
/// </summary>
public delegate void BaseMVControllerEvent(IBaseMVController sender);
