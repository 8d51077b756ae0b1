/*
 * Mirrors the text of an input field as one GameObject per letter, kept in two parallel lists: one
 * under TextHolder for editing, and one under CanvasTextHolder with font sizes scaled by 7.6.
 * TextChanged compares the input against the letters and adds or destroys letters.
 * RebuildTextsPosition then renumbers them, assigns rows and centres each row. A half-open
 * selection range comes either from the input's own selection or from drags on letters. Font, size
 * and colour changes apply to that range, or to all letters when it is zero. The dropdown
 * listeners are muted through ActionsController whenever the dropdowns are only updated to show
 * the current values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;
using System.Xml.Serialization;

public class TextToolHolder : MonoBehaviour {
    #region vars
    [Header("Controlls")]
    public InputField TextInput;
    public Dropdown TextFontSizeInput, FontDropdown;
    [Header("Objects")]
    public GameObject TextHolder, CanvasTextHolder, SampleTextElement;
    public Image ColorChangeImage;
    public Font StandartFont;

    /// <summary>
    /// Holds letter indices [x,y), end exclusive. Vector2.zero means no selection, and the change
    /// methods then widen it to the whole text.
    /// </summary>
    private Vector2 _selectedRange;
    private List<Font> _textFonts = new List<Font>();
    /// <summary>
    /// The entry at index i in both lists is the same letter, so every add and remove touches both
    /// lists to keep them aligned.
    /// </summary>
    public List<GameObject> _textObjects = new List<GameObject>(),
                            _canvasTextObjects = new List<GameObject>();
    bool _hasStandartFont = false;

    /// <summary>
    /// These are the IDs of the letters under the pointer at press and hover, written by
    /// TextElementBehaviour.
    /// </summary>
    private float _clickMouseElementID, _hoverMouseElementID;
    private bool _selecting;

    /// <summary>
    /// After a rebuild this is the index of the last row, which equals the number of line breaks.
    /// </summary>
    private int _currentRowNum = 0;

    private Color _prevColor;

    /// <summary>
    /// These are the widths given to a glyph that reports zero width, such as a space, in each
    /// view.
    /// </summary>
    const float SPACE_STANDART_WIDTH = 15,
                SPACE_CANVAS_WIDTH = 50;

    [Header("For text Debugging")]
    public string debug = "";
    #endregion vars

    // The fonts are loaded before the defaults, whose first letter takes the first font.
    void Start() {
        LoadSystemFonts();
        new TextToolDefault(this);
    }

    /// <summary>
    /// Creates a size-24 dynamic font for each OS font. A font is kept only if it yields glyph info
    /// for 'a' after rendering it. The font and its option are appended together, so the order of
    /// _textFonts matches the order of the options added here.
    /// </summary>
    public void LoadSystemFonts() {
        foreach (string fontName in Font.GetOSInstalledFontNames()){
            Font newFont = Font.CreateDynamicFontFromOSFont(fontName, 24);
            {
                newFont.RequestCharactersInTexture("Aa");
                CharacterInfo info;
                if (newFont.GetCharacterInfo('a', out info))
                {
                    _textFonts.Add(newFont);
                    FontDropdown.options.Add(new Dropdown.OptionData(fontName));
                }
            }
            if (newFont.name.Equals("SignPainter")) {
                _hasStandartFont = true;
            }
        }

        // If no OS font is named SignPainter, the bundled StandartFont is appended under that
        // option label.
        if (!_hasStandartFont) {
            _textFonts.Add(StandartFont);
            FontDropdown.options.Add(new Dropdown.OptionData("SignPainter"));
        }
    }

    /// <summary>
    /// The first child of the list content is skipped, so the child at i gets the font
    /// _textFonts[i-1]. Each item then previews its own font.
    /// </summary>
    public void SetFontsToItems(BaseEventData bed) {
        for (int i = 1; i < FontDropdown.transform.FindChild("Dropdown List").
            FindChild("Viewport").FindChild("Content").childCount; i++) {

            FontDropdown.transform.FindChild("Dropdown List").
            FindChild("Viewport").FindChild("Content").GetChild(i).
            GetComponentInChildren<Text>().font = _textFonts[i - 1];
        }

        FontDropdown.transform.FindChild("Dropdown List").gameObject.AddComponent<Mask>();
    }


    /// <summary>
    /// Shows the font and size of the last letter. The caption text is set directly, so the font
    /// dropdown's value and listeners are left alone.
    /// </summary>
    public void EndEdit() {
        if (_textObjects.Count > 0) {
            FontDropdown.captionText.text = _textFonts.Find(f => IsSelectedFont(f, _textObjects[_textObjects.Count - 1].GetComponentInChildren<Text>().font)).name;
            // Muted, as in SelectText, so showing the size does not resize the whole text.
            ActionsController.StopDropdownOnValueChangeActions(TextFontSizeInput.onValueChanged);
            // FindIndex gives -1 when the letter's size has no matching option label.
            TextFontSizeInput.value = TextFontSizeInput.options.FindIndex(delegate (Dropdown.OptionData f) {
                int size = _textObjects[_textObjects.Count - 1].GetComponentInChildren<Text>().fontSize;
                return IsSelectedFontSize(new UnityEngine.UI.Dropdown.OptionData(size.ToString()), f);
            }
            );
            ActionsController.StartDropdownOnValueChangeActions(TextFontSizeInput.onValueChanged);
        }
    }

    /// <summary>
    /// Walks input and letters position by position. For example, with letters abc and input abXc,
    /// positions 0 and 1 match, so X is inserted at 2 and c then matches at 3. Going back to abc, X
    /// at 2 mismatches and is destroyed. When the lengths are equal, only the layout is rebuilt.
    /// </summary>
    public void TextChanged() {
        string currText = TextInput.text;

        if (currText.Length > _textObjects.Count) {
            for (int i = 0; i < currText.Length; i++) {
                if (i < _textObjects.Count) {
                    if (currText[i].ToString() == _textObjects[i].GetComponentInChildren<Text>().text) {
                        continue;
                    }
                }
                AddLetter(i, currText[i]);
            }
        }
        else if (currText.Length < _textObjects.Count) {
            for (int i = 0; i < _textObjects.Count; i++) {
                if (i < currText.Length) {
                    if (currText[i].ToString() == _textObjects[i].GetComponentInChildren<Text>().text) {
                        continue;
                    }
                }
                // The letter is destroyed at once, and i-- re-checks the letter that moved into
                // slot i.
                DestroyImmediate(_textObjects[i]);
                _textObjects.RemoveAt(i);
                DestroyImmediate(_canvasTextObjects[i]);
                _canvasTextObjects.RemoveAt(i);
                i--;
            }
            // As an insert does, a delete resets the selection, so no range runs past the last letter.
            _selectedRange = Vector2.zero;
        }
        RebuildTextsPosition();
    }

    public void AddLetter(int pos, char letter) {
        GameObject newLetter = Instantiate(SampleTextElement);
        newLetter.transform.SetParent(TextHolder.transform);
        newLetter.transform.localScale = Vector3.one;
        // A line break gets zero width and a height of 33.
        if (letter == '\n') {
            newLetter.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 33);
        }

        Text LetterText = newLetter.GetComponentInChildren<Text>();
        LetterText.transform.localScale = Vector3.one;

        // The first letter takes the first font and the swatch colour. Any later letter copies
        // font, colour and size from the letter before it, so typing continues the style in place.
        if (pos == 0) {
            // assigned for default one and for deleted All Letters
            LetterText.font = _textFonts[0];
            LetterText.color = ColorChangeImage.color;
        }
        else {
            LetterText.font = _textObjects[pos - 1].GetComponentInChildren<Text>().font;
            LetterText.color = _textObjects[pos - 1].GetComponentInChildren<Text>().color;
            LetterText.fontSize = _textObjects[pos - 1].GetComponentInChildren<Text>().fontSize;
        }

        LetterText.text = letter.ToString();

        TextElementBehaviour teb = newLetter.GetComponent<TextElementBehaviour>();
        // The IDs of the letters after pos are renumbered in RebuildTextsPosition.
        teb.ID = pos;
        teb.textToolHolder = this;
        teb.RowNumber = 0;

        // Insert at index Count appends, so this branch covers every position up to the end.
        if (pos <= _textObjects.Count) {
            _textObjects.Insert(pos, newLetter);
        }
        else {
            _textObjects.Add(newLetter);
        }

        // The canvas copy is cloned from the screen letter and its size scaled by 1.52 × 5 = 7.6.
        // For example, size 14 becomes round(106.4) = 106.
        GameObject newCanvasLetter = Instantiate(newLetter);
        newCanvasLetter.transform.SetParent(CanvasTextHolder.transform);
        newCanvasLetter.transform.localScale = newLetter.GetComponent<RectTransform>().localScale;
        newCanvasLetter.GetComponentInChildren<Text>().font = LetterText.font;

        newCanvasLetter.GetComponentInChildren<Text>().fontSize = Mathf.RoundToInt(LetterText.fontSize * 1.52f * 5f);
        newCanvasLetter.GetComponentInChildren<Text>().color = LetterText.color;


        if (pos <= _canvasTextObjects.Count) {
            _canvasTextObjects.Insert(pos, newCanvasLetter);
        }
        else {
            _canvasTextObjects.Add(newCanvasLetter);
        }


        _selectedRange = Vector2.zero;
    }

    /// <summary>
    /// Assigns rows by counting line breaks; the break itself stays on the row it ends, then both
    /// copies are laid out. Each letter's ID is set to its index again, as inserts and deletes
    /// move the letters after them.
    /// </summary>
    void RebuildTextsPosition() {
        if (_textObjects.Count > 0) {
            _currentRowNum = 0;

            for (int i = 0; i < _textObjects.Count; i++) {
                _textObjects[i].GetComponent<TextElementBehaviour>().ID = i;
                _canvasTextObjects[i].GetComponent<TextElementBehaviour>().ID = i;
                _textObjects[i].GetComponent<TextElementBehaviour>().RowNumber = _currentRowNum;
                _canvasTextObjects[i].GetComponent<TextElementBehaviour>().RowNumber = _currentRowNum;
                if (_textObjects[i].GetComponentInChildren<Text>().text == "\n") {
                    ++_currentRowNum;
                }
            }

            RebuildMainTextPosition();
            RebuildCanvasTextPosition();
        }
    }

    /// <summary>
    /// Lays out the canvas copy exactly as RebuildMainTextPosition does, with the wider space.
    /// </summary>
    void RebuildCanvasTextPosition() {
        float rowHeight = GetRowsHeight(_canvasTextObjects);
        for (int j = 0; j <= _currentRowNum; j++) {
            List<GameObject> rowElements = GetRowElements(j, _canvasTextObjects);
            // This call also sets each element's width, which the position steps below read. That
            // is why widths are computed before positions.
            float rowWidth = GetElementsWidth(rowElements, rowHeight, SPACE_CANVAS_WIDTH);
            if (rowElements.Count > 0) {
                // The first centre sits half its width right of -rowWidth/2, and each next centre
                // adds half of both neighbours' widths. For example, widths 10 and 20 give
                // rowWidth 30 and centres -10 and 5, so the row spans -15 to 15.
                rowElements[0].transform.localPosition = new Vector3(rowElements[0].GetComponent<RectTransform>().sizeDelta.x / 2 - rowWidth / 2,
                                                                      GetRowPosY(j, rowHeight), 0);
            }

            for (int i = 1; i < rowElements.Count; i++) {
                rowElements[i].transform.localPosition = new Vector3(rowElements[i - 1].transform.localPosition.x + rowElements[i].GetComponent<RectTransform>().sizeDelta.x / 2 + rowElements[i - 1].GetComponent<RectTransform>().sizeDelta.x / 2,
                                                                      GetRowPosY(j, rowHeight), 0);
            }
        }
    }

    void RebuildMainTextPosition() {
        float rowHeight = GetRowsHeight(_textObjects);

        for (int j = 0; j <= _currentRowNum; j++) {
            List<GameObject> rowElements = GetRowElements(j, _textObjects);
            float rowWidth = GetElementsWidth(rowElements, rowHeight, SPACE_STANDART_WIDTH);
            if (rowElements.Count > 0) {
                rowElements[0].transform.localPosition = new Vector3(rowElements[0].GetComponent<RectTransform>().sizeDelta.x / 2 - rowWidth / 2,
                                                                      GetRowPosY(j, rowHeight), 0);

            }

            for (int i = 1; i < rowElements.Count; i++) {
                rowElements[i].transform.localPosition = new Vector3(rowElements[i - 1].transform.localPosition.x + rowElements[i].GetComponent<RectTransform>().sizeDelta.x / 2 + rowElements[i - 1].GetComponent<RectTransform>().sizeDelta.x / 2,
                                                                      GetRowPosY(j, rowHeight), 0);
            }
        }
    }

    /// <summary>
    /// Centres the rows vertically. With three rows (_currentRowNum 2), row 0 sits at +h, row 1 at
    /// 0 and row 2 at -h.
    /// </summary>
    float GetRowPosY(int rowNum, float rowHeight) {
        return (_currentRowNum / 2f - rowNum) * rowHeight;
    }
    /// <summary>
    /// The row pitch is 1.5 × the tallest glyph in the whole list, so every row has the same
    /// height.
    /// </summary>
    float GetRowsHeight(List<GameObject> from) {
        return GetMaxElementHeight(from) * 1.5f;
    }

    float GetMaxElementHeight(List<GameObject> from) {
        float maxHeight = 0;
        foreach (GameObject obj in from) {
            Text objText = obj.GetComponentInChildren<Text>();
            CharacterInfo info;
            // The glyph must be rendered at the letter's size and style before its info is read.
            // Only the first character of each letter is measured.
            objText.font.RequestCharactersInTexture(objText.text[0].ToString(), objText.fontSize, objText.fontStyle);
            objText.font.GetCharacterInfo(objText.text[0], out info, objText.fontSize, objText.fontStyle);
            if (info.glyphHeight > maxHeight) {
                maxHeight = info.glyphHeight;
            }
        }
        return maxHeight;
    }

    List<GameObject> GetRowElements(int rowNum, List<GameObject> from) {
        List<GameObject> res = new List<GameObject>();
        foreach (GameObject obj in from) {
            if (obj.GetComponent<TextElementBehaviour>().RowNumber == rowNum) {
                res.Add(obj);
            }
        }
        return res;
    }

    float GetElementsWidth(List<GameObject> elements, float rowsHeight, float spaceWidth) {
        float resultWidth = 0;
        foreach (GameObject letter in elements) {
            Text letterText = letter.GetComponentInChildren<Text>();
            CharacterInfo info;
            letterText.font.RequestCharactersInTexture(letterText.text[0].ToString(), letterText.fontSize, letterText.fontStyle);
            letterText.font.GetCharacterInfo(letterText.text[0], out info, letterText.fontSize, letterText.fontStyle);
            // A glyph with zero width, such as a space, is measured as 'a' instead. If that is
            // also zero, the spaceWidth branch below is used.
            if (info.glyphWidth == 0) {
                letterText.font.RequestCharactersInTexture("a", letterText.fontSize, letterText.fontStyle);
                letterText.font.GetCharacterInfo("a"[0], out info, letterText.fontSize, letterText.fontStyle);
            }
            // A line break ends its row and takes no width in it.
            if (letterText.text == "\n") {
                continue;
            }
            else if (info.glyphWidth != 0) {
                // The element takes the glyph width and the full row height, while its text rect
                // takes the glyph's own size.
                letter.GetComponent<RectTransform>().sizeDelta = new Vector2(info.glyphWidth, rowsHeight);
                letterText.GetComponent<RectTransform>().sizeDelta = new Vector2(info.glyphWidth, info.glyphHeight);
                resultWidth += info.glyphWidth;
            }
            else {
                letter.GetComponent<RectTransform>().sizeDelta = new Vector2(spaceWidth, rowsHeight);
                letterText.GetComponent<RectTransform>().sizeDelta = new Vector2(spaceWidth, rowsHeight);
                resultWidth += spaceWidth;
            }
        }
        return resultWidth;
    }

    /// <summary>
    /// Removes the last letter from both lists. Destroy takes effect at the end of the frame, and
    /// no layout rebuild is done here.
    /// </summary>
    public void DeleteLetter() {
        Destroy(_textObjects[_textObjects.Count - 1]);
        _textObjects.RemoveAt(_textObjects.Count - 1);
        Destroy(_canvasTextObjects[_canvasTextObjects.Count - 1]);
        _canvasTextObjects.RemoveAt(_canvasTextObjects.Count - 1);
        _selectedRange = Vector2.zero;
    }

    /// <summary>
    /// Orders the anchor and focus into (min, max). For example, anchor 7 and focus 3 give (3,7).
    /// When they are equal the result is (0,0), which means no selection.
    /// </summary>
    public Vector2 LookForSelectedRange() {
        Vector2 res = new Vector2(0, 0);

        if (TextInput.selectionAnchorPosition != TextInput.selectionFocusPosition) {
            res.x = TextInput.selectionAnchorPosition > TextInput.selectionFocusPosition
                        ? TextInput.selectionFocusPosition : TextInput.selectionAnchorPosition;
            res.y = TextInput.selectionAnchorPosition < TextInput.selectionFocusPosition
                        ? TextInput.selectionFocusPosition : TextInput.selectionAnchorPosition;
        }

        return res;
    }

    /// <summary>
    /// Highlights the selected letters, then shows the size and font of the first selected letter,
    /// or of letter 0 when nothing is selected, with both dropdowns muted.
    /// </summary>
    public void SelectText(BaseEventData bed) {
        _selectedRange = LookForSelectedRange();

        Debug.Log("Selected Range " + _selectedRange);
        foreach (GameObject g in _textObjects) {
            g.transform.FindChild("Image").gameObject.SetActive(false);
        }
        for (int i = (int)_selectedRange.x; i < (int)_selectedRange.y; i++) {
            _textObjects[i].transform.FindChild("Image").gameObject.SetActive(true);
        }

        // With no letter there is no size or font to show.
        if (_textObjects.Count == 0)
            return;

        ActionsController.StopDropdownOnValueChangeActions(FontDropdown.onValueChanged);
        ActionsController.StopDropdownOnValueChangeActions(TextFontSizeInput.onValueChanged);

        TextFontSizeInput.value = TextFontSizeInput.options.FindIndex(
            f => IsSelectedFontSize(new Dropdown
                                        .OptionData(_textObjects[(int)_selectedRange.x]
                                                        .GetComponentInChildren<Text>()
                                                        .fontSize.ToString()),
                                    f));
        // The IsSelectedFont overload used here compares each font's name with the font of the
        // letter at _selectedRange.x.
        FontDropdown.value = _textFonts.FindIndex(IsSelectedFont);

        ActionsController.StartDropdownOnValueChangeActions(FontDropdown.onValueChanged);
        ActionsController.StartDropdownOnValueChangeActions(TextFontSizeInput.onValueChanged);
    }

    /// <summary>
    /// Since the range is zeroed first, the loop below runs no times, so the effect is to hide
    /// every highlight.
    /// </summary>
    public void DeselectText(BaseEventData bed) {
        _selectedRange = Vector2.zero;
        foreach (GameObject g in _textObjects) {
            g.transform.FindChild("Image").gameObject.SetActive(false);
        }
        for (int i = (int)_selectedRange.x; i < (int)_selectedRange.y; i++) {
            _textObjects[i].transform.FindChild("Image").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The size is parsed from the option label, and a size of 0 is skipped. With no selection, the
    /// range stays widened to the whole text afterwards.
    /// </summary>
    public void ChangeFontSize(int index) {
        if (_selectedRange.Equals(Vector2.zero)) {
            _selectedRange = new Vector2(0, _textObjects.Count);
        }

        int fSize = int.Parse(TextFontSizeInput.options[index].text);

        for (int i = (int)_selectedRange.x; i < (int)_selectedRange.y; i++) {
            if (fSize != 0) {
                _textObjects[i].GetComponentInChildren<Text>().fontSize = fSize;
                // The canvas copy keeps its 7.6× scale. For example, 44 becomes 334.
                _canvasTextObjects[i].GetComponentInChildren<Text>().fontSize = Mathf.RoundToInt(fSize * 1.52f * 5f);
            }
        }

        RebuildTextsPosition();
    }

    public void ChangeFontStyle(int pos) {
        if (_selectedRange.Equals(Vector2.zero)) {
            _selectedRange = new Vector2(0, _textObjects.Count);
        }

        for (int i = (int)_selectedRange.x; i < (int)_selectedRange.y; i++) {
            _textObjects[i].GetComponentInChildren<Text>().font = _textFonts[pos];
            _canvasTextObjects[i].GetComponentInChildren<Text>().font = _textFonts[pos];
        }
        RebuildTextsPosition();
    }

    /// <summary>
    /// Replaces the picker's listeners, so live picks recolour the current selection, or the whole
    /// text when nothing is selected, until the picker is next opened.
    /// </summary>
    public void ChooseTextColorEvent() {
        ColorPickerController.Instance.activateObject.SetActive(true);
        ColorPickerController.Instance.RemoveAllListeners();
        ColorPickerController.Instance.AddListener(ChangeColor);
        // Seeds the picker and the undo "before" colour from the first selected letter, or from the
        // swatch while there is no letter.
        _prevColor = _textObjects.Count > 0 ? _textObjects[(int)_selectedRange.x].GetComponentInChildren<Text>().color : ColorChangeImage.color;
        ColorPickerController.Instance.SetColor(_prevColor);

        ColorPickerController.Instance.AddListenerOnExit(AddUndoRedoColorAction);
    }

    /// <summary>
    /// Records before and after colours when the picker closes, with the letters they were set on,
    /// so undo and redo recolour those letters whatever is selected then.
    /// </summary>
    void AddUndoRedoColorAction() {
        // The range is copied into locals so the undo closure keeps these letters.
        int from = (int)_selectedRange.x, to = (int)_selectedRange.y;
        Color after = _textObjects.Count > 0 ? _textObjects[from].GetComponentInChildren<Text>().color : ColorChangeImage.color;
        ActionsController.Instance.ChangeColor(color => ChangeColor(color, from, to), _prevColor, after);
    }

    public void ChangeColor(Color color) {
        if (_selectedRange.Equals(Vector2.zero)) {
            _selectedRange = new Vector2(0, _textObjects.Count);
        }

        for (int i = (int)_selectedRange.x; i < (int)_selectedRange.y; i++) {
            _textObjects[i].GetComponentInChildren<Text>().color = color;
            _canvasTextObjects[i].GetComponentInChildren<Text>().color = color;
        }
        // The swatch keeps the last colour, which AddLetter gives a new first letter.
        ColorChangeImage.color = color;
    }

    /// <summary>
    /// This does the same as ChangeColor(Color).
    /// </summary>
    public void ChangeColorAndRebuild(Color color) {
        ChangeColor(color);
    }

    /// <summary>
    /// Colours the half-open range [posX, posY) without touching _selectedRange; letters deleted
    /// since the range was taken are skipped.
    /// </summary>
    public void ChangeColor(Color color, int posX, int posY) {
        for (int i = posX; i < posY && i < _textObjects.Count; i++) {
            _textObjects[i].GetComponentInChildren<Text>().color = color;
            _canvasTextObjects[i].GetComponentInChildren<Text>().color = color;
        }
        ColorChangeImage.color = color;
    }

    /// <summary>
    /// These accessors expose the selection state shared with TextElementBehaviour.
    /// </summary>
    public Vector2 GetSelectedRange() {
        return _selectedRange;
    }

    public Vector2 SetSelectedRange(Vector2 vec) {
        return _selectedRange = vec;
    }

    public List<GameObject> GetTextObjects() {
        return _textObjects;
    }

    public List<Font> GetTextFonts() {
        return _textFonts;
    }

    /// <summary>
    /// IDs are stored as floats so they can go straight into the Vector2 range.
    /// </summary>
    public float GetHoverID() {
        return _hoverMouseElementID;
    }

    public float SetHoverID(float s) {
        return _hoverMouseElementID = s;
    }

    public float GetClickID() {
        return _clickMouseElementID;
    }

    public float SetClickID(float s) {
        return _clickMouseElementID = s;
    }

    public bool GetSelectingState() {
        return _selecting;
    }

    public bool SetSelectingState(bool s) {
        return _selecting = s;
    }

    /// <summary>
    /// This overload is a FindIndex predicate against the first selected letter, so it needs at
    /// least one letter.
    /// </summary>
    public bool IsSelectedFont(Font f) {
        return f.name == _textObjects[(int)_selectedRange.x].GetComponentInChildren<Text>().font.name;
    }

    public bool IsSelectedFont(Font f, Font b) {
        return f.name == b.name;
    }

    /// <summary>
    /// Sizes are compared by option label text.
    /// </summary>
    public bool IsSelectedFontSize(Dropdown.OptionData f, Dropdown.OptionData b) {
        return f.text == b.text;
    }
}
