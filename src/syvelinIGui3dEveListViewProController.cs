/// <summary>
/// Simple list view where callers append controllers and clear them all.
/// </summary>
public interface syvelinIGui3dEveListViewProController : syvelinIGui3dBaseController
{
    void addItemToList(syvelinIGui3dBaseController item);
    void removeAllItemToList();

}
