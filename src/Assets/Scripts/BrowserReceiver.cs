/*
 * Requests three values from the hosting web page and records them as they arrive. Each
 * Syvadex_Get method calls a page-side function through Application.ExternalCall, and the page
 * answers by invoking the matching Syvadex_Receive method on this object. That method stores the
 * string, sets its part flag and recomputes dataReceived. The answers can arrive in any order.
 */
using UnityEngine;

public class BrowserReceiver : MonoBehaviour
{
    public Links links;

    bool dataReceived_partA = false;
    bool dataReceived_partB = false;
    bool dataReceived_partC = false;
    /// <summary>
    /// Becomes true only after all three receive methods have run at least once; nothing in this
    /// class clears the part flags, so it stays true after that.
    /// </summary>
    public bool dataReceived = false;

    public string Syvadex_StoreID = string.Empty;
    public string Syvadex_RegionID = string.Empty;
    public string Syvadex_StartCollection = string.Empty;

    public void Syvadex_GetStoreID()
    {
        Debug.Log("Syvadex_GetStoreID");

        Application.ExternalCall("Syvadex_SendStoreID");
    }

    public void Syvadex_GetRegionID()
    {
        Debug.Log("Syvadex_GetRegionID");

        Application.ExternalCall("Syvadex_SendRegionID");
    }

    public void Syvadex_GetStartCollection()
    {
        Debug.Log("Syvadex_GetStartCollection");

        Application.ExternalCall("Syvadex_SendStartCollection");
    }

    public void Syvadex_ReceiveStoreID(string value)
    {
        Debug.Log("Syvadex_ReceiveStoreID: " + value);

        Syvadex_StoreID = value;

        dataReceived_partA = true;

        CheckDataReceived();
    }

    public void Syvadex_ReceiveRegionID(string value)
    {
        Debug.Log("Syvadex_ReceiveRegionID: " + value);

        Syvadex_RegionID = value;

        dataReceived_partB = true;

        CheckDataReceived();
    }

    public void Syvadex_ReceiveStartCollection(string value)
    {
        Debug.Log("Syvadex_ReceiveStartCollection: " + value);

        Syvadex_StartCollection = value;

        dataReceived_partC = true;

        CheckDataReceived();
    }

    void CheckDataReceived()
    {
        // Recomputed after every receive, so a repeated answer for one value leaves the result
        // unchanged.
        dataReceived = dataReceived_partA && dataReceived_partB && dataReceived_partC;
    }
}
