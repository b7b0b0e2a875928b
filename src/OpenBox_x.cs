/*
 * Toggles a box open and shut by sliding it toward negative local X, started by the interaction
 * key while the cursor hovers over it. Sound plays only when the sound preference is above zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenBox_x : MonoBehaviour
{
    private bool boxOpened;
    /// <summary>
    /// Guards against a second slide starting before the current one sets it back to true at its
    /// end.
    /// </summary>
    private bool coroutineAllowed;
    private Vector3 initialPosition;
    public AudioSource[] sounds;
    private AudioSource openBoxNoise;
    private AudioSource closeBoxNoise;
    // Start is called before the first frame update

    private void Start()
    {
        boxOpened = false;
        coroutineAllowed = true;
        initialPosition = transform.position;
        // The first AudioSource is the open sound and the second is the close sound, so two are
        // required.
        sounds = GetComponents<AudioSource>();
        openBoxNoise = sounds[0];
        closeBoxNoise = sounds[1];
    }
    private void OnMouseOver()
    {
        if (Input.GetKeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Interazione")))
            && coroutineAllowed)
        {
            // Invoke with zero delay runs RunCoroutine, which starts the coroutine by its name
            // string.
            Invoke("RunCoroutine", 0f);
            
        }

    }

    private void RunCoroutine()
    {
        StartCoroutine("OpenThatDoor");
    }
    
    private IEnumerator OpenThatDoor()
    {
        coroutineAllowed = false;
        float i;
        if(!boxOpened )
        {
            if (PlayerPrefs.GetInt("sound") > 0)
            {
                openBoxNoise.volume = PlayerPrefs.GetFloat("volumeMusic");
                openBoxNoise.Play();
            }
            // Moves at 200 units per second until i passes 50. With deltaTime 0.02 each step is 4
            // units, so the loop takes 13 steps and moves 52 units.
            for (i = 0; i <= 50; i += 200 * Time.deltaTime)
            {
                transform.localPosition = new Vector3(transform.localPosition.x - 200 * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
                yield return new WaitForSeconds(0f);
            }
            boxOpened = true;
        }
        else
        {
            if (PlayerPrefs.GetInt("sound") > 0)
            {
                closeBoxNoise.volume = PlayerPrefs.GetFloat("volumeMusic");
                closeBoxNoise.Play();
            }
            for (i = 50; i >= 0; i -= 200 * Time.deltaTime)
            {
                transform.localPosition = new Vector3(transform.localPosition.x + 200 * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
                yield return new WaitForSeconds(0f);
            }
            // Resetting to initialPosition removes any overshoot left by the last step.
            transform.position = initialPosition;
            boxOpened = false;
        }
        coroutineAllowed = true;
    }

}
