using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VolumeSoundPause : MonoBehaviour
{
    [SerializeField]
    public AudioSource source;
    [SerializeField]
    public GameObject volume;

    protected TorchAudio audioTorch;

    /// <summary>
    /// inizializza volume player prefs, prende il volume dal suo prefabs e setta il tutto
    /// </summary>
    void Awake()
    {
        if (!PlayerPrefs.HasKey("volumeMusic"))
        {
            // First run defaults to full volume 1.
            PlayerPrefs.SetFloat("volumeMusic", 1);
            PlayerPrefs.Save();
        }
        volume.GetComponent<Slider>().value = PlayerPrefs.GetFloat("volumeMusic");
        // The pause source always uses the 5% scale, e.g. 0.8 → 0.04.
        source.volume = volume.GetComponent<Slider>().value * 0.05f;
        audioTorch = FindObjectOfType<TorchAudio>();
    }

    /// <summary>
    /// funzione che setta il volume
    /// </summary>
    public void setVolume()
    {
        PlayerPrefs.SetFloat("volumeMusic", volume.GetComponent<Slider>().value);
        Debug.Log(volume.GetComponent<Slider>().value);
        PlayerPrefs.Save();
        source.volume = PlayerPrefs.GetFloat("volumeMusic") * 0.05f;

        // aggiorno il volume dei rumori delle torce
        audioTorch = FindObjectOfType<TorchAudio>();
        audioTorch.UpdateAudioTorch();
    }

}
