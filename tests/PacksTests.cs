/*
 * Checks the pack cache kept on disk and how charges that the test server refuses are counted.
 * Each test signs in through the server process and posts its own pack state with SetPack. Charger
 * then wires a LocalDataController and a RendersDecrementController together, merging local packs
 * before the charger reads that user's data. Assertions read the cache twice: once in memory and
 * once from the file written to persistentDataPath, so a charge must be both counted and saved.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

// J25's rules: the packs' local encrypted cache, and the charges that the stand-in refuses (the
// job itself goes through the Advanced scene in AccountTests). The asset-service stand-in bills
// nobody: a user has packs only when a test sets them (SetPack). The stand-in runs for the whole
// class, so each test sets the packs it uses and looks only at those.
public class PacksTests : Fresh, IClassFixture<Servers>
{
    readonly Servers m_Servers;

    public PacksTests(Servers servers)
    {
        m_Servers = servers;
        // xUnit builds a new instance for each test, so the host map is set again before every
        // test's first request.
        servers.Use();
    }

    static API.UserInfo SignIn(string login, string password)
    {
        API.UserData reply = null;
        new GameObject("Requests").AddComponent<API.UserRequests>().Authenticate(false, login, password, data => reply = data);
        Ui.Settle();
        // If the callback never ran within Settle, reply is still null, and this line throws and
        // fails the test.
        return reply.UserInfo;
    }

    void SetPack(string login, int packId, int rendersLeft, string type = "", string animations = "")
    {
        var form = new Dictionary<string, string>
        {
            ["login"] = login, ["pack_id"] = packId.ToString(), ["name"] = "Pack " + packId,
            ["renders_left"] = rendersLeft.ToString(), ["type"] = type, ["animations"] = animations
        };
        using var client = new HttpClient();
        // A failed post fails the test here, before the test relies on the pack's state on the
        // server.
        Assert.True(client.PostAsync("http://127.0.0.1:" + m_Servers.Port + "/test/packs", new FormUrlEncodedContent(form)).Result.IsSuccessStatusCode);
    }

    static Pack LocalPack(int packId, int rendersLeft)
    {
        // The name and id match what SetPack posts for the same number, so the local and server
        // copies describe one pack; it has no animations.
        return new Pack(packId.ToString(), packId, "Pack " + packId, rendersLeft, new List<Anim>());
    }

    /// <summary>
    /// Single also asserts that the pack is listed exactly once.
    /// </summary>
    static LocalPack Kept(UserLocalData data, int packId) { return data.LocalPacks.Single(p => p.Pack.PackId == packId); }

    static LocalData SavedFile() { return Serializator.DeserializeLocalData(Application.persistentDataPath + "/LocalData.dat"); }

    // As PacksController joins them: local data on its object, the user's packs merged in, and a
    // RendersDecrementController given that user's data.
    static RendersDecrementController Charger(string userId, params Pack[] packs)
    {
        var go = new GameObject("Packs");
        LocalDataController local = go.AddComponent<LocalDataController>();
        local.MergeUserLocalPacks(userId, packs.ToList());
        var charger = go.AddComponent<RendersDecrementController>();
        // The merge must come first: the charger is given the user's entry that the merge created,
        // not a copy.
        charger.InitializeLocalData(local.GetUserLocalDataById(userId));
        // Even with 1, Settle keeps running frames until two pass with nothing busy.
        Ui.Settle(1);
        return charger;
    }

    static UserLocalData Local(string userId) { return LocalDataController.Instance.GetUserLocalDataById(userId); }

    [Fact]
    public void RefusedChargeIsKeptAsUnsent()
    {
        API.UserInfo user = SignIn("alice", "alice-pass");
        int packId = 8;
        // The server has 0 renders left and the local copy has 3, so the server refuses the
        // charge. Local RendersLeft stays 3, and one unsent charge is counted both in memory and
        // in the saved file.
        SetPack("alice", packId, 0);
        RendersDecrementController charger = Charger(user.data.id, LocalPack(packId, 3));

        charger.SendDecrementRender(user.data.attributes.auth_token, packId);
        Ui.Settle();

        Assert.Equal(3, Kept(Local(user.data.id), packId).Pack.RendersLeft);
        Assert.Equal(1, Kept(Local(user.data.id), packId).RendersNotSended);
        Assert.Equal(1, Kept(SavedFile().Users.Single(), packId).RendersNotSended);
    }

    // A resend that the stand-in refuses stays unsent for the next load (an accepted one: the
    // Advanced scene's tests).
    [Fact]
    public void RefusedResendStaysUnsent()
    {
        API.UserInfo user = SignIn("alice", "alice-pass");
        SetPack("alice", 11, 0);
        RendersDecrementController charger = Charger(user.data.id, LocalPack(11, 5));
        // Simulates two earlier unsent charges and saves them, so the file also starts with 2.
        Kept(Local(user.data.id), 11).RendersNotSended = 2;
        LocalDataController.Instance.SaveLocalData();

        charger.ResendDecrementRender(user.data.attributes.auth_token, 11);
        Ui.Settle();

        // A refused resend neither clears the 2 unsent charges nor takes them off the 5 renders
        // left.
        Assert.Equal(2, Kept(Local(user.data.id), 11).RendersNotSended);
        Assert.Equal(5, Kept(Local(user.data.id), 11).Pack.RendersLeft);
        Assert.Equal(2, Kept(SavedFile().Users.Single(), 11).RendersNotSended);
    }

    [Fact]
    public void LocalDataIsReadBackEncryptedInTheNextRun()
    {
        // Each URL field gets its own text, so the reload can show which fields came back.
        var anim = new Anim("21", 2, "Spin", "anim.url", "2", "ui.url", "2", "settings.url", "2");
        var first = new GameObject("Packs").AddComponent<LocalDataController>();
        first.MergeUserLocalPacks("u1", new List<Pack> { new Pack("p1", 1, "Starter", 4, new List<Anim> { anim }) });
        first.MergeUserLocalPacks("u2", new List<Pack> { LocalPack(2, 9) });
        first.GetUserLocalDataById("u1").PackDecrementNotSended(1);
        first.GetUserLocalDataById("u1").UpdateAnimation(anim);
        // Shows only that the pack's name can't be read as plain text in the file.
        Assert.DoesNotContain("Starter", File.ReadAllText(Application.persistentDataPath + "/LocalData.dat"));

        // The second controller then starts as if in a new run and must load everything from the
        // file.
        EngineLoop.Reset();
        var second = new GameObject("Packs").AddComponent<LocalDataController>();

        UserLocalData u1 = second.GetUserLocalDataById("u1");
        Assert.Equal(("Starter", 4, 1), (Kept(u1, 1).Pack.Name, Kept(u1, 1).Pack.RendersLeft, Kept(u1, 1).RendersNotSended));
        Assert.Equal("ui.url", Kept(u1, 1).Pack.Animations.Single().UIBundleUrl);
        Assert.Equal(("21", "Spin", "settings.url"), (u1.LocalAnimations.Single().Id, u1.LocalAnimations.Single().Name, u1.LocalAnimations.Single().SettingsBundleUrl));
        Assert.Equal(9, Kept(second.GetUserLocalDataById("u2"), 2).Pack.RendersLeft);
        // A user who was never merged gives null, not an empty entry.
        Assert.Null(second.GetUserLocalDataById("u3"));
    }

    [Fact]
    public void MergedPacksKeepTheirUnsentChargesAndUnlistedPacksAreDropped()
    {
        var local = new GameObject("Packs").AddComponent<LocalDataController>();
        local.MergeUserLocalPacks("u1", new List<Pack> { LocalPack(1, 4), LocalPack(2, 4) });
        local.GetUserLocalDataById("u1").PackDecrementNotSended(1);

        // Pack 1 takes the new count of 3 but keeps its 1 unsent charge. Pack 2 is not listed, so
        // it is dropped. Pack 3 is new and starts with 0 unsent.
        local.MergeUserLocalPacks("u1", new List<Pack> { LocalPack(1, 3), LocalPack(3, 6) });

        UserLocalData u1 = local.GetUserLocalDataById("u1");
        Assert.Equal(new[] { 1, 3 }, u1.LocalPacks.Select(p => p.Pack.PackId));
        Assert.Equal((3, 1), (Kept(u1, 1).Pack.RendersLeft, Kept(u1, 1).RendersNotSended));
        Assert.Equal(0, Kept(u1, 3).RendersNotSended);
    }

    [Fact]
    public void UnreadableLocalDataStartsEmpty()
    {
        File.WriteAllText(Application.persistentDataPath + "/LocalData.dat", "not local data");
        var errors = new List<string>();
        // The handler is attached before AddComponent, because the controller reads the file as it
        // is created. It is removed in finally, so a failed assertion does not leave it attached
        // for later tests.
        Application.logMessageReceived += Log;
        try
        {
            var local = new GameObject("Packs").AddComponent<LocalDataController>();
            Assert.Null(local.GetUserLocalDataById("u1"));
        }
        finally { Application.logMessageReceived -= Log; }
        Assert.Contains(errors, e => e.StartsWith("Local data can't be read"));

        // Only Error-level messages are collected.
        void Log(string message, string stack, LogType type) { if (type == LogType.Error) errors.Add(message); }
    }
}
