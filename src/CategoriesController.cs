/*
 * Drives the category browser from an XmlDocument loaded from Resources/categories.xml. Each child
 * of the root categories element is a category with name and style attributes, and each of its
 * child elements is a bundle whose tag name is the bundle name. GenerateCategories builds one
 * tinted panel per category, and LoadBundlesFromCategory lists a category's bundles as buttons.
 * SelectBundle collects names, which AddAllBundlesToCategory later writes under a category. Save
 * writes the document back to disk and reloads it, and the colour helpers pick palette colours and
 * jitter them channel by channel.
 */
using System;
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using Random = UnityEngine.Random;


public class CategoriesController : MonoBehaviour
{   
    public CategoryCreateController creator;
    public AnimationsController AnimationsController;

    public GameObject CategoriesUIPanel;
    public XmlDocument Document;
    public XmlNodeList CategoriesNodes;
    public Transform CategoryParent;
    public GameObject CategoryPanel;

    public Transform BundlesPanel;
    public GameObject BundlePrefab;

    public Transform CategoryScrollRect;

    public List<Color> Palette = new List<Color>();
    private List<Color> _UsedPalette = new List<Color>();

    /// <summary>
    /// Bundle names chosen in the creation panel, in click order; SelectBundle toggles them and
    /// AddAllBundlesToCategory empties the list.
    /// </summary>
    List<string> _SelectedBundles = new List<string>();

    void Start()
    {        
        GenerateCategories();
    }

    /// <summary>
    /// Awake runs before Start, so the document is loaded before GenerateCategories first reads it.
    /// </summary>
    private void Awake()
    {
        _SelectedBundles = new List<string>();
        Document = new XmlDocument();       
        Document.Load(Application.dataPath + "/Resources/categories.xml");
    }

    /// <summary>
    /// Rebuilds the category panels from scratch, giving each its label, its click data and its own
    /// copy of the image material, so tinting one panel leaves the others unchanged.
    /// </summary>
    public void GenerateCategories()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed and indexing by
        // i reaches every old panel.
        for (int i = 0; i < CategoryParent.childCount; i++)
            Destroy(CategoryParent.GetChild(i).gameObject);
        Random.InitState(42);

        // Refreshes the cached node list that GetCategoryName and GetCategoryBundles index into.
        CategoriesNodes = Document.GetElementsByTagName("category");

