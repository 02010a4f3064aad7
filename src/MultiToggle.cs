using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps exactly one toggle on, the one at index choice, and plays a sound when the choice changes.
/// </summary>
public class MultiToggle : MonoBehaviour
{
    [SerializeField]
    public GameObject[] toggles;
    public int choice = 3;
    private int previousChoice = 3;


    // Use this for initialization
    void Start()
    {
        if (toggles == null)
        {
            Debug.Log("No sliders attached!");
            Destroy(gameObject);
        }
        // Keeps any choice that SettingsWindow.Reset set earlier, without the selection sound.
        previousChoice = choice;
    }

    // Update is called once per frame
    void Update()
    {
        // Compared against last frame's value, so setting choice from anywhere plays the sound
        // once.
        if(choice != previousChoice)
        SoundManager.PlaySound("menu_select");

            for (int i=0;i<toggles.Length; i ++)
        {
            if(choice == i)
            {
                toggles[i].GetComponent<Toggle>().isOn = true;
            }
            else
            {
                toggles[i].GetComponent<Toggle>().isOn = false;
            }
        }

        previousChoice = choice;
    }

    public void SetToggle(int t)
    {
        choice = t;
    }
}
