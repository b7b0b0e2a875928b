using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AmbientTests
{
    static GameObject Zone(string name, float z)
    {
        var g = World.Make(name);
        g.transform.position = new Vector3(0, 0, z);
        var box = g.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(4, 4, 1);
        return g;
    }

    [Fact]
    public void J23_AmbientSoundsFollowTheSettingsAndThePlayer()
    {
        Engine.Reset("Menu", "Intro", "Villa");
        PlayerPrefs.SetInt("sound", 1);
        PlayerPrefs.SetFloat("volumeMusic", 0.5f);
        World.Inventory();
        var p = World.Player(Vector3.zero);
        var music = p.cam.gameObject.Sound(100);
        music.Play();
        var ambience = World.Make("Vento");
        var wind = ambience.Sound(100);
        ambience.AddComponent<AudioPlay>();
        ambience.On();
        var torches = World.Make("Torce");
        var torch = torches.Sound(100);
        torches.With<TorchAudio>("torch", new[] { torch }).gameObject.On();
        var organ = Zone("Organo", 3);
        var organSound = organ.Sound(100);
        organ.AddComponent<AudioSwitch>();
        organ.On();
        var choir = Zone("Coro", 6);
        var choirSound = choir.Sound(100);
        choir.AddComponent<reproduceAudio>();
        choir.On();
        Engine.Frame();

        Assert.True(wind.isPlaying);
        Assert.Equal(0.5f, wind.volume);
        Assert.True(torch.isPlaying);
        Assert.Equal(0.2f, torch.volume, 3);

        World.Walk(KeyCode.W, 0.4f);
        Assert.True(organSound.isPlaying);
        Assert.False(music.isPlaying);
        World.Walk(KeyCode.W, 0.5f);
        Assert.True(choirSound.isPlaying);
        World.Walk(KeyCode.W, 0.5f);
        Assert.False(choirSound.isPlaying);
        World.Walk(KeyCode.S, 1.2f);
        Assert.True(music.isPlaying);
        Assert.False(organSound.isPlaying);

        var intro = World.Make("Intro");
        var introSound = intro.Sound(100);
        intro.AddComponent<AudioPlay1>();
        intro.On();
        Engine.Run(0.5f);
        Assert.False(introSound.isPlaying);
        SceneManager.LoadScene(2, LoadSceneMode.Additive);
        Engine.Frame();
        SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex(2));
        Engine.Frame();
        Assert.True(introSound.isPlaying);
        introSound.Stop();
        Engine.Frame();
        Assert.False(introSound.isPlaying);

        PlayerPrefs.SetInt("sound", 0);
        var silent = World.Make("Spente");
        var quiet = silent.Sound(100);
        silent.With<TorchAudio>("torch", new[] { quiet }).gameObject.On();
        Engine.Frame();
        Assert.True(quiet.isPlaying);
        Assert.Equal(0f, quiet.volume);
    }
}
