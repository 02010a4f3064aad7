using UnityEngine;

/// <summary>
/// Persistent soundtrack player: turned down while the panda is dead, back up when a round starts.
/// </summary>
public class MusicHandler : MonoBehaviour {
    public static MusicHandler instance;

    public bool pandaDead;
    public float volume = 1f;
    public float deadVolume = 0.3f;
    public float fadeSpeed = 1f;

    private AudioSource source;

    void Awake() {
        if (instance) {
            DestroyImmediate(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        instance = this;
        source = GetComponent<AudioSource>();
    }

    void Update() {
        source.volume = Mathf.MoveTowards(source.volume, pandaDead ? deadVolume : volume, fadeSpeed * Time.deltaTime);
    }

    public void PlayTheme() {
        source.Stop();
        source.Play();
    }

    public void ResetPanda() {
        pandaDead = false;
    }
}
