/*
 * Handles pointer events on one category panel. A click opens that category's bundle view and
 * points the delete button at this category, and hover toggles the animator's Rise flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class CategoryPanelEvents : MonoBehaviour
{

    public CategoriesHolder holder;
    public CategoriesController loader;
    public string CategoryName;

    Animator animator;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void OnClick()
    {        
        holder.CategoriesPanel.SetActive(false);
        holder.CategoryBundlesPanel.SetActive(true);
        // Clearing old listeners first stops delete from also removing categories opened earlier.
        holder.DeleteCategory.onClick.RemoveAllListeners();
        holder.DeleteCategory.onClick.AddListener(() => loader.Delete(CategoryName));
        loader.LoadBundlesFromCategory(CategoryName);
    }  

    public void OnHover(BaseEventData data)
    {
        animator.SetBool("Rise", true);
    }

    public void OnLeave(BaseEventData data)
    {
        animator.SetBool("Rise", false);
    }
}
