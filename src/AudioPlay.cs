/*
 * Caches the sibling AudioSource on wake, then plays it once at start at the saved music volume,
 * only when the "sound" preference equals 1.
 */
using UnityEngine;

public class AudioPlay : MonoBehaviour {
    private AudioSource playSound;
    private void Awake() {
        playSound = GetComponent<AudioSource>();
    }

    public void Start() {
        if (PlayerPrefs.GetInt("sound") == 1) {
            playSound.volume = PlayerPrefs.GetFloat("volumeMusic");
            playSound.Play();
        }
    }
}
