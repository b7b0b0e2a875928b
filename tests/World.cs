/*
 * Builds Unity scene objects for the tests the way a scene does. Each object starts inactive, gets
 * its components and serialized fields, and only then is switched on, so Awake sees the fields
 * already set. Inventory and Player assemble the two large fixtures, and Aimable makes targets
 * that Player's ray mask can hit. Tap and Walk drive input through Engine one frame at a time.
 * Test parallelization is disabled, so tests run one at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds the scene parts the tests share, the way a scene builds them: fields set before Awake.</summary>
static class World
{
    public static GameObject Make(string name, GameObject parent = null, bool active = false)
    {
        var g = new GameObject(name);
        // A new GameObject starts active, so it is switched off at once; otherwise Awake would run
        // before With sets any fields.
        g.SetActive(false);
        // Passing false keeps the child's local transform as given rather than preserving its
        // world position.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        if (active) g.SetActive(true);
        return g;
    }

    /// <summary>Adds a component and sets its serialized fields from name, value pairs.</summary>
    public static T With<T>(this GameObject g, params object[] fields) where T : Component
    {
        var c = g.AddComponent<T>();
        // Arguments are read as name, value pairs, so an odd count throws when the last value is
        // read at i + 1.
        for (int i = 0; i < fields.Length; i += 2) Engine.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    /// <summary>
    /// Switching on last is what triggers Awake, after all fields are in place.
    /// </summary>
    public static GameObject On(this GameObject g) { g.SetActive(true); return g; }

    /// <summary>An AudioSource with a clip that long; only music plays on awake in the scenes.</summary>
    public static AudioSource Sound(this GameObject g, float seconds = 1, bool playOnAwake = false)
    {
        var s = g.AddComponent<AudioSource>();
        s.playOnAwake = playOnAwake;
        // 1000 samples per second at 1000 Hz mono makes the clip length equal the seconds given;
        // for example, 100 gives 100000 samples, 100 seconds. Fractions under a millisecond are
        // cut off.
        s.clip = AudioClip.Create("clip", (int)(seconds * 1000), 1, 1000, false);
        return s;
    }

    public static void Tap(KeyCode key)
    {
        // The key is held for one frame so the down state is seen, then released for a frame so
        // the up state is seen.
        Engine.Press(key);
        Engine.Frame();
        Engine.Release(key);
        Engine.Frame();
    }

    public static GameObject Icon(string name)
    {
        var icon = Engine.Prefab(name);
        // Each icon gets an active child named "Image" that carries an Image component.
        Make("Image", icon, true).AddComponent<Image>();
        return icon;
    }

    public sealed class Hud
    {
        public PlayerInventory inventory;
        public InventoryUIManager ui;
        public GameObject canvas;
        public InputKeySettings keys;
        public List<GameObject> info = new List<GameObject>();
        public GameObject lens;
    }

    /// <summary>The "InventoryManager": PlayerInventory, InputKeySettings, InventoryUIManager and its canvas.</summary>
    public static Hud Inventory()
    {
        var hud = new Hud();
        var g = Make("InventoryManager");
        hud.keys = g.AddComponent<InputKeySettings>();
        hud.canvas = Make("CanvasInventory", active: true);
        hud.lens = Make("ButtonLents");
        // Eleven inactive Text objects stand in for the info entries.
        for (int i = 0; i < 11; i++) hud.info.Add(Make("Info" + i, active: false).With<Text>().gameObject);
        var diaryMark = Make("TriggerDiary", active: true);
        diaryMark.AddComponent<Animation>();
        var sheets = new List<GameObject>();
        for (int i = 1; i <= 5; i++) sheets.Add(Engine.Prefab("FoglioInfo" + i));
        // One Animation object serves as both triggerTrama and triggerIndizi; pickup and write are
        // two separate AudioSources on g.
        hud.inventory = g.With<PlayerInventory>("pickup", g.Sound(), "write", g.Sound(), "triggerTrama", diaryMark,
            "triggerIndizi", diaryMark, "buttonLents", hud.lens, "InfoList", hud.info, "ListaFogli", sheets,
            "ListaMartello", new List<GameObject> { Engine.Prefab("Testa martello"), Engine.Prefab("Corpo martello") });
        // The same canvas is used for both CanvasInventory and keyList.
        hud.ui = g.With<InventoryUIManager>("CanvasInventory", hud.canvas, "keyList", hud.canvas,
            "TestaMartello", Icon("IconTesta"), "ManicoMartello", Icon("IconManico"), "Martello", Icon("IconMartello"),
            "Chiave", Icon("IconKey"), "Candela", Icon("IconCandle"));
        // Both components are configured before activation, so each one's Awake can see the other
        // already set up.
        g.On();
        return hud;
    }

    public static GameObject Item(string name, bool active = true) => Make(name, active: active);

    /// <summary>
    /// Layer 8. Player's mask is 1 &lt;&lt; 8, which is 256, so its ray hits only objects Aimable
    /// puts here.
    /// </summary>
    public const int InteractLayer = 8;

    public sealed class Body
    {
        public GameObject go;
        public Camera cam;
        public GameEvent events;
        public PlayerController controller;
        public AudioSource walking, running, crouching;
    }

    /// <summary>The player as its scene builds it: tagged and named "Player", body, camera, controls, ray.</summary>
    public static Body Player(Vector3 at, System.Action<GameObject> extra = null)
    {
        var b = new Body { go = Make("Player") };
        b.go.tag = "Player";
        b.go.transform.position = at;
        b.go.AddComponent<CapsuleCollider>();
        var camera = Make("Main Camera", b.go, true);
        camera.tag = "MainCamera";
        // The camera sits 0.61 units above the player's origin.
        camera.transform.localPosition = new Vector3(0, 0.61f, 0);
        b.cam = camera.AddComponent<Camera>();
        b.go.AddComponent<Player>();
        b.go.With<PlayerMotor>("cam", b.cam);
        b.controller = b.go.AddComponent<PlayerController>();
        b.events = ScriptableObject.CreateInstance<GameEvent>();
        b.go.With<PlayerBehaviour>("interactionManager", b.events, "mask", (LayerMask)(1 << InteractLayer));
        // The 100-second clips are long enough not to end during a test.
        b.walking = b.go.Sound(100);
        b.running = b.go.Sound(100);
        b.crouching = b.go.Sound(100);
        b.go.With<MovementSounds>("walkingSound", b.walking, "runningSound", b.running, "crouchWalkingSound", b.crouching);
        b.go.AddComponent<ConstantForce>();
        // The extra setup runs while the player is still inactive, so any components it adds are
        // set before Awake.
        extra?.Invoke(b.go);
        b.go.On();
        return b;
    }

    /// <summary>Something to aim at on the interaction layer, with its listener and an "Interactable" trigger around it.</summary>
    public static GameEventListener Aimable(GameObject g, GameEvent events, float reach = 3)
    {
        g.layer = InteractLayer;
        var box = g.AddComponent<BoxCollider>();
        box.size = new Vector3(0.5f, 0.5f, 0.5f);
        var zone = Make("Zone", g, true);
        zone.tag = "Interactable";
        var sphere = zone.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        // The trigger sphere, radius 3 by default, marks the range in which the target counts as
        // near.
        sphere.radius = reach;
        return g.With<GameEventListener>("Event", events);
    }

    /// <summary>Walks with a key held until the time is up.</summary>
    public static void Walk(KeyCode key, float seconds)
    {
        Engine.Press(key);
        // The key stays down for the whole duration, then one more frame lets the release
        // register.
        Engine.Run(seconds);
        Engine.Release(key);
        Engine.Frame();
    }
}
