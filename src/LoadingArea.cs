using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Trigger that additively loads the scene named by scena behind a loading screen and carries the
/// player into it.
/// </summary>
public class LoadingArea : MonoBehaviour
{
    // load screen area
    public GameObject loadingScreen;
    public GameObject player;

    // load progress bar
    public Slider slider;
    public Text progressText;

    // scene
    [SerializeField]
    private string scena;

    /// <summary>
    /// Any collider entering starts the load.
    /// </summary>
    private void OnTriggerEnter()
    {
        Loading();
    }

    // invio l'asincrono
    public void Loading()
    {
        StartCoroutine(LoadAsynchronously(scena));
        // The player stays hidden until it has been moved into the new scene.
        player.SetActive(false);
    }

    /// <summary>
    /// Gestisco il load asincrono per permettere di gestire il caricamento tra scene di gioco lasciando
    /// nel frattempo visualizzare la schermata di caricamento.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    IEnumerator LoadAsynchronously(string name)
    {
        // scena del main menu
        Scene currentScene = SceneManager.GetActiveScene();

        loadingScreen.SetActive(true);
        // đối tượng load scene
        AsyncOperation operation = SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);

        while (!operation.isDone)
        {
            // Unity reports progress only up to 0.9 while loading. Dividing by 0.9 maps that to
            // 0–1, e.g. 0.45 shows 50%.
            float progress = Mathf.Clamp01(operation.progress / .9f);
            slider.value = progress;
            progressText.text = progress * 100f + "%";
            yield return null;
        }

        // Move the GameObject to the scene
        SceneManager.MoveGameObjectToScene(player, SceneManager.GetSceneByName(name));

        // Reactivated only after the move, then the previously active scene is unloaded.
        player.SetActive(true);

        // una volta caricate lascio la scena successiva, devo scaricare quella del menu
        SceneManager.UnloadSceneAsync(currentScene);
    }

}
