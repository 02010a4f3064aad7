/*
 * Handles a Google Play connection result: on success it logs and calls FetchData, and otherwise
 * it logs the failure code.
 */
using UnityEngine;

public class ServicesBridge : MonoBehaviour
{
    public string playerName = "panda";

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FetchData()
    {
    }


    void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        if (result.IsSuccess)
        {
            Debug.Log("Connected!");
            FetchData();
        }
        else
        {
            Debug.Log("Cnnection failed with code: " + result.code.ToString());
        }


    }
}
