/*
 * Polls every frame until the active scene has build index 2, then plays the cached AudioSource
 * once at the saved music volume if the "sound" preference equals 1.
 */
using UnityEngine;

public class AudioPlay1 : MonoBehaviour {
    private AudioSource playSound;
    private int i;
    private void Awake() {
        playSound = GetComponent<AudioSource>();
    }
    public void Update() {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 2 && i==0) {
            if (PlayerPrefs.GetInt("sound") == 1) {
                playSound.volume = PlayerPrefs.GetFloat("volumeMusic");
                playSound.Play();
            }
            // The flag is set even when sound is off, so playback is attempted at most once.
            i = 1;
        }
    }
}
