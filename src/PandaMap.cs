using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// Holds no state; its Start and Update have no body.
/// </summary>
public class PandaMap : MonoBehaviour {
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }


}
