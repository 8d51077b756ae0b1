/*
 * Handles pointer events on one on-screen letter so the user can drag-select a range of letters.
 * Down records this letter as both click and hover point and starts selecting. Enter moves the
 * hover point and, while selecting, redraws. Up stops selecting. All selection state lives in the
 * shared TextToolHolder, and each event ends in the parameterless SelectTextOnViewportObUp, which
 * stores the range and toggles each letter's Image highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TextElementBehaviour : MonoBehaviour {
    public int RowNumber;
    public int ID = 0;
    public TextToolHolder textToolHolder;

    public void SelectTextOnViewportObDown(BaseEventData data) {
        textToolHolder.SetClickID(ID);
        textToolHolder.SetHoverID(ID);
        textToolHolder.SetSelectingState(true);
        SelectTextOnViewportObUp();
    }

    public void SelectTextOnViewportObEnter(BaseEventData data) {
        textToolHolder.SetHoverID(ID);
        if (textToolHolder.GetSelectingState()) {
            SelectTextOnViewportObUp();
        }
    }

    /// <summary>
    /// Orders the two IDs and makes the end exclusive. For example, click 5 and hover 2 give (2,5),
    /// then (2,6), which lights letters 2 to 5.
    /// </summary>
    public void SelectTextOnViewportObUp() {
        textToolHolder.SetSelectedRange(new Vector2(textToolHolder.GetClickID(), textToolHolder.GetHoverID()));


        if (textToolHolder.GetSelectedRange().x > textToolHolder.GetSelectedRange().y) {
            textToolHolder.SetSelectedRange(new Vector2(textToolHolder.GetSelectedRange().y,
                                                textToolHolder.GetSelectedRange().x));
        }

        textToolHolder.SetSelectedRange(new Vector2(textToolHolder.GetSelectedRange().x,
                                                textToolHolder.GetSelectedRange().y + 1));


        foreach (GameObject g in textToolHolder.GetTextObjects()) {
            g.transform.FindChild("Image").gameObject.SetActive(false);
        }
        for (int i = (int)textToolHolder.GetSelectedRange().x; i < (int)textToolHolder.GetSelectedRange().y; i++) {

            textToolHolder.GetTextObjects()[i].transform.FindChild("Image").gameObject.SetActive(true);
        }
    }

    public void SelectTextOnViewportObUp(BaseEventData data) {
        textToolHolder.SetSelectingState(false);
        SelectTextOnViewportObUp();
    }
}
