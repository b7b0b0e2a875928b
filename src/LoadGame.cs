using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Restores a game from "Save.dat" in persistentDataPath. With no file, nothing changes.
/// </summary>
public class LoadGame : MonoBehaviour
{
    /// <summary>
    /// Holds the prefab used by LoadPlayer, then gets overwritten with the spawned instance. A
    /// second Load therefore clones that instance.
    /// </summary>
    public GameObject playerLoad;
    // metodo chiamato dal bottone per caricare la partita
    public void Load()
    {
        try
        {
            // controllo se c'è un salvataggio, caso negativo non succede nulla
            if (File.Exists(Path.Combine(Application.persistentDataPath, "Save.dat")))
            {
                // preparazione per prendere i dati
                BinaryFormatter bf = new BinaryFormatter();
                using FileStream fs = File.Open(Path.Combine(Application.persistentDataPath, "Save.dat"), FileMode.Open);
                // A read or cast failure is caught below and only logged, with no scene change.
                SaveData data = (SaveData)bf.Deserialize(fs);
                fs.Close();

                // con il load all'ear prendo già le info del player posizionandolo e le scene
                StartCoroutine(LoadAllInformations(data));
                // Logged as soon as the coroutine starts, before any scene has finished loading.
                Debug.Log("Game Loaded");
            }
            else
            {
                // per debugging
                Debug.Log("No save");
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Coroutine che si occupa di caricare le scene precedenti, inserire il player tramite un metodo dedicato e posizionarlo.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private IEnumerator LoadAllInformations(SaveData data)
    {
        Scene currentScene = SceneManager.GetActiveScene();

        // Scenes load one after another in saved order, each awaited. n_sceneAttive must not
        // exceed the _activeScenes length.
        for (int i = 0; i < data.n_sceneAttive; i++)
        {
            // preparazione asincrona
            AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(data._activeScenes[i], LoadSceneMode.Additive);

            while (!asyncLoad.isDone)
            {
                yield return null;
            }
        }

        // Player and diary are restored only after every saved scene is loaded, so
        // FindObjectOfType can see the DiaryManager.
        playerLoad = LoadPlayer(data);
        // ricarica le informazioni di pausa pagina del diario
        LoadDiary(data);

        // The player goes into the first saved build index; with zero saved scenes this index
        // throws.
        SceneManager.MoveGameObjectToScene(playerLoad, SceneManager.GetSceneByBuildIndex(data._activeScenes[0]));

        // The scene that was active when loading began is unloaded last.
        SceneManager.UnloadSceneAsync(currentScene);
    }

    /// <summary>
    /// Metodo chiamato dall'ear, carica il player da un obj caricato inizialmente dall'ide serialized field
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    private GameObject LoadPlayer(SaveData data)
    {
        // The saved rotation is used as raw quaternion components x, y, z, w.
        return Instantiate(playerLoad, new Vector3(data.MyPlayerData.PositionX, data.MyPlayerData.PositionY, data.MyPlayerData.PositionZ), new Quaternion(data.MyPlayerData.RotationX, data.MyPlayerData.RotationY, data.MyPlayerData.RotationZ, data.MyPlayerData.RotationW));
    }

    /// <summary>
    /// richiama il set delle pagine del diario per ripristinare le info
    /// </summary>
    /// <param name="data"></param>
    private void LoadDiary(SaveData data)
    {
        DiaryManager dm = FindObjectOfType<DiaryManager>();

        // Entries go through SetText in stored order.
        foreach (string item in data.infoDiary)
        {
            dm.SetText(item);
        }
    }
}
