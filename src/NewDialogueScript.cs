/*
 * Dialogue trigger that passes its text asset to the scene's DialogueManager when the object named
 * "Player" enters or when StartDialogue is called. Beforehand it records the door state, which
 * DialogueManager reads through IsOpen at the end of the dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewDialogueScript : MonoBehaviour {
    [SerializeField]
    private TextAsset dialogueFile;
    private GameObject dialogueManager;
    [SerializeField]
    private GameObject Porta;
    private bool is_open;

    // Start is called before the first frame update
    void Start() {
        dialogueManager = null;
        StartCoroutine(LookForDialogueManager());    
    }

    /// <summary>
    /// Searches for an object named "DialogueManager" once per frame until one exists. An entry or
    /// StartDialogue before that still finds the field null.
    /// </summary>
    IEnumerator LookForDialogueManager() {
        while(dialogueManager == null) {
            dialogueManager = GameObject.Find("DialogueManager");
            yield return null;
        }
        yield return null;
    }

    private void OnTriggerEnter(Collider other) {
        // Matches by object name, not by tag.
        if (other.name == "Player") {
            // The door state is captured before the dialogue runs, so later door changes do not
            // affect what IsOpen reports.
            is_open = Porta.GetComponent<DoorSingle>().DoorIsOpen();
            dialogueManager.GetComponent<DialogueManager>().ActivateDialogueMode(dialogueFile);
        }
    }

    public void StartDialogue() {
        is_open = Porta.GetComponent<DoorSingle>().DoorIsOpen();
        dialogueManager.GetComponent<DialogueManager>().ActivateDialogueMode(dialogueFile);
    }

    public bool IsOpen() {
        return is_open;
    }
}
