using System.Linq;
using UnityEngine;
using Xunit;

// The rows and map components that msSceneController builds from the stand-in server's sample scene.
public class SceneRowsTests
{
    // The texts shown under the named object, its own first.
    static string Texts(string name)
    {
        var go = GameObject.Find(name);
        // A name with no object found gives null rather than throwing, so the failing assertion
        // shows null as the actual value.
        return go == null ? null : string.Join("|", Under(go.transform).Select(t => t.GetComponent<TextMesh>()?.text).Where(s => !string.IsNullOrEmpty(s)));
    }

    /// <summary>
    /// Depth-first walk: the transform itself, then each child's subtree in the order
    /// Engine.ChildrenOf returns.
    /// </summary>
    static System.Collections.Generic.IEnumerable<Transform> Under(Transform t) =>
        new[] { t }.Concat(Engine.ChildrenOf(t).SelectMany(Under));

    [Fact]
    public void ClassicUserGetsTheMenuRows()
    {
        using (var server = new StandIns.Server())
        {
            App.StartLoggedIn(server, "classic");
            Assert.Equal("Rooms|Scenes", Texts("mainList"));
            Assert.True(App.Tap("Rooms"));
            App.Steps(30);
            Assert.True(App.Tap("Living room"));
            App.Steps(30);
            Assert.Equal("Lamp", Texts("Lamp"));
            // Only the prefix is checked, because the dimmer row's other texts follow the first
            // "|".
            Assert.StartsWith("Dimmer|", Texts("Dimmer"));
            Assert.Equal("Temperature|21.5", Texts("Temperature"));
        }
    }

    [Fact]
    public void MapUserGetsTheComponentsOnTheMap()
    {
        using (var server = new StandIns.Server())
        {
            App.StartLoggedIn(server);
            foreach (string name in new[] { "Lamp", "Dimmer", "Door bell", "Door lock", "Colour light", "Go to climate" })
                Assert.Equal("_zoomableContainer", GameObject.Find(name).transform.parent.name);
            Assert.True(App.Tap("Climate"));
            App.Steps(30);
            Assert.Equal("21.5", Texts("Temperature"));
            Assert.Equal("Closed", Texts("Window"));
        }
    }
}
