/*
 * Moves the UI selection along a chain of linked objects: Tab goes to NextObject and Shift+Tab to
 * PrevObject, but only while this object is the one the EventSystem has selected. When the direct
 * link is inactive in the hierarchy, the chain is followed through each linked object's own
 * ObjectSwitcher until an active object or the end of the chain is reached. The new selection is
 * always applied through a coroutine at the end of the frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class ObjectSwitcher : MonoBehaviour
{
    public GameObject NextObject;
    public GameObject PrevObject;

    void Update()
    {
        if (EventSystem.current.currentSelectedGameObject == this.gameObject)
        {
            // Shift+Tab is tested first because a plain Tab press also matches the else branch, so
            // Shift+Tab would otherwise move forward.
            if (( Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Tab)) ||
                (Input.GetKey(KeyCode.RightShift) && Input.GetKeyDown(KeyCode.Tab)))
            {
                SelectPrevObject();
            }
            else if (Input.GetKeyDown(KeyCode.Tab))
            {
                SelectNextObject();
            }
        }
    }

    public void SelectNextObject()
    {
        if (NextObject != null)
        {
            if (NextObject.activeInHierarchy)
            {
                StartCoroutine(SelectObjectInEndOfFrame(NextObject));
            }
            else
            {
                StartCoroutine(SelectObjectInEndOfFrame(FindNextActiveObject()));
            }
        }
    }

    IEnumerator SelectObjectInEndOfFrame(GameObject selectObject)
    {
        // Waiting until all Updates have run keeps the newly selected object's Update from seeing
        // this same Tab press and moving the selection again.
        yield return new WaitForEndOfFrame();
        EventSystem.current.SetSelectedGameObject(selectObject, new BaseEventData(EventSystem.current));
    }

    GameObject FindNextActiveObject()
    {
        GameObject selectNextObject = NextObject;
        // Each step reads NextObject from the skipped object's ObjectSwitcher; if the chain ends,
        // null is returned and then passed to SetSelectedGameObject.
        while (selectNextObject != null && !selectNextObject.activeInHierarchy)
        {
            selectNextObject = selectNextObject.GetComponent<ObjectSwitcher>().NextObject;
        }

        return selectNextObject;
    }

    public void SelectPrevObject()
    {
        if (PrevObject != null)
        {
            if (PrevObject.activeInHierarchy)
            {
                StartCoroutine(SelectObjectInEndOfFrame(PrevObject));
            }
            else
            {
                StartCoroutine(SelectObjectInEndOfFrame(FindPrevActiveObject()));
            }
        }
    }

    GameObject FindPrevActiveObject()
    {
        GameObject selectPrevObject = PrevObject;
        while (selectPrevObject != null && !selectPrevObject.activeInHierarchy)
        {
            // Mirrors the forward search, following PrevObject links instead.
            selectPrevObject = selectPrevObject.GetComponent<ObjectSwitcher>().PrevObject;
        }

        return selectPrevObject;
    }
}
