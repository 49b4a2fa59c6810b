/// <summary>
/// View callback that takes a numeric parameter id and an untyped value.
/// </summary>
public delegate void syvelinEdenConponentGuiViewCallback(uint prmID, object value);
