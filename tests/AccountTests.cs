using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J24 sign-in, J25 packs, J26 membership, through the Advanced scene. The asset-service stand-in
// signs in the users of its users.json and bills nobody: a user has packs only when a test sets
// them (SetPack). The stand-in runs for the whole class, so each test sets the packs it uses.
public class AccountTests : Fresh, IClassFixture<Servers>
{
    const string Top = "Canvas/TopBar/", Panel = "Canvas/Authentication/Panel/", Member = "Canvas/Membership/Window/",
        Popup = "Canvas/MessagePopup(Clone)/";
    readonly Servers m_Servers;

    public AccountTests(Servers servers)
    {
        m_Servers = servers;
        servers.Use();
        Start();
    }

    // A new run of the program: the scene loaded again, the membership's statics new, the saved
    // sign-ins tried again.
    static void Start()
    {
        foreach (var type in new[] { typeof(ZalroTor.AmemberProduct.AmemberAuthState), typeof(ZalroTor.AmemberProduct.AmemberAuthData), typeof(ZalroTor.AmemberProduct.AmemberStore) })
            type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        EditorParts.Build();
        EngineLoop.RunFor(1);
        Ui.Settle();
    }

    static void SignIn(string login, string password)
    {
        Ui.Click(Top + "Login");
        Ui.Type(Panel + "Login", login);
        Ui.Type(Panel + "Password", password);
        Ui.Click(Panel + "SignIn");
    }

    void SetPack(string login, int packId, int rendersLeft, string animations = "")
    {
        var form = new Dictionary<string, string>
        {
            ["login"] = login, ["pack_id"] = packId.ToString(), ["name"] = "Pack " + packId,
            ["renders_left"] = rendersLeft.ToString(), ["animations"] = animations
        };
        using var client = new HttpClient();
        Assert.True(client.PostAsync("http://127.0.0.1:" + m_Servers.Port + "/test/packs", new FormUrlEncodedContent(form)).Result.IsSuccessStatusCode);
    }

    static string[] Tiles() { return Ui.Find("Canvas/Packs/Tiles").GetComponentsInChildren<Button>().Select(b => b.GetComponentInChildren<Text>().text).ToArray(); }

