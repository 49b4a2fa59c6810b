/// <summary>
/// Syvelin gui 3d chart pro controller event.
/// </summary>
public delegate void syvelinGui3dChartProManipulationEvent(syvelinIGui3dChartProController sender, float min, float max);
