/*
 * Holds one bundle button's data for the scripts that create and click it.
 */
using UnityEngine;

public class CategoryBundleInfo : MonoBehaviour
{
    new public string name;
    public string url;    
    public string xmlName;
    public int ID;
}
