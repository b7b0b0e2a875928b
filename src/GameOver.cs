using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Riporta il giocatore al "Main Menu" con il tempo che scorre e il cursore libero.
/// </summary>
public class GameOver : MonoBehaviour
{
    public static void gameOver()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Main Menu");
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }
}
