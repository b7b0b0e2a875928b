/*
 * Animates a single hinged door with coroutines, plays its locked, open and close sounds, and
 * keeps a door prompt in step with its state. A player interaction toggles the door through
 * ExecuteOwnAction. When the required item is missing, ActionDenied plays the locked sound and
 * fires one-time inventory hints for two specially named doors. An Enemy-tagged collider starts a
 * distance sampler, and once the enemy is within range OnTriggerStay opens the door through
 * ExecuteOwnActionB. Opening and Closing share totalRotation, so a reversed swing resumes from the
 * angle it has reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Single door with three sounds and door text that tracks its state through doorTextState.
/// </summary>
public class DoorSingle : EnvironmentObject
{
    [SerializeField] private float rotationDegreesPerSecond = 70;
    [SerializeField] private float rotationDegreesAmount = 120;
    [SerializeField] private float openDegree = 65;
    public AudioSource[] sounds;
    private AudioSource openDoorNoise;
    private AudioSource closeDoorNoise;
    private AudioSource lockedDoorNoise;
    private bool FirstLookAsse = true;
    private bool FirstLookTorch = true;
    private bool FirstLookOpen = true;
    [SerializeField] Text doorText;
    [SerializeField] private float openDoorRange = 5f;
    private Text saveText;





    /// <summary>
    /// Holds 0, 1 or 2 as read by ResumeText; ActionDenied sets 1 and ExecuteOwnAction sets 2.
    /// </summary>
    int doorTextState;

    private Transform pivot;
    private bool open;
    private float totalRotation;
    private Coroutine portaCoroutine;



    protected override void Awake()
    {
        base.Awake();
        pivot = gameObject.transform.Find("DoorSinglePivot");

        if (pivot.localEulerAngles.y > 0)
        {
            totalRotation = 360 - pivot.localEulerAngles.y; // it opens toward negative angles
        }

        if (totalRotation > openDegree)
        {
            open = true;
        }

        // Component order decides the roles: the first AudioSource is the locked sound, the second
        // the opening sound and the third the closing sound, so the object needs at least three.
        sounds = GetComponents<AudioSource>();
        lockedDoorNoise = sounds[0];
        openDoorNoise = sounds[1];
        closeDoorNoise = sounds[2];
    }


    private void Update()
    {
        
    }


    public override bool IsInspectable()
    {
        return false;
    }
    public bool DoorIsOpen()
    {
        return open;
    }

    /// <summary>
    /// Restores the door text from doorTextState: 0 is the first prompt, 1 locked, 2 blank.
    /// </summary>
    public void ResumeText()
    {
        if (doorTextState == 0)
        {
            doorText.text = "[E] Prova ad aprire";
        }
        if (doorTextState == 1)
        {
            doorText.text = "Porta bloccata";
        }
        if (doorTextState == 2)
        {
            doorText.text = "";
        }

    }
    /// <summary>
    /// Any successful interaction sets doorTextState to 2, so ResumeText shows empty text from then
    /// on.
    /// </summary>
    protected override void ExecuteOwnAction()
    {
        doorTextState = 2;
        // Clears the base-class text, while doorText keeps whatever ResumeText last wrote.
        text.text = "";
        if (enabled)
        {

            // Stopping the running swing before starting the other one keeps a single coroutine
            // turning the pivot.
            if (portaCoroutine != null)
            {
                StopCoroutine(portaCoroutine);
            }

            if (open)
            {
                open = false;
                portaCoroutine = StartCoroutine(Closing());
            }
            else
            {
                open = true;
                portaCoroutine = StartCoroutine(Opening());
            }
        }
    }

    protected override void ActionDenied()
    {
        // Sounds play only when the sound preference is above 0, and they use the music volume
        // preference.
        if (PlayerPrefs.GetInt("sound") > 0)
        {
            lockedDoorNoise.volume = PlayerPrefs.GetFloat("volumeMusic");
            lockedDoorNoise.Play();
        }
        // Each named door fires its inventory hint only on its first denial; the flag blocks any
        // repeat.
        if (FirstLookAsse && name == "EnigmaDoor")
        {

            inventory = FindObjectOfType<PlayerInventory>();
            inventory.DoorAsse();
            FirstLookAsse = false;
        }
        if (FirstLookTorch && name == "WoodenDoorFancyEnigma")
        {

            inventory = FindObjectOfType<PlayerInventory>();
            inventory.DoorTorch();
            FirstLookTorch = false;
            
            text.text = "Porta bloccata";
            doorTextState = 1;
        }
    }

    public IEnumerator Opening()
    {

        float rot = pivot.rotation.eulerAngles.y;

        if (PlayerPrefs.GetInt("sound") > 0)
        {
            openDoorNoise.volume = PlayerPrefs.GetFloat("volumeMusic");
            openDoorNoise.Play();
        }

        while (totalRotation < rotationDegreesAmount)
        {
            rot = pivot.rotation.eulerAngles.y;
            // Opening turns the pivot toward negative yaw while totalRotation counts upward; for
            // example, a 0.02 s frame adds 1.4 degrees at 70 degrees per second.
            pivot.rotation = Quaternion.AngleAxis(rot - (Time.deltaTime * rotationDegreesPerSecond), Vector3.up);
            totalRotation += (Time.deltaTime * rotationDegreesPerSecond);
            yield return new WaitForSeconds(.01f);
        }

        open = true;
        portaCoroutine = null;

        // Runs only after the loop completes, so an interrupted swing never reaches it; the torch
        // hint is stopped once, on the first full opening.
        if (this.name == "WoodenDoorFancyEnigma" && FirstLookOpen)
        {
            inventory = FindObjectOfType<PlayerInventory>();
            inventory.StopOpenIndizioTorch();
            FirstLookOpen = false;
        }
    }
    public IEnumerator Closing()
    {
        float rot = pivot.rotation.eulerAngles.y;

        while (totalRotation > 0f)
        {
            rot = pivot.rotation.eulerAngles.y;
            pivot.rotation = Quaternion.AngleAxis(rot + (Time.deltaTime * rotationDegreesPerSecond), Vector3.up);
            totalRotation -= (Time.deltaTime * rotationDegreesPerSecond);
            yield return new WaitForSeconds(.01f);
        }
        // The closing sound plays only after the door has fully shut, whereas the opening sound
        // plays at the start of its swing.
        if (PlayerPrefs.GetInt("sound") > 0)
        {
            closeDoorNoise.volume = PlayerPrefs.GetFloat("volumeMusic");
            closeDoorNoise.Play();
        }

        open = false;
        portaCoroutine = null;
    }
    void OnTriggerEnter(Collider other)
    {
        // Every collider that enters resets the trigger range to 5, which overrides the inspector
        // value.
        openDoorRange = 5;
        if (other.tag == "Enemy")
        {
            Enemy = other.gameObject;
            Debug.Log("Enemy in range");
            // Infinity blocks OnTriggerStay from opening the door until the first sample, taken
            // 0.1 s later.
            range = Mathf.Infinity;
            if (coroutine != null) StopCoroutine(coroutine);
            coroutine = CheckEnemyDistance();
            StartCoroutine(coroutine);
            
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Enemy")
        {
            StopCoroutine(coroutine);
        }
    }
    IEnumerator coroutine;
    GameObject Enemy;
    float range;

    /// <summary>
    /// Updates range every 0.1 s from the stored enemy until OnTriggerExit or the next entry stops
    /// it.
    /// </summary>
    IEnumerator CheckEnemyDistance()
    {
        while (true)
        {
            yield return new WaitForSeconds(.1f);
            range = Vector3.Distance(Enemy.transform.position, this.transform.position);
            Debug.Log("range:" + range);
        }
    }

    void OnTriggerStay(Collider other)
    {
        // Called on each physics step during an overlap; repeated calls do nothing once a swing is
        // running or the door is open.
        if (other.tag == "Enemy" && range <= openDoorRange)
        {
            
            Debug.Log("apertura");
            ExecuteOwnActionB();

        }
    }

    /// <summary>
    /// Enemy-driven opening; it never closes the door and works only while no swing is running.
    /// </summary>
    public void ExecuteOwnActionB()
    {
        if (enabled)
        {
            if (portaCoroutine == null)
            {
                if (!open)
                {
                    open = true;
                    portaCoroutine = StartCoroutine(Opening());
                }
            }   
        }
    }
}
