/*
 * Runs the panel for building a new category. Each time it is enabled, it clears the previous
 * state and creates a detached category element with default attributes. It then adds one tinted
 * button per palette colour and lists the animations not yet stored in any category. Name, info
 * and colour changes are written straight onto that element, and Activate enables Save once a
 * name, an info text and at least one animation are set. Save attaches the element to the shared
 * document, adds the selected bundles under it, writes the file and returns to the list.
 */
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class CategoryCreateController : MonoBehaviour
{
    public CategoriesController CategoriesController;
    public AnimationsController AnimationsController;
    public CategoriesHolder CategoriesHolder;

    public GameObject CategoryPreview;
    public Button SaveButton;

    public InputField NameField;
    public InputField InfoField;

    public Transform ColorsPanel;
    public GameObject ColorsPrefab;

    public Transform BundlesPanel;
    public GameObject BundlePrefab;

    #region Category Variables

    /// <summary>
    /// Created from the shared document but not in its tree until Save appends it.
    /// </summary>
    XmlElement category;
    
    public Image CategoryPreview_image;
    public Text CategoryPreview_text;
    
    #endregion

    private void OnEnable()
    {
        ResetPanel();

        // These defaults stand until the user edits a field; style 0 matches the first colour
        // button, which is selected below.
        category = CategoriesController.Document.CreateElement("category");
        category.SetAttribute("name", "Category");
        category.SetAttribute("info", "Category Info");
        category.SetAttribute("style", 0.ToString());

        for (int i = 0; i < CategoriesController.Palette.Count; i++)
        {            
            Random.InitState(System.DateTime.Now.Millisecond);
            GameObject colorButton = Instantiate(ColorsPrefab);
            colorButton.transform.SetParent(ColorsPanel);
            colorButton.transform.localScale = Vector3.one;
            Image image = colorButton.GetComponent<Image>();
            Material newMat = Instantiate(image.material);
            Color mainColor = CategoriesController.Palette[i];
            newMat.SetColor("_Color", CategoriesController.GenerateColorCloseTo(mainColor));
            newMat.SetColor("_Color2", CategoriesController.GenerateColorCloseTo(mainColor));
            newMat.SetColor("_Color3", CategoriesController.GenerateColorCloseTo(mainColor));
            newMat.SetColor("_Color4", CategoriesController.GenerateColorCloseTo(mainColor));
            image.material = newMat;
            // newMat and mainColor are declared inside the loop, so each button's listener applies
            // its own material and colour.
            colorButton.GetComponent<Button>().onClick.AddListener(()=>ChangeCategoryColor(newMat, mainColor));
            // Selecting the first colour up front makes the preview and the style attribute agree
            // before any click.
            if (i == 0)
                ChangeCategoryColor(newMat, mainColor);
        }
        LoadAwailableBundles();
    }

    private void ResetPanel()
    {
        // Animations selected for an abandoned category don't go into the next one.
        CategoriesController.GetSelectedBundles().Clear();
        for (int i = 0; i < BundlesPanel.childCount; i++)
            Destroy(BundlesPanel.GetChild(i).gameObject);

        for (int i = 0; i < ColorsPanel.childCount; i++)
            Destroy(ColorsPanel.GetChild(i).gameObject);
        NameField.text = "";
        InfoField.text = "";
        CategoryPreview_text.text = "Category";
    }

    private void LoadAwailableBundles()
    {      
        for (int i = 0; i < AnimationsController.GetAnimationsInfo().Count; i++)
        {           
            // An animation counts as assigned if any element in the document has its name, without
            // spaces as it was stored.
            if (CategoriesController.Document.GetElementsByTagName(AnimationsController.GetAnimationsInfo()[i].Name.Replace(" ", "")).Count == 0)
            {
                GameObject newBundlePanel = Instantiate(BundlePrefab);
                newBundlePanel.transform.SetParent(BundlesPanel);
                newBundlePanel.transform.localScale = Vector3.one;
                newBundlePanel.GetComponent<CategoryBundleInfo>().url = AnimationsController.GetAnimationsInfo()[i].UIAnimBundleURL;
                newBundlePanel.GetComponent<CategoryBundleInfo>().name = AnimationsController.GetAnimationsInfo()[i].Name;
                // ID is the animation's position in the GetAnimationsInfo list.
                newBundlePanel.GetComponent<CategoryBundleInfo>().ID = i;
                newBundlePanel.GetComponent<CategoryBundleInfo>().xmlName = AnimationsController.GetAnimationsInfo()[i].AnimXmlName;
                newBundlePanel.transform.Find("Text").GetComponent<Text>().text = AnimationsController.GetAnimationsInfo()[i].Name;
                newBundlePanel.GetComponent<Button>().onClick.AddListener(()=>CategoriesController.SelectBundle(newBundlePanel));
            }
        }       
    }

    public void Activate()
    {
        // All three conditions must hold, so clearing either text field or deselecting every
        // animation disables Save again.
        if (CategoriesController.GetSelectedBundles().Count != 0 && NameField.text != "" && InfoField.text != "")
        {
            SaveButton.interactable = true;
        } else
        {
            SaveButton.interactable = false;
        }

    }

    public void Save()
    {
        SaveButton.interactable = false;

        // The element must be in the document before AddAllBundlesToCategory runs, because its
        // XPath lookup searches the document for the category by name.
        CategoriesController.AddCategoryToDocument(category);
        // NameChanged keeps the preview text equal to the element's name attribute; before any
        // name is typed, both are "Category".
        CategoriesController.AddAllBundlesToCategory(CategoryPreview_text.text);

        CategoriesController.Save();
        CategoriesHolder.GotoCategoriesPanel();
    }
    
    public void NameChanged(string name)
    {
        CategoryPreview_text.text = name;
        category.SetAttribute("name", name);
        Activate();
    }

    public void InfoChanged(string info)
    {
        category.SetAttribute("info", info);
        Activate();
    }

    public void ChangeCategoryColor(Material mat, Color c)
    {
        CategoryPreview_image.material = mat;
        // Stores the palette index of c, which GenerateCategories later parses back to choose the
        // panel's tint.
        category.SetAttribute("style", CategoriesController.Palette.FindIndex(col => col == c).ToString());
        Activate();
    }   
}
