/*
 * Swings a door toward negative angles around local y when the pointer is over it and E is
 * pressed, toggling between open and closed with each press. The open sound plays at the start of
 * opening and the close sound after closing. coroutineAllowed stays false while a swing runs, so
 * presses are dropped.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Mirror of OpenDoorLy: it swings toward -95 degrees around local y on E.
/// </summary>
public class OpenDoorRy : MonoBehaviour
{
    private bool doorOpened;
    private bool coroutineAllowed;
    public AudioSource[] sounds;
    private AudioSource openDoorNoise;
    private AudioSource closeDoorNoise;

    void Start()
    {
        doorOpened = false;
        coroutineAllowed = true;
        sounds = GetComponents<AudioSource>();
        openDoorNoise = sounds[0];
        // The first AudioSource is the open sound and the second the close sound, so at least two
        // are needed.
        closeDoorNoise = sounds[1];
    }

    void OnMouseOver()
    {
        if (Input.GetKeyDown(KeyCode.E) && coroutineAllowed)
        {
            Invoke("RunCoroutine", 0f);
        }
    }

    void RunCoroutine()
    {
        StartCoroutine("OpenThatDoor");
    }

    IEnumerator OpenThatDoor()
    {
        coroutineAllowed = false;

        if (doorOpened == false)
        {
            if (PlayerPrefs.GetInt("sound") > 0)
            {
                openDoorNoise.volume = PlayerPrefs.GetFloat("volumeMusic");
                openDoorNoise.Play();
            }
            for (float i = 0f; i <= 95f; i += 200f * Time.deltaTime)
            {
                // i counts up from 0 and is negated, so the door turns the opposite way, reaching
                // just past -95 less one step.
                transform.localRotation = Quaternion.Euler(0f, -i, 0f);
                yield return new WaitForSeconds(0f);
            }
            doorOpened = true;

        }

        else
        {
            for (float i = 95f; i >= 0f; i -= 200f * Time.deltaTime)
            {
                transform.localRotation = Quaternion.Euler(0f, -i, 0f);
                yield return new WaitForSeconds(0f);
            }
            // Snaps to zero because the loop's last angle can stop slightly off it.
            transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            if (PlayerPrefs.GetInt("sound") > 0)
            {
                closeDoorNoise.volume = PlayerPrefs.GetFloat("volumeMusic");
                closeDoorNoise.Play();
            }
            doorOpened = false;

        }

        

        coroutineAllowed = true;

    }
}
