using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Adds a scene on top of the current one without replacing it.
/// </summary>
public class LoadFirstScene : MonoBehaviour
{
    [SerializeField] private string scene;


private void Load()
    {
        // The name must match a scene in the build settings.
        SceneManager.LoadScene(scene, LoadSceneMode.Additive); //l'utente carica la scena passata dall'inspector di Unity
    }
}
