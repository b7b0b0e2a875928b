/*
 * Runs scripted dialogues read from a text asset. ActivateDialogueMode freezes the player, frees
 * the cursor and starts PlayDialogue, which steps through the lines by their jump targets. On "C"
 * lines it waits until a button calls SetChoice. When a jump target is 0, StopDialogueMode
 * restores the player, fades the SwitchAudio source, loads scene 5 additively and plays the Soul
 * and door animations.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour {
    [SerializeField]
    private Texture2D cursorArrow;
    private string[] fileLines;
    private GameObject dialogueBox;
    private GameObject choiceButton1;
    private GameObject choiceButton2;
    private GameObject player;
    private Coroutine coroutine;
    /// <summary>
    /// -1 means no option picked yet; PlayDialogue waits on this and resets it after each choice.
    /// </summary>
    private int choice;
    private bool doorOpen;
    private AudioSource AudioDialogue;

    // Start is called before the first frame update
    void Start() {
        player = GameObject.FindWithTag("Player");
        dialogueBox = GameObject.Find("DialogueBox");
        choiceButton1 = GameObject.Find("ChoiceButton1");
        choiceButton2 = GameObject.Find("ChoiceButton2");
        choice = -1;
        AudioDialogue = GameObject.Find("SwitchAudio").GetComponent<AudioSource>();
    }

    public void ActivateDialogueMode(TextAsset dialogueFile) {

        // Every AudioSource on the player is stopped so movement sounds do not play over the
        // dialogue.
        foreach (var audio in player.GetComponents<AudioSource>()) {
            audio.Stop();
        }
        
        player.GetComponent<PlayerMotor>().enabled = false;
        player.GetComponent<PlayerController>().enabled = false;
        player.GetComponent<PlayerBehaviour>().enabled = false;
        player.GetComponent<MovementSounds>().enabled = false;
        player.GetComponent<DiaryManager>().enabled = false;
        player.GetComponent<PausaGame>().enabled = false;
        // The cursor is shown and unlocked so the choice buttons can be clicked.
        Cursor.SetCursor(cursorArrow, Vector2.zero, CursorMode.ForceSoftware);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;

        string[] dialogueLines = ExtractLines(dialogueFile);

        coroutine = StartCoroutine(PlayDialogue(dialogueLines));

    }

    string[] ExtractLines(TextAsset dialogueFile) {
		return dialogueFile.text.Split(new char[] { '\n' });
	}

    /// <summary>
    /// Each line is either "D$text_seconds_next" or "C$option1_next1#option2_next2". The next
    /// values are 1-based line numbers, and a next of 0 gives -1, which ends the loop.
    /// </summary>
    IEnumerator PlayDialogue(string[] lines) {

        int numLine = 0;

        while (numLine >= 0) {

            string[] command = lines[numLine].Split(new char[] { '$' });
            if (command[0] == "D") {
                string[] dialogueText = command[1].Split(new char[] { '_' });
                string text = dialogueText[0];
                float timeToWait = float.Parse(dialogueText[1], CultureInfo.InvariantCulture);
                // Example: "D$Hello_2.5_3" shows "Hello" for 2.5 seconds and then runs the third
                // line, index 2. Seconds are parsed with the invariant culture, so they use a dot.
                numLine = int.Parse(dialogueText[2]) - 1;

                dialogueBox.GetComponent<Text>().text = text;

                yield return new WaitForSeconds(timeToWait);
            }
            else if (command[0] == "C") {
                // Example: "C$Yes_4#No_0" labels the buttons "Yes" and "No"; Yes jumps to the
                // fourth line and No ends the dialogue.
                string[] buttons = command[1].Split(new char[] { '#' });

                string optionText1 = buttons[0].Split(new char[] { '_' })[0];
                string optionText2 = buttons[1].Split(new char[] { '_' })[0];
                int numLineChoice1 = int.Parse(buttons[0].Split(new char[] { '_' })[1]) - 1;
                int numLineChoice2 = int.Parse(buttons[1].Split(new char[] { '_' })[1]) - 1;

                choiceButton1.SetActive(true);
                choiceButton2.SetActive(true);
                choiceButton1.GetComponentInChildren<Text>().text = optionText1;
                choiceButton2.GetComponentInChildren<Text>().text = optionText2;

                // Yields one frame at a time until SetChoice stores a value, so the dialogue
                // pauses here indefinitely.
                while (choice < 0) {
                    yield return null;
                }

                // Only 1 selects the first option; any other value set through SetChoice takes the
                // second.
                if (choice == 1) {
                    numLine = numLineChoice1;
                }
                else {
                    numLine = numLineChoice2;
                }

                choice = -1;

                choiceButton1.GetComponentInChildren<Text>().text = "";
                choiceButton2.GetComponentInChildren<Text>().text = "";
                choiceButton1.SetActive(false);
                choiceButton2.SetActive(false);
            }
        }

        StopDialogueMode();
        yield return null;
    }

    /// <summary>
    /// Called from outside, such as by the choice buttons, to resume PlayDialogue with the picked
    /// option.
    /// </summary>
    public void SetChoice(int option) {
        choice = option;
    }

    /// <summary>
    /// Undoes ActivateDialogueMode, then starts the follow-up effects that come after the dialogue.
    /// </summary>
    void StopDialogueMode() {
        dialogueBox.GetComponent<Text>().text = "";
        choiceButton1.SetActive(false);
        choiceButton2.SetActive(false);

        player.GetComponent<PlayerMotor>().enabled = true;
        player.GetComponent<PlayerController>().enabled = true;
        player.GetComponent<PlayerBehaviour>().enabled = true;
        player.GetComponent<MovementSounds>().enabled = true;
        player.GetComponent<DiaryManager>().enabled = true;
        player.GetComponent<PausaGame>().enabled = true;
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.SetCursor(cursorArrow, Vector2.zero, CursorMode.ForceSoftware);
        Cursor.visible = false;

        // Starts a fade of the SwitchAudio source, which continues across frames while the rest of
        // this method runs.
        StartCoroutine(ChangeVolumeCoroutine());
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(5, UnityEngine.SceneManagement.LoadSceneMode.Additive);

        GameObject.Find("Soul").GetComponent<Animation>().Play();
        // The door state was recorded by NewDialogueScript when the dialogue started, so the door
        // animation plays only if the door was closed at that moment.
        doorOpen = GameObject.Find("Soul").GetComponent<NewDialogueScript>().IsOpen();
        if(!doorOpen) {
            Debug.Log("APRO LA PORTA");
            GameObject.Find("WoodenDoorPlainSpirit").GetComponent<Animation>().Play();
        }
    }

    /// <summary>
    /// Lowers the volume by 0.03 per frame until it is 0.1 or less; from 1.0 this takes about 30
    /// frames, so the fade time depends on the frame rate.
    /// </summary>
    IEnumerator ChangeVolumeCoroutine() {
        while(AudioDialogue.volume > 0.1f) {
            AudioDialogue.volume -= 0.03f;
            yield return null;
        }
    }
}
