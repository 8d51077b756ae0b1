// Stand-in for the animation bundle host (bundles.example) and the animation catalogue host
// (animations.example): serves the paths that bundles/bundles.json lists. A text value is sent as
// it is (a version number); a list of files is sent as an asset bundle, a zip whose entries are
// those files of the bundles folder. A prefab entry ("dir/x.prefab") carries only its name: the
// program loads the prefab that its scene code registered under "dir/x".
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.Json;

static class Bundles
{
    static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "bundles");
    static readonly Dictionary<string, JsonElement> Paths =
        JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Path.Combine(Folder, "bundles.json")));

    // The reply's bytes, or null for a path of another server.
    public static byte[] Reply(string path)
    {
        if (!Paths.TryGetValue(path, out JsonElement value))
            return null;
        if (value.ValueKind == JsonValueKind.String)
            return Encoding.UTF8.GetBytes(value.GetString());

        var zip = new MemoryStream();
        using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            foreach (JsonElement entry in value.EnumerateArray())
            {
                string name = entry.GetString();
                using Stream stream = archive.CreateEntry(name).Open();
                if (!name.EndsWith(".prefab", StringComparison.Ordinal))
                    stream.Write(File.ReadAllBytes(Path.Combine(Folder, name)));
            }
        return zip.ToArray();
    }
}
