using UnityEngine;

public class QuitGame : MonoBehaviour
{
     // chiamato dall'on click del bottone quit game
    public void quitGame()
    {
        // Button hook; Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }
}
