/*
 * Pulls a box toward negative local Z and back on alternate presses of the interaction key while
 * hovered. When sound is on, it plays the matching sound from the first or second AudioSource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenBox_z : MonoBehaviour
{
    private bool boxOpened;
    /// <summary>
    /// Stays false for the whole slide, so OnMouseOver ignores presses until the coroutine reaches
    /// its last line.
    /// </summary>
    private bool coroutineAllowed;
    private Vector3 initialPosition;
    public AudioSource[] sounds;
    private AudioSource openBoxNoise;
    private AudioSource closeBoxNoise;
    void Start()
    {
        boxOpened = false;
        coroutineAllowed = true;
        initialPosition = transform.position;
        
        sounds = GetComponents<AudioSource>();
        openBoxNoise = sounds[0];
        closeBoxNoise = sounds[1];
    }
    private void OnMouseOver()
    {
        // Parses the key name stored under Interazione in PlayerPrefs. Enum.Parse throws if the
        // stored string is not a KeyCode name.
        if (Input.GetKeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Interazione")))
            && coroutineAllowed)
        {
            Invoke("RunCoroutine", 0);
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
                // The volume is read from the volumeMusic preference each time the sound starts.
                openBoxNoise.volume = PlayerPrefs.GetFloat("volumeMusic");
                openBoxNoise.Play();
            }
            for (i = 0; i <= 50; i += 200 * Time.deltaTime)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 200 * Time.deltaTime);
                yield return new WaitForSeconds(0f);
            }
            boxOpened = true;
        }
        else
        {
            if(PlayerPrefs.GetInt("sound") > 0)
            {
                closeBoxNoise.volume = PlayerPrefs.GetFloat("volumeMusic");
                closeBoxNoise.Play();
            }
            // Counts i down from 50 by the same step it moves, so the return trip covers about the
            // same distance as the opening.
            for (i = 50; i >= 0; i -= 200 * Time.deltaTime)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + 200 * Time.deltaTime);
                yield return new WaitForSeconds(0f);
            }
            transform.position = initialPosition;
            boxOpened = false;
        }
        coroutineAllowed = true;
    }

}
