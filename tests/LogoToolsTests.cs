/*
 * Drives the Advanced scene's logo tools, built by EditorParts.Build for each test, and asserts on
 * the resulting components, textures and meshes. The helpers stand in for a user. TypeByCharacter
 * edits a field one character at a time, and Press sends pointer down and up at a point on a
 * control. PickHex sets a colour through the picker's hex field, and Extruded waits until the logo
 * mesh is replaced. Logo images are written as PNG files into the test's Folder and fed to the
 * open-file dialog as one line on OpenFileDialog.Input. Undo and Redo go through
 * ActionsController.Instance, and GameController.Instance holds the current logo texture and mesh.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// J13 text logo, J14 3D logo, J15 magic wand, J16 colour picker and hex, J17 property and light
// panels, through the Advanced scene.
public class LogoToolsTests : Fresh
{
    static readonly Color Red = new Color(1, 0, 0);
    /// <summary>
    /// Path prefixes for the text tool, the colour picker, the magic wand and the SpinLogo
    /// animation's clone in the world.
    /// </summary>
    const string Tool = "Canvas/TextTool/", Picker = "Canvas/ColorPicker/Panel/", Wand = "Canvas/MagicWand/",
        Spin = "World/ForAnimationsUse/SpinLogo(Clone)/";

    public LogoToolsTests()
    {
        EditorParts.Build();
    }

    // As a user types: the differing part is deleted, then the new part typed, a character at a time.
    static void TypeByCharacter(string path, string text)
    {
        var input = Ui.Find(path).GetComponent<InputField>();
        // The common prefix and suffix are skipped, and only the middle is deleted from the back
        // and then inserted. For example, going from "Your 3D Big Logo" to "Your 3D Big Log" gives
        // start 15 and end 0, so one removal at index 15 and no insert. The suffix bound of
        // old.Length - start keeps the suffix from overlapping the prefix: "aa" to "aaa" gives
        // start 2, end 0, and one 'a' inserted at 2.
        string old = input.text;
        int start = 0, end = 0;
        while (start < old.Length && start < text.Length && old[start] == text[start]) start++;
        while (end < old.Length - start && end < text.Length - start && old[old.Length - 1 - end] == text[text.Length - 1 - end]) end++;
        for (int i = old.Length - end; i > start; i--) input.text = input.text.Remove(i - 1, 1);
        for (int i = start; i < text.Length - end; i++) input.text = input.text.Insert(i, text[i].ToString());
        // Deselecting ends the edit as a user leaving the field would, and Settle then lets the
        // tool react.
        input.OnDeselect(null);
        Ui.Settle();
    }

    // The pointer goes down and up on a control at (x, y) from its bottom left corner.
    static void Press(GameObject target, float x, float y)
    {
        var rt = (RectTransform)target.transform;
        // rect.x and rect.y are the rect's bottom-left corner relative to its pivot, so adding
        // them turns corner-relative x and y into local coordinates before the conversion to a
        // world point.
        var point = rt.TransformPoint(new Vector3(x + rt.rect.x, y + rt.rect.y, 0));
        var data = new PointerEventData(EventSystem.current) { position = new Vector2(point.x, point.y) };
        // Handlers on the target are called directly, with no raycast, so anything covering the
        // control does not block the press.
        foreach (var h in target.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
        foreach (var h in target.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
        Ui.Settle();
        // The short real-time wait between two settles lets time-based work started by the press
        // run before the caller asserts.
        System.Threading.Thread.Sleep(50);
        Ui.Settle();
    }

    /// <summary>
    /// GetPixels is row by row from the bottom, so this reads row 5. For a 30-wide texture and x
    /// 29, the index is 5 * 30 + 29 = 179.
    /// </summary>
    static float Alpha5(Texture2D texture, int x) { return texture.GetPixels()[5 * texture.width + x].a; }

    /// <summary>
    /// Every call writes to the same logo.png, overwriting the previous image.
    /// </summary>
    string Png(Texture2D image)
    {
        var file = Path.Combine(Folder, "logo.png");
        File.WriteAllBytes(file, image.EncodeToPNG());
        return file;
    }

    // Frames until the logo's extrusion is done.
    static void Extruded(Mesh before)
    {
        // Gives up after 100 tries of 10 ms plus one frame each, without failing; callers assert
        // on the result afterwards.
        for (int i = 0; i < 100 && GameController.Instance._currentLogo3DimMesh == before; i++) { System.Threading.Thread.Sleep(10); Ui.Settle(1); }
    }

    static void PickHex(string swatch, string hex)
    {
        Ui.Click(swatch);
        Ui.Type(Picker + "Hex", hex);
        Ui.Click(Picker + "Exit");
    }

    [Fact]
    public void TextLogoIsTypedAndALetterResizedRecolouredAndDeleted()
    {
        var tool = Ui.Find("Canvas/TextTool").GetComponent<TextToolHolder>();
        Text Letter(int i) => tool.GetTextObjects()[i].GetComponentInChildren<Text>();
        // Defaults before any typing: the SignPainter font at size 44.
        Assert.Equal("SignPainter", Letter(0).font.name);
        Assert.Equal(44, Letter(0).fontSize);

        TypeByCharacter(Tool + "Input", "Your 3D Big Logo");
        Assert.Equal("Your 3D Big Logo", string.Concat(tool.GetTextObjects().Select(l => l.GetComponentInChildren<Text>().text)));
        // "Logo" moved four places on: a press on its L selects the L.
        Press(tool.GetTextObjects()[12], 5, 5);
        // Size option 4 gives size 72 to the selected letter only; letter 13 keeps 44 and its
        // default colour.
        Ui.Find(Tool + "Size").GetComponent<Dropdown>().value = 4;
        PickHex(Tool + "Color", "FF0000");
        Assert.Equal((72, Red), (Letter(12).fontSize, Letter(12).color));
        Assert.Equal((44, HEXConverter.hexToColor("9F8875")), (Letter(13).fontSize, Letter(13).color));
        // The canvas copy of the same letter carries its own larger size.
        Assert.Equal(547, tool._canvasTextObjects[12].GetComponentInChildren<Text>().fontSize);

        // The undo recolours the letter that was changed, not the one selected since.
        Press(tool.GetTextObjects()[5], 5, 5);
        // Letter 5 keeps FFB015 rather than 9F8875, so default colours differ from letter to
        // letter.
        ActionsController.Instance.Undo();
        Assert.Equal(HEXConverter.hexToColor("9F8875"), Letter(12).color);
        Assert.Equal(HEXConverter.hexToColor("FFB015"), Letter(5).color);
        // Removing the last letter keeps both lists at 15 entries, and the undone colour change
        // left letter 12's size at 72.
        TypeByCharacter(Tool + "Input", "Your 3D Big Log");
        Assert.Equal(15, tool.GetTextObjects().Count);
        Assert.Equal(15, tool._canvasTextObjects.Count);
        Assert.Equal(72, Letter(12).fontSize);
    }

    [Fact]
    public void TextLogoIsStyledAfterDeletesAndWhenEmptyAndCentresEachRow()
    {
        var tool = Ui.Find("Canvas/TextTool").GetComponent<TextToolHolder>();
        Text Letter(int i) => tool.GetTextObjects()[i].GetComponentInChildren<Text>();
        // Fewer letters than the defaults styled, then a size for the whole text.
        TypeByCharacter(Tool + "Input", "Your");
        // Size option 0 gives 24, and it reaches the fourth letter even with so few letters typed.
        Ui.Find(Tool + "Size").GetComponent<Dropdown>().value = 0;
        Assert.Equal(24, Letter(3).fontSize);

        // A colour picked while the text is empty is the first typed letter's.
        TypeByCharacter(Tool + "Input", "");
        PickHex(Tool + "Color", "FF0000");
        TypeByCharacter(Tool + "Input", "ab\ncd");
        Assert.Equal(Red, Letter(0).color);
        // The row that a break ends is centred too.
        Assert.Equal(-tool.GetTextObjects()[0].transform.localPosition.x, tool.GetTextObjects()[1].transform.localPosition.x, 3);
    }

    [Fact]
    public void AChosenLogoImageIsExtrudedAndShownOnTheCurrentAnimation()
    {
        // Choosing SpinLogo first gives the logo a clone to show on.
        Ui.Click("Canvas/Animations/List/SpinLogo");
        var image = new Texture2D(40, 20);
        // Column i % 40 below 20 is opaque blue and the rest is fully transparent, so only the
        // left 20 by 20 pixels are solid.
        image.SetPixels(Enumerable.Range(0, 800).Select(i => i % 40 < 20 ? new Color(0, 0, 1) : new Color(0, 0, 0, 0)).ToArray());
        OpenFileDialog.Input = new StringReader(Png(image) + "\n");
        var before = GameController.Instance._currentLogo3DimMesh;
        Ui.Click("Canvas/Logo/Open");
        Extruded(before);

        var logo = GameController.Instance._currentLogoTexture;
        Assert.Equal((40, 20), (logo.width, logo.height));
        Assert.Same(logo, Ui.Find(Spin + "Logo/Picture").GetComponent<Renderer>().material.mainTexture);
        var mesh = Ui.Find(Spin + "Logo/Logo3D").GetComponent<MeshFilter>().mesh;
        Assert.Same(GameController.Instance._currentLogo3DimMesh, mesh);
        // Only the opaque left half is extruded.
        Assert.InRange(mesh.vertices.Max(v => v.y), 1, 20);

        // A one-pixel bar over an off-centre stem: every face's corners are placed (none left at the origin).
        image = new Texture2D(30, 20);
        // Row 16 holds a one-pixel bar over columns 2 to 26, and rows 3 to 15 hold a six-wide stem
        // in columns 18 to 23. The stem touches the bar from below and sits right of centre.
        image.SetPixels(Enumerable.Range(0, 600).Select(i => (i / 30 == 16 && i % 30 >= 2 && i % 30 < 27) || (i / 30 >= 3 && i / 30 < 16 && i % 30 >= 18 && i % 30 < 24) ? new Color(0, 0, 1) : new Color(0, 0, 0, 0)).ToArray());
        OpenFileDialog.Input = new StringReader(Png(image) + "\n");
        Ui.Click("Canvas/Logo/Open");
        // The wait is for the mesh to differ from the first extrusion's mesh.
        Extruded(mesh);
        mesh = GameController.Instance._currentLogo3DimMesh;
        Assert.DoesNotContain(mesh.triangles, i => mesh.vertices[i] == Vector3.zero);
    }

    [Fact]
    public void MagicWandClearsAColourAndItsSaveReachesTheLogoUndoably()
    {
        // Red left and right halves parted by a blue column; the right half is a little darker.
        var image = new Texture2D(30, 10);
        // Columns 0 to 13 are pure red, 14 and 15 are blue, and 16 to 29 are red at 0.95.
        image.SetPixels(Enumerable.Range(0, 300).Select(i => i % 30 < 14 ? Red : i % 30 < 16 ? new Color(0, 0, 1) : new Color(0.95f, 0, 0)).ToArray());
        Ui.Click("Canvas/Animations/List/SpinLogo");
        OpenFileDialog.Input = new StringReader(Png(image) + "\n");
        Ui.Click("Canvas/Logo/Open");
        var logo = GameController.Instance._currentLogoTexture;
        Ui.Click("Canvas/Logo/MagicWand");
        var wand = Ui.Find(Wand + "Image");
        // Reads row 5 of the wand image's sprite texture at column x.
        float Alpha(int x) => Alpha5(wand.GetComponent<Image>().sprite.texture, x);
        // Restore, and its undo, before any press keep the picture.
        Ui.Click(Wand + "Restore");
        ActionsController.Instance.Undo();
        Assert.Equal(1f, Alpha(0));

        // Without Global, a press at the corner clears the left red half only; the blue column and
        // the darker right half keep alpha 1.
        Press(wand, 0, 0);
        Assert.Equal((0f, 1f, 1f), (Alpha(0), Alpha(15), Alpha(29)));
        // With Global, a tolerance of 20 and a restored picture, the next press clears both red
        // halves while the blue column stays.
        EditorParts.Switch(Wand + "Global");
        EditorParts.Drag(Wand + "Tolerance", 20);
        Ui.Click(Wand + "Restore");
        Press(wand, 300, 100);
        Assert.Equal((0f, 1f, 0f), (Alpha(0), Alpha(15), Alpha(29)));
        // Undo and Redo of that press toggle the right half's alpha at x 29.
        ActionsController.Instance.Undo();
        Assert.Equal(1f, Alpha(29));
        ActionsController.Instance.Redo();
        Assert.Equal(0f, Alpha(29));

        var before = GameController.Instance._currentLogo3DimMesh;
        // Save closes the wand and replaces the logo texture, which carries the cleared pixels to
        // the SpinLogo picture.
        Ui.Click(Wand + "Save");
        Extruded(before);
        Assert.False(Ui.Shown(Wand + "Image"));
        Assert.Equal(0f, Alpha5(GameController.Instance._currentLogoTexture, 29));
        Assert.Same(GameController.Instance._currentLogoTexture, Ui.Find(Spin + "Logo/Picture").GetComponent<Renderer>().material.mainTexture);
        // Undo brings back the very texture object loaded first, while the wand image keeps its
        // cleared pixels.
        ActionsController.Instance.Undo();
        Assert.Same(logo, GameController.Instance._currentLogoTexture);
        Assert.Equal(0f, Alpha(29));
        ActionsController.Instance.Redo();
        Assert.Equal(0f, Alpha5(GameController.Instance._currentLogoTexture, 29));
    }

    [Fact]
    public void TypedHexSetsTheBackgroundColourAndABadOneGivesWhite()
    {
        PickHex("Canvas/Background", "FF8800");
        Assert.Equal(HEXConverter.hexToColor("FF8800"), CameraController.Instance.BackgroundCamera.backgroundColor);
        Assert.Equal(HEXConverter.hexToColor("FF8800"), Ui.Find("Canvas/Background/Preview").GetComponent<Image>().color);
        Assert.False(Ui.Shown(Picker + "Hex"));

        // A hex that does not parse sets the camera background to white.
        PickHex("Canvas/Background", "GG0000");
        Assert.Equal(Color.white, CameraController.Instance.BackgroundCamera.backgroundColor);
    }

    [Fact]
    public void PropertyAndLightPanelsChangeTheCurrentAnimation()
    {
        const string Glow = "World/ForAnimationsUse/GlowLogo(Clone)/", Properties = "Canvas/Properties/", Point = "Canvas/Lights/Point(Clone)/";
        // A new run: the bundles loaded in an earlier one are not in memory.
        ((System.Collections.IDictionary)typeof(BundleLoader).GetField("_bundles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
        Ui.Click("Canvas/Animations/List/GlowLogo/Download");
        Ui.Click("Canvas/Animations/List/GlowLogo");
        var lamp = Ui.Find(Glow + "Lamp").GetComponent<Light>();
        // Range 10 is the lamp's value before the light panel changes it to 25.
        Assert.Equal(10f, lamp.range);

        Ui.Type(Properties + "ColorProperty(Clone)/Hex", "FF0000");
        Ui.Type(Properties + "TextProperty(Clone)/Input", "Hello");
        // A blank 6 by 3 texture, which the stage material's texture width of 6 identifies
        // afterwards.
        OpenFileDialog.Input = new StringReader(Png(new Texture2D(6, 3)) + "\n");
        Ui.Click(Properties + "TextureProperty(Clone)/Open");
        PickHex(Point + "Color", "0000FF");
        EditorParts.Drag(Point + "Intensity", 3);
        Ui.Type(Point + "Range", "25");

        var stage = Ui.Find(Glow + "Stage").GetComponent<MeshRenderer>().material;
        Assert.Equal((new Color(1, 0, 0), 6), (stage.color, stage.mainTexture.width));
        Assert.Equal("Hello", Ui.Find(Glow + "Sign").GetComponent<TextMesh>().text);
        Assert.Equal((new Color(0, 0, 1), 3f, 25f), (lamp.color, lamp.intensity, lamp.range));
    }
}
