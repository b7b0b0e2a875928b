/*
 * Drops a box down its local Y axis when the interaction key is pressed over it, and raises it
 * again on the next press, with no sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenBox_y : MonoBehaviour
{
    private bool boxOpened;
    private bool coroutineAllowed;
    private Vector3 initialPosition;
    // Start is called before the first frame update

    private void Start()
    {
        boxOpened = false;
        coroutineAllowed = true;
        initialPosition = transform.position;
    }
    private void OnMouseOver()
    {
        if (Input.GetKeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Interazione")))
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
        float i;
        if(!boxOpened )
        {
            // Steps are 500 units per second. At deltaTime 0.02 that is 10 units a step, so i goes
            // from 0 to 90 in ten steps, moving 100 units.
            for (i = 0; i <= 90; i += 500 * Time.deltaTime)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 500 * Time.deltaTime, transform.localPosition.z);
                yield return new WaitForSeconds(0f);
            }
            boxOpened = true;
        }
        else
        {
            for (i = 90; i >= 0; i -= 500 * Time.deltaTime)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 500 * Time.deltaTime, transform.localPosition.z);
                yield return new WaitForSeconds(0f);
            }
            // The closing loop can stop short of the start or pass it, so the stored world
            // position is restored.
            transform.position = initialPosition;
            boxOpened = false;
        }
        coroutineAllowed = true;
    }

}
