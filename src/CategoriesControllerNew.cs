/*
 * Loads the serialized Categories object from persistent storage when the component wakes, or
 * starts an empty one if no file exists, and writes it back when the application quits. The object
 * sits in a static field, so every script shares one copy. Changes made during a session reach
 * disk only through that save on quit.
 */
using System.IO;
using System.Xml.Serialization;
using AnimationCategories;
using UnityEngine;

public class CategoriesControllerNew : MonoBehaviour
{
    public static Categories Categories;


    /// <summary>
    /// Appended to persistentDataPath; saving creates the "temp" folder if it is missing.
    /// </summary>
    private const string CATEGORIES_DATA_PATH = "/temp/Categories.xml";


    void Awake()
    {
        LoadCategories();
    }

    private void OnApplicationQuit()
    {
        string categoriesPath = Application.persistentDataPath + CATEGORIES_DATA_PATH;
        SaveCategoriesXML(categoriesPath);
    }

    void LoadCategories()
    {
        string categoriesPath = Application.persistentDataPath + CATEGORIES_DATA_PATH;
        if (File.Exists(categoriesPath))
        {
            Categories = DeXMLCategories(categoriesPath);
        }
        else
        {
            Categories = new Categories();
        }
    }

    void SaveCategoriesXML(string path)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(Categories));
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        // FileMode.Create overwrites any earlier file in full, so a shorter new save leaves no old
        // content behind.
        using (var stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, Categories);
            stream.Close();
        }
    }

    Categories DeXMLCategories(string path)
    {
        XmlSerializer deserializer = new XmlSerializer(typeof(Categories));
        using (var stream = new FileStream(path, FileMode.Open))
        {
            Categories categories = (Categories)deserializer.Deserialize(stream);
            stream.Close();
            return categories;
        }
    }
}
