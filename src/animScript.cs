/*
 * Holds methods that open the "Exit" door animation and end the demo when the string "uscita" is
 * passed.
 */
using UnityEngine;


public class animScript : MonoBehaviour
{
    private Animation obj;

    public void OpenDoorSotterraneo() {
        obj = GameObject.Find("Exit").GetComponent<Animation>();
        obj.Play();
    }

    public void EndTutorial(string b) {
        // Any other string is ignored.
        if(b == "uscita") {
            EndDemo.gameOver();
        }
    }
   
}
