/*
 * Plays through story scripts with a full player built by Player(): the dialogue driven by a text
 * file, the older list-based dialogue, the tutorial ghost and enemy cutscene with its door and
 * ending, and the LookAt trigger. Tests either walk the player into trigger colliders or call the
 * script methods directly, and they advance time with Engine.Run. They then check on-screen text,
 * player control, cursor state, animations and which scenes are loaded.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StoryTests
{
    /// <summary>
    /// The index in this array is the build index; 5 is QTE, which ends up loaded after both
    /// dialogue tests.
    /// </summary>
    static readonly string[] Build = { "Main Menu", "Loading", "Villa", "Palazzo", "Giardino", "QTE" };

    /// <summary>
    /// Adds a diary and a PausaGame, with its Pause and PointScreen objects, to the player body.
    /// </summary>
    static World.Body Player() => World.Player(Vector3.zero, go =>
    {
        HudTests.BuildDiary(go);
        go.With<PausaGame>("Pause", World.Make("Pause"), "PointScreen", World.Make("P"));
    });

    [Fact]
    public void ADialogueFilePlaysTimedLinesAndWaitsForAChoice()
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("it-IT"); // the file's 1.5 s stays 1.5 where commas are decimal
        Engine.Reset(Build);
        World.Inventory();
        var p = Player();
        var box = World.Make("DialogueBox", active: true).AddComponent<Text>();
        var choices = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            choices[i] = World.Make("ChoiceButton" + (i + 1), active: true);
            World.Make("Label", choices[i], true).AddComponent<Text>();
        }
        var music = World.Make("SwitchAudio", active: true).Sound(100);
        var manager = World.Make("DialogueManager", active: true).AddComponent<DialogueManager>();
        var door = World.Make("WoodenDoorPlainSpirit");
        World.Make("DoorSinglePivot", door, true);
        door.Sound(); door.Sound(); door.Sound();
        door.With<DoorSingle>();
        var doorAnimation = door.AddComponent<Animation>();
        door.On();
        var soul = World.Make("Soul");
        soul.transform.position = new Vector3(0, 0, 3);
        soul.AddComponent<BoxCollider>().isTrigger = true;
        var soulAnimation = soul.AddComponent<Animation>();
        soul.With<NewDialogueScript>("dialogueFile", new TextAsset("D$Ciao_1.5_2\nC$Sì_3#No_4\nD$Bene_1_0\nD$Peccato_1_0"), "Porta", door);
        soul.On();
        Engine.Frame();

        // Walking into the soul's trigger starts the dialogue, which takes control from the player
        // and shows the cursor.
        World.Walk(KeyCode.W, 0.4f);
        Assert.Equal("Ciao", box.text);
        Assert.False(p.controller.enabled);
        Assert.False(p.go.GetComponent<PlayerMotor>().enabled);
        Assert.True(Cursor.visible);
        Engine.Run(1.5f);
        Assert.Equal("Sì", choices[0].GetComponentInChildren<Text>().text);
        Assert.Equal("No", choices[1].GetComponentInChildren<Text>().text);
        // The choice waits for input, so five seconds later its buttons are still shown.
        Engine.Run(5);
        Assert.True(choices[0].activeSelf);
        manager.SetChoice(2);
        Engine.Frame();
        Assert.Equal("Peccato", box.text);
        Assert.False(choices[0].activeSelf);
        // After Peccato's 1 s the dialogue ends: the text is cleared, control and cursor lock
        // return, the soul and door animations play and QTE is loaded. A second later the music
        // has faded to 0.1 or less.
        Engine.Run(1.1f);

        Assert.Equal("", box.text);
        Assert.True(p.controller.enabled);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(soulAnimation.isPlaying);
        Assert.True(doorAnimation.isPlaying);
        Assert.True(SceneManager.GetSceneByBuildIndex(5).isLoaded);
        Engine.Run(1);
        Assert.True(music.volume <= 0.1f);
        CultureInfo.CurrentCulture = culture;
    }

    [Fact]
    public void TheOldDialogueShowsTimedLinesTakesClicksAndGivesControlBack()
    {
        Engine.Reset(Build);
        PlayerPrefs.SetInt("sound", 1);
        World.Inventory();
        var p = Player();
        var box = World.Make("DialogueBox", active: true).AddComponent<Text>();
        var said = new List<string>();
        var end = new UnityEvent();
        end.AddListener(() => said.Add("end"));
        var yes = new UnityEvent();
        yes.AddListener(() => said.Add("yes"));
        var no = new UnityEvent();
        no.AddListener(() => said.Add("no"));
        var host = World.Make("Fantasma");
        var sad = host.Sound(100);
        // With times 1, -1, 1 the box goes from the first line to the third after about a second,
        // then to the second line, which stays; endDialogueAction has then fired once.
        var dialogue = host.With<OldDialogueScript>("dialogues", new List<string> { "Aiutami", "Premi sinistro o destro", "Grazie" },
            "times", new List<float> { 1, -1, 1 }, "endDialogueAction", end, "affirmativeChoiceAction", yes, "negativeChoiceAction", no);
        host.On();
        Engine.Frame();
        sad.Play();

        dialogue.ActivateDialogue();
        Assert.Equal("Aiutami", box.text);
        Assert.False(p.controller.enabled);
        Engine.Run(1.05f);
        Assert.Equal("Grazie", box.text);
        Engine.Run(1);
        Assert.Equal("Premi sinistro o destro", box.text);
        Assert.Equal(new[] { "end" }, said);

        // During a choice a left click fires the affirmative action and a right click the negative
        // one. After StopDialogue, clicks do nothing, the box is cleared, control returns, the sad
        // sound stops and QTE loads shortly after.
        dialogue.ActivateChoice();
        World.Tap(KeyCode.Mouse0);
        World.Tap(KeyCode.Mouse1);
        Assert.Equal(new[] { "end", "yes", "no" }, said);
        dialogue.StopDialogue();
        World.Tap(KeyCode.Mouse0);
        Assert.Equal(3, said.Count);
        Assert.Equal("", box.text);
        Assert.True(p.controller.enabled);
        Assert.False(sad.isPlaying);
        Engine.Run(0.1f);
        Assert.True(SceneManager.GetSceneByBuildIndex(5).isLoaded);
    }

    /// <summary>
    /// Minimal PlayableAsset whose outputs are the bindings listed in tracks, so the test can see
    /// which object the cutscene binds to each track.
    /// </summary>
    sealed class Timeline : PlayableAsset
    {
        public List<PlayableBinding> tracks = new List<PlayableBinding>();
        public override IEnumerable<PlayableBinding> outputs => tracks;
    }

    [Fact]
    public void TheTutorialCutsceneGhostDoorAndEnding()
    {
        Engine.Reset(Build);
        var hud = World.Inventory();
        var p = Player();
        var ghostShape = World.Make("Ghost", active: true);
        var touch = World.Make("TriggerFantasma");
        touch.transform.position = new Vector3(0, 0, 2);
        touch.AddComponent<BoxCollider>().isTrigger = true;
        touch.With<TutorialNemico1>("ghost", ghostShape).gameObject.On();
        Engine.Frame();
        // Touching the ghost trigger hides both the ghost and the trigger.
        World.Walk(KeyCode.W, 0.3f);
        Assert.False(ghostShape.activeSelf || touch.activeSelf);

        var enemy = EnemyTests.Enemy(new Vector3(0, 0, 30), new Vector3(0, 0, 40));
        enemy.GetComponent<EnemyBehav>().enabled = false;
        var path = World.Make("EnemyPath", active: true);
        World.Make("Point", path, true).transform.position = new Vector3(5, 0, 30);
        var here = World.Make("Qui", active: true);
        here.transform.position = new Vector3(10, 0, 0);
        var timeline = ScriptableObject.CreateInstance<Timeline>();
        var animationTrack = ScriptableObject.CreateInstance<Timeline>();
        var audioTrack = ScriptableObject.CreateInstance<Timeline>();
        timeline.tracks.Add(new PlayableBinding { streamName = "Animation Track", sourceObject = animationTrack });
        timeline.tracks.Add(new PlayableBinding { streamName = "Audio Track", sourceObject = audioTrack });
        var directorObject = World.Make("Timeline", active: true);
        var director = directorObject.AddComponent<PlayableDirector>();
        director.playableAsset = timeline;
        var cutscene = World.Make("Cutscene").With<TutorialNemico2>("enemy", enemy, "enemyPath", path, "movePlayerHere", here.transform,
            "startTimelineTutorial", directorObject);
        cutscene.gameObject.On();
        // startCutscene activates the enemy with its behaviour on but its QTE trigger off, and
        // takes control from the player.
        cutscene.startCutscene();
        Assert.True(enemy.activeSelf && enemy.GetComponent<EnemyBehav>().enabled);
        Assert.False(p.controller.enabled);
        Assert.False(enemy.GetComponent<QTETrigger>().enabled);
        // The timeline has not started after 2 s. By 12 s the player stands near Qui and the
        // timeline is playing, with the animation track bound to the player and the audio track
        // left unbound.
        Engine.Run(2);
        Assert.NotEqual(PlayState.Playing, director.state);
        Engine.Run(10);
        Assert.True(Vector3.Distance(p.go.transform.position, here.transform.position) < 1.5f);
        Assert.Equal(PlayState.Playing, director.state);
        Assert.Same(p.go, director.GetGenericBinding(animationTrack));
        Assert.Null(director.GetGenericBinding(audioTrack));
        Assert.False(p.controller.enabled);
        // By 25 s control is back, the enemy's collider is a trigger, its QTE trigger is on and it
        // is heading to the first path point.
        Engine.Run(13);
        Assert.True(p.controller.enabled);
        Assert.True(enemy.GetComponent<Collider>().isTrigger);
        Assert.True(enemy.GetComponent<QTETrigger>().enabled);
        Assert.Equal(new Vector3(5, 0, 30), enemy.GetComponent<UnityEngine.AI.NavMeshAgent>().destination);

        var villaDoor = World.Make("PortaVilla");
        World.Make("DoorSinglePivot_Left", villaDoor, true);
        var right = World.Make("DoorSinglePivot_Right", villaDoor, true);
        villaDoor.AddComponent<FineTutorialVilla>();
        villaDoor.On();
        // No DoorDouble exists before a soul is collected; after AddSoul, within 4 s the right
        // leaf turns to about 120 degrees.
        Engine.Run(1);
        Assert.Null(villaDoor.GetComponent<DoorDouble>());
        hud.inventory.AddSoul();
        Engine.Run(4);
        Assert.InRange(right.transform.localEulerAngles.y, 119, 122);

        var exit = World.Make("Exit", active: true).AddComponent<Animation>();
        var anim = World.Make("Leva", active: true).AddComponent<animScript>();
        // OpenDoorSotterraneo plays the Exit animation. EndTutorial keeps the current scene for
        // entrata, but for uscita it returns to the main menu, and Exit is destroyed with the old
        // scene.
        anim.OpenDoorSotterraneo();
        Assert.True(exit.isPlaying);
        anim.EndTutorial("entrata");
        Engine.Frame();
        Assert.True(exit != null);
        anim.EndTutorial("uscita");
        Engine.Frame();
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        Assert.True(exit == null);
    }

    [Fact]
    public void LookAtTurnsThePlayerAndCameraTowardItsTarget()
    {
        Engine.Reset(Build);
        World.Inventory();
        var p = World.Player(Vector3.zero);
        var statue = World.Make("Statua", active: true);
        statue.transform.position = new Vector3(10, 3, 0);
        var spot = World.Make("Guarda");
        spot.transform.position = new Vector3(0, 0, 1);
        spot.AddComponent<BoxCollider>().isTrigger = true;
        spot.With<LookAt>("target", statue.transform, "timeToLook", 3).gameObject.On();
        // Running 3.5 s leaves room for the 3 s timeToLook to finish.
        Engine.Run(3.5f);

        // The statue lies along +x from the origin, so facing it means a yaw of atan2(10, 0) = 90
        // degrees. The camera's forward must point at the statue, height included, within 5
        // degrees.
        Assert.Equal(90f, p.go.transform.eulerAngles.y, 0);
        Assert.True(Vector3.Angle(p.cam.transform.forward, statue.transform.position - p.cam.transform.position) < 5);
    }
}
