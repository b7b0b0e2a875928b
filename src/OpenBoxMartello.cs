using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Slides a box along negative local x when the pointer is over it and the interaction key from
/// PlayerPrefs is pressed, and shows obj only while the box is open. Each press toggles between
/// opening and closing through RunCoroutine and OpenThatDoor, and coroutineAllowed drops presses
/// until the current slide ends.
/// </summary>
public class OpenBoxMartello : MonoBehaviour
{
private bool boxOpened;
private bool coroutineAllowed;
private Vector3 initialPosition;
[SerializeField]private GameObject obj;
public AudioSource[] sounds;
private AudioSource openBoxNoise; 
private AudioSource closeBoxNoise;

void Start()
{
    boxOpened = false;
    coroutineAllowed = true;
    initialPosition = transform.position;
    // obj starts hidden and must be assigned in the inspector, or this line throws.
    obj.SetActive(false);
    sounds = GetComponents<AudioSource>();
    openBoxNoise = sounds[0];
    // The first AudioSource on the object is the opening sound and the second the closing one, so
    // at least two are needed.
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
        for (float i = 0f; i <= 50f; i += 200f * Time.deltaTime)
            {
                
                transform.localPosition = new Vector3(transform.localPosition.x-200f*Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
                yield return new WaitForSeconds(0f);
            }
            // Revealed only after the whole slide of about 50 units has run.
            obj.SetActive(true);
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
                
                transform.localPosition = new Vector3(transform.localPosition.x+200f * Time.deltaTime, transform.localPosition.y, transform.localPosition.z);
                yield return new WaitForSeconds(0f);
            }
            // Restores the exact start position before hiding obj again.
            transform.position = initialPosition;
            obj.SetActive(false);
            boxOpened = false;
        }
    

    
    coroutineAllowed = true;
}
}
