/*
 * Tests shared pieces in isolation: XML readers under a comma-decimal culture, extrusion of a logo
 * texture into a mesh, licence gates fed from a parsed licence reply, and the message popup.
 */
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

public class SharedPiecesTests : Fresh
{
    static XmlNode Node(string xml)
    {
        var doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc.DocumentElement;
    }

    [Fact]
    public void XmlValuesAreReadInTheInvariantCultureAndMissingOnesAreZero()
    {
        // de-DE writes 0.5 as "0,5", so reading 0.5 and 12.25 here shows the invariant culture is
        // used. Val has no element, so it must come out 0.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        var slider = new SliderInfo(Node("<s><Min>0.5</Min><Max>12.25</Max></s>"));
        Assert.Equal((0.5f, 12.25f, 0f), (slider.Min, slider.Max, slider.Val));
        var resolution = new VideoResolution(Node("<r><ResolutionName>HD</ResolutionName><ResolutionWidth>1280</ResolutionWidth><ResolutionHeight>720</ResolutionHeight></r>"));
        Assert.Equal(("HD", 1280, 720), (resolution.Name, resolution.Width, resolution.Height));
        System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
    }

    [Fact]
    public void LogoIsExtrudedIntoAMeshWithEachFaceInBothWindingsOnce()
    {
        var logo = new Texture2D(8, 8);
        var pixels = new Color[64];
        // A white 4×4 square in the middle; every other pixel keeps default(Color), which is fully
        // transparent.
        for (int y = 2; y < 6; y++) for (int x = 2; x < 6; x++) pixels[y * 8 + x] = Color.white;
        logo.SetPixels(pixels);
        logo.Apply();
        var go = new GameObject("Logo", typeof(MeshFilter));
        var creator = go.AddComponent<ZDimCreator>();
        creator.Create3Dim(logo, 0.1f, true);
        // The mesh appears only after some frames, so this polls for up to 200 frames, sleeping 5
        // ms each time.
        for (int i = 0; i < 200 && go.GetComponent<MeshFilter>().mesh == null; i++) { EngineLoop.RunFrame(); System.Threading.Thread.Sleep(5); }
        var mesh = go.GetComponent<MeshFilter>().mesh;
        Assert.NotNull(mesh);
        Assert.Equal(8 * 6, mesh.vertices.Length);
        // Sorting each triangle's indices gives both windings of a face the same key. Each key
        // must therefore occur exactly twice: 56 faces, 112 triangles.
        var faces = Enumerable.Range(0, mesh.triangles.Length / 3)
            .Select(i => string.Join(",", mesh.triangles.Skip(i * 3).Take(3).OrderBy(v => v)))
            .GroupBy(f => f).ToList();
        Assert.All(faces, f => Assert.Equal(2, f.Count()));
        Assert.Equal(56, faces.Count);
    }

    [Theory]
    [InlineData("3", false)]
    [InlineData("42", true)]
    public void FeatureGatesReadTheLicenceTheGateStored(string scheme, bool pro)
    {
        // The stored licence is cleared first, so the gate starts at 0 before this reply is
        // stored.
        ZalroTor.License.LicenseInfo.ClearLicenseInfo();
        Assert.Equal(0, LicenseInfo.GetLicense());
        var reply = (System.Collections.Generic.IDictionary<string, object>)MiniJSON.Json.Deserialize(
            "{\"code\":\"ok\",\"scheme_id\":\"" + scheme + "\",\"license_expires\":\"2099-01-01 00:00:00\",\"next_check\":5}");
        var response = new ZalroTor.License.LicenseResponse("KEY-1");
        ZalroTor.JsonApi.JsonApi.ParseAttributes(reply, response, typeof(ZalroTor.License.LicenseResponse));
        ZalroTor.License.LicenseInfo.SetLicense("KEY-1", response);

        Assert.Equal(1, LicenseInfo.GetLicense());
        Assert.Equal(pro, LicenseInfo.isPro);
        Assert.Equal("KEY-1", LicenseInfo.GetLicenseKey());
        LicenseInfo.ClearLicenseInfo();
        Assert.Equal("", ZalroTor.License.LicenseInfo.LicenseKey);
        Assert.Equal(0, LicenseInfo.GetLicense());
    }

    [Fact]
    public void DialogBoxesShowTheMessagePopupWithOk()
    {
        Scenes.SceneBuilder.Canvas().SetActive(true);
        // The canvas is shown and the popups registered first, since the popup is created under
        // Canvas.
        Scenes.Popups.Register();
        DialogBoxes.CallErrorBox("Render", "ffmpeg is missing");
        Ui.Settle();
        Assert.Equal("Render", Ui.Text("Canvas/MessagePopup(Clone)/Title"));
        Assert.Equal("ffmpeg is missing", Ui.Text("Canvas/MessagePopup(Clone)/Message"));
        Ui.Click("Canvas/MessagePopup(Clone)/OkButton");
        // Clicking OK removes the popup clone from the scene.
        Assert.Null(Ui.Find("Canvas/MessagePopup(Clone)"));
    }
}
