/*
 * Keeps one shared instance that other code reaches through Instance to post notifications. Each
 * notification is cloned from a prefab, placed first in a nested container inside the
 * notifications panel and filled through PushNotification.Set. A badge image marks unread items:
 * it appears when a notification arrives while the panel is hidden, and it is cleared whenever the
 * panel button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PushNotificationsController : MonoBehaviour
{
    private static PushNotificationsController msInstance;
    public GameObject NotificationPrefab, NotificationsLayout;
    public Image HasNotification;

    public static PushNotificationsController Instance
    {
        get
        {
            return msInstance;
        }
    }

    void Awake()
    {
        // The first instance to wake becomes the shared one; later instances stay alive but are
        // never returned by Instance.
        if (msInstance == null)
        {
            msInstance = this;
        }
    }

    // Добавить сообщение в уведомления
    public void AddNotification(string Title, string Text)
    {
        GameObject notification = Instantiate(NotificationPrefab);
        // Expects the layout's second child to have a first child that holds the list;
        // SetAsFirstSibling then puts the newest entry on top.
        notification.transform.SetParent(NotificationsLayout.transform.GetChild(1).GetChild(0));
        notification.transform.SetAsFirstSibling();
        notification.transform.localScale = Vector3.one;
        notification.GetComponent<PushNotification>().Set(Title, Text);

        IndicateNotifications();
    }

    // Обрабатывает нажатие кнопки на панели Notifications в AdvancedScene
    public void OpenNotifications()
    {
        ToggleNotificationsLayout();
        RemoveIndicateNotifications();
    }

    // Отображать окно уведомлений или скрывать
    private void ToggleNotificationsLayout()
    {
        NotificationsLayout.SetActive(!NotificationsLayout.activeSelf);
    }

    // Включать индикатор что есть новое уведомление
    void IndicateNotifications()
    {

        if (!NotificationsLayout.activeSelf)
        {
            HasNotification.gameObject.SetActive(true);
        }
    }

    // Отключать индикатор, что есть новое уведомление
    void RemoveIndicateNotifications()
    {
        HasNotification.gameObject.SetActive(false);
    }
}
