/*
 * Plays the sound while the Player is inside the trigger and stops it on exit, whatever the
 * "sound" preference says.
 */
using UnityEngine;

public class reproduceAudio : MonoBehaviour
{
    [SerializeField]
    private AudioSource sound;
    
    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Player"){
            // If no source is set in the Inspector, the sound falls back to this object's own
            // AudioSource on first use.
            if (sound == null) sound = GetComponent<AudioSource>();
            sound.Play();
        }
            
    }

    private void OnTriggerExit(Collider other) {
         if (other.gameObject.tag == "Player"){
            if (sound == null) sound = GetComponent<AudioSource>();
            sound.Stop();
        }
            
    }
}
