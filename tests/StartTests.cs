/*
 * Starts the app with different roots and preferences and checks what it builds first: the login
 * list, the PIN pad, a logged-in map or classic list, the dashboard's server list, or a menu built
 * by a scene made through the factory.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NormalStyleShowsTheLoginScreenWithTheSavedAccounts()
    {
        App.Start();
        App.Steps(60);
        Assert.Contains("_textItem: \"Live Demo (Map)\"", App.Screen);
        // Starting creates setting.eden in the user-data folder.
        Assert.True(File.Exists(Path.Combine(Engine.UserDataFolder, "setting.eden")));
    }

    [Fact]
    public void NormalStyleShowsThePinPadFirstWhenAPinIsSet()
    {
        App.Start("eveSelector", "pin=s:1234", "pinActive=1");
        // Removing carriage returns makes the "_pin" line match on any platform's line endings.
        Assert.Contains("  _pin\n", App.Screen.Replace("\r", ""));
        Assert.Contains("_numPad", App.Screen);
    }

    [Fact]
    public void NormalStyleLogsInToTheFavouriteAndBuildsTheMapScene()
    {
        using (var server = new StandIns.Server("--verbose"))
        {
            App.StartLoggedIn(server);
            Assert.Contains("_textItem: \"Lights\"", App.Screen);
            // The verbose server logs each read, so this entry shows that values were queried
            // after the scene was built.
            Assert.True(StandIns.StepUntil(() => server.Log.Contains("[Read][UInt][101]")), server.Log); // the values are queried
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

    [Fact]
    public void DashboardStyleShowsTheServersThenTheMapSceneOfTheFavourite()
    {
        App.Start("eveSelector", "AppVisualStyle=Dashboard");
        Assert.NotNull(GameObject.Find("_servers/_list"));
        // In the dashboard style the server list replaces the login screen.
        Assert.Null(GameObject.Find("login"));
        using (var server = new StandIns.Server())
        {
            App.StartLoggedIn(server, "admin", "eveSelector", "AppVisualStyle=Dashboard");
            Assert.Contains("_textItem: \"Stand-in\"", App.Screen);
            Assert.Contains("_textItem: \"Lights\"", App.Screen);
        }
    }

    [Fact]
    public void EveSceneBesideMsFactoryBuildsItsMenuWhenItsClientLogsIn()
    {
        using (var server = new StandIns.Server())
        {
            App.Start("msFactory");
            Assert.NotNull(GameObject.Find("msFactory/_mainCamera/_background"));
            var scene = syvelin.Unity.Factory.CreateEveScene();
            var client = scene.GetComponent<syvelin.Unity.EveClient>().syvelinController;
            // The client connects directly with the account name and credentials, without any
            // saved settings.
            client.Start("127.0.0.1", server.Port, "admin", "password", "Stand-in");
            Assert.True(StandIns.StepUntil(() => GameObject.Find("syvelin.Unity.EveScene/syvelin.Unity.Menu") != null));
            Assert.Contains("_textItem: \"Home\"", App.Screen);

            // The client logs in again: the next scene's menu replaces the first one.
            int ready = 0;
            // Counts only the second login's ready callback, since it is subscribed after the
            // first login.
            client.onSceneReadyCallback += sender => ready++;
            client.Start("127.0.0.1", server.Port, "admin", "password", "Stand-in");
            Assert.True(StandIns.StepUntil(() => ready == 1));
            App.Steps(1);
            // One "Home" item left means the new menu replaced the old one instead of being added
            // beside it.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(App.Screen, "_textItem: \"Home\""));
        }
    }
}
