/*
 * Checks door and drawer scripts by reading pivot yaw, position and the state of sounds and linked
 * objects after stepped frames. Door builds a door with named pivot children and a chosen number
 * of audio sources, passes requiredItem and text, and activates it; Angle reads a pivot's local
 * yaw. The first test takes a locked single door through its hint, unlocking from the inventory,
 * opening and closing, then opens several door variants together. The second rebuilds each
 * cursor-operated door or box in front of the camera and toggles it twice with E.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DoorTests
{
    /// <summary>
    /// With no pivot names, one child "DoorSinglePivot" is made. Audio sources are added in order,
    /// and the tests expect source 0 on a locked try, 1 on opening and 2 on closing.
    /// </summary>
    static T Door<T>(string name, GameObject required, int sounds, params string[] pivots) where T : EnvironmentObject
    {
        var g = World.Make(name);
        foreach (var pivot in pivots.Length == 0 ? new[] { "DoorSinglePivot" } : pivots) World.Make(pivot, g, true);
        for (int i = 0; i < sounds; i++) g.Sound();
        var door = g.With<T>("requiredItem", required, "text", World.Make("Text", active: true).AddComponent<Text>());
        g.On();
        return door;
    }

    /// <summary>
    /// Local yaw comes back between 0 and 360, so a shut door may read just above 0 or just below
    /// 360.
    /// </summary>
    static float Angle(Component door, string pivot = "DoorSinglePivot") => door.transform.Find(pivot).localEulerAngles.y;

    [Fact]
    public void ALockedDoorHintsAndTheKeySwingsItOpenAndShut()
    {
        Engine.Reset("Game");
        PlayerPrefs.SetInt("sound", 1);
        PlayerPrefs.SetFloat("volumeMusic", 1);
        var hud = World.Inventory();
        var key = World.Item("Key");
        var door = Door<DoorSingle>("WoodenDoorFancyEnigma", key, 3);
        var doorText = World.Make("DoorText", active: true).AddComponent<Text>();
        // doorText isn't in Door's field list, so it is set afterwards. ResumeText is expected to
        // copy the locked message into it.
        Engine.Set(door, "doorText", doorText);
        var sounds = door.GetComponents<AudioSource>();
        Engine.Frame();

        door.Interact();
        Assert.True(sounds[0].isPlaying);
        Assert.Equal("Porta bloccata", door.text.text);
        Assert.True(hud.info[7].activeSelf);
        door.ResumeText();
        Assert.Equal("Porta bloccata", doorText.text);
        Engine.Run(1);
        Assert.Equal(0f, Angle(door));

        // Adding the key straight to the item list is enough for the next Interact to open the
        // door.
        hud.inventory.items.Add(key);
        door.Interact();
        Assert.True(sounds[1].isPlaying);
        Engine.Run(1);
        // The leaf turns by lowering yaw from 360: about 290 after 1 s and about 240 after 1.8 s,
        // a 120-degree swing.
        Assert.InRange(Angle(door), 280, 300);
        Engine.Run(0.8f);
        Assert.InRange(Angle(door), 239, 241);
        Assert.True(door.DoorIsOpen());
        door.Interact();
        Engine.Run(1.8f);
        Assert.True(Angle(door) < 1 || Angle(door) > 359);
        Assert.True(sounds[2].isPlaying);
        Assert.False(door.DoorIsOpen());
        door.ResumeText();
        // After the door has been opened, ResumeText leaves the door text empty.
        Assert.Equal("", doorText.text);

        var barred = Door<DoorSingleInverse>("EnigmaDoor", key, 3);
        hud.inventory.items.Clear();
        barred.Interact();
        Assert.Equal("Porta sbarrata", barred.text.text);
        // The inverse door shows a different message and raises hud.info[5] together with the
        // lens.
        Assert.True(hud.info[5].activeSelf && hud.lens.activeSelf);
        hud.inventory.items.Add(key);
        barred.Interact();
        var assi = Door<DoorSingleAssi>("Assi", null, 1);
        assi.Interact();
        var single = Door<DoorSingleUpdate>("Update", null, 0);
        var twin = Door<DoorDoubleUpdate>("TwinUpdate", null, 0, "DoorSinglePivot_Right");
        var doubleDoor = Door<DoorDouble>("Double", null, 0, "DoorSinglePivot_Left", "DoorSinglePivot_Right");
        doubleDoor.Interact();
        Engine.Frame();
        single.Interact();
        twin.Interact();
        Engine.Run(3.6f);
        // The 3.6 s run covers every variant. Single leaves turn up to about 120, while the double
        // door's left leaf turns the other way to about 240.
        Assert.InRange(Angle(barred), 119, 122);
        Assert.InRange(Angle(assi), 119, 122);
        Assert.InRange(Angle(single), 119, 122);
        Assert.InRange(Angle(twin, "DoorSinglePivot_Right"), 119, 122);
        Assert.InRange(Angle(doubleDoor, "DoorSinglePivot_Right"), 119, 122);
        Assert.InRange(Angle(doubleDoor, "DoorSinglePivot_Left"), 238, 241);
    }

    [Fact]
    public void DoorsAndDrawersUnderTheCursorOpenAndCloseOnTheirKey()
    {
        // Expected open yaw for each type, checked within 4 degrees; 0.6 s is allowed for each
        // swing.
        var doors = new (Type type, float angle)[] { (typeof(OpenDoorIn), 75), (typeof(OpenDoorLy), 95), (typeof(OpenDoorRy), 265) };
        foreach (var (type, angle) in doors)
        {
            var g = UnderCursor(type);
            World.Tap(KeyCode.E);
            Engine.Run(0.6f);
            Assert.InRange(g.transform.localEulerAngles.y, angle - 4, angle + 4);
            Assert.True(g.GetComponents<AudioSource>()[0].isPlaying);
            World.Tap(KeyCode.E);
            Engine.Run(0.6f);
            Assert.True(g.transform.localEulerAngles.y < 4 || g.transform.localEulerAngles.y > 356);
        }
        foreach (var type in new[] { typeof(OpenBox_x), typeof(OpenBox_nx), typeof(OpenBox_y), typeof(OpenBox_z),
                     typeof(OpenBox_zText), typeof(OpenBoxDesk), typeof(OpenBoxMartello) })
        {
            var shown = World.Make("Contenuto");
            var g = UnderCursor(type, shown);
            Vector3 start = g.transform.position;
            World.Tap(KeyCode.E);
            Engine.Run(0.6f);
            // The parent is scaled by 0.01, so 30 local units are 0.3 world units of travel.
            Assert.True(g.transform.localPosition.magnitude >= 30, type.Name);
            // Only these two types are expected to show their "obj" when opened and hide it again
            // when closed; for the others it must stay inactive.
            bool hasObject = type == typeof(OpenBox_zText) || type == typeof(OpenBoxMartello);
            Assert.Equal(hasObject, shown.activeSelf);
            World.Tap(KeyCode.E);
            Engine.Run(0.6f);
            Assert.Equal(start, g.transform.position);
            Assert.False(hasObject && shown.activeSelf);
        }
    }

    /// <summary>A small piece of furniture (parent scaled to centimetres) right in front of the main camera.</summary>
    static GameObject UnderCursor(Type type, GameObject shown = null)
    {
        Engine.Reset("Game");
        PlayerPrefs.SetInt("sound", 1);
        World.Make("Keys").With<InputKeySettings>().gameObject.On();
        var camera = World.Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.On();
        var furniture = World.Make("Mobile", active: true);
        furniture.transform.position = new Vector3(0, 0, 3);
        furniture.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        var g = World.Make(type.Name, furniture);
        g.AddComponent<BoxCollider>().size = new Vector3(200, 200, 200);
        g.Sound(); g.Sound();
        var c = g.AddComponent(type);
        // Only types with a non-public instance field named "obj" get the shown object.
        if (type.GetField("obj", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance) != null) Engine.Set(c, "obj", shown);
        g.On();
        Engine.Frame();
        return g;
    }
}