    // Until the requests and bundle loads of a sign-in have come back.
    static void SettleUntil(System.Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++) Ui.Settle();
    }

    static LocalPack Kept(int packId) { return LocalDataController.Instance.GetUserLocalDataById("101").LocalPacks.Single(p => p.Pack.PackId == packId); }

    // A pack animation (GlowLogo; the free one is SpinLogo) renders once a pack is chosen, which
    // the charge takes a render from. Other tests' packs of alice may be offered too.
    void RenderWithPack(string file, int packId)
    {
        Ui.Type(EditorParts.Duration, "1");
        SettleUntil(() => Ui.Shown("Canvas/Packs/Tiles/GlowLogo(Clone)"));
        Ui.Click("Canvas/Packs/Tiles/GlowLogo(Clone)");
        Ui.Click(Top + "Render");
        var packs = Ui.Find("Canvas/PackSelect/Packs").GetComponent<Dropdown>();
        packs.value = packs.options.FindIndex(o => o.text.StartsWith("Pack " + packId + " "));
        OpenFileDialog.Input = new StringReader(file + "\n");
        Ui.Click("Canvas/PackSelect/Render");
        for (int i = 0; i < 200 && !Ui.Shown("Canvas/RenderingPopUp/Window"); i++) Ui.Settle();
        Assert.True(File.Exists(file + ".mp4"));
    }

    // bob has no packs in any test: he sees the free animation alone.
    [Fact]
    public void SignedInUserIsRememberedUntilLogout()
    {
        SignIn("bob", "bob-pass");
        Assert.True(Ui.Shown(Top + "Logout"));
        Assert.False(Ui.Shown("Canvas/Authentication/Panel"));
        Assert.Equal(new[] { "SpinLogo" }, Tiles());

        Start();
        Assert.True(Ui.Shown(Top + "Logout"));
        Ui.Click(Top + "Logout");
        Assert.True(Ui.Shown(Top + "Login"));

        Start();
        Assert.True(Ui.Shown(Top + "Login"));
    }

    [Fact]
    public void WrongPasswordAndNoConnectionAreRefused()
    {
        SignIn("alice", "wrong");

        Assert.Equal("Authentication fail!", Ui.Text(Popup + "Title"));
        Assert.StartsWith("Invalid login or password", Ui.Text(Popup + "Message"));
        Assert.True(Ui.Shown(Top + "Login"));

        Ui.Click(Popup + "OkButton");
        Servers.Unreachable();
        SignIn("alice", "alice-pass");
        Assert.Equal("Authentication fail!", Ui.Text(Popup + "Title"));
        Assert.StartsWith("Cannot connect to destination host", Ui.Text(Popup + "Message"));
        Assert.True(Ui.Shown(Top + "Login"));
    }

    [Fact]
    public void PackAnimationRenderChargesTheChosenPack()
    {
        SetPack("alice", 7, 3, "41");
        SetPack("alice", 8, 0, "41");
        SignIn("alice", "alice-pass");
        SettleUntil(() => Tiles().Length == 2);
        Assert.Equal(new[] { "SpinLogo", "GlowLogo" }, Tiles());

        Assert.Contains("Pack 7 loaded. Now you have more animations.", Ui.Find("Canvas/Notifications").GetComponentsInChildren<PushNotification>(true).Select(n => n.Text.text));

        RenderWithPack(Path.Combine(Folder, "first"), 7);
        Assert.Equal((2, 0), (Kept(7).Pack.RendersLeft, Kept(7).RendersNotSended));

        Ui.Click("Canvas/RenderingPopUp/Window/Ok");
        Ui.Click(Top + "Render");
        Assert.Contains("Pack 7 (2 renders left)", Ui.Find("Canvas/PackSelect/Packs").GetComponent<Dropdown>().options.Select(o => o.text));
        Assert.DoesNotContain(Ui.Find("Canvas/PackSelect/Packs").GetComponent<Dropdown>().options, o => o.text.StartsWith("Pack 8 "));
    }

    // The stand-in down: the charge is kept, counted against the pack, and resent once the next
    // start has loaded the packs again.
    [Fact]
    public void UnsentChargeIsResentAtTheNextStart()
    {
        SetPack("alice", 9, 5, "41");
        SignIn("alice", "alice-pass");
        Servers.Unreachable();
        RenderWithPack(Path.Combine(Folder, "offline"), 9);
        Assert.Equal((5, 1), (Kept(9).Pack.RendersLeft, Kept(9).RendersNotSended));

        m_Servers.Use();
        Start();
        SettleUntil(() => Kept(9).RendersNotSended == 0);
        Assert.Equal(0, Kept(9).RendersNotSended);
    }

    static void MemberLogin(string login, string password)
    {
        Ui.Click(Top + "MemberLogin");
        Ui.Type(Member + "Login", login);
        Ui.Type(Member + "Password", password);
        Ui.Click(Member + "Auth");
    }

    // The membership login is kept over the next runs, each of which logs in again with it.
    [Fact]
    public void MembershipLoginAcceptsAKnownUserAndRefusesAnother()
    {
        MemberLogin("eve", "eve-pass");
        Assert.Equal(("Auth error", "Wrong login or password"), (Ui.Text(Popup + "Title"), Ui.Text(Popup + "Message")));
        Ui.Click(Popup + "OkButton");

        MemberLogin("alice", "alice-pass");
        Assert.True(Ui.Shown(Top + "MemberLogout"));
        Assert.False(Ui.Shown("Canvas/Membership/Window"));

        Start();
        Start();
        Assert.True(Ui.Shown(Top + "MemberLogout"));
        Ui.Click(Top + "MemberLogout");
        Assert.True(Ui.Shown(Top + "MemberLogin"));
    }
}
