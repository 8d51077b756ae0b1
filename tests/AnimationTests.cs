/*
 * Exercises the animation library through the Advanced and Wizard scenes: choosing and replacing
 * the current animation, building, saving and deleting a category, paging the Wizard, and
 * downloading and caching bundles. Tests act on UI paths and check the scene graph,
 * GameController's state, files under Folder, or categories.xml in a copied data folder chosen by
 * UNITY_DATA_PATH. The last test puts a local HttpListener in front of the bundle host, so one
 * response can be broken while other requests are forwarded to the server at Shared.Port.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J18 animations, J19 categories, J20 the Wizard, J32 animation bundles, through the scenes.
public class AnimationTests : Fresh
{
    const string List = "Canvas/Animations/List/", Categories = "Canvas/Categories/Panel/";

    /// <summary>
    /// Chosen animations are instantiated under this transform; the tests expect it to hold exactly
    /// one child, the current animation.
    /// </summary>
    static Transform Current() { return Ui.Find("World/ForAnimationsUse").transform; }

    // A new run: the bundles loaded in an earlier one are not in memory.
    public AnimationTests()
    {
        ((System.Collections.IDictionary)typeof(BundleLoader).GetField("_bundles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
    }

    [Fact]
    public void ClickingATileMakesItTheCurrentAnimationThatPlays()
    {
        EditorParts.Build();
        var logo = new Texture2D(8, 8);
        GameController.Instance._currentLogoTexture = logo;
        Assert.Null(Ui.Find(List + "PremiumLogo"));

        Ui.Click(List + "SpinLogo");
        Assert.Equal("SpinLogo(Clone)", Assert.Single(Current().Cast<Transform>()).name);
        // The texture assigned to _currentLogoTexture before the click must be the one on the
        // clone's Logo/Picture material.
        Assert.Same(logo, Current().Find("SpinLogo(Clone)/Logo/Picture").GetComponent<Renderer>().material.mainTexture);
        Assert.Equal(3, Ui.Find("Canvas/Properties").transform.childCount);

        Ui.Click(List + "GlowLogo/Download");
        Ui.Click(List + "GlowLogo");
        // Still a single child: choosing GlowLogo replaces SpinLogo rather than adding beside it.
        var glow = Assert.Single(Current().Cast<Transform>());
        Assert.Equal("GlowLogo(Clone)", glow.name);
        Assert.Equal(2, Ui.Find("Canvas/Lights").transform.childCount);
        Assert.Equal(Color.white, Ui.Find(List + "SpinLogo").GetComponent<Image>().color);
        Assert.NotEqual(Color.white, Ui.Find(List + "GlowLogo").GetComponent<Image>().color);

        Ui.Click("Canvas/TopBar/Play");
        Assert.True(glow.gameObject.activeInHierarchy);
        Ui.Click("Canvas/Animations/Open");
        Assert.False(Ui.Shown(List + "GlowLogo"));
        Ui.Find("Canvas/PreviewSettings/Border/Dropdown").GetComponent<Dropdown>().value = 2;
        Ui.Settle();
        Assert.True(Ui.Shown("Canvas/PreviewBorder/Square"));
        Assert.False(Ui.Shown("Canvas/PreviewBorder/Landscape"));
    }

    [Fact]
    public void ACategoryIsCreatedBrowsedPlayedAndDeleted()
    {
        // Categories are saved into the data folder: a copy of it.
        var data = Path.Combine(Folder, "Data");
        // Copies every file under Application.dataPath, keeping relative paths, so the save of
        // categories.xml lands in the copy and not in the original folder.
        foreach (var file in Directory.GetFiles(Application.dataPath, "*", SearchOption.AllDirectories))
        {
            var copy = Path.Combine(data, Path.GetRelativePath(Application.dataPath, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", data);
        try
        {
            EditorParts.Build();
            Ui.Click("Canvas/Categories/Open");
            Ui.Click(Categories + "List/New");
            Ui.Click(Categories + "Create/Animations/Bundle(Clone)");
            Ui.Click(Categories + "Create/Return");
            // This first draft is left with Return and never saved; the final check, that no
            // category remains after deleting Mine, shows it created nothing.
            EngineLoop.RunFor(1.2f);
            Ui.Click(Categories + "List/New");
            Ui.Type(Categories + "Create/Name", "Mine");
            Ui.Click(Categories + "Create/Animations/Bundle(Clone)");
            Ui.Click(Categories + "Create/Animations/Bundle(Clone)[2]");
            // A name and two animations do not yet enable Save.
            Assert.False(Ui.Find(Categories + "Create/Save").GetComponent<Button>().IsInteractable());
            Ui.Type(Categories + "Create/Info", "Two logos");
            Ui.Click(Categories + "Create/Colors/Color(Clone)[3]");
            Ui.Click(Categories + "Create/Save");
            var saved = new XmlDocument();
            saved.Load(Path.Combine(data, "Resources/categories.xml"));
            var mine = saved.SelectSingleNode("/categories/category[@name='Mine']");
            // Picking Color(Clone)[3] is expected to be written as style "2", and the child
            // elements keep the order in which the bundles were picked.
            Assert.Equal("2", mine.Attributes["style"].Value);
            Assert.Equal(new[] { "SpinLogo", "GlowLogo" }, mine.ChildNodes.Cast<XmlNode>().Select(n => n.Name));

            Ui.Click(Categories + "List/Content/Category(Clone)");
            Assert.Equal("GlowLogo", Ui.Text(Categories + "Bundles/Content/Bundle(Clone)[2]/Text"));
            Ui.Click(Categories + "Bundles/Content/Bundle(Clone)[2]");
            Assert.False(Ui.Shown(Categories));
            Assert.Equal("GlowLogo(Clone)", Assert.Single(Current().Cast<Transform>()).name);

            Ui.Click("Canvas/Categories/Open");
            Ui.Click(Categories + "Bundles/Delete");
            Assert.Null(Ui.Find(Categories + "List/Content/Category(Clone)"));
            Assert.DoesNotContain("Mine", File.ReadAllText(Path.Combine(data, "Resources/categories.xml")));
        }
        finally
        {
            // Cleared in finally, so later tests do not see the copied folder even when an
            // assertion fails.
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
        }
    }

    [Fact]
    public void TheWizardPagesForwardAndBackToTheFinalPreview()
    {
        Scenes.SceneList.Register();
        EngineLoop.LoadScene("Wizard");
        Ui.Settle();
        Assert.False(Ui.Shown("Canvas/Wizard/Previous"));
        Ui.Click("Canvas/Wizard/Next");
        Assert.True(Ui.Shown("Canvas/Filters/FilterSettings"));
        Ui.Click("Canvas/Wizard/Next");
        // In uGUI the last child of a canvas is drawn on top, so Finish being last means the final
        // page covers the others.
        Assert.Equal("Finish", Ui.Find("Canvas").transform.GetChild(Ui.Find("Canvas").transform.childCount - 1).name);
        Assert.True(Ui.Shown("Canvas/Finish/FinalePreview/TopBar/Play"));
        Assert.False(Ui.Shown("Canvas/Wizard/Next"));
        Ui.Click("Canvas/Wizard/Previous");
        Assert.False(Ui.Shown("Canvas/Finish/FinalePreview"));
        Assert.True(Ui.Shown("Canvas/Filters/FilterSettings"));
    }

    [Fact]
    public void BundlesAreDownloadedAndCached()
    {
        EditorParts.Build();
        Assert.False(Ui.Shown("Canvas/Animations/Loading/Bar"));
        Assert.True(Ui.Shown("Canvas/Animations/Bundles/GlowLogo(Clone)"));
        Assert.Contains(GameController.Instance.XMLs, xml => xml.name == "GlowLogo");
        Ui.Click(List + "GlowLogo/Download");
        Assert.True(Ui.Find(List + "GlowLogo").GetComponent<Button>().IsInteractable());
        Assert.Equal(6, Directory.GetFiles(Path.Combine(Folder, "WWWCache")).Length);
    }

    [Fact]
    public void ABundleThatIsNoZipGivesAConnectionError()
    {
        // A bundle host whose settings bundle is not a zip; it hands every other request to the stand-in.
        var free = new TcpListener(IPAddress.Loopback, 0);
        // Binding port 0 lets the system pick a free loopback port; it is read and the listener
        // stopped so HttpListener can take the same port.
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        var host = new HttpListener();
        host.Prefixes.Add("http://127.0.0.1:" + port + "/");
        host.Start();
        var standIn = "http://127.0.0.1:" + Shared.Port;
        // Only paths ending in /xml/xmls get the non-zip body; any other path is fetched from the
        // Shared.Port server and its bytes copied into the reply.
        Task.Run(() =>
        {
            // Each pass waits for one request and closes its response in the loop's step; the loop
            // ends when Next returns null after host.Stop().
            for (HttpListenerContext c; (c = Next(host)) != null; c.Response.Close())
                c.Response.OutputStream.Write(c.Request.Url.AbsolutePath.EndsWith("/xml/xmls") ? Encoding.UTF8.GetBytes("not a zip")
                    : new HttpClient().GetByteArrayAsync(standIn + c.Request.Url.AbsolutePath).Result);
        });
        // Puts the bundle host's entry in front of the existing UNITY_HOST_MAP value,
        // comma-separated, so the other mappings still apply.
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "bundles.example=127.0.0.1:" + port + "," + Environment.GetEnvironmentVariable("UNITY_HOST_MAP"));
        try
        {
            EditorParts.Build();
            Assert.Equal("Connection error!", Ui.Text("Canvas/MessagePopup(Clone)/Title"));
            Assert.True(Ui.Shown("Canvas/Animations/Loading/Bar"));
        }
        finally
        {
            // Stopping the listener makes the pending GetContext throw, which ends the serving
            // task's loop.
            host.Stop();
        }
    }

    /// <summary>
    /// Turns the exceptions that a stopped or disposed listener raises from GetContext into null,
    /// the loop's end signal.
    /// </summary>
    static HttpListenerContext Next(HttpListener host)
    {
        try { return host.GetContext(); }
        catch (HttpListenerException) { return null; }
        catch (ObjectDisposedException) { return null; }
    }
}
