using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScreenLoading : MonoBehaviour
{
    [SerializeField]
    private Image progressBar;

    private void Start()
    {
        // The cursor stays hidden for the whole loading screen.
        Cursor.visible = false;
        StartCoroutine(LoadAsyncOperation());
    }



    /// <summary>
    /// Metodo di caricamento scene per permettere di visualizzare una schermata di caricamento ad ogni inizio scena.
    /// Prima carico la 2^ scena per l'inizio gioco in modo asincrono e in aggiunta alla scena del main menu, dopodichè
    /// si carica la versione completa del preceduto includendo autonomamente la scena del palazzo.
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadAsyncOperation()
    {
        // scena del main menu
        Scene currentScene = SceneManager.GetActiveScene();

        // preparazione scene di gioco asincrona in aggiunta
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(2, LoadSceneMode.Additive);

        // Held back, scene 2 stops at progress 0.9 until the loop below releases it.
        asyncLoad.allowSceneActivation = false;

        AsyncOperation gameLevel = SceneManager.LoadSceneAsync(3, LoadSceneMode.Additive);
        SceneManager.LoadSceneAsync(4, LoadSceneMode.Additive);

        // Only scene 3's progress drives the bar and ends the wait; scene 4's operation is not
        // tracked.
        while (gameLevel.progress < 1)
        {
            progressBar.fillAmount = gameLevel.progress;

            // la scena 2 trattenuta blocca i caricamenti successivi: la attivo appena è pronta
            if (asyncLoad.progress >= 0.9f)
            {
                asyncLoad.allowSceneActivation = true;
            }

            // Polls once per frame, after rendering.
            yield return new WaitForEndOfFrame();
        }

        // una volta caricate lascio la scena successiva, devo scaricare quella del menu
        SceneManager.UnloadSceneAsync(currentScene);
        
    }

}
