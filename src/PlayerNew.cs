/*
 * Spawns playerPrefab at a fixed pose and moves it into the scene at build index 3, which must be
 * loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerNew : MonoBehaviour
{
    public GameObject playerPrefab;

    public void newPlayer()
    {
        Scene scene = SceneManager.GetSceneByBuildIndex(3);
        SceneManager.MoveGameObjectToScene(Instantiate(playerPrefab, new Vector3(1.2f, -0.9f, -4.9f), Quaternion.Euler(0, 90, 0)), scene);
    }
}
