/// <summary>
/// Timeline holding a step size and a numeric pad height.
/// </summary>
public interface syvelinIGui3dEveTimeLineProController : syvelinIGui3dBaseController {

    float zHeigthNumericPad { get; set; }
    float step { get; set; }

}
