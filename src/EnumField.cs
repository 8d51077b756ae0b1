/*
 * Fills a dropdown with the names of a given enum and converts between dropdown indexes and the
 * enum's integer values. Init sets the options and the selected entry, user picks are turned back
 * into an int through Enum.Parse and raised on onChange, and SetFieldValue moves the selection
 * from code by int or by name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

//any dropdown for any enums
public class EnumField : MonoBehaviour
{
    public Dropdown dropdownMenu;
    public Text fieldName;

    [Serializable]
    public class BaseEvent : UnityEvent<int> { }
    [SerializeField]
    public BaseEvent onChange = new BaseEvent();

    private Type enumType;

    private bool isNeedCreateUndoAction = true;

    public void Init(string name, Type enumType, int currentEnumValue, bool isEnabled)
    {
        fieldName.text = name;
        this.enumType = enumType;

        if (enumType == null) { Debug.LogError("Cann't create enum values! Destroy cell."); return; }

        // Enum.GetNames orders names by underlying value, so indexes follow that order rather than
        // the values themselves; e.g. values 0, 5, 9 land at indexes 0, 1, 2.
        string[] names = Enum.GetNames(enumType);
        if (names == null)  { Debug.LogError("Cann't create enum values! Destroy cell."); return;}
        List<Dropdown.OptionData> elements = new List<Dropdown.OptionData>();

        foreach (string element in names)
        {
            elements.Add(new Dropdown.OptionData(element));
        }
        dropdownMenu.options = elements;
        string  nameOfCurrentEnumValue = Enum.GetName(enumType, currentEnumValue);
        dropdownMenu.value = elements.FindIndex(element => (element.text.Equals(nameOfCurrentEnumValue)));
    }

    public void OnDropdownChanged(int value)
    {
        Dropdown.OptionData element = dropdownMenu.options[value];
        // The mapping goes through the option's name, and the unboxing cast needs the enum's
        // underlying type to be int.
        int enumValue = (int)Enum.Parse(enumType, element.text);
        onChange.Invoke(enumValue);
    }

    public void SetFieldValue(object value)
    {
        string nameOfCurrentEnumValue = string.Empty;
        // Any value other than an int or a string leaves the name empty, so no option matches.
        if (value.GetType().Name.Equals("Int32"))
        {
            nameOfCurrentEnumValue = Enum.GetName(enumType, (int)value);
        }
        else if (value.GetType().Name.Equals("String"))
        {
            nameOfCurrentEnumValue = (string)value;
        }
        isNeedCreateUndoAction = false;
        dropdownMenu.value = dropdownMenu.options.FindIndex(element => (element.text.Equals(nameOfCurrentEnumValue)));
        isNeedCreateUndoAction = true;
    }

}
