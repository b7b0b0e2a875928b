using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hides the given canvas when the inspect key is pressed and shows it again on Escape, while the
/// player is inside.
/// </summary>
public class ItemInspec : MonoBehaviour
{
    [SerializeField] private GameObject Canvas;
    private int flag;

    public bool isEnter;

    private Coroutine checkRoutine;

    public void IsEnter()
    {
        // Each call starts a new coroutine; only the latest is stored, so repeated calls without
        // IsExitr leave older loops running.
        checkRoutine = StartCoroutine(Check());
        isEnter=true;
    }
 
    public void IsExitr()
    {
        if (checkRoutine != null)
        {
            StopCoroutine(checkRoutine);
            checkRoutine = null;
        }
        isEnter=false;
    }
    
    public void DestroyObj()
    {
        if (checkRoutine != null)
        {
            StopCoroutine(checkRoutine);
            checkRoutine = null;
        }
        // Destroys only this component, not the GameObject.
        Destroy(this);
    }
    
    IEnumerator Check()
    {
        // Throws if the saved "Ispezione" key name is missing or is not a KeyCode.
        KeyCode Ispezione=(KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Ispezione"));
        while (true)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Canvas.GetComponent<Canvas>().enabled = true;
                break;
            }
            if (Input.GetKeyDown(Ispezione))
            {
				Canvas.GetComponent<Canvas>().enabled = false;   
                                
            }
            yield return null;
        }

        yield return null;
    }
}
