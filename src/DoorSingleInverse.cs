/*
 * Animates a single door that opens toward positive yaw using coroutines, and plays its locked,
 * open and close sounds. A player interaction toggles the swing. When the required item is
 * missing, it plays the locked sound and shows a one-time message and inventory hint for two named
 * doors. An Enemy-tagged collider within range opens the door through ExecuteOwnActionB. Opening
 * and Closing share totalRotation, so reversing mid-swing continues from the current angle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoorSingleInverse : EnvironmentObject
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
    [SerializeField] private float openDoorRange = 5f;

    private Transform pivot;
    private bool open;
    private float totalRotation;
    private Coroutine portaCoroutine;



    protected override void Awake()
    {
        base.Awake();
        pivot = gameObject.transform.Find("DoorSinglePivot");

        // A positive local yaw is the angle already opened; for example, 90 exceeds the openDegree
        // of 65, so the door starts open.
        if (pivot.localEulerAngles.y > 0)
        {
            totalRotation = pivot.localEulerAngles.y;
        }

        if (totalRotation > openDegree)
        {
            open = true;
        }

        // The first three AudioSource components, in order, are the locked, opening and closing
        // sounds.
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
    protected override void ExecuteOwnAction()
    {
        // Any permitted interaction clears the prompt text before toggling the door.
        text.text = "";
        if (enabled)
        {

            // Stopping the current swing first keeps only one coroutine rotating the pivot.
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
        // The locked sound plays only when the sound preference is above 0, and it uses the music
        // volume preference.
        if (PlayerPrefs.GetInt("sound") > 0)
        {
            lockedDoorNoise.volume = PlayerPrefs.GetFloat("volumeMusic");
            lockedDoorNoise.Play();
        }
        // Each named door triggers its inventory hint and message only on its first denial.
        if (FirstLookAsse && name == "EnigmaDoor")
        {

            inventory = FindObjectOfType<PlayerInventory>();
            inventory.DoorAsse();
            FirstLookAsse = false;
            text.text = "Porta sbarrata";
        }
        if (FirstLookTorch && name == "WoodenDoorFancyEnigma")
        {

            inventory = FindObjectOfType<PlayerInventory>();
            inventory.DoorTorch();
            FirstLookTorch = false;
            
            text.text = "Porta bloccata";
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
            // Each step adds deltaTime times the speed to both the yaw and the total; at 70
            // degrees per second and a 0.02 s frame, that is 1.4 degrees.
            pivot.rotation = Quaternion.AngleAxis(rot + (Time.deltaTime * rotationDegreesPerSecond), Vector3.up);
            totalRotation += (Time.deltaTime * rotationDegreesPerSecond);
            yield return new WaitForSeconds(.01f);
        }

        open = true;
        portaCoroutine = null;

        // Reached only when the loop finishes, so an interrupted opening does not count as the
        // first one.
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
            pivot.rotation = Quaternion.AngleAxis(rot - (Time.deltaTime * rotationDegreesPerSecond), Vector3.up);
            totalRotation -= (Time.deltaTime * rotationDegreesPerSecond);
            yield return new WaitForSeconds(.01f);
        }
        // The closing sound waits until the door has fully shut.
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
        // Every collider that enters resets the range to 5, which overrides the inspector value.
        openDoorRange = 5;
        if (other.tag == "Enemy")
        {
            Enemy = other.gameObject;
            Debug.Log("Enemy in range");
            // Infinity keeps OnTriggerStay from opening the door until the first distance sample
            // arrives.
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

    IEnumerator CheckEnemyDistance()
    {
        while (true)
        {
            // The wait comes first, so a new sampler reports its first distance after 0.1 s.
            yield return new WaitForSeconds(.1f);
            range = Vector3.Distance(Enemy.transform.position, this.transform.position);
            Debug.Log("range:" + range);
        }
    }

    void OnTriggerStay(Collider other)
    {
        // Runs on each physics step during an overlap; ExecuteOwnActionB refuses while a swing
        // runs or the door is open.
        if (other.tag == "Enemy" && range <= openDoorRange)
        {
            
            Debug.Log("apertura");
            ExecuteOwnActionB();

        }
    }

    /// <summary>
    /// Opens only if closed and no swing is running.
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
