/*
 * Checks the inventory HUD, diary and pause menu through active flags, time scale, cursor state
 * and UI text after simulated key taps. BuildDiary puts the diary pages, buttons and DiaryManager
 * on a given player object and wires the page buttons to PressedButton. The diary, pause and clue
 * tests reuse it, and PlayTests also calls it. The diary and pause tests create an
 * InputKeySettings object before anything else.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class HudTests
{
    [Fact]
    public void InventoryKeyShowsHeldItemsThenFadesAndCloses()
    {
        Engine.Reset("Game");
        var hud = World.Inventory();
        // Three items are held, but icons are expected for only two of them, Key and Candle12.
        hud.inventory.items.Add(World.Item("Key"));
        hud.inventory.items.Add(World.Item("Candle12"));
        hud.inventory.items.Add(World.Item("Sasso"));
        Engine.Frame();
        Assert.False(hud.canvas.activeSelf);

        World.Tap(KeyCode.I);
        Assert.True(hud.canvas.activeSelf);
        Assert.Equal(new[] { "IconKey(Clone)", "IconCandle(Clone)" }, Names(hud.canvas));
        World.Tap(KeyCode.I);
        Assert.True(hud.canvas.activeSelf);

        // At 7.2 s the first icon's image has started to fade. By 7.7 s the canvas is off and its
        // icons are gone.
        Engine.Run(7.2f);
        Assert.True(hud.canvas.transform.GetChild(0).Find("Image").GetComponent<Image>().color.a < 1);
        Engine.Run(0.5f);
        Assert.False(hud.canvas.activeSelf);
        Assert.Equal(0, hud.canvas.transform.childCount);

        hud.inventory.items.Clear();
        World.Tap(KeyCode.I);
        Assert.True(hud.canvas.activeSelf);
        World.Tap(KeyCode.I);
        Assert.False(hud.canvas.activeSelf);
    }

    static string[] Names(GameObject parent)
    {
        var names = new string[parent.transform.childCount];
        for (int i = 0; i < names.Length; i++) names[i] = parent.transform.GetChild(i).name;
        return names;
    }

    public sealed class Diary
    {
        public DiaryManager manager;
        public GameObject book, pause, point, left1, left2, right1, right2;
        public Button page1, page2;
    }

    /// <summary>The player's diary: book with page buttons and images, pause menu and screen point.</summary>
    public static Diary BuildDiary(GameObject player)
    {
        var d = new Diary();
        // The EventSystem lets the tests check which page button ends up selected.
        World.Make("EventSystem", active: true).AddComponent<EventSystem>();
        d.book = World.Make("Diary", active: true);
        d.pause = World.Make("Pause");
        d.point = World.Make("Point", active: true);
        d.left1 = World.Make("ImageLeft1", d.book, true);
        d.left2 = World.Make("ImageLeft2", d.book, true);
        d.right1 = World.Make("ImageRight1", d.book, true);
        d.right2 = World.Make("ImageRight2", d.book, true);
        World.Make("Text1Right2", d.right2, true).AddComponent<Text>();
        d.page1 = World.Make("ButtonLeft1", d.book, true).AddComponent<Button>();
        d.page2 = World.Make("ButtonLeft2", d.book, true).AddComponent<Button>();
        var mark = World.Make("TriggerDiary", active: true);
        mark.AddComponent<Animation>();
        // ImageLeft6 and ImageRight6 are passed to the manager but not kept in Diary.
        d.manager = player.With<DiaryManager>("Diary", d.book, "button", d.page1, "Pause", d.pause, "PointScreen", d.point,
            "trigger", mark, "text1", World.Make("Text1", active: true).AddComponent<Text>(), "audio", player.Sound(), "audiopage", player.Sound(),
            "ImageLeft1", d.left1, "ImageLeft2", d.left2, "ImageLeft6", World.Make("ImageLeft6", d.book, true),
            "ImageRight1", d.right1, "ImageRight2", d.right2, "ImageRight6", World.Make("ImageRight6", d.book, true));
        var manager = d.manager;
        // The buttons are wired by hand, so onClick.Invoke reaches PressedButton with the clicked
        // button.
        d.page1.onClick.AddListener(() => manager.PressedButton(d.page1));
        d.page2.onClick.AddListener(() => manager.PressedButton(d.page2));
        return d;
    }

    [Fact]
    public void DiaryKeyOpensTheRememberedPageAndStopsTime()
    {
        Engine.Reset("Game");
        World.Make("Keys").With<InputKeySettings>().gameObject.On();
        var player = World.Make("Player");
        var d = BuildDiary(player);
        player.On();
        Engine.Frame();
        Assert.False(d.book.activeSelf);

        // Tab opens the book on page one, stops time and frees the cursor.
        World.Tap(KeyCode.Tab);
        Assert.True(d.book.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(d.left1.activeSelf && d.right1.activeSelf && !d.left2.activeSelf);

        d.page2.onClick.Invoke();
        Assert.True(d.left2.activeSelf && d.right2.activeSelf && !d.left1.activeSelf);
        World.Tap(KeyCode.Tab);
        Assert.False(d.book.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        // Reopening shows the last page chosen and selects that page's button.
        World.Tap(KeyCode.Tab);
        Assert.True(d.left2.activeSelf);
        Assert.Same(d.page2.gameObject, EventSystem.current.currentSelectedGameObject);
        World.Tap(KeyCode.Tab);

        // While the pause menu is active, Tab doesn't open the book.
        d.pause.SetActive(true);
        World.Tap(KeyCode.Tab);
        Assert.False(d.book.activeSelf);
    }

    [Fact]
    public void EscapeOpensAndClosesThePauseMenu()
    {
        Engine.Reset("Game");
        World.Make("Keys").With<InputKeySettings>().gameObject.On();
        var player = World.Make("Player");
        var d = BuildDiary(player);
        var menu = World.Make("Menu", d.pause);
        var option = World.Make("Option", d.pause, true);
        var pausa = player.With<PausaGame>("Pause", d.pause, "Diary", d.book, "Menu", menu, "Option", option,
            "Keybind", World.Make("Keybind"), "Graphics", World.Make("GraphicsMenu"), "PointScreen", d.point);
        player.On();
        Engine.Frame();

        World.Tap(KeyCode.Escape);
        Assert.True(d.pause.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Cursor.visible);
        Assert.False(d.point.activeSelf);

        // A second Escape closes the pause, sets Menu on and Option off, restarts time, locks the
        // cursor and restores the screen point.
        World.Tap(KeyCode.Escape);
        Assert.False(d.pause.activeSelf);
        Assert.True(menu.activeSelf);
        Assert.False(option.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.True(d.point.activeSelf);

        // With the book opened by Tab, ResumeButton closes the pause, but time stays stopped and
        // the cursor stays free.
        World.Tap(KeyCode.Tab);
        World.Tap(KeyCode.Escape);
        pausa.ResumeButton();
        Assert.False(d.pause.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void CluesSheetsAndHintsFillTheDiary()
    {
        Engine.Reset("Game");
        var hud = World.Inventory();
        Diary d = null;
        // World.Player hands its object to the callback, so the diary manager sits on the player.
        World.Player(Vector3.zero, go => d = BuildDiary(go));
        var clue = World.Make("Indizio");
        clue.tag = "Info";
        clue.transform.position = new Vector3(0, 0, 3);
        clue.AddComponent<BoxCollider>().isTrigger = true;
        clue.AddComponent<Text>().text = "La spolverina serve all'organo";
        clue.On();
        Engine.Frame();

        // Walking into the trigger tagged "Info" copies its Text into the diary's Text1Right2 and
        // deactivates the clue. hud.info[10] is expected only between 59 and 60.5 s later.
        World.Walk(KeyCode.W, 0.5f);
        Assert.Equal("La spolverina serve all'organo", d.right2.transform.Find("Text1Right2").GetComponent<Text>().text);
        Assert.False(clue.activeSelf);
        Engine.Run(59);
        Assert.False(hud.info[10].activeSelf);
        Engine.Run(1.5f);
        Assert.True(hud.info[10].activeSelf);

        // AddItem by itself raises the matching hint without showing the inventory canvas.
        hud.inventory.AddItem(World.Item("FoglioInfo2"));
        Assert.True(hud.info[1].activeSelf);
        Assert.False(hud.canvas.activeSelf);
        hud.inventory.AddItem(World.Item("Corpo martello"));
        Assert.True(hud.info[6].activeSelf && hud.lens.activeSelf);
        hud.inventory.DoorTorch();
        Assert.True(hud.info[7].activeSelf);
        // After DoorTorch, hud.info[9] is expected to show by 60.5 s.
        Engine.Run(60.5f);
        Assert.True(hud.info[9].activeSelf);
    }
}
