/*
 * Puts the text tool into its starting state when constructed. It types the default text into the
 * holder's input and builds its letters, selects the SignPainter font and size 44 in the
 * dropdowns, and colours the letters. It must run after the holder's fonts are loaded.
 */
using UnityEngine;

public class TextToolDefault {

    public const string _DefaultText = "Your 3D Logo";
    public const string _FontSize = "44";

    public TextToolDefault(TextToolHolder _tthInstance) {

        _tthInstance.TextInput.text = _DefaultText;
        _tthInstance.TextChanged();
        // Listeners are muted so setting the dropdown values does not fire the change handlers a
        // second time; the font and size are applied by direct calls.
        ActionsController.StopDropdownOnValueChangeActions(_tthInstance.FontDropdown.onValueChanged);
        // Fonts are matched by name, and FindIndex gives -1 if no font matches.
        int defFontIndex = _tthInstance.GetTextFonts().FindIndex(f => _tthInstance.IsSelectedFont(new Font("SignPainter"), f));
        _tthInstance.FontDropdown.value = defFontIndex;
        ActionsController.StartDropdownOnValueChangeActions(_tthInstance.FontDropdown.onValueChanged);
        _tthInstance.ChangeFontStyle(defFontIndex);

        ActionsController.StopDropdownOnValueChangeActions(_tthInstance.TextFontSizeInput.onValueChanged);
        // The size is matched against the dropdown's option labels, which is why it is kept as a
        // string.
        _tthInstance.ChangeFontSize(_tthInstance.TextFontSizeInput.options.FindIndex(f => _tthInstance.IsSelectedFontSize(new UnityEngine.UI.Dropdown.OptionData(_FontSize), f)));
        _tthInstance.TextFontSizeInput.value = _tthInstance.TextFontSizeInput.options.FindIndex(f => _tthInstance.IsSelectedFontSize(new UnityEngine.UI.Dropdown.OptionData(_FontSize), f));
        ActionsController.StartDropdownOnValueChangeActions(_tthInstance.TextFontSizeInput.onValueChanged);

        _tthInstance.ChangeColor(HEXConverter.hexToColor("9F8875"));
        // Recolours only the half-open range [5,7), which holds the letters 3 and D of the default
        // text.
        _tthInstance.ChangeColor(HEXConverter.hexToColor("FFB015"), 5, 7);
    }

}
