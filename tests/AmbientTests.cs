/*
 * Checks the ambient audio and small world-detail scripts by stepping frames with Engine and
 * reading Unity component state in scenes built with World helpers. The first test drives audio
 * from the PlayerPrefs keys "sound" and "volumeMusic" and from the player walking along +z through
 * trigger zones. The second covers a spawner, a tip canvas, skybox rotation, debug keys, a timed
 * light, the cursor, an inspection hint, message-driven toggles and animation speed. Later asserts
 * in each test rely on the state left by earlier steps, so the steps can't be reordered.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AmbientTests
{
    /// <summary>
    /// Trigger box 4 wide and 1 deep, centred on the player's walking line at z, so it covers z-0.5
    /// to z+0.5. Callers add their audio script and then call On.
    /// </summary>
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
    public void AmbientSoundsFollowTheSettingsAndThePlayer()
    {
        Engine.Reset("Menu", "Intro", "Villa");
        PlayerPrefs.SetInt("sound", 1);
        // The wind is expected to take this 0.5 music volume below, while the torch is expected at
        // 0.2.
        PlayerPrefs.SetFloat("volumeMusic", 0.5f);
        World.Inventory();
        var p = World.Player(Vector3.zero);
        // Music plays from the player's camera. The organ zone is expected to stop it on entry and
        // restart it when the player leaves.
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
        // The choir plays a source on a separate active speaker object, handed over through
        // reproduceAudio's "sound" field, so play and stop are checked on that source.
        var choirSound = World.Make("Altoparlante", active: true).Sound(100);
        choir.With<reproduceAudio>("sound", choirSound);
        choir.On();
        Engine.Frame();

        Assert.True(wind.isPlaying);
        Assert.Equal(0.5f, wind.volume);
        Assert.True(torch.isPlaying);
        Assert.Equal(0.2f, torch.volume, 3);

        // At the walking pace of 7 units a second asserted in PlayTests, 0.4 s puts the player at
        // about z 2.8, inside the organ box (2.5 to 3.5). The next 0.5 s reaches 6.3, inside the
        // choir box (5.5 to 6.5), another 0.5 s reaches 9.8, past it, and 1.2 s walking back ends
        // at 1.4, behind the organ.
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

        // AudioPlay1 stays silent in the starting scene for 0.5 s. It is expected to start only
        // once build index 2 is loaded and made the active scene.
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
        // Stopping it by hand and stepping one frame checks that it isn't restarted on every
        // frame.
        introSound.Stop();
        Engine.Frame();
        Assert.False(introSound.isPlaying);

        // With "sound" at 0, a new TorchAudio still plays its source, but at volume 0.
        PlayerPrefs.SetInt("sound", 0);
        var silent = World.Make("Spente");
        var quiet = silent.Sound(100);
        silent.With<TorchAudio>("torch", new[] { quiet }).gameObject.On();
        Engine.Frame();
        Assert.True(quiet.isPlaying);
        Assert.Equal(0f, quiet.volume);
    }

    [Fact]
    public void WorldDetailsSpawnTurnLightAndAnimate()
    {
        Engine.Reset("Menu", "Intro", "Villa");
        World.Inventory();
        var p = World.Player(new Vector3(0, 0, 5));
        var spawner = World.Make("Spawner").With<In>("myPrefab", Engine.Prefab("Corvo"));
        spawner.gameObject.On();
        var tip = World.Make("Tip");
        // The tip is at x 5 and the player at x 0 on the same z, so a forward of Vector3.left
        // means the tip faces the player.
        tip.transform.position = new Vector3(5, 0, 5);
        tip.AddComponent<Canvas>();
        tip.AddComponent<TipsInterface>();
        tip.On();
        var sky = new Material(Shader.Find("Skybox/Panoramic"));
        RenderSettings.skybox = sky;
        var prince = World.Make("Principe");
        World.Make("Cielo").With<SkyboxRotate>("skyboxspeed", 2f, "prince", prince).gameObject.On();
        var stone = World.Make("Pietra", active: true).AddComponent<Light>();
        stone.enabled = false;
        World.Make("Mano").With<StoneManager>("stone", stone.gameObject, "timerLuce", 1f).gameObject.On();
        var red = new Texture2D(16, 16);
        World.Make("Cursore").With<RedCursor>("cursorArrow", red).gameObject.On();
        var hint = World.Make("HintCanvas", active: true).AddComponent<Canvas>();
        var inspec = World.Make("Quadro").With<ItemInspec>("Canvas", hint.gameObject);
        inspec.gameObject.On();
        var door = World.Make("Porta", active: true);
        var events = World.Make("Eventi");
        events.With<enableObject>("obj", door);
        events.With<disableObject>("obj", door);
        events.On();
        var animator = World.Make("Intro", active: true).With<Animator>("behaviours", new StateMachineBehaviour[] { ScriptableObject.CreateInstance<SkipAnimation>() });
        Engine.Frame();

        Assert.Same(red, Engine.CursorTexture);
        Assert.Same(p.cam, tip.GetComponent<Canvas>().worldCamera);
        Assert.True(Vector3.Angle(tip.transform.forward, Vector3.left) < 1);
        Engine.Run(1);
        // _Rotation is expected to equal skyboxspeed 2 times the elapsed game time.
        Assert.Equal(2 * Time.time, sky.GetFloat("_Rotation"), 3);
        Assert.Equal(0f, animator.speed);

        // F11 toggles the prince only while F10 is held: the first tap shows it and the second
        // hides it.
        Engine.Press(KeyCode.F10);
        World.Tap(KeyCode.F11);
        Assert.True(prince.activeSelf);
        World.Tap(KeyCode.F11);
        Engine.Release(KeyCode.F10);
        Assert.False(prince.activeSelf);

        // L lights the stone for the 1 s timerLuce. Once that runs out, L does nothing until the
        // right mouse button is tapped.
        World.Tap(KeyCode.L);
        Assert.True(stone.enabled);
        Engine.Run(1.1f);
        Assert.False(stone.enabled);
        World.Tap(KeyCode.L);
        Assert.False(stone.enabled);
        World.Tap(KeyCode.Mouse1);
        World.Tap(KeyCode.L);
        Assert.True(stone.enabled);

        inspec.IsEnter();
        World.Tap(KeyCode.Q);
        Assert.False(hint.enabled);
        World.Tap(KeyCode.Escape);
        Assert.True(hint.enabled);

        // Both scripts sit on one object and act on the door through SendMessage by method name.
        events.SendMessage("disable");
        Assert.False(door.activeSelf);
        events.SendMessage("enable");
        Assert.True(door.activeSelf);

        SceneManager.LoadScene(2, LoadSceneMode.Additive);
        Engine.Frame();
        SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex(2));
        Engine.Frame();
        // The animator runs at speed 0 until build index 2 is active, then at 1, and Space raises
        // it to 100000.
        Assert.Equal(1f, animator.speed);
        Engine.Press(KeyCode.Space);
        Engine.Frame();
        Assert.Equal(100000f, animator.speed);
        // No "Corvo(Clone)" exists after 2.9 more seconds, one exists after 0.2 more, and there is
        // still only one after a further 4.
        Engine.Run(2.9f);
        Assert.Null(GameObject.Find("Corvo(Clone)"));
        Engine.Run(0.2f);
        Assert.NotNull(GameObject.Find("Corvo(Clone)"));
        Engine.Run(4);
        Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Corvo(Clone)");
    }
}
