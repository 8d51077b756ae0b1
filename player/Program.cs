// Stands in for Unity's player: loads FirstScene (or the scene named as the first argument), runs the
// frame loop, takes the user's actions from stdin one a line and shows the screen as text.
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        Scenes.SceneList.Register();
        try { EngineLoop.LoadScene(args.Length > 0 ? args[0] : "FirstScene"); }
        catch (ArgumentException e) { Console.WriteLine("! " + e.Message); return 1; }
        Settle(0.5f);
        string line;
        while (!EngineLoop.HasQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            // Unity reads input inside a frame, before Update; so does the player.
            if (line.StartsWith("wait ")) Wait(line.Substring(5));
            else Frame(() =>
            {
                try { Run(line); }
                catch (Exception e) { Console.WriteLine("! " + e.Message); }
            });
            if (!EngineLoop.HasQuit) Settle(0.5f);
        }
        if (!EngineLoop.HasQuit)
        {
            Application.Quit();
            Settle(0.5f);
        }
        Console.WriteLine("(program ended)");
        return 0;
    }

    // Runs frames for at least the given seconds and while a request or scene load is under way.
    static void Settle(float seconds)
    {
        var until = Time.realtimeSinceStartup + seconds;
        var cap = Time.realtimeSinceStartup + 30f;
        while (!EngineLoop.HasQuit && (Time.realtimeSinceStartup < until || (EngineLoop.Busy && Time.realtimeSinceStartup < cap)))
            Frame();
    }

    // Holds frames to the target frame rate, as Unity does, also while captureFramerate is set.
    static void Frame(Action input = null)
    {
        var start = Time.realtimeSinceStartup;
        EngineLoop.RunFrame(input);
        int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
        var left = 1f / rate - (Time.realtimeSinceStartup - start);
        if (left > 0) Thread.Sleep((int)(left * 1000));
    }

    static void Wait(string seconds)
    {
        float s;
        if (!float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) { Console.WriteLine("! not a number of seconds: " + seconds); return; }
        var end = Time.realtimeSinceStartup + s;
        while (!EngineLoop.HasQuit && Time.realtimeSinceStartup < end) Frame();
    }

    static void Run(string line)
    {
        var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        string verb = parts[0], path = parts.Length > 1 ? parts[1] : "", arg = parts.Length > 2 ? parts[2] : "";
        // A name may hold spaces: while no object has the path, it takes the next word.
        for (string[] word; Find(path) == null && arg != ""; path += " " + word[0], arg = word.Length > 1 ? word[1] : "")
            word = arg.Split(' ', 2);
        switch (verb)
        {
            case "screen": Screen(); return;
            case "quit": Application.Quit(); return;
            case "window": Window(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); return;
        }
        var go = Find(path);
        if (go == null) { Console.WriteLine("! no object " + path); return; }
        if (!go.activeInHierarchy) { Console.WriteLine("! " + path + " is not shown"); return; }
        switch (verb)
        {
            case "click":
                var button = go.GetComponent<Button>();
                var toggle = go.GetComponent<Toggle>();
                if (button == null && toggle == null) { Console.WriteLine("! " + path + " is not a button"); return; }
                var selectable = (Selectable)button ?? toggle;
                if (!selectable.IsInteractable() || !selectable.enabled) { Console.WriteLine("! " + path + " can't be clicked"); return; }
                Send(() => { if (button != null) button.OnPointerClick(new PointerEventData(EventSystem.current)); else toggle.OnPointerClick(new PointerEventData(EventSystem.current)); });
                return;
            case "type":
                var input = go.GetComponent<InputField>();
                if (input == null || !input.interactable) { Console.WriteLine("! " + path + " can't be typed in"); return; }
                // Typing selects the field and leaving it deselects it, which ends the edit.
                Send(() =>
                {
                    EventSystem.current.SetSelectedGameObject(go, new BaseEventData(EventSystem.current));
                    TypeByCharacter(input, arg);
                    EventSystem.current.SetSelectedGameObject(null, new BaseEventData(EventSystem.current));
                });
                return;
            case "toggle":
                var t = go.GetComponent<Toggle>();
                if (t == null || !t.interactable) { Console.WriteLine("! " + path + " can't be toggled"); return; }
                Send(() => t.isOn = arg == "on");
                return;
            case "choose":
                var dropdown = go.GetComponent<Dropdown>();
                if (dropdown == null || !dropdown.interactable) { Console.WriteLine("! " + path + " can't be chosen from"); return; }
                var index = int.Parse(arg, CultureInfo.InvariantCulture);
                Send(() => dropdown.value = index);
                return;
            case "slide":
                var slider = go.GetComponent<Slider>();
                if (slider == null || !slider.interactable) { Console.WriteLine("! " + path + " can't be slid"); return; }
                var value = float.Parse(arg, CultureInfo.InvariantCulture);
                Send(() => slider.value = value);
                return;
        }
        if (verb == "press") { Press(go, arg); return; }
        if (verb == "save") { Save(go, arg); return; }
        Console.WriteLine("! unknown action " + verb);
    }

    // window WIDTH HEIGHT [full]: the user resizes the window or switches full screen on (with
    // "full") or off, and the window manager gives the window that size and mode.
    static void Window(string[] words)
    {
        int width, height;
        if (words.Length < 3 || !int.TryParse(words[1], out width) || !int.TryParse(words[2], out height)) { Console.WriteLine("! window WIDTH HEIGHT [full]"); return; }
        EngineLoop.SetWindow(width, height, words.Length > 3 && words[3] == "full");
    }

    // As a user types: the part that differs from the field's text is deleted one character at a
    // time, then the new part is typed one character at a time.
    static void TypeByCharacter(InputField input, string text)
    {
        string old = input.text;
        int start = 0, end = 0;
        while (start < old.Length && start < text.Length && old[start] == text[start]) start++;
        while (end < old.Length - start && end < text.Length - start && old[old.Length - 1 - end] == text[text.Length - 1 - end]) end++;
        for (int i = old.Length - end; i > start; i--) input.text = input.text.Remove(i - 1, 1);
        for (int i = start; i < text.Length - end; i++) input.text = input.text.Insert(i, text[i].ToString());
    }

    // press PATH [X Y]: the pointer enters, goes down and up at (X, Y) from the bottom left corner
    // of the control (its centre without them), on the topmost object there under it that takes
    // pointer events.
    static void Press(GameObject go, string arg)
    {
        var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        var rt = (RectTransform)go.transform;
        var point = xy.Length < 2 ? rt.position : rt.TransformPoint(new Vector3(xy[0] + rt.rect.x, xy[1] + rt.rect.y, 0));
        var target = EngineLoop.SceneObjects().LastOrDefault(g => g.activeInHierarchy && g.transform is RectTransform r
            && (g == go || PathOf(g).StartsWith(PathOf(go) + "/")) && g.GetComponent<IEventSystemHandler>() != null && Contains(r, point));
        if (target == null) { Console.WriteLine("! nothing to press there"); return; }
        var data = new PointerEventData(EventSystem.current) { position = new Vector2(point.x, point.y) };
        Send(() =>
        {
            foreach (var h in target.GetComponents<IPointerEnterHandler>()) h.OnPointerEnter(data);
            foreach (var h in target.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (var h in target.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
        });
        Console.WriteLine("pressed " + PathOf(target) + Label(target));
    }

    static bool Contains(RectTransform r, Vector3 p)
    {
        Vector3 a = r.TransformPoint(new Vector3(r.rect.x, r.rect.y, 0)), b = r.TransformPoint(new Vector3(r.rect.x + r.rect.width, r.rect.y + r.rect.height, 0));
        return p.x >= Math.Min(a.x, b.x) && p.x <= Math.Max(a.x, b.x) && p.y >= Math.Min(a.y, b.y) && p.y <= Math.Max(a.y, b.y);
    }

    // save PATH FILE: the mesh of the object as a Wavefront OBJ file (FILE ending in .obj), or the
    // picture it shows (Image sprite, RawImage or renderer texture) as a PNG file.
    static void Save(GameObject go, string file)
    {
        var filter = go.GetComponent<MeshFilter>();
        if (file.EndsWith(".obj") && filter != null && filter.mesh != null)
        {
            var m = filter.mesh;
            var lines = m.vertices.Select(v => FormattableString.Invariant($"v {v.x} {v.y} {v.z}"))
                .Concat(m.uv.Select(v => FormattableString.Invariant($"vt {v.x} {v.y}")))
                .Concat(Enumerable.Range(0, m.triangles.Length / 3).Select(i => "f " + string.Join(" ", m.triangles.Skip(i * 3).Take(3).Select(n => (n + 1) + "/" + (n + 1)))));
            System.IO.File.WriteAllLines(file, lines);
            Console.WriteLine("saved " + file + ": " + m.vertices.Length + " vertices, " + m.triangles.Length / 3 + " triangles");
            return;
        }
        var image = go.GetComponent<Image>();
        var raw = go.GetComponent<RawImage>();
        var renderer = go.GetComponent<Renderer>();
        var texture = image != null && image.sprite != null ? image.sprite.texture : raw != null ? raw.texture : renderer != null && renderer.sharedMaterial != null ? renderer.sharedMaterial.mainTexture : null;
        if (texture is RenderTexture rtex)
        {
            var copy = new Texture2D(rtex.width, rtex.height);
            var was = RenderTexture.active;
            RenderTexture.active = rtex;
            copy.ReadPixels(new Rect(0, 0, rtex.width, rtex.height), 0, 0);
            RenderTexture.active = was;
            texture = copy;
        }
        if (!(texture is Texture2D t)) { Console.WriteLine("! " + PathOf(go) + " shows no picture"); return; }
        System.IO.File.WriteAllBytes(file, t.EncodeToPNG());
        Console.WriteLine("saved " + file + ": " + t.width + "x" + t.height);
    }

    // The user's action reaches the UI as Unity's event system hands it on: an exception is logged.
    static void Send(Action action)
    {
        try { action(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    static GameObject Find(string path)
    {
        return EngineLoop.SceneObjects().FirstOrDefault(g => PathOf(g) == path.Trim('/'));
    }

    static string PathOf(GameObject go)
    {
        var p = Segment(go.transform);
        for (var t = go.transform.parent; t != null; t = t.parent) p = Segment(t) + "/" + p;
        return p;
    }

    // The object's name; of siblings that share a name, the second is "name[2]", the third "name[3]"...
    static string Segment(Transform t)
    {
        int n = 1;
        for (int i = 0; t.parent != null && t.parent.GetChild(i) != t; i++) if (t.parent.GetChild(i).name == t.name) n++;
        return n == 1 ? t.name : t.name + "[" + n + "]";
    }

    static string Hex(Color c)
    {
        return "#" + string.Concat(new[] { c.r, c.g, c.b, c.a }.Select(v => Mathf.RoundToInt(Mathf.Clamp01(v) * 255).ToString("X2")));
    }

    static string Label(GameObject go)
    {
        var label = go.GetComponentInChildren<Text>();
        return label != null && label.text != "" ? " \"" + label.text + "\"" : "";
    }

    // The window's size and mode, then each active text, input field, button, toggle, dropdown, tinted
    // image and slider, in hierarchy order.
    static void Screen()
    {
        Console.WriteLine("--- screen");
        Console.WriteLine("window   " + UnityEngine.Screen.width + "x" + UnityEngine.Screen.height + (UnityEngine.Screen.fullScreen ? " full screen" : " windowed"));
        foreach (var go in EngineLoop.SceneObjects())
        {
            if (!go.activeInHierarchy) continue;
            var path = PathOf(go);
            var input = go.GetComponent<InputField>();
            if (input != null && input.enabled) Console.WriteLine("input    " + path + " = \"" + input.text + "\"" + (input.interactable ? "" : " (disabled)"));
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text) && go.GetComponentInParent<InputField>() == null && go.GetComponentInParent<Selectable>() == null)
                Console.WriteLine("text     " + path + ": " + text.text.Replace("\n", " / "));
            var button = go.GetComponent<Button>();
            if (button != null && button.enabled) Console.WriteLine("button   " + path + Label(go) + (button.IsInteractable() ? "" : " (can't be clicked)"));
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null && toggle.enabled) Console.WriteLine("toggle   " + path + Label(go) + " = " + (toggle.isOn ? "on" : "off") + (toggle.IsInteractable() ? "" : " (can't be clicked)"));
            var dropdown = go.GetComponent<Dropdown>();
            if (dropdown != null && dropdown.enabled)
                Console.WriteLine("dropdown " + path + " = " + dropdown.value + " [" + string.Join(" | ", dropdown.options.Select(o => o.text)) + "]");
            var image = go.GetComponent<Image>();
            if (image != null && image.enabled && (image.color != Color.white || image.material.HasProperty("_Color")))
                Console.WriteLine("image    " + path + " = " + Hex(image.color) + (image.material.HasProperty("_Color") ? " material " + Hex(image.material.color) : ""));
            var slider = go.GetComponent<Slider>();
            if (slider != null && slider.enabled) Console.WriteLine("slider   " + path + " = " + slider.value.ToString(CultureInfo.InvariantCulture) + " (" + slider.minValue + ".." + slider.maxValue + ")");
        }
        Console.WriteLine("---");
    }
}