        for (int i = 0; i < CategoriesNodes.Count; i++)
        {
            // Seeding from the current millisecond plus the panel's index gives each panel built in
            // the same millisecond its own tints.
            Random.InitState(DateTime.Now.Millisecond + i);
            GameObject newPanel = Instantiate(CategoryPanel);
            newPanel.transform.SetParent(CategoryParent);
            newPanel.transform.localScale = Vector3.one;
            newPanel.transform.Find("Text").GetComponent<Text>().text = GetCategoryName(i);
            newPanel.GetComponent<CategoryPanelEvents>().CategoryName = GetCategoryName(i);
            newPanel.GetComponent<CategoryPanelEvents>().loader = this;
            newPanel.GetComponent<CategoryPanelEvents>().holder = GetComponent<CategoriesHolder>();
            Image image = newPanel.transform.Find("Image").GetComponent<Image>();
            Material newMat = Instantiate(image.material);
            // The style attribute is an index into Palette, as written by the creation panel; for
            // style "2" the panel is tinted around Palette[2].
            Color mainColor = Palette[int.Parse(CategoriesNodes[i].Attributes["style"].Value)];
            newMat.SetColor("_Color", GenerateColorCloseTo(mainColor));
            newMat.SetColor("_Color2", GenerateColorCloseTo(mainColor));
            newMat.SetColor("_Color3", GenerateColorCloseTo(mainColor));
            newMat.SetColor("_Color4", GenerateColorCloseTo(mainColor));
            image.material = newMat;       
        }
    }

    public void LoadBundlesFromCategory(string name)
    {
        for (int i = 0; i < BundlesPanel.childCount; i++)
            Destroy(BundlesPanel.GetChild(i).gameObject);

        // XPathLiteral quotes the name so a quote inside it cannot break the expression; the query
        // expects a category with this name to exist.
        XmlNode category = Document.SelectSingleNode("/categories/*[@name=" + XPathLiteral(name) + "]");

        // Each child element is one bundle, and its tag name becomes both the label and, on click,
        // the animation name passed to PlayAnim.
        foreach (XmlNode bundle in category.ChildNodes)
        {            
            GameObject newBundlePanel = Instantiate(BundlePrefab);
            newBundlePanel.transform.SetParent(BundlesPanel);
            newBundlePanel.transform.localScale = Vector3.one;
            newBundlePanel.GetComponent<CategoryBundleInfo>().name = bundle.Name;
            newBundlePanel.transform.Find("Text").GetComponent<Text>().text = bundle.Name;
            // newBundlePanel is declared inside the loop, so each button plays its own bundle; the
            // second listener then hides the categories panel.
            newBundlePanel.GetComponent<Button>().onClick.AddListener(()=> PlayAnimEvent(newBundlePanel));
            newBundlePanel.GetComponent<Button>().onClick.AddListener(()=>HideCategories());
        }
    }

    private void PlayAnimEvent(GameObject bundlePanel)
    {
        AnimationsController.PlayAnim(bundlePanel.transform.Find("Text").GetComponent<Text>().text, true);
    }

    private void HideCategories()
    {
        CategoriesUIPanel.SetActive(false);
    }

    string GetCategoryName(int n)
    {
        return CategoriesNodes[n].Attributes["name"].Value;
    }

    /// <summary>
    /// Reloading straight after saving makes the in-memory document match what is now on disk.
    /// </summary>
    public void Save()
    {
        Document.Save(Application.dataPath + "/Resources/categories.xml");
        Document.Load(Application.dataPath + "/Resources/categories.xml");
    }

    /// <summary>
    /// Removes the category's element from the root, writes the file and returns to a rebuilt list
    /// of categories.
    /// </summary>
    public void Delete(string name)
    {      
        XmlNode categoriesNode = Document.GetElementsByTagName("categories")[0];
        XmlNode node = categoriesNode.SelectSingleNode("/categories/*[@name=" + XPathLiteral(name) + "]");

        categoriesNode.RemoveChild(node);
        Save();
        GetComponent<CategoriesHolder>().GoToCategoriesPanelFromCategory();
    }

    public void SelectBundle(GameObject bundlePanel)
    {
        CategoryBundleInfo info = bundlePanel.GetComponent<CategoryBundleInfo>();       

        // Each click toggles the bundle: a selected name is removed and its panel recoloured, an
        // unselected one is added and highlighted, and Activate then rechecks whether Save may be
        // pressed.
        if (_SelectedBundles.Exists(b => b == info.name))
        {
            _SelectedBundles.Remove(info.name);
            //Unhilight
            bundlePanel.GetComponent<Image>().color = HEXConverter.hexToColor("1D3557");            
        } else
        {
            _SelectedBundles.Add(info.name);
            //Highlight
            bundlePanel.GetComponent<Image>().color = HEXConverter.hexToColor("fca311");
            
        }
        creator.Activate();        
    }

    /// <summary>
    /// Returns the live list, so clearing it, as the creation panel does, empties the selection
    /// here.
    /// </summary>
    public List<string> GetSelectedBundles()
    {
        return _SelectedBundles;
    }

    public void AddCategoryToDocument(XmlElement category)
    {
        var categoriesNode = Document.GetElementsByTagName("categories")[0];
        categoriesNode.AppendChild(category);        
    }

    public void AddAllBundlesToCategory(string category)
    {
        foreach (string s in _SelectedBundles)
        {
            AddBundleToCategory(s, category);
        }
        // A new list replaces the old one, so a list fetched earlier through GetSelectedBundles
        // still holds the added names.
        _SelectedBundles = new List<string>();
    }

    public void AddBundleToCategory(string name, string category)
    {        
        // Spaces are removed because XML tag names cannot contain them, so "Jump Up" is stored as
        // <JumpUp/>, the same form LoadAwailableBundles searches for.
        XmlElement bundleElement = Document.CreateElement(name.Replace(" ", ""));  
        
        XmlNode node = Document.SelectSingleNode("/categories/*[@name=" + XPathLiteral(category) + "]").AppendChild(bundleElement);
        Debug.Log("AddBundleToCategory:node = " + node);
    }

    /// <summary>
    /// Indexes the node list cached by the last GenerateCategories call, so categoryID is a
    /// position in that list.
    /// </summary>
    public List<string> GetCategoryBundles(int categoryID)
    {
        List<string> names = new List<string>();
        foreach (XmlNode bundle in CategoriesNodes[categoryID].ChildNodes)
        {
            names.Add(bundle.Name);
        }
        return names;
    }

    /// <summary>
    /// Returns a palette colour not handed out since the last reset, nudged by up to 0.1 per
    /// channel.
    /// </summary>
    public Color GenerateRandomColor()
    {
        // Random.Range with ints excludes the upper bound, so Palette.Count lets every colour be
        // picked.
        Color newColor = Palette[Random.Range(0, Palette.Count)];
        // Once every colour is used, the used list restarts.
        if (_UsedPalette.Count < Palette.Count)
        {
            while (_UsedPalette.Contains(newColor))
            {
                newColor = Palette[Random.Range(0, Palette.Count)];
            }
        } else
        {
            _UsedPalette = new List<Color>();
        }
        _UsedPalette.Add(newColor);
        return GenerateColorCloseTo(newColor, 0.1f);
    }

    /// <summary>
    /// Jitters c with a fixed range of 0.07 per channel.
    /// </summary>
    public Color GenerateColorCloseTo(Color c)
    {
        float range = 0.07f;        
        float H, S, V;
        RGBToHSV(c, out H, out S, out V);
        return RandomColor(c, range);
    }

    /// <summary>
    /// Adds an independent offset in [-range, range] to each of red, green and blue; with range
    /// 0.07, a red of 0.5 becomes something between 0.43 and 0.57. Alpha is 1.
    /// </summary>
    Color RandomColor(Color c, float range)
    {
        float R = Random.Range(-range, range);
        float G = Random.Range(-range, range);
        float B = Random.Range(-range, range);       
        return new Color(c.r+R, c.g+G, c.b+B);
    }

    public Color GenerateColorCloseTo(Color c, float range)
    {
        float H, S, V;
        RGBToHSV(c, out H, out S, out V);
        return RandomColor(c, range);
    }

    /// <summary>
    /// Takes the largest channel as V and passes the other two in hue order, with offset 0 for red,
    /// 2 for green and 4 for blue. A tie with blue goes to the other channel, and a red–green tie
    /// goes to red.
    /// </summary>
    private void RGBToHSV(Color rgbColor, out float H, out float S, out float V)
    {
        if (rgbColor.b > rgbColor.g && rgbColor.b > rgbColor.r)
        {
            RGBToHSVHelper(4f, rgbColor.b, rgbColor.r, rgbColor.g, out H, out S, out V);
        }
        else
        {
            if (rgbColor.g > rgbColor.r)
            {
                RGBToHSVHelper(2f, rgbColor.g, rgbColor.b, rgbColor.r, out H, out S, out V);
            }
            else
            {
                RGBToHSVHelper(0f, rgbColor.r, rgbColor.g, rgbColor.b, out H, out S, out V);
            }
        }
    }

    /// <summary>
    /// For (1, 0.5, 0), red is dominant and min is 0, so delta is 1, S = 1 and H = (0 + 0.5/1)/6 ≈
    /// 0.083. A negative hue, such as red with blue above green, wraps by adding 1, and black gives
    /// H = S = 0.
    /// </summary>
    private void RGBToHSVHelper(float offset, float dominantcolor, float colorone, float colortwo, out float H, out float S, out float V)
    {
        V = dominantcolor;
        if (V != 0f)
        {
            float min = 0f;
            if (colorone > colortwo)
            {
                min = colortwo;
            }
            else
            {
                min = colorone;
            }
            float delta = V - min;
            if (delta != 0f)
            {
                S = delta / V;
                H = offset + (colorone - colortwo) / delta;
            }
            else
            {
                S = 0f;
                H = offset + (colorone - colortwo);
            }
            H /= 6f;
            if (H < 0f)
            {
                H += 1f;
            }
        }
        else
        {
            S = 0f;
            H = 0f;
        }
    }

    /// <summary>
    /// Builds an XPath string literal: single quotes when value has none, double quotes when it has
    /// single quotes but no double, otherwise a concat of pieces. For example, a'b"c becomes
    /// concat('a', "'", 'b"c'), and null is treated as empty.
    /// </summary>
    private static string XPathLiteral(string value)
    {
        if (value == null)
            value = "";
        if (!value.Contains("'"))
            return "'" + value + "'";
        if (!value.Contains("\""))
            return "\"" + value + "\"";
        return "concat('" + value.Replace("'", "', \"'\", '") + "')";
    }
}
