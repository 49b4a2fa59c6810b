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
}
