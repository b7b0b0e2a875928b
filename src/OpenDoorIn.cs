/*
 * Swings a door open to about 75 degrees around its local y axis and back when the pointer is over
 * it and E is pressed. The open sound plays as the swing starts and the close sound once it ends.
 * coroutineAllowed drops further presses until the swing finishes.
 */
using UnityEngine;
using System.Collections;

public class OpenDoorIn : MonoBehaviour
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
        // Needs at least two AudioSource components: the first is the open sound, the second the
        // close sound.
        openDoorNoise = sounds[0];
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
            // The angle is set, not added, so each frame lands exactly on i. The last angle is the
            // final i not above 75, short of it by less than one 200*deltaTime step.
            for (float i = 0f; i <= 75f; i += 200f * Time.deltaTime)
            {
                transform.localRotation = Quaternion.Euler(0f, i, 0f);
                yield return new WaitForSeconds(0f);
            }
            doorOpened = true;

        }

        else
        {
            for (float i = 75f; i >= 0f; i -= 200f * Time.deltaTime)
            {
                transform.localRotation = Quaternion.Euler(0f, i, 0f);
                yield return new WaitForSeconds(0f);
            }
            // Forces exactly zero, since the loop stops at the last i still at or above zero.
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
