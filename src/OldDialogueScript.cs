/*
 * Plays an Inspector-built list of lines in the shared DialogueBox with per-line delays, then
 * fires endDialogueAction. ActivateDialogue freezes the player and StopDialogue restores it,
 * clears the box, stops the music and loads scene 5 additively. ActivateChoice starts a per-frame
 * mouse poll that fires the affirmative or negative event until StopDialogue stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OldDialogueScript : MonoBehaviour
{
    [SerializeField]
    private List<string> dialogues = new List<string>();
    [SerializeField]
    private List<float> times = new List<float>();
    [SerializeField]
    private AudioSource sadMusic;

    private GameObject player;
    private GameObject textBox;
    /// <summary>
    /// ShowDialogue and MakeChoice both store their handle here, so StopChoice stops whichever was
    /// started last.
    /// </summary>
    private Coroutine coroutine;

    public UnityEvent endDialogueAction;
    public UnityEvent negativeChoiceAction;
    public UnityEvent affirmativeChoiceAction;

    // Start is called before the first frame update
    void Start(){
        player = GameObject.FindWithTag("Player");
        if (sadMusic == null) sadMusic = GetComponent<AudioSource>();
    }

    IEnumerator ShowDialogue(){

        string aux = "";
        for (int i = 0; i < dialogues.Count; i++){
        

            textBox = GameObject.Find("DialogueBox");
            textBox.GetComponent<Text>().text = dialogues[i];

            // A time of -1 means no wait and marks the line to stay on screen after the loop.
            // Example: lines A and B with times 2 and -1 show A for 2 seconds, then B, and B
            // stays.
            if (times[i] == -1) {
                aux = dialogues[i];
            }
            else {
                yield return new WaitForSeconds(times[i]);
            }
   
        }
        // With no -1 entry, aux is still empty, so the box is cleared.
        textBox.GetComponent<Text>().text = aux;
        aux="";

        //Quando i dialoghi finiscono, possiamo avere un'azione.
        endDialogueAction.Invoke();
        yield return null;
    }

    public void ActivateDialogue() {

        player = GameObject.FindWithTag("Player");

        player.GetComponent<PlayerMotor>().enabled = false;
        player.GetComponent<PlayerController>().enabled = false;
        player.GetComponent<PlayerBehaviour>().enabled = false;
        player.GetComponent<MovementSounds>().enabled = false;
        // GetComponent returns only the first AudioSource, so other sources on the player keep
        // playing.
        player.GetComponent<AudioSource>().Stop();

        coroutine= StartCoroutine(ShowDialogue());
    }

    public void StopDialogue() {

        player = GameObject.FindWithTag("Player");

        player.GetComponent<PlayerMotor>().enabled = true; 
        player.GetComponent<PlayerController>().enabled = true;
        player.GetComponent<PlayerBehaviour>().enabled = true;
        player.GetComponent<MovementSounds>().enabled = true;    

        StopChoice();
        CleanDialogueBox();       

        // The music is stopped only when the "sound" preference equals 1.
        if (PlayerPrefs.GetInt("sound") == 1) {
            sadMusic.volume = PlayerPrefs.GetFloat("volumeMusic");
            sadMusic.Stop();
        } 
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(5, UnityEngine.SceneManagement.LoadSceneMode.Additive);

    }

     /// <summary>
     /// Checks the mouse every frame without ending: left click fires the affirmative event and
     /// right click the negative one, and each new click fires again.
     /// </summary>
     IEnumerator MakeChoice() {

        while(true) {
        if (Input.GetMouseButtonDown(0)) {
            affirmativeChoiceAction.Invoke();
        }
        else if (Input.GetMouseButtonDown(1)) {
            negativeChoiceAction.Invoke();
        } 
        yield return null;
        }  
    }

    public void ActivateChoice() {
        coroutine = StartCoroutine(MakeChoice());
    }

    private void StopChoice() {

        if(coroutine!=null)
            StopCoroutine(coroutine);
        coroutine = null;
    }

    private void CleanDialogueBox() {
        textBox = GameObject.Find("DialogueBox");
        textBox.GetComponent<Text>().text = ""; 
    }

}
