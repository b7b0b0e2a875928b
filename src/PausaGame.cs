using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Escape toggles the pause menu. While the diary is open, time stays frozen and the hand cursor
/// returns when the menu closes.
/// </summary>
public class PausaGame : MonoBehaviour
{
    [SerializeField]
    private GameObject Pause;

    [SerializeField]
    private GameObject Diary;

    // Menu, Opzioni, Comandi, Grafica menù, check linea centrale
    [SerializeField]
    private GameObject Menu, Option, Keybind, Graphics, PointScreen;

    // cursore custom
    [SerializeField]
    private Texture2D cursorArrow, cursorHand;

    private void Start()
    {
        Pause.SetActive(false);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Started by name, so the same coroutine serves both the key and ResumeButton.
            StartCoroutine("PauseGame");
        }
    }

    /// <summary>
    /// Per questa coroutine non serve alcun particolare di attesa perchè l'operazione viene eseguita in tempistiche nulle.
    /// While active mi permette di liberare vista per il menu di pausa e tener conto dell'animazione diario.
    /// In più il checkpoint center nel caso in cui ci sia attivo il diario a pagine mi permette di togliere del tutto
    /// il cursore e fare il come se il gioco non sia in pausa seppur il diario lo è.
    /// </summary>
    /// <returns></returns>
    private IEnumerator PauseGame()
    {
        //se lo screen è libero e non si vede il menu possiamo stamparlo
        if (!Pause.activeSelf)
        {
            // Opening the menu hides the center point, frees the cursor and stops time.
            PointScreen.SetActive(false);
            ResumePause();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            // timeScale 0 halts deltaTime-driven motion such as door swings, and WaitForSeconds
            // coroutines stall as well.
            Time.timeScale = 0;

        } /* altrimenti se non c'è bisogno di stampare il pausa...*/
        else
        {
            // Closing always returns to the main panel with the sub panels hidden, so the next
            // open starts there.
            Menu.SetActive(true);
            Option.SetActive(false);
            Keybind.SetActive(false);
            Graphics.SetActive(false);
            LookPause();
            // With the diary open, the cursor stays free and time stays frozen.
            if (!Diary.activeSelf)
            {
                PointScreen.SetActive(true);
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
            else
            {
                // aggiorno il cursore per avere la mano sul diario aperto
                Cursor.SetCursor(cursorHand, Vector2.zero, CursorMode.ForceSoftware);
            }
            // se non è attivo il diario stampo il gioco a pausa altrimenti è una fantasia far credere ciò, cosi posso
            // effettuare le operazioni di chiusura pagine del diario per proseguire nel gioco.
            if (!Diary.activeSelf)
            { 
                Time.timeScale = 1;
            }
        }
        yield return null;
    }

    /// <summary>
    /// Chiamato nella coroutine per rendere visibile il menu di pausa.
    /// </summary>
    private void ResumePause()
    {
        Cursor.SetCursor(cursorArrow, Vector2.zero, CursorMode.ForceSoftware);
        Pause.SetActive(true);
    }

    /// <summary>
    /// Chiamato dalla coroutine per fare il vero e proprio pause su pagina di pausa.
    /// </summary>
    private void LookPause()
    {
        Pause.SetActive(false);
    }

    /// <summary>
    /// Button per caricare il Main Menu. La scena del main menu dipende dal salvataggio o meno, quindi eventuali check da apportare.
    /// </summary>
    public void LoadMenu()
    {
        // timeScale persists across scene loads, so it is restored before leaving.
        Time.timeScale = 1;
        SceneManager.LoadScene("Main Menu");
        // scarica la scena in maniera asincrona
        SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
    }

    /// <summary>
    /// Resume behaves exactly like pressing Escape while paused.
    /// </summary>
    public void ResumeButton()
    {
        StartCoroutine("PauseGame");
    }

    /// <summary>
    /// Button per chiudere l'applicazione.
    /// </summary>
    public void QuitButton()
    {
        Application.Quit();
    }
}
