/*
 * Saves the game when the player enters a trigger zone. The loaded scenes, the player's position
 * and rotation and the diary text are gathered into a SaveData object. That object is written with
 * BinaryFormatter to Save.dat under Application.persistentDataPath. Save fills the serializable
 * containers through SaveScene, SavePlayer and SaveDiaryInfo before serializing them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SceneManagement;

[Serializable]
public class SaveData
{
    public PlayerData MyPlayerData;

    /// <summary>
    /// Holds the build indices of the loaded scenes in ascending order; only the first
    /// n_sceneAttive entries are filled.
    /// </summary>
    public int[] _activeScenes;
    public int n_sceneAttive;

    public List<string> infoDiary;

    public SaveData()
    {
        _activeScenes = new int[6];
        infoDiary = new List<string>();
    }
}

[Serializable]
public class PlayerData
{
    /// <summary>
    /// Position and rotation are kept as plain float fields, one for each vector or quaternion
    /// component.
    /// </summary>
    public float PositionX;
    public float PositionY;
    public float PositionZ;

    public float RotationX;
    public float RotationY;
    public float RotationZ;
    public float RotationW;

    public PlayerData(Vector3 position, Quaternion rotation)
    {
        this.PositionX = position.x;
        this.PositionY = position.y;
        this.PositionZ = position.z;

        this.RotationX = rotation.x;
        this.RotationY = rotation.y;
        this.RotationZ = rotation.z;
        this.RotationW = rotation.w;
    }
}


public class SafeZone : MonoBehaviour {

    private Collider safeZone;
    private DiaryManager diary;
    public int n_sceneAttive;

    /// <summary>
    /// Finds the first SafeZone in the scene on first use and caches it in the static field.
    /// </summary>
    public static SafeZone MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SafeZone>();
            }
            return instance;
        }
    }

    private static SafeZone instance;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            safeZone = this.GetComponent<Collider>();
            diary = FindObjectOfType<DiaryManager>();
            // The zone's collider is turned off before saving, and OnTriggerExit turns it back on.
            safeZone.enabled = false;
            Save();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            safeZone.enabled = true;
        }
    }

    public void Save()
    {
        try
        {
            SaveData data = new SaveData();

            BinaryFormatter bf = new BinaryFormatter();
            // File.Create replaces any earlier Save.dat, so only the latest snapshot is kept.
            FileStream file = File.Create(Path.Combine(Application.persistentDataPath, "Save.dat"));

            SaveScene(data);
            SavePlayer(data);
            SaveDiaryInfo(data);

            bf.Serialize(file, data);
            file.Close();

        }
        catch (Exception)
        {
            throw;
        }
    }

    private void SaveScene(SaveData data)
    {

        data.n_sceneAttive = SceneManager.sceneCount;

        // Each loaded scene's build index is copied in load order, then a selection sort orders
        // them; for example 3, 0, 5 becomes 0, 3, 5.
        for (int i = 0; i < data.n_sceneAttive; i++)
        {
            data._activeScenes[i] = SceneManager.GetSceneAt(i).buildIndex;
        }

        for (int i = 0; i < data.n_sceneAttive; i++)
        {
            int min = i;
            for (int j = i + 1; j < data.n_sceneAttive; j++)               //scene selection sort
            {
                if (data._activeScenes[j] < data._activeScenes[min])
                    min = j;
            }
            this.exchange(data._activeScenes, i, min);
        }

    }

    private void SavePlayer(SaveData data)
    {
        data.MyPlayerData = new PlayerData(Player.instance.transform.position, Player.instance.transform.rotation);
    }

    private void SaveDiaryInfo(SaveData data)
    {
        // Uses the diary found in OnTriggerEnter, so that trigger has to run before Save.
        data.infoDiary.Add(this.diary.GetText().text);
    }

    private void exchange(int[] v, int i, int j)
    {
        int t = v[j];
        v[j] = v[i];
        v[i] = t;
    }
}
