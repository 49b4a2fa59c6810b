/*
 * The app's settings storage is pointed at setting.eden in a new temp folder and created there.
 * One login is saved and then loaded back by its name, and all eight fields are compared as one
 * tuple, so any mismatch shows every field at once. Loading a name that was never saved gives
 * null.
 */
using System.IO;
using syvelin.Storage;
using Xunit;

public class StorageTests
{
    [Fact]
    public void SavedAccountIsReadBackFromSettingEden()
    {
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        Data.Setting.pathDb = Path.Combine(dir, "setting.eden");
        Data.Setting.Create();

        Data.Setting.SaveLogin(new Data.Setting.Login
        {
            NAME = "Home", HOST = "eve.local:8080", USER = "admin", PASSWORD = "secret",
            FAVORITE = 1, NOTIFICATION = "1", IS_EDITABLE = "1", AUTORESOLVEIP = "0"
        });
        Data.Setting.Login login = Data.Setting.LoadLogin("Home");

        Assert.NotNull(login);
        Assert.Equal(("Home", "eve.local:8080", "admin", "secret", 1, "1", "1", "0"),
            (login.NAME, login.HOST, login.USER, login.PASSWORD, login.FAVORITE, login.NOTIFICATION, login.IS_EDITABLE, login.AUTORESOLVEIP));
        Assert.Null(Data.Setting.LoadLogin("Office"));
    }
}
