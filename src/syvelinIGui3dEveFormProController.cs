/// <summary>
/// Form that holds a list of added controllers and three buttons; SetButtons sets their labels, and
/// a click on each raises its own callback.
/// </summary>
public interface syvelinIGui3dEveFormProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveFormProControllerEvent onButton1Clicked { set; get; }
    syvelinGui3dEveFormProControllerEvent onButton2Clicked { set; get; }
    syvelinGui3dEveFormProControllerEvent onButton3Clicked { set; get; }

    void SetButtons(string button1Text, string button2Text, string button3Text);

    void addItemToList(syvelinIGui3dBaseController item);

}
