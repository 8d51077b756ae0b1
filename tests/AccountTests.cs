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

    [Fact]
    public void SignedInUserIsRememberedUntilLogout()
    {
        SignIn("alice", "alice-pass");
        Assert.True(Ui.Shown(Top + "Logout"));
        Assert.False(Ui.Shown("Canvas/Authentication/Panel"));

        Start();
        Assert.True(Ui.Shown(Top + "Logout"));
        Ui.Click(Top + "Logout");
        Assert.True(Ui.Shown(Top + "Login"));

        Start();
        Assert.True(Ui.Shown(Top + "Login"));
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        SignIn("alice", "wrong");

        Assert.Equal("Authentication fail!", Ui.Text(Popup + "Title"));
        Assert.StartsWith("Invalid login or password", Ui.Text(Popup + "Message"));
        Assert.True(Ui.Shown(Top + "Login"));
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
