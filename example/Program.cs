// The host's part: builds one room the way its scene would and plays it through the engine stand-in.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    const int InteractLayer = 8;

    // An object built as a scene builds it: inactive until its fields are set.
    static GameObject Make(string name, GameObject parent = null)
    {
        var g = new GameObject(name);
        g.SetActive(false);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        return g;
    }

    // Puts an object on the interaction layer, with an "Interactable" trigger around it and its listener.
    static GameEventListener Interactable(GameObject g, GameEvent events)
    {
        g.layer = InteractLayer;
        g.AddComponent<BoxCollider>();
        var zone = Make("Zone", g);
        zone.tag = "Interactable";
        var reach = zone.AddComponent<SphereCollider>();
        reach.isTrigger = true;
        reach.radius = 3;
        zone.SetActive(true);
        var listener = g.AddComponent<GameEventListener>();
        listener.Event = events;
        return listener;
    }

    static void Main()
    {
        Engine.Reset("Room");

        var manager = Make("InventoryManager");
        manager.AddComponent<InputKeySettings>();
        var inventory = manager.AddComponent<PlayerInventory>();
        var canvas = Make("CanvasInventory");
        canvas.SetActive(true);
        var keyIcon = Engine.Prefab("IconKey");
        var ui = manager.AddComponent<InventoryUIManager>();
        Engine.Set(ui, "CanvasInventory", canvas);
        Engine.Set(ui, "Chiave", keyIcon);
        ui.keyList = canvas;
        manager.SetActive(true);

        var events = ScriptableObject.CreateInstance<GameEvent>();
        var player = Make("Player");
        player.tag = "Player";
        player.AddComponent<CapsuleCollider>();
        var eyes = Make("Main Camera", player);
        eyes.tag = "MainCamera";
        var camera = eyes.AddComponent<Camera>();
        eyes.SetActive(true);
        player.AddComponent<Player>();
        Engine.Set(player.AddComponent<PlayerMotor>(), "cam", camera);
        player.AddComponent<PlayerController>();
        var behaviour = player.AddComponent<PlayerBehaviour>();
        Engine.Set(behaviour, "interactionManager", events);
        Engine.Set(behaviour, "mask", (LayerMask)(1 << InteractLayer));
        player.SetActive(true);

        var key = Make("Key");
        key.tag = "Item";
        key.transform.position = new Vector3(0, 0.61f, -6);
        var keyListener = Interactable(key, events);
        var item = key.AddComponent<Item>();
        keyListener.responseInteract.AddListener(item.Interact);
        key.SetActive(true);

        var doorObject = Make("WoodenDoor");
        doorObject.transform.position = new Vector3(0, 0.61f, 2.5f);
        Make("DoorSinglePivot", doorObject).SetActive(true);
        for (int i = 0; i < 3; i++) doorObject.AddComponent<AudioSource>().playOnAwake = false;
        var doorListener = Interactable(doorObject, events);
        var door = doorObject.AddComponent<DoorSingle>();
        Engine.Set(door, "requiredItem", key);
        door.text = Make("DoorText").AddComponent<Text>();
        doorListener.responseInteract.AddListener(door.Interact);
        doorObject.SetActive(true);

        void Report(string step) => Console.WriteLine(
            $"{step}\n  player at {player.transform.position}, facing {player.transform.eulerAngles.y:F0} degrees\n" +
            $"  inventory: [{string.Join(", ", inventory.getItems().Select(i => i.name))}]\n" +
            $"  door: {(door.DoorIsOpen() ? "open" : "closed")}, turned {(360 - doorObject.transform.Find("DoorSinglePivot").localEulerAngles.y) % 360:F0} degrees");
        void Tap(KeyCode k) { Engine.Press(k); Engine.Frame(); Engine.Release(k); Engine.Frame(); }
        void Walk(float seconds) { Engine.Press(KeyCode.W); Engine.Run(seconds); Engine.Release(KeyCode.W); Engine.Run(0.1f); }
        void TurnAround() { Engine.MoveMouse(60, 0); Engine.Run(0.1f); }

        Engine.Run(0.1f);
        Report("The room: the player faces a locked door, the key lies behind him.");
        Tap(KeyCode.E);
        Report("E at the door without the key:");
        TurnAround();
        Walk(0.55f);
        Report("Turned around and walked to the key with W:");
        Tap(KeyCode.E);
        Report("E on the key:");
        TurnAround();
        Walk(0.55f);
        Tap(KeyCode.E);
        Engine.Run(2);
        Report("Turned around, walked back with W and pressed E at the door:");
    }
}
