/*
 * Swaps between a local sound and the main camera's music on each Player trigger entry: the first
 * entry pauses the camera's AudioSource and starts the local sound, and the next entry resumes the
 * camera and stops the local sound.
 */
using UnityEngine;

public class AudioSwitch : MonoBehaviour
{
    [SerializeField]
    private AudioSource sound;
    private AudioSource colonna;
    /// <summary>
    /// True means the next Player entry starts the local sound; each entry flips it.
    /// </summary>
    private bool entra=true;
    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Player") {
            if (entra) {
                if (sound == null) sound = GetComponent<AudioSource>();
                if (PlayerPrefs.GetInt("sound") == 1) {
                    sound.volume = PlayerPrefs.GetFloat("volumeMusic");
                    sound.Play();
                }
                colonna = GameObject.Find("Main Camera").GetComponent<AudioSource>();
                colonna.Pause();
                entra = false;
            } else {
                // colonna is only assigned on the starting branch, so this branch expects an
                // earlier entry to have set it.
                colonna.UnPause();
                sound.Stop();
                entra = true;
            }
        }
    }
}
