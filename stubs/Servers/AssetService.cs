// Stand-in for the asset service (assets.service.example): signs in the users of users.json and
// bills nobody. Every user is unpaid (no packs) unless a test's own POST /test/packs sets a pack.
// Also the membership service's check-access (account.membership.example): the same users get
// in, with no subscription; others are refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

static class AssetService
{
    class User
    {
        public string id { get; set; }
        public string login { get; set; }
        public string password { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public string Token;
        public List<Pack> Packs = new List<Pack>();
    }

    class Pack
    {
        public string Id, Name, Type;
        public int PackId, RendersLeft;
        public string[] Animations;
    }

    static readonly List<User> Users = JsonSerializer.Deserialize<List<User>>(
        File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "users.json")));

    // The reply text and its HTTP status, or null (404) for a path of another server.
    public static string Reply(string path, string query, string form, out int status)
    {
        status = 200;
        lock (Users)
        {
            switch (path)
            {
                case "/api/sign_in":
                    return SignIn(Licensing.FormValue(form, "login"), Licensing.FormValue(form, "password"), out status);
                case "/api/packs":
                    return FetchPacks(Licensing.FormValue(query, "auth_token"), Licensing.FormValue(query, "include") == "animations", out status);
                case "/api/packs/decrement_renders.json":
                    return Decrement(Licensing.FormValue(form, "auth_token"), Licensing.FormValue(form, "id"), out status);
                case "/test/packs":
                    return SetPack(form, out status);
                case "/in/api/check-access/by-login-pass-ip":
                    return CheckAccess(Licensing.FormValue(query, "login"), Licensing.FormValue(query, "pass"));
                default:
                    return null;
            }
        }
    }

    // The provider (amember or straight) is not checked: both sign in the users of users.json.
    static string SignIn(string login, string password, out int status)
    {
        User user = Users.FirstOrDefault(u => u.login == login && u.password == password);
        if (user == null)
            return Errors(status = 401, "invalid_credentials", "Invalid login or password", false);

        status = 200;
        user.Token ??= Guid.NewGuid().ToString("N");
        return JsonSerializer.Serialize(new
        {
            data = new
            {
                user.id, type = "users", included = new object[0],
                attributes = new { auth_token = user.Token, user.login, user.name, user.email }
            }
        });
    }

    static string CheckAccess(string login, string password)
    {
        return Users.Any(u => u.login == login && u.password == password)
            ? JsonSerializer.Serialize(new { ok = true, subscriptions = new { } })
            : JsonSerializer.Serialize(new { ok = false, msg = "Wrong login or password" });
    }

    static string FetchPacks(string token, bool includeAnimations, out int status)
    {
        User user = Users.FirstOrDefault(u => u.Token != null && u.Token == token);
        if (user == null)
            return Errors(status = 401, "unauthorized", "Invalid auth token", true);

        status = 200;
        object included = user.Packs.SelectMany(p => p.Animations).Distinct().Select(id => new
        {
            id, type = "animations", attributes = new
            {
                animation_id = int.Parse(id), animation_name = "Animation " + id,
                anim_bundle_url = BundleUrl(id, "anim"), anim_bundle_version = "1",
                ui_bundle_url = BundleUrl(id, "ui"), ui_bundle_version = "1",
                settings_bundle_url = BundleUrl(id, "settings"), settings_bundle_version = "1"
            }
        });
        return JsonSerializer.Serialize(new { data = user.Packs.Select(PackJson), included = includeAnimations ? included : new object[0] });
    }

    // A pack animation's bundles, on the bundle host.
    static string BundleUrl(string id, string kind)
    {
        return "https://bundles.example/packs/" + id + "/" + kind;
    }

    static string Decrement(string token, string packId, out int status)
    {
        User user = Users.FirstOrDefault(u => u.Token != null && u.Token == token);
        if (user == null)
            return Errors(status = 401, "unauthorized", "Invalid auth token", false);

        Pack pack = user.Packs.FirstOrDefault(p => p.PackId.ToString() == packId);
        if (pack == null)
            return Errors(status = 404, "pack_not_found", "Pack not found", false);
        if (pack.RendersLeft <= 0)
            return Errors(status = 422, "no_renders_left", "No renders left on this pack", false);

        status = 200;
        pack.RendersLeft--;
        return JsonSerializer.Serialize(new { data = PackJson(pack) });
    }

    // Test-only (the program never calls it): gives the user of `login` the pack `pack_id`, or
    // replaces it; `animations` is a comma-separated list of animation ids.
    static string SetPack(string form, out int status)
    {
        User user = Users.FirstOrDefault(u => u.login == Licensing.FormValue(form, "login"));
        if (user == null)
            return Errors(status = 404, "user_not_found", "User not found", true);

        status = 200;
        var pack = new Pack
        {
            PackId = int.Parse(Licensing.FormValue(form, "pack_id")),
            Name = Licensing.FormValue(form, "name") ?? "",
            Type = Licensing.FormValue(form, "type") ?? "",
            RendersLeft = int.Parse(Licensing.FormValue(form, "renders_left") ?? "0"),
            Animations = (Licensing.FormValue(form, "animations") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)
        };
        pack.Id = Licensing.FormValue(form, "id") ?? pack.PackId.ToString();
        user.Packs.RemoveAll(p => p.PackId == pack.PackId);
        user.Packs.Add(pack);
        return JsonSerializer.Serialize(new { data = PackJson(pack) });
    }

    static object PackJson(Pack pack)
    {
        return new
        {
            id = pack.Id, type = "packs",
            attributes = new { pack_id = pack.PackId, pack_name = pack.Name, type = pack.Type, renders_left = pack.RendersLeft },
            relationships = new { animations = new { data = pack.Animations.Select(id => new { id, type = "animations" }) } }
        };
    }

    // The sign-in and decrement replies are plain JSON; FetchedPacksData takes either form, so
    // `spaced` gives the fetch's errors with a space ("errors": [).
    static string Errors(int code, string errorCode, string message, bool spaced)
    {
        string json = JsonSerializer.Serialize(new { errors = new[] { new { code, error_code = errorCode, message } } });
        return spaced ? json.Replace("{\"errors\":[", "{\"errors\": [") : json;
    }
}
