using UnityEngine;
using UnityEngine.UI;

public class RateMyApp : MonoBehaviour
{
    void Start()
    {
    }

    public void OpenBrowser()
    {
        #if UNITY_ANDROID
            string url = "http://localhost";
        #else
            string url = "http://localhost";
        #endif
        Application.OpenURL(url);
    }
}
