using System.Collections;
using UnityEngine;

/// <summary>
/// The skybox "_Rotation" is set to an absolute Time.time * skyboxspeed, e.g. speed 2 after 30 s
/// gives 60. It freezes while timeScale is 0.
/// </summary>
public class SkyboxRotate : MonoBehaviour
{
    public float skyboxspeed;

    [SerializeField]
    private GameObject prince;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // the code below aims to make the skybox rotating during the game
        //
        // alternatively for each frame the rotation on X axis of the skybox is increased by 
        // the time it took from the last frame multiplied for a float variable (the speed in input)
        RenderSettings.skybox.SetFloat("_Rotation", Time.time * skyboxspeed);
        // easter egg per far arrivare il principe dal cielo
        if (Input.GetKey((KeyCode.F10)) && Input.GetKeyDown((KeyCode.F11)))
        {
            // F10 must be held when F11 goes down; each such press toggles prince.
            Debug.Log("EntroEGG");
            StartCoroutine("EasterEgg");
        }
    }

    /// <summary>
    /// Easter egg per far spawnare il principe dal cielo.
    /// </summary>
    /// <returns></returns>
    private IEnumerator EasterEgg()
    {
        // semplicemente setto l'obj presente attivazione e disattivazione. nel caso fosse attivo lo disattiva e viceversa.
        if (!prince.activeSelf)
        {
            prince.SetActive(true);
        }
        else
        {
            prince.SetActive(false);
        }

        yield return null;
    }

}
