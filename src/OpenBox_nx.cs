/*
 * Slides a box along its local X axis when the interaction key is pressed while the mouse is over
 * it, toggling between closed and open. The open and close sounds come from the first two
 * AudioSource components on the object.
 */
using System.Collections;
using UnityEngine;

public class OpenBox_nx : MonoBehaviour
{
    private bool boxOpened;
    /// <summary>
    /// Cleared while a slide runs, so further key presses are ignored until the slide finishes.
    /// </summary>
    private bool coroutineAllowed;
    private Vector3 initialPosition;
    public AudioSource[] sounds;
    private AudioSource openBoxNoise;
    private AudioSource closeBoxNoise;

    private void Start()
    {
        boxOpened = false;
        coroutineAllowed = true;
        initialPosition = transform.position;
        // At least two AudioSource components are needed on this object, or indexing the array
        // throws.
        sounds = GetComponents<AudioSource>();
        openBoxNoise = sounds[0];
        closeBoxNoise = sounds[1];
    }

    private void OnMouseOver()
    {
        if (Input.GetKeyDown((KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Interazione")))
            && coroutineAllowed)
        {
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
        float i; ;
        if (!boxOpened)
        {

            if (PlayerPrefs.GetInt("sound") > 0)
            {
                openBoxNoise.volume = PlayerPrefs.GetFloat("volumeMusic");
                openBoxNoise.Play();
            }
            // i tracks the distance moved. At 60 fps each step is about 3.3 units, so the loop
            // stops after roughly 30 to 33 units.
            for (i = 0; i <= 30; i += 200 * Time.deltaTime)
            {
                transform.localPosition = new Vector3(transform.localPosition.x + 200 * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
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
            for (i = 30; i >= 0; i -= 200 * Time.deltaTime)
            {
                transform.localPosition = new Vector3(transform.localPosition.x - 200 * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
                yield return new WaitForSeconds(0f);
            }
            // Snaps back to the stored world position so the frame-sized steps leave no drift.
            transform.position = initialPosition;
            boxOpened = false;
        }
        coroutineAllowed = true;
    }
}
