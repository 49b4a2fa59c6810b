using Xunit;

public class StartTests
{
    [Fact]
    public void NormalStyleShowsTheLoginScreenWithTheSavedAccounts()
    {
        App.Start();
        App.Steps(60);
        Assert.Contains("_textItem: \"Live Demo (Map)\"", App.Screen);
    }

    [Fact]
    public void NormalStyleLogsInToTheFavouriteAndBuildsTheMapScene()
    {
        using (var server = new StandIns.Server())
        {
            App.StartLoggedIn(server);
            Assert.Contains("_textItem: \"Lights\"", App.Screen);
        }
    }

    [Fact]
    public void NormalStyleBuildsTheClassicListsForAClassicUser()
    {
        using (var server = new StandIns.Server())
        {
            App.StartLoggedIn(server, "classic");
            Assert.Contains("mainList", App.Screen);
        }
    }
}
