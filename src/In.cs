/*
 * Spawns one myPrefab at the world origin three seconds after the scene at build index 2 becomes
 * active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class In : MonoBehaviour
{
    public GameObject myPrefab;
    int i = 0;
    void Update()
    {
        
        if ((i == 0) && (SceneManager.GetActiveScene().buildIndex==2))
        {
           
            StartCoroutine("Pippo");
        }
    }
    IEnumerator Pippo ()
    {
        // Set before the first yield, so Update starts this coroutine only once.
        i = 1;
        yield return new WaitForSeconds(3);
        Instantiate(myPrefab, new Vector3(0f, 0f, 0f), Quaternion.identity);
        yield return null;
    }
}
