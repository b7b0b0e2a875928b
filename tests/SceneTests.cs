/*
 * Exercises scene flow: starting a new game, saving on entering a safe zone, loading that save,
 * returning to the main menu, remembering picked items across scene reloads, and floors and areas
 * that load scenes as the player moves. When a scene needs content at load time, it is created
 * from SceneManager.sceneLoaded handlers. Loaded() returns the sorted build indices of every
 * loaded scene for comparison. SavedGame and Menu are shared setups: the first writes Save.dat,
 * and the second builds a fresh menu whose LoadGame reads it back.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneTests
{
    /// <summary>
    /// The index in this array is the build index, e.g. 2 is Villa, 3 Palazzo, 4 Giardino, 5 QTE, 6
    /// Stair and 7 Cripta; the asserts below compare against these numbers.
    /// </summary>
    static readonly string[] Build = { "Main Menu", "Loading", "Villa", "Palazzo", "Giardino", "QTE", "Stair", "Cripta" };
    static string SaveFile => Path.Combine(Application.persistentDataPath, "Save.dat");

    /// <summary>
    /// Sorting makes the result independent of load order, so an expected list such as { 2, 4 }
    /// matches however the scenes were opened.
    /// </summary>
    static List<int> Loaded()
    {
        var list = new List<int>();
        for (int i = 0; i < SceneManager.sceneCount; i++) list.Add(SceneManager.GetSceneAt(i).buildIndex);
        list.Sort();
        return list;
    }

    [Fact]
    public void NewGameShowsTheLoadingScreenThenTheGameScenesAndANewPlayer()
    {
        Engine.Reset(Build);
        Image bar = null;
        var fills = new List<float>();
        PlayerNew spawner = null;
        // Content is added while each scene loads: the loading screen with its bar when Loading
        // (1) arrives, and the player spawner when Palazzo (3) arrives.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.buildIndex == 1)
                World.Make("LoadingScreen").With<ScreenLoading>("progressBar", bar = World.Make("Bar", active: true).AddComponent<Image>()).gameObject.On();
            if (scene.buildIndex == 3)
                spawner = World.Make("Spawner").With<PlayerNew>("playerPrefab", Engine.Prefab("Player"));
        };
        int started = 0;
        var menu = World.Make("NewGame");
        var start = new UnityEvent();
        start.AddListener(() => started++);
        // newGame invokes startGameAction exactly once before any frame runs.
        menu.With<NewGame>("startGameAction", start).gameObject.On().GetComponent<NewGame>().newGame();
        Assert.Equal(1, started);
        // The bar's fill is sampled each frame once the bar exists. It passes 0.6 and ends at 0.9,
        // by which point Villa, Palazzo and Giardino are loaded and the menu and loading scenes
        // are gone.
        for (int i = 0; i < 20; i++)
        {
            Engine.Frame();
            if (bar) fills.Add(bar.fillAmount);
        }

        Assert.Equal(new List<int> { 2, 3, 4 }, Loaded());
        Assert.Contains(0.6f, fills);
        Assert.Equal(0.9f, fills[fills.Count - 1]);
        spawner.newPlayer();
        // The spawned clone is expected as the second root object of Palazzo, placed at a fixed
        // spawn point and facing 90 degrees.
        var player = SceneManager.GetSceneByBuildIndex(3).GetRootGameObjects()[1];
        Assert.Equal("Player(Clone)", player.name);
        Assert.Equal(new Vector3(1.2f, -0.9f, -4.9f), player.transform.position);
        Assert.Equal(90f, player.transform.eulerAngles.y, 2);
    }

    /// <summary>The scenes loaded in order, the player in the first turned 90 degrees with a diary note, a safe zone ahead.</summary>
    static World.Body SavedGame(out SafeZone zone, params int[] scenes)
    {
        Engine.Reset(Build);
        foreach (int scene in scenes)
        {
            // The first scene replaces whatever is loaded and the rest are added on top; one frame
            // per load lets each load finish.
            SceneManager.LoadScene(scene, scene == scenes[0] ? LoadSceneMode.Single : LoadSceneMode.Additive);
            Engine.Frame();
        }
        World.Inventory();
        var p = World.Player(new Vector3(0, 0, 0), go => HudTests.BuildDiary(go).manager.SetText("Ho trovato la chiave"));
        p.go.transform.rotation = Quaternion.Euler(0, 90, 0);
        var safe = World.Make("SafeZone");
        safe.transform.position = new Vector3(3, 0, 0);
        safe.AddComponent<BoxCollider>().isTrigger = true;
        zone = safe.With<SafeZone>();
        safe.On();
        // Any earlier save is removed so the file read afterwards can only come from this run.
        if (File.Exists(SaveFile)) File.Delete(SaveFile);
        Engine.Frame();
        // After one frame at the origin, moving to x = 2.2 brings the player into the trigger
        // centred at x = 3, and that entry writes the save.
        p.go.transform.position = new Vector3(2.2f, 0, 0);
        Engine.Frame();
        return p;
    }

    [Fact]
    public void EnteringASafeZoneSavesScenesPlayerAndDiary()
    {
        var p = SavedGame(out var zone, 4, 2);

        // The zone has disabled its own collider after saving.
        Assert.False(zone.GetComponent<Collider>().enabled);
        SaveData data;
        using (var file = File.OpenRead(SaveFile)) data = (SaveData)new BinaryFormatter().Deserialize(file);
        // The scenes were loaded as 4 then 2, yet the saved list holds 2 then 4. The pose is
        // stored as the x position plus the y and w quaternion components, and the diary note is
        // the only saved entry.
        Assert.Equal(2, data.n_sceneAttive);
        Assert.Equal(new[] { 2, 4 }, new[] { data._activeScenes[0], data._activeScenes[1] });
        Assert.Equal(2.2f, data.MyPlayerData.PositionX);
        Assert.Equal(p.go.transform.rotation.y, data.MyPlayerData.RotationY);
        Assert.Equal(p.go.transform.rotation.w, data.MyPlayerData.RotationW);
        Assert.Equal(new List<string> { "Ho trovato la chiave" }, data.infoDiary);
    }

    static LoadGame Menu(out GameObject prefab)
    {
        Engine.Reset(Build);
        // The load path needs key settings and a Player-tagged prefab carrying a DiaryManager
        // whose text sits in a child; later FindWithTag and GetText rely on this.
        World.Make("Keys").With<InputKeySettings>().gameObject.On();
        prefab = Engine.Prefab("Player");
        prefab.tag = "Player";
        var text = World.Make("Text1", prefab, true).AddComponent<Text>();
        prefab.With<DiaryManager>("Diary", World.Make("Diary", prefab), "text1", text);
        return World.Make("LoadButton", active: true).With<LoadGame>("playerLoad", prefab);
    }

    [Fact]
    public void LoadingRestoresScenesPlayerPoseAndDiaryAndAMissingSaveChangesNothing()
    {
        var saved = SavedGame(out _, 4, 2);
        Vector3 at = saved.go.transform.position;
        var load = Menu(out _);
        // Half a second is enough for the load to finish. The player clone ends up in the first
        // saved scene, 2, at the saved position and yaw, with the diary text restored.
        load.Load();
        Engine.Run(0.5f);

        Assert.Equal(new List<int> { 2, 4 }, Loaded());
        var player = GameObject.FindWithTag("Player");
        Assert.Equal("Player(Clone)", player.name);
        Assert.Equal(2, player.scene.buildIndex);
        Assert.Equal(at, player.transform.position);
        Assert.Equal(90f, player.transform.eulerAngles.y, 1);
        Assert.Equal("Ho trovato la chiave", player.GetComponent<DiaryManager>().GetText().text);

        // A save holding only Villa restores just that one scene.
        SavedGame(out _, 2);
        Menu(out _).Load();
        Engine.Run(0.5f);
        Assert.Equal(new List<int> { 2 }, Loaded());
        Assert.Equal(2, GameObject.FindWithTag("Player").scene.buildIndex);

        // With no Save.dat, Load leaves only the main menu loaded and spawns no player.
        File.Delete(SaveFile);
        load = Menu(out _);
        load.Load();
        Engine.Run(0.5f);
        Assert.Equal(new List<int> { 0 }, Loaded());
        Assert.Null(GameObject.FindWithTag("Player"));
    }

    [Fact]
    public void MenuQuitAndGameOverGoBackToTheMainMenu()
    {
        Engine.Reset(Build);
        SceneManager.LoadScene(3);
        Engine.Frame();
        var pausa = World.Make("Player").With<PausaGame>();
        int quits = 0;
        Application.quitting += () => quits++;
        // QuitGame and the pause menu's quit button each raise Application.quitting once, hence
        // the count of 2.
        World.Make("Quit").AddComponent<QuitGame>().quitGame();
        pausa.QuitButton();
        Assert.Equal(2, quits);

        // Time is frozen first to show that returning to the menu sets timeScale back to 1.
        Time.timeScale = 0;
        pausa.LoadMenu();
        Engine.Frame();
        Assert.Equal(new List<int> { 0 }, Loaded());
        Assert.Equal(1, Time.timeScale);

        // Both static game-over entry points are run from the QTE scene with time frozen and the
        // cursor hidden and locked. Each must end with the main menu loaded alone, time running
        // and the cursor free and visible.
        foreach (System.Action end in new System.Action[] { GameOver.gameOver, EndDemo.gameOver })
        {
            SceneManager.LoadScene(5);
            Engine.Frame();
            Time.timeScale = 0;
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
            end();
            Engine.Frame();
            Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
            Assert.Equal(new List<int> { 0 }, Loaded());
            Assert.Equal(1, Time.timeScale);
            Assert.True(Cursor.visible);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
        }
    }

    [Fact]
    public void APickedItemStaysHiddenWhenItsSceneLoadsAgain()
    {
        Engine.Reset(Build);
        var hud = World.Inventory();
        GameObject key = null;
        // A new key is created on every load of Palazzo and the variable points at the newest one,
        // so the last assert checks the second instance, not the picked one.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.buildIndex != 3) return;
            key = World.Make("Key");
            key.tag = "Item";
            key.transform.position = new Vector3(4, 1, 2);
            key.AddComponent<Item>();
            key.On();
        };
        SceneManager.LoadScene(3, LoadSceneMode.Additive);
        Engine.Frame();
        // Interact puts the key into the inventory.
        key.GetComponent<Item>().Interact();
        Assert.Contains(key, hud.inventory.getItems());

        // Unloading destroys the picked key. After the reload the new copy starts inactive, so
        // picking up the key is remembered across loads.
        SceneManager.UnloadSceneAsync(3);
        Engine.Frame();
        Assert.True(key == null);
        SceneManager.LoadScene(3, LoadSceneMode.Additive);
        Engine.Frame();
        Assert.False(key.activeSelf);
    }

    [Fact]
    public void FloorsLoadAndUnloadScenesAndALoadingAreaMovesThePlayer()
    {
        Engine.Reset(Build);
        World.Inventory();
        var p = World.Player(Vector3.zero, go => go.AddComponent<PlayerLoad>());
        var errors = new List<string>();
        Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) errors.Add(text); };
        // Five floors, each 4 m long, are laid in a row along z at 2, 6, 10, 14 and 18 and differ
        // only in layer; walking forward crosses them in order.
        int[] layers = { 0, 13, 9, 14, 0 };
        for (int i = 0; i < layers.Length; i++)
        {
            var floor = World.Make("Floor" + i);
            floor.layer = layers[i];
            floor.transform.position = new Vector3(0, -1.5f, i * 4 + 2);
            floor.AddComponent<BoxCollider>().size = new Vector3(10, 1, 4);
            floor.On();
        }
        Engine.Frame();

        // The loaded set changes as the player walks. First Palazzo is added, then it is swapped
        // for Stair, then Giardino is added. On the last floor, layer 0, only the menu and loading
        // scenes remain. The player itself has been moved into DontDestroyOnLoad.
        World.Walk(KeyCode.W, 0.8f);
        Assert.Equal(new List<int> { 0, 1, 3 }, Loaded());
        Assert.Equal("DontDestroyOnLoad", p.go.scene.name);
        World.Walk(KeyCode.W, 0.6f);
        Assert.Equal(new List<int> { 0, 1, 6 }, Loaded());
        World.Walk(KeyCode.W, 0.6f);
        Assert.Equal(new List<int> { 0, 1, 4, 6 }, Loaded());
        World.Walk(KeyCode.W, 0.6f);
        Assert.Equal(new List<int> { 0, 1 }, Loaded());

        var area = World.Make("Ingresso Cripta");
        var screen = World.Make("LoadingScreen");
        var slider = World.Make("Slider", active: true).AddComponent<Slider>();
        var text = World.Make("Percent", active: true).AddComponent<Text>();
        area.With<LoadingArea>("loadingScreen", screen, "player", p.go, "slider", slider, "progressText", text, "scena", "Cripta");
        // The trigger is placed 4 m ahead of the player so walking forward reaches it.
        area.transform.position = p.go.transform.position + new Vector3(0, 0, 4);
        area.AddComponent<BoxCollider>().isTrigger = true;
        area.On();
        Engine.Press(KeyCode.W);
        // Frames run until the area hides the player, for at most 60 frames.
        for (int i = 0; i < 60 && p.go.activeSelf; i++) Engine.Frame();
        Engine.Release(KeyCode.W);
        Assert.Empty(errors); // past the last floor the ray below hits nothing
        Assert.False(p.go.activeSelf);
        // While loading, the player is hidden and the screen is shown. After 0.2 s the player is
        // active again, now in Cripta, with the progress text at 100% and the slider full.
        Assert.True(screen.activeSelf);
        Engine.Run(0.2f);
        Assert.True(p.go.activeSelf);
        Assert.Equal("Cripta", p.go.scene.name);
        Assert.Equal("100%", text.text);
        Assert.Equal(1f, slider.value);

        var animated = World.Make("Cancello").With<LoadFirstScene>("scene", "Villa").gameObject.On();
        // Load is invoked by name through SendMessage, and Villa is loaded within one frame.
        animated.SendMessage("Load");
        Engine.Frame();
        Assert.True(SceneManager.GetSceneByName("Villa").isLoaded);
    }
}
