/*
 * Fetches the authenticated user's packs and reports the outcome through two inspector-assignable
 * events. Each load refreshes UserInfo from the object tagged AuthenticationInfo and reuses or
 * adds a PacksRequests component before sending the request. A status of "Ok" raises
 * PacksLoadedEvent with the packs; any other status raises ErrorLoading.
 */
using API;
using UnityEngine;
using UnityEngine.Events;

public class PacksLoader : MonoBehaviour
{
    public packsEvent PacksLoadedEvent;
    public requestErrorEvent ErrorLoading;

    public UserInfo UserInfo;
    private PacksRequests _packsRequests;

    void Awake()
    {
    }

    public void LoadPacksAndAnimations(bool includeAnimtions)
    {
        Initialization();
        Debug.Log("access_token == null - " + (UserInfo.data.attributes.auth_token == null));
        _packsRequests.FetchPacks(UserInfo.data.attributes.auth_token, includeAnimtions, PacksLoaded);
    }

    private void PacksLoaded(FetchedPacksData data)
    {
        // Only the exact status "Ok" counts as success.
        if (data.Status == "Ok")
        {
            PacksLoadedEvent.Invoke(data.Packs);
        }
        else
        {
            ErrorLoading.Invoke(data.Error);
        }
    }

    private void Initialization()
    {
        UserInfo = GameObject.FindGameObjectWithTag("AuthenticationInfo").GetComponent<AuthenticationData>().UserInfo;
        if (gameObject.GetComponent<PacksRequests>() != null)
        {
            _packsRequests = gameObject.GetComponent<PacksRequests>();
        }
        else
        {
            _packsRequests = gameObject.AddComponent<PacksRequests>();
        }
    }

    /// <summary>
    /// These are concrete non-generic subclasses so that Unity can serialize the events and show
    /// them in the inspector.
    /// </summary>
    [System.Serializable]
    public class packsEvent : UnityEvent<Packs>
    {
    }

    [System.Serializable]
    public class requestErrorEvent : UnityEvent<RequestError>
    {
    }
}
