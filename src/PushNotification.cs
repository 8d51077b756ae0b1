/*
 * One entry in a notification list. Set fills the title and body texts, stamps the current local
 * time and shows the unread indicator. The indicator is hidden again whenever the object is
 * disabled.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PushNotification : MonoBehaviour
{
    public Text Title, Text, Timestamp;
    public Image Indicator;

    public void Set(string Title, string Text)
    {
        this.Title.text = Title;
        this.Text.text = Text;
        Timestamp.text = GenerateTimeStamp();
        Indicator.gameObject.SetActive(true);
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }

    void OnDisable()
    {
        Debug.Log("In PUSH NOTIFICATION\n Title: " + Title + "\nIndicator: " + (Indicator == null));

        if (Indicator == null)
        {
            return;
        }

        Indicator.gameObject.SetActive(false);
    }

    // Генерирует метку времени
    string GenerateTimeStamp()
    {
        DateTime date = DateTime.Now;
        // Day, abbreviated month, four-digit year and 24-hour time, with the month name taken from
        // the current culture.
        return date.ToString("dd MMM yyyy HH:mm");
    }
}
