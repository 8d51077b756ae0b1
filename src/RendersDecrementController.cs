using API;
using UnityEngine;

public class RendersDecrementController : MonoBehaviour
{
    private PacksRequests _packsRequests;
    private UserLocalData _localData;

    // Use this for initialization
    void Start()
    {
        Initialization();
    }

    private void Initialization()
    {
        _packsRequests = GetComponent<PacksRequests>();
        if (_packsRequests == null)
        {
            _packsRequests = gameObject.AddComponent<PacksRequests>();
        }
    }

    public void InitializeLocalData(UserLocalData localData)
    {
        _localData = localData;
    }

    /// <summary>
    /// Send decrement render to server.
    /// </summary>
    /// <param name="authToken">Auth token</param>
    /// <param name="packId">PackId</param>
    public void SendDecrementRender(string authToken, int packId)
    {
        _packsRequests.DecrementPackRenders(authToken, packId.ToString(), data => CheckNormalResponse(data, packId));
    }

    /// <summary>
    /// Resend not sended decrement to server.
    /// </summary>
    /// <param name="authToken">Auth token</param>
    /// <param name="packId">PackId</param>
    public void ResendDecrementRender(string authToken, int packId)
    {
        _packsRequests.DecrementPackRenders(authToken, packId.ToString(), CheckResendResponse);
    }

    /// <summary>
    /// A failed decrement is not retried here. It is recorded as unsent in local data, and
    /// ResendUserNotSendedDecrements sends it again after the next pack load. No reply parses as
    /// "Ok" with no pack, and is a failure too.
    /// </summary>
    private void CheckNormalResponse(PackData data, int packId)
    {
        if (data.Status == "Ok" && data.Pack != null)
        {
            _localData.DecrementPackCount(data.Pack.data.attributes.pack_id);
        }
        else
        {
            _localData.PackDecrementNotSended(packId);
        }
    }

    /// <summary>
    /// A failed resend leaves the unsent count as it is, so it will be tried again on the next
    /// load.
    /// </summary>
    private void CheckResendResponse(PackData data)
    {
        if (data.Status == "Ok" && data.Pack != null)
        {
            _localData.DecrementNotSendedPacks(data.Pack.data.attributes.pack_id);
        }
    }
}
