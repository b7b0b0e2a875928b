/*
 * Keeps the music and sound toggles in step with the "music" and "sound" PlayerPrefs flags and
 * drives the music AudioSource from them. Awake applies the stored flags, or stores 1 for each
 * missing one. ToggleMusic and ToggleSound write each toggle's state back and act on it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSettings : MonoBehaviour
{
    [SerializeField]
    private Toggle toggleMusic;
    [SerializeField]
    private AudioSource myAudioMusic;
    [SerializeField]
    private Toggle toggleSound;
    /// <summary>
    /// Set to 1 when Awake disables the source for a stored off flag, so the next switch-on
    /// re-enables it instead of calling UnPause; it goes back to 0 after that.
    /// </summary>
    private int isMusic;
    protected TorchAudio audioTorch;

    public void Awake()
    {
        if (!PlayerPrefs.HasKey("music"))
        {
            PlayerPrefs.SetInt("music", 1);
            toggleMusic.isOn = true; myAudioMusic.enabled = true;
            // Volume depends on the object's name: volumeMusic times 0.05 for AudioManager2, which
            // starts after a 2 second delay, or times 0.2 for AudioManager; with volumeMusic at 1
            // that gives 0.05 or 0.2.
            if (this.name == "AudioManager2") { myAudioMusic.volume = PlayerPrefs.GetFloat("volumeMusic") * 0.05f; myAudioMusic.PlayDelayed(2f); }
            if (this.name == "AudioManager") { myAudioMusic.volume = PlayerPrefs.GetFloat("volumeMusic") * 0.2f; }
            PlayerPrefs.Save();
        }
        else
        {
            if (PlayerPrefs.GetInt("music") == 0) 
            {
                myAudioMusic.enabled = false; 
                toggleMusic.isOn = false; 
                isMusic = 1; 
            }
            else
            {
                    if (this.name == "AudioManager2") { myAudioMusic.volume = PlayerPrefs.GetFloat("volumeMusic") * 0.05f; myAudioMusic.PlayDelayed(2f); }
                    if (this.name == "AudioManager") { myAudioMusic.volume = PlayerPrefs.GetFloat("volumeMusic") * 0.2f; }
                    // AudioManager2 is already started by PlayDelayed above, so only other objects
                    // call Play here.
                    if (this.name != "AudioManager2") myAudioMusic.Play();
                toggleMusic.isOn = true;
            }
        }

        if (!PlayerPrefs.HasKey("sound"))
        {
            PlayerPrefs.SetInt("sound", 1);
            toggleSound.isOn = true;
            PlayerPrefs.Save();
            // On first launch the torch audio is told to update once the flag has been saved.
            audioTorch = FindObjectOfType<TorchAudio>(); audioTorch.UpdateAudioTorch();
        }
        else
        {
            if (PlayerPrefs.GetInt("sound") == 0) { toggleSound.isOn = false; }
            else { toggleSound.isOn = true; }
        }
    }

    public void ToggleMusic()
    {
        if (toggleMusic.isOn == true)
        {
            if (isMusic == 1) { myAudioMusic.enabled = true; isMusic = 0; }
            else { myAudioMusic.UnPause(); }
            PlayerPrefs.SetInt("music", 1);
        }
        else
        {
            PlayerPrefs.SetInt("music", 0);
            // Switching off pauses instead of disabling, so switching on again resumes from the
            // same point.
            myAudioMusic.Pause();
        }
        PlayerPrefs.Save();
    }

    public void ToggleSound()
    {
        if (toggleSound.isOn == true)
        {
            PlayerPrefs.SetInt("sound", 1);
        }
        else
        {
            PlayerPrefs.SetInt("sound", 0);
        }
        PlayerPrefs.Save();
        // TorchAudio is looked up again on each call and updated only after the new flag has been
        // saved.
        audioTorch = FindObjectOfType<TorchAudio>(); audioTorch.UpdateAudioTorch();
    }


    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
