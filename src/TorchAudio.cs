/*
 * Plays every torch source at 40 percent of the music volume when sound is on, and at 0 otherwise;
 * UpdateAudioTorch applies the current preference again.
 */
using UnityEngine;

public class TorchAudio : MonoBehaviour {

    [SerializeField]
    private AudioSource[] torch;
   private void Start() {
       if (PlayerPrefs.GetInt("sound") == 1) {
           for (int i = 0; i < torch.Length; i++) {
               torch[i].volume = PlayerPrefs.GetFloat("volumeMusic")*0.4f;
               torch[i].Play();
           }
       } else {
           // With sound off, the sources still play at volume 0, so UpdateAudioTorch can make them
           // audible later without calling Play.
           for (int i = 0; i < torch.Length; i++) {
               torch[i].volume = 0;
               torch[i].Play();
           }
       }
   }
    public void UpdateAudioTorch() {
        if (PlayerPrefs.GetInt("sound") == 1) {
            for (int i = 0; i < torch.Length; i++) {
                // Example: a music volume of 0.5 gives each torch 0.2.
                torch[i].volume = PlayerPrefs.GetFloat("volumeMusic") * 0.4f;
            }
        } else {
            for (int i = 0; i < torch.Length; i++) {
                torch[i].volume = 0;
            }
        }
    }
}
