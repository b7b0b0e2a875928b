/*
 * Checks the settings components against PlayerPrefs: sound and music toggles, music and
 * pause-menu volume sliders, graphics defaults and the FPS overlay, and key bindings. Each test
 * builds the UI controls, wires their onValueChanged to the component methods and enables the
 * host. It then changes controls or stored prefs and reads back the stored values and the audio,
 * quality and screen state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void SoundSettingsStoreTheTogglesAndScaleTheVolumes()
    {
        Engine.Reset("Main Menu");
        var torchObj = World.Make("Torches");
        var torch = torchObj.Sound(100);
        torchObj.With<TorchAudio>("torch", new[] { torch }).gameObject.On();
        var music = World.Make("AudioManager");
        var source = music.Sound(100, playOnAwake: true);
        // The music source starts disabled, yet it is playing once the host is enabled with music
        // on.
        source.enabled = false;
        var sliderMusic = World.Make("SliderMusic", active: true).With<Slider>();
        var toggleMusic = World.Make("ToggleMusic", active: true).With<Toggle>();
        var toggleSound = World.Make("ToggleSound", active: true).With<Toggle>();
        var volume = music.With<VolumeSound>("source", source, "volume", sliderMusic.gameObject);
        var settings = music.With<PlayerSettings>("toggleMusic", toggleMusic, "myAudioMusic", source, "toggleSound", toggleSound);
        toggleMusic.onValueChanged.AddListener(_ => settings.ToggleMusic());
        toggleSound.onValueChanged.AddListener(_ => settings.ToggleSound());
        sliderMusic.onValueChanged.AddListener(_ => volume.setVolume());
        music.On();
        Engine.Frame();

        // Enabling writes music and sound as 1; the music source sits at 0.2 and the torch at 0.4,
        // and both are playing.
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.Equal(0.2f, source.volume, 3);
        Assert.Equal(0.4f, torch.volume, 3);
        Assert.True(torch.isPlaying);
        Assert.True(source.isPlaying);

        // Switching the music toggle stops or restarts the source and stores the new state as 0 or
        // 1.
        toggleMusic.isOn = false;
        Assert.False(source.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("music"));
        toggleMusic.isOn = true;
        Assert.True(source.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("music"));

        // The slider value is stored and scales the volume, so at 0.5 the source drops from 0.2 to
        // 0.1.
        sliderMusic.value = 0.5f;
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("volumeMusic"));
        Assert.Equal(0.1f, source.volume, 3);

        var pauseMenu = World.Make("Main Camera");
        var pauseSource = pauseMenu.Sound();
        var pauseSlider = World.Make("SliderPause", active: true).With<Slider>();
        var pauseVolume = pauseMenu.With<VolumeSoundPause>("source", pauseSource, "volume", pauseSlider.gameObject);
        pauseMenu.On();
        // The pause source starts at 0.025, half of the 0.05 it reaches with its slider at 1, and
        // volumeMusic is 0.5 at this point. The torch keeps 0.4, so the pause volume leaves it
        // alone.
        Assert.Equal(0.025f, pauseSource.volume, 3);
        pauseSlider.value = 1;
        pauseVolume.setVolume();
        Assert.Equal(0.05f, pauseSource.volume, 3);
        Assert.Equal(0.4f, torch.volume, 3);

        // Turning sound off stores 0 and sets the torch volume to 0.
        toggleSound.isOn = false;
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Assert.Equal(0f, torch.volume);
    }

    [Fact]
    public void SavedSettingsAreReadBackAndMusicOffStaysSilent()
    {
        Engine.Reset("Main Menu");
        // The off states are saved before the component exists, so enabling it must read them
        // back: the source stays disabled and both toggles show off.
        PlayerPrefs.SetInt("music", 0);
        PlayerPrefs.SetInt("sound", 0);
        PlayerPrefs.Save();
        var music = World.Make("AudioManager");
        var source = music.Sound(100, playOnAwake: true);
        source.enabled = false;
        var toggleMusic = World.Make("ToggleMusic", active: true).With<Toggle>();
        var toggleSound = World.Make("ToggleSound", active: true).With<Toggle>();
        var settings = music.With<PlayerSettings>("toggleMusic", toggleMusic, "myAudioMusic", source, "toggleSound", toggleSound);
        toggleMusic.onValueChanged.AddListener(_ => settings.ToggleMusic());
        music.On();

        Assert.False(source.enabled);
        Assert.False(toggleMusic.isOn);
        Assert.False(toggleSound.isOn);
        // A disabled AudioSource does not play, so this Play has no effect; switching music on
        // stores 1 and starts the source.
        source.Play();
        Assert.False(source.isPlaying);
        toggleMusic.isOn = true;
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void GraphicsSettingsAndTheFpsCounter()
    {
        Engine.Reset("Main Menu");
        var fps = World.Make("FPS", active: true);
        var host = World.Make("Graphics");
        host.With<ShowFPS>("FPS", fps);
        host.On();
        Engine.Frame();

        // The defaults after start are ambient light 0.55, quality level 2, vsync on and
        // fullscreen, with the FPS overlay hidden; F1 toggles the overlay.
        Assert.Equal(0.55f, RenderSettings.ambientIntensity);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(1, QualitySettings.vSyncCount);
        Assert.True(Screen.fullScreen);
        Assert.False(fps.activeSelf);
        World.Tap(KeyCode.F1);
        Assert.True(fps.activeSelf);
        World.Tap(KeyCode.F1);
        Assert.False(fps.activeSelf);

        // A new instance reads the changed prefs. With limit_fps 1 the frame rate is capped at 30,
        // vsync and fullscreen turn off, and luminosity 0.8 becomes the ambient intensity. With
        // limit_fps 0 the cap is 240.
        PlayerPrefs.SetInt("limit_fps", 1);
        PlayerPrefs.SetInt("vsync", 0);
        PlayerPrefs.SetInt("fullscreen", 0);
        PlayerPrefs.SetFloat("luminosity", 0.8f);
        World.Make("Graphics2").With<ShowFPS>("FPS", fps).gameObject.On();
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.False(Screen.fullScreen);
        Assert.Equal(0.8f, RenderSettings.ambientIntensity);
        PlayerPrefs.SetInt("limit_fps", 0);
        World.Make("Graphics3").With<ShowFPS>("FPS", fps).gameObject.On();
        Assert.Equal(240, Application.targetFrameRate);
    }

    [Fact]
    public void KeyBindingsKeepSavedKeysAndRefuseReservedOrTakenOnes()
    {
        Engine.Reset("Main Menu");
        // A binding saved before start is kept. Actions with nothing stored get a default key,
        // e.g. LeftControl for Accovacciamento, E for Interazione and Tab for Diario.
        PlayerPrefs.SetString("Corsa", "R");
        var keys = World.Make("Keys").With<InputKeySettings>();
        keys.gameObject.On();

        Assert.Equal("LeftControl", PlayerPrefs.GetString("Accovacciamento"));
        Assert.Equal("R", PlayerPrefs.GetString("Corsa"));
        Assert.Equal("E", keys.GetKeyNameForButton("Interazione"));
        Assert.Equal("Tab", keys.GetKeyNameForButton("Diario"));

        // F is free, so it is accepted and stored. W, Escape and R are refused, R because it is
        // already bound to Corsa, but Corsa may be set to its own key again.
        Assert.True(keys.SetButtonForKey("Interazione", KeyCode.F));
        Assert.Equal("F", PlayerPrefs.GetString("Interazione"));
        Assert.False(keys.SetButtonForKey("Interazione", KeyCode.W));
        Assert.False(keys.SetButtonForKey("Interazione", KeyCode.Escape));
        Assert.False(keys.SetButtonForKey("Interazione", KeyCode.R));
        Assert.True(keys.SetButtonForKey("Corsa", KeyCode.R));
        Assert.Equal("F", keys.GetKeyNameForButton("Interazione"));

        // An action with no binding reports N/A and never counts as pressed, while holding a bound
        // key makes GetButtonDown true for that frame.
        Assert.Equal("N/A", keys.GetKeyNameForButton("Salto"));
        Assert.False(keys.GetButtonDown("Salto"));
        Engine.Press(KeyCode.F);
        Engine.Frame();
        Assert.True(keys.GetButtonDown("Interazione"));
    }
}
