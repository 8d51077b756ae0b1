/*
 * Switches between the categories list, a category's bundle view and the creation panel. Returning
 * from creation rebuilds the list, sets the list's "Out" animation flag and hides the creation
 * panel 1.06 seconds later. That delay runs in a coroutine, whose handle GotoCreationPanel uses to
 * cancel it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CategoriesHolder : MonoBehaviour
{
    public GameObject CategoriesPanel;
    public GameObject CategoryBundlesPanel;
    public GameObject CreateNewPanel;   

    public Button DeleteCategory;

    private Coroutine _hideCreation;

    public void GotoCreationPanel()
    {
        // A pending hide from a return just before would close the panel opened here.
        if (_hideCreation != null)
        {
            StopCoroutine(_hideCreation);
        }
        CreateNewPanel.SetActive(true);
        CategoriesPanel.GetComponent<Animator>().SetBool("Out", false);
    }

    public void GotoCategoriesPanel()
    {
        GetComponent<CategoriesController>().GenerateCategories();
        CategoriesPanel.GetComponent<Animator>().SetBool("Out", true);
        _hideCreation = StartCoroutine(ActivateAfterAnim());     
    }

    /// <summary>
    /// Swaps the panels directly, with no animation or delay.
    /// </summary>
    public void GoToCategoriesPanelFromCategory()
    {
        GetComponent<CategoriesController>().GenerateCategories();
        CategoriesPanel.SetActive(true);
        CategoryBundlesPanel.SetActive(false);     
    }

    public IEnumerator ActivateAfterAnim()
    {
        yield return new WaitForSeconds(1.06f);
        CreateNewPanel.SetActive(false);       
    }
}
