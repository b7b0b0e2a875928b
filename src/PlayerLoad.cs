/*
 * Loads and unloads scenes additively as the player moves onto ground of a different layer. Each
 * physics step casts a ray straight down from the player and keeps the previous hit. switchScene
 * is called when both steps hit something and their layers differ, and it picks the scenes by the
 * new layer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerLoad : MonoBehaviour
{
    Ray ray;
    RaycastHit hit;
    RaycastHit prevHit;

    void FixedUpdate()
    {
        // Copied before the new raycast overwrites hit; on a miss, hit holds no collider.
        prevHit = hit;
        Physics.Raycast(transform.position, new Vector3(0f, -1f, 0f), out hit, Mathf.Infinity);
        // Both layers are read only when both rays hit something.
        if (prevHit.collider != null && hit.collider != null)
        {
            int layerNew = hit.collider.transform.gameObject.layer;
            int layerOld = prevHit.collider.transform.gameObject.layer;
            // Standing on ground of one layer triggers nothing; only the step where the layer
            // changes does.
            if (layerNew != layerOld) switchScene();
        }
    }

    /// <summary>
    /// Reads the layer under the player, so it is called only when the ray hits something.
    /// </summary>
    void switchScene()
    {
        switch (hit.collider.transform.gameObject.layer)
        {
            case 9:
                // Each load is guarded by isLoaded, so a scene that is already loaded is not
                // loaded again.
                if (!SceneManager.GetSceneByName("Stair").isLoaded)
                {
                    SceneManager.LoadSceneAsync("Stair", LoadSceneMode.Additive);
                }
                if (SceneManager.GetSceneByBuildIndex(3).isLoaded)
                {
                    SceneManager.UnloadSceneAsync(3);
                }
                break;
            case 13:
                // Build indexes 1 and 3 are both kept loaded here, and neither is unloaded.
                dontDestroy();
                if (!SceneManager.GetSceneByBuildIndex(1).isLoaded)
                {
                    SceneManager.LoadSceneAsync(1, LoadSceneMode.Additive);
                }
                if (!SceneManager.GetSceneByBuildIndex(3).isLoaded)
                {
                    SceneManager.LoadSceneAsync(3, LoadSceneMode.Additive);
                }
                break;
            case 10:
                // Runs before scene 1 is unloaded below. DontDestroyOnLoad moves this object out
                // of its scene, so that unload does not destroy it.
                dontDestroy();
                if (!SceneManager.GetSceneByName("Stair").isLoaded)
                {
                    SceneManager.LoadSceneAsync("Stair", LoadSceneMode.Additive);
                }
                if (SceneManager.GetSceneByBuildIndex(1).isLoaded)
                {
                    SceneManager.UnloadSceneAsync(1);
                }
                break;
            case 14:
                dontDestroy();
                // This case loads build indexes 4 and 1 and unloads nothing.
                if (!SceneManager.GetSceneByBuildIndex(4).isLoaded)
                {
                    SceneManager.LoadSceneAsync(4, LoadSceneMode.Additive);
                }
                if (!SceneManager.GetSceneByBuildIndex(1).isLoaded)
                {
                    SceneManager.LoadSceneAsync(1, LoadSceneMode.Additive);
                }
                break;
            // Any layer not listed above unloads build index 4 and the Stair scene if they are
            // loaded.
            default:
                if (SceneManager.GetSceneByBuildIndex(4).isLoaded)
                {
                    SceneManager.UnloadSceneAsync(4);
                }
                if (SceneManager.GetSceneByName("Stair").isLoaded)
                {
                    SceneManager.UnloadSceneAsync("Stair");
                }
                break;
        }
    }

    void dontDestroy()
    {
        DontDestroyOnLoad(this);
    }
}
