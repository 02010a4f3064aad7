/*
 * Keeps one effect player across scene loads, with later copies destroying themselves, and lets
 * any code call the static PlaySound, which plays the first clip whose name matches exactly.
 */
using UnityEngine;

/// <summary>
/// Persistent effect player: plays once the clip whose name is asked for.
/// </summary>
public class SoundManager : MonoBehaviour {
    public AudioClip[] clips;

    private static SoundManager instance;

    void Awake() {
        if (instance) {
            DestroyImmediate(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    public static void PlaySound(string name) {
        // Before any instance has woken, the sound is dropped without a warning.
        if (!instance) {
            return;
        }
        foreach (AudioClip clip in instance.clips) {
            if (clip.name == name) {
                instance.GetComponent<AudioSource>().PlayOneShot(clip);
                return;
            }
        }
        Debug.LogWarning("No sound named " + name);
    }
}
