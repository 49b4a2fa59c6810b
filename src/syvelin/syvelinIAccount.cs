/*
 * Saved server account: display name, host and credentials, a favorite flag, color and color name,
 * image bytes, and serial, license and notification strings, plus an optional auto-resolve
 * setting.
 */
namespace syvelin
{
    public interface syvelinIAccount
    {
        string          name                    { get; set; }
        string          host                    { get; set; }
        string          user                    { get; set; }
        string          password                { get; set; }
        bool            isFavorite              { get; set; }
        string          color                   { get; set; }
        string          colorName               { get; set; }
        byte[]          image                   { get; set; }
        string          serial                  { get; set; }
        string          license                 { get; set; }
        string          notification            { get; set; }
        /// <summary>
        /// isEditable is typed as a string, unlike the bool isFavorite.
        /// </summary>
        string          isEditable              { get; set; }
        /// <summary>
        /// Being bool?, this also allows null besides true and false.
        /// </summary>
        bool?           autoResolveIP           { get; set; }
    }
}
