/*
 * Drives the first-person player, aiming, item pickup and inspection with simulated keys and mouse
 * moves, then asserts on transforms, audio sources, materials and HUD state. Start resets to one
 * scene with sound on and music at full volume. Key builds an aimable item whose listener calls
 * Item.Interact and Item.Inspect. The aiming tests expect the player's events list to hold the
 * target only while the camera points at it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class PlayTests
{
    static void Start(string scene = "Game")
    {
        Engine.Reset(scene);
        PlayerPrefs.SetInt("sound", 1);
        PlayerPrefs.SetFloat("volumeMusic", 1);
    }

    [Fact]
    public void WalkRunCrouchAndLook()
    {
        Start();
        World.Inventory();
        var p = World.Player(Vector3.zero);
        Engine.Frame();

        // Speeds per second from these asserts, rounded to whole units: walking 7, running 11 (7
        // to 18) and crouching 3 (18 to 21).
        World.Walk(KeyCode.W, 1);
        Assert.Equal(7f, p.go.transform.position.z, 0);
        Engine.Press(KeyCode.W);
        Engine.Frame();
        // Only the source for the current gait is expected to play.
        Assert.True(p.walking.isPlaying);
        Engine.Press(KeyCode.LeftShift);
        Engine.Run(1);
        Assert.True(p.running.isPlaying && !p.walking.isPlaying);
        Assert.Equal(18f, p.go.transform.position.z, 0);
        Engine.Release(KeyCode.LeftShift);
        Engine.Press(KeyCode.LeftControl);
        Engine.Run(1);
        Assert.True(p.crouching.isPlaying && !p.running.isPlaying);
        Assert.Equal(21f, p.go.transform.position.z, 0);
        // Crouching lowers the camera to 0.1, and standing puts it back at 0.61 within 0.1 s.
        Assert.Equal(0.1f, p.cam.transform.localPosition.y, 3);
        Engine.Release(KeyCode.LeftControl);
        Engine.Release(KeyCode.W);
        Engine.Run(0.1f);
        Assert.False(p.walking.isPlaying || p.running.isPlaying || p.crouching.isPlaying);
        Assert.Equal(0.61f, p.cam.transform.localPosition.y, 3);

        // A horizontal mouse move of 30 turns the body 90 degrees, so walking forward now goes
        // along +x. A vertical move of 10 tilts the camera up.
        Engine.MoveMouse(30, 0);
        Engine.Run(0.1f);
        Assert.Equal(90f, p.go.transform.eulerAngles.y, 1);
        World.Walk(KeyCode.W, 1);
        Assert.Equal(7f, p.go.transform.position.x, 0);
        Engine.MoveMouse(0, 10);
        Engine.Run(0.1f);
        Assert.True(p.cam.transform.forward.y > 0.4f);
    }

    [Fact]
    public void AimingRegistersTheTargetAndKeysRaiseItsEvents()
    {
        Start();
        World.Inventory();
        var p = World.Player(Vector3.zero);
        var target = World.Make("Lever");
        // The lever sits at the camera's height of 0.61 and 2.5 ahead, so it is straight in view
        // from the start.
        target.transform.position = new Vector3(0, 0.61f, 2.5f);
        var listener = World.Aimable(target, p.events);
        var renderer = target.AddComponent<MeshRenderer>();
        var plain = new Material(Shader.Find("Standard"));
        var outline = new Material(Shader.Find("Outline"));
        var invisible = new Material(Shader.Find("Invisible"));
        // SwitchOutline swaps the second material slot between the invisible and outline
        // materials.
        renderer.materials = new[] { plain, invisible };
        var sw = target.With<SwitchOutline>("materialOutline", outline, "materialInvisible", invisible);
        var said = new List<string>();
        listener.responseInteract.AddListener(() => said.Add("interact"));
        listener.responseInspection.AddListener(() => said.Add("inspect"));
        listener.responsePlayerClose.AddListener(() => sw.makeOutline(true));
        listener.responsePlayerFar.AddListener(() => sw.makeOutline(false));
        target.On();
        Engine.Run(0.1f);

        Assert.Same(outline, renderer.materials[1]);
        // While aimed at, the target is the only entry in the events list, and E then Q raise
        // interact and inspect in that order.
        Assert.Equal(1, p.events.GetListLength());
        World.Tap(KeyCode.E);
        World.Tap(KeyCode.Q);
        Assert.Equal(new[] { "interact", "inspect" }, said);

        // A move of 60 is twice the 90-degree turn above, so the player faces away. The list
        // empties, the outline goes, and E raises nothing.
        Engine.MoveMouse(60, 0);
        Engine.Run(0.1f);
        Assert.Same(invisible, renderer.materials[1]);
        Assert.Equal(0, p.events.GetListLength());
        World.Tap(KeyCode.E);
        Assert.Equal(2, said.Count);

        // The player walks 1 s while facing away, turns back and is placed at z -1.5, 4 units from
        // the lever. The lever is then in front but not outlined.
        World.Walk(KeyCode.W, 1);
        Engine.MoveMouse(-60, 0);
        p.go.transform.position = new Vector3(0, 0, -1.5f);
        Engine.Run(0.1f);
        Assert.Equal(0f, p.go.transform.eulerAngles.y, 1);
        Assert.Same(invisible, renderer.materials[1]);
    }

    /// <summary>
    /// Builds an object tagged "Item" with an active "Mesh" child, the given inspectionScale and
    /// one audio source, and returns it after On.
    /// </summary>
    static GameObject Key(World.Body p, string name, Vector3 at, float inspectionScale = 1)
    {
        var key = World.Make(name);
        key.tag = "Item";
        key.transform.position = at;
        var listener = World.Aimable(key, p.events);
        World.Make("Mesh", key, true);
        var item = key.With<Item>("inspectionScale", inspectionScale);
        key.Sound(0.5f);
        listener.responseInteract.AddListener(item.Interact);
        listener.responseInspection.AddListener(item.Inspect);
        return key.On();
    }

    [Fact]
    public void PickingAnItemOrASoulRecordsItAndHidesIt()
    {
        Start();
        var hud = World.Inventory();
        var p = World.Player(Vector3.zero);
        var key = Key(p, "Key", new Vector3(0, 0.61f, 2.5f));
        Engine.Run(0.1f);

        // E records the key, its name and its position, shows the HUD with one icon and plays the
        // key's sound. The key first stays active with its mesh hidden; after 0.6 s it is
        // deactivated and the mesh is restored.
        World.Tap(KeyCode.E);
        Assert.Contains(key, hud.inventory.getItems());
        Assert.Equal(new[] { "Key" }, hud.inventory.getNameItem());
        Assert.Contains(new Vector3(0, 0.61f, 2.5f), hud.inventory.getPositionItems());
        Assert.True(hud.canvas.activeSelf);
        Assert.Equal(1, hud.canvas.transform.childCount);
        Assert.True(key.GetComponents<AudioSource>()[0].isPlaying);
        Assert.True(key.activeSelf);
        Assert.False(key.transform.GetChild(0).gameObject.activeSelf);
        Engine.Run(0.6f);
        Assert.False(key.activeSelf);
        Assert.True(key.transform.GetChild(0).gameObject.activeSelf);

        var soul = World.Make("Soul");
        soul.tag = "Soul";
        soul.transform.position = new Vector3(0, 0.61f, -2.5f);
        var listener = World.Aimable(soul, p.events);
        listener.responseInteract.AddListener(soul.With<Soul>().Interact);
        soul.On();
        Engine.MoveMouse(60, 0);
        Engine.Run(0.1f);
        // The soul sits behind the player, so the 180-degree turn comes before E. The soul is
        // counted, its position is recorded and it is hidden at once.
        World.Tap(KeyCode.E);
        Assert.Equal(1, hud.inventory.getNumSouls());
        Assert.Contains(new Vector3(0, 0.61f, -2.5f), hud.inventory.getPositionSoul());
        Assert.False(soul.activeSelf);
    }

    [Fact]
    public void InspectingShowsAScaledCopyThatTurnsAndZoomsUntilEscape()
    {
        Start();
        World.Inventory();
        var p = World.Player(Vector3.zero, go => { HudTests.BuildDiary(go); go.With<PausaGame>("Pause", World.Make("Pause"), "PointScreen", World.Make("P")); });
        var point = World.Make("Point", active: true);
        point.tag = "Point";
        var canvas = World.Make("InspectionCanvas").AddComponent<Canvas>();
        var spawn = World.Make("Spawn", active: true);
        spawn.transform.position = new Vector3(100, 0, 0);
        var hand = new Texture2D(8, 8);
        World.Make("Inspection").With<InspectionManager>("inspectionCanvas", canvas, "spawnPoint", spawn.transform,
            "rotationSpeed", 100f, "arrowRotationSpeed", 90f, "cursorHand", hand, "cursorArrow", new Texture2D(8, 8)).gameObject.On();
        var key = Key(p, "Key", new Vector3(0, 0.61f, 2.5f), 0.5f);
        var door = World.Make("Porta");
        door.transform.position = new Vector3(0, 0.61f, -2.5f);
        World.Make("DoorSinglePivot", door, true);
        door.Sound(); door.Sound(); door.Sound();
        var doorListener = World.Aimable(door, p.events);
        doorListener.responseInspection.AddListener(door.With<DoorSingle>().Inspect);
        door.On();
        Engine.Run(0.1f);

        // Q clones the key under the spawn point at its inspectionScale of 0.5, disables the
        // player's controller and gravity, and shows the hand cursor.
        World.Tap(KeyCode.Q);
        Assert.True(canvas.gameObject.activeSelf);
        var copy = spawn.transform.GetChild(0);
        Assert.Equal("Key(Clone)", copy.name);
        Assert.Equal(0.5f, copy.localScale.x, 3);
        Assert.False(p.controller.enabled);
        Assert.False(p.go.GetComponent<Rigidbody>().useGravity);
        Assert.True(Cursor.visible);
        Assert.Same(hand, Engine.CursorTexture);
        Vector3 before = p.go.transform.position;
        // During inspection, D turns the copy instead of moving the player: 90 degrees in 1 s at
        // arrowRotationSpeed 90.
        World.Walk(KeyCode.D, 1);
        Assert.Equal(before, p.go.transform.position);
        Assert.Equal(90f, copy.eulerAngles.y, 0);
        // A drag of 10 with the left button takes the yaw from 90 to 70. Scrolling 5 each way
        // zooms the copy from 0.5 to 1 and back.
        Engine.Press(KeyCode.Mouse0);
        Engine.MoveMouse(10, 0);
        Engine.Frame();
        Engine.Release(KeyCode.Mouse0);
        Assert.Equal(70f, copy.eulerAngles.y, 0);
        Engine.Scroll(5);
        Engine.Frame();
        Assert.Equal(1f, copy.localScale.x, 3);
        Engine.Scroll(-5);
        Engine.Frame();
        Assert.Equal(0.5f, copy.localScale.x, 3);

        // Escape closes the canvas, hides the copy and gives back control, gravity and the locked
        // cursor.
        World.Tap(KeyCode.Escape);
        Assert.False(canvas.gameObject.activeSelf);
        Assert.False(copy.gameObject.activeSelf);
        Assert.True(p.controller.enabled);
        Assert.True(p.go.GetComponent<Rigidbody>().useGravity);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // Facing away from the key, Q inspects nothing.
        Engine.MoveMouse(60, 0);
        Engine.Run(0.1f);
        World.Tap(KeyCode.Q);
        Assert.False(canvas.gameObject.activeSelf);
        Assert.True(p.controller.enabled);

        // another item in between: the key's copy still goes back to its own scale
        var candle = Key(p, "Candela", new Vector3(0, 5, 0), 0.8f);
        candle.tag = "Candela";
        Engine.Run(0.1f);
        candle.GetComponent<Item>().Inspect();
        World.Tap(KeyCode.Escape);
        key.GetComponent<Item>().Inspect();
        World.Tap(KeyCode.Escape);
        // This check reads the transform kept from the first inspection of the key.
        Assert.Equal(0.5f, copy.localScale.x, 3);
    }
}
