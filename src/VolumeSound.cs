using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Syncs one AudioSource with the shared "volumeMusic" slider. The scale depends on the source
/// object's name.
/// </summary>
public class VolumeSound : MonoBehaviour
{
    // sorgente del audio
    [SerializeField]
    public AudioSource source;
   
    // la slider che ne determina il volume in posizione prestabilita
    [SerializeField]
    public GameObject volume;

    void Awake()
    {
        if (!PlayerPrefs.HasKey("volumeMusic"))
        {
            // First run defaults to full volume 1.
            PlayerPrefs.SetFloat("volumeMusic", 1);
            PlayerPrefs.Save();
        }
        // setto l'include della musica
        volume.GetComponent<Slider>().value = PlayerPrefs.GetFloat("volumeMusic");

        // variabile che mi dice se quest'obj ha come nome il nome dell'audiomanager
        if (source.gameObject.name == "AudioManager")
        {
            // "AudioManager" gets 20% of the slider, e.g. 0.5 → 0.1. "Main Camera" gets 5%, so 0.5
            // → 0.025. Sources with other names are never changed.
            source.volume = volume.GetComponent<Slider>().value * 0.2f;
        }

        if (source.gameObject.name == "Main Camera")
        {
            source.volume = volume.GetComponent<Slider>().value * 0.05f;
        }
    }

    public void setVolume()
    {
        // Saved at once, so scripts that read "volumeMusic" every frame, such as MovementSounds,
        // pick it up.
        PlayerPrefs.SetFloat("volumeMusic", volume.GetComponent<Slider>().value);
        PlayerPrefs.Save();
        // settaggio audio cosi da definire l'include per i rumori.
        if (source.gameObject.name == "AudioManager")
        {
            source.volume = PlayerPrefs.GetFloat("volumeMusic") * 0.2f;
        }

        if (source.gameObject.name == "Main Camera")
        {
            source.volume = PlayerPrefs.GetFloat("volumeMusic") * 0.05f;
}}

}
