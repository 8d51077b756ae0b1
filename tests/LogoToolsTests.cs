using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// J13 text logo, J15 magic wand, J16 colour picker and hex, through the Advanced scene.
public class LogoToolsTests : Fresh
{
    static readonly Color Red = new Color(1, 0, 0);
    const string Tool = "Canvas/TextTool/", Picker = "Canvas/ColorPicker/Panel/", Wand = "Canvas/MagicWand/";

    public LogoToolsTests()
    {
        EditorParts.Build();
    }

    // As a user types: the differing part is deleted, then the new part typed, a character at a time.
    static void TypeByCharacter(string path, string text)
    {
        var input = Ui.Find(path).GetComponent<InputField>();
        string old = input.text;
        int start = 0, end = 0;
        while (start < old.Length && start < text.Length && old[start] == text[start]) start++;
        while (end < old.Length - start && end < text.Length - start && old[old.Length - 1 - end] == text[text.Length - 1 - end]) end++;
        for (int i = old.Length - end; i > start; i--) input.text = input.text.Remove(i - 1, 1);
        for (int i = start; i < text.Length - end; i++) input.text = input.text.Insert(i, text[i].ToString());
        input.OnDeselect(null);
        Ui.Settle();
    }

    // The pointer goes down and up on a control at (x, y) from its bottom left corner.
    static void Press(GameObject target, float x, float y)
    {
        var rt = (RectTransform)target.transform;
        var point = rt.TransformPoint(new Vector3(x + rt.rect.x, y + rt.rect.y, 0));
        var data = new PointerEventData(EventSystem.current) { position = new Vector2(point.x, point.y) };
        foreach (var h in target.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
        foreach (var h in target.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
        Ui.Settle();
        System.Threading.Thread.Sleep(50);
        Ui.Settle();
    }

    static float Alpha5(Texture2D texture, int x) { return texture.GetPixels()[5 * texture.width + x].a; }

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
        Assert.Equal("SignPainter", Letter(0).font.name);
        Assert.Equal(44, Letter(0).fontSize);

        TypeByCharacter(Tool + "Input", "Your 3D Big Logo");
        Assert.Equal("Your 3D Big Logo", string.Concat(tool.GetTextObjects().Select(l => l.GetComponentInChildren<Text>().text)));
        // "Logo" moved four places on: a press on its L selects the L.
        Press(tool.GetTextObjects()[12], 5, 5);
        Ui.Find(Tool + "Size").GetComponent<Dropdown>().value = 4;
        PickHex(Tool + "Color", "FF0000");
        Assert.Equal((72, Red), (Letter(12).fontSize, Letter(12).color));
        Assert.Equal((44, HEXConverter.hexToColor("9F8875")), (Letter(13).fontSize, Letter(13).color));
        Assert.Equal(547, tool._canvasTextObjects[12].GetComponentInChildren<Text>().fontSize);

        ActionsController.Instance.Undo();
        Assert.Equal(HEXConverter.hexToColor("9F8875"), Letter(12).color);
        TypeByCharacter(Tool + "Input", "Your 3D Big Log");
        Assert.Equal(15, tool.GetTextObjects().Count);
        Assert.Equal(15, tool._canvasTextObjects.Count);
        Assert.Equal(72, Letter(12).fontSize);
    }

    [Fact]
    public void MagicWandClearsAColourAndItsSaveReachesTheLogoUndoably()
    {
        // Red left and right halves parted by a blue column; the right half is a little darker.
        var image = new Texture2D(30, 10);
        image.SetPixels(Enumerable.Range(0, 300).Select(i => i % 30 < 14 ? Red : i % 30 < 16 ? new Color(0, 0, 1) : new Color(0.95f, 0, 0)).ToArray());
        var file = Path.Combine(Folder, "logo.png");
        File.WriteAllBytes(file, image.EncodeToPNG());
        OpenFileDialog.Input = new StringReader(file + "\n");
        Ui.Click("Canvas/Logo/Open");
        var logo = GameController.Instance._currentLogoTexture;
        Ui.Click("Canvas/Logo/MagicWand");
        var wand = Ui.Find(Wand + "Image");
        float Alpha(int x) => Alpha5(wand.GetComponent<Image>().sprite.texture, x);

        Press(wand, 0, 0);
        Assert.Equal((0f, 1f, 1f), (Alpha(0), Alpha(15), Alpha(29)));
        EditorParts.Switch(Wand + "Global");
        EditorParts.Drag(Wand + "Tolerance", 20);
        Ui.Click(Wand + "Restore");
        Press(wand, 300, 100);
        Assert.Equal((0f, 1f, 0f), (Alpha(0), Alpha(15), Alpha(29)));
        ActionsController.Instance.Undo();
        Assert.Equal(1f, Alpha(29));
        ActionsController.Instance.Redo();
        Assert.Equal(0f, Alpha(29));

        Ui.Click(Wand + "Save");
        Assert.False(Ui.Shown(Wand + "Image"));
        Assert.Equal(0f, Alpha5(GameController.Instance._currentLogoTexture, 29));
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

        PickHex("Canvas/Background", "GG0000");
        Assert.Equal(Color.white, CameraController.Instance.BackgroundCamera.backgroundColor);
    }
}
