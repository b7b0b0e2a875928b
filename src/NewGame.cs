using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// Main-menu handler that starts a new game.
/// </summary>
public class NewGame : MonoBehaviour
{
    // action that will be realized at the beginning of the game like for example
    // resetting inventory and unlocking pick-up with mouse
    public UnityEngine.Events.UnityEvent startGameAction;
    
    // chiamato dall'on click del bottone new game
    public void newGame()
    {   
        StartCoroutine(LoadYourAsyncScene1());
        // The event fires right after the load begins, before the scene has finished loading.
        startGameAction.Invoke();
    }

    /// <summary>
    /// Metodo che permette di caricare le scene della partita.
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadYourAsyncScene()
    {
        // scena del main menu
        Scene currentScene = SceneManager.GetActiveScene();
        // preparazione scene di gioco asincrona in aggiunta
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(2, LoadSceneMode.Additive);
        // Build indices 2, 3 and 4 load additively at the same time, and the loop waits for all
        // three.
        AsyncOperation asyncLoad1 = SceneManager.LoadSceneAsync(3, LoadSceneMode.Additive);
        AsyncOperation asyncLoad2 = SceneManager.LoadSceneAsync(4, LoadSceneMode.Additive);
        while (!asyncLoad.isDone || !asyncLoad1.isDone || !asyncLoad2.isDone)
        {
            yield return null;
        }

        // una volta caricate lascio la scena successiva, devo scaricare quella del menu
        SceneManager.UnloadSceneAsync(currentScene);
    }



    /// <summary>
    /// Versione semplice, carica solo la prima scena
    /// </summary>
    /// <returns></returns>
    private IEnumerator LoadYourAsyncScene1()
    {
        // scena del main menu
        Scene currentScene = SceneManager.GetActiveScene();
        // preparazione scene di gioco asincrona in aggiunta
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(1);

        // Build index 1 loads in Single mode, which replaces every open scene.
        while (!asyncLoad.isDone)
        {
            yield return null;
        }

        // una volta caricate lascio la scena successiva, devo scaricare quella del menu
        SceneManager.UnloadSceneAsync(currentScene);
    }
}
