/*
 * Slides a box along its local z axis when the pointer is over it and the interaction key is
 * pressed, alternating between opening and closing. OnMouseOver defers to RunCoroutine, which
 * starts OpenThatDoor, and coroutineAllowed stays false for the whole slide, so key presses during
 * it are ignored.
 */
using UnityEngine;
using System.Collections;
using System;

public class OpenBoxDesk : MonoBehaviour
{
private bool boxOpened;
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
    // Needs at least two AudioSource components: the first plays on opening, the second on
    // closing.
    sounds = GetComponents<AudioSource>();
    openBoxNoise = sounds[0];
    closeBoxNoise = sounds[1];
}

void OnMouseOver()
{
    // The PlayerPrefs key Interazione must hold a KeyCode name, or Enum.Parse throws.
    if (Input.GetKeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode),PlayerPrefs.GetString("Interazione"))) && coroutineAllowed)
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

    if (boxOpened == false)
    {
        if (PlayerPrefs.GetInt("sound") > 0)
        {
            openBoxNoise.volume = PlayerPrefs.GetFloat("volumeMusic");
            openBoxNoise.Play();
        }
        // i and the position advance by the same 200*deltaTime step, so the box travels about 50
        // units; at 60 fps each step is about 3.3, so the slide takes roughly 15 frames.
        for (float i = 0f; i <= 50f; i += 200f * Time.deltaTime)
            {
                
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z+200f * Time.deltaTime);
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

        for (float i = 50f; i >= 0f; i -= 200f * Time.deltaTime)
            {
                
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z-200f * Time.deltaTime);
                yield return new WaitForSeconds(0f);
            }
            // Snaps back to the stored world position so the small differences between frames do
            // not add up.
            transform.position = initialPosition;
            boxOpened = false;
        }
    

    
    coroutineAllowed = true;
}
}
