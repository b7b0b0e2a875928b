using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Slides a box along negative local z when the pointer is over it and the interaction key from
/// PlayerPrefs is pressed, and shows obj only once the box is open. Each press toggles between
/// opening and closing via RunCoroutine and OpenThatDoor, and coroutineAllowed ignores presses
/// while a slide is running.
/// </summary>
public class OpenBox_zText : MonoBehaviour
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
    sounds = GetComponents<AudioSource>();
    // obj starts hidden and must be assigned in the inspector, or this line throws.
    obj.SetActive(false);
    openBoxNoise = sounds[0];
    // Needs at least two AudioSource components: index 0 plays on opening, index 1 on closing.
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
        // Position and i move by the same step, so the box travels about 50 units before obj
        // appears.
        for (float i = 0f; i <= 50f; i += 200f * Time.deltaTime)
            {
                
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z-200f*Time.deltaTime);
                yield return new WaitForSeconds(0f);
            }
            boxOpened = true;
            obj.SetActive(true);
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
                
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + 200f * Time.deltaTime);
                yield return new WaitForSeconds(0f);
            }
            // Resets to the world position saved in Start so each close ends at the same place.
            transform.position = initialPosition;
            obj.SetActive(false);
            boxOpened = false;
        }
    

    
    coroutineAllowed = true;
}
}
