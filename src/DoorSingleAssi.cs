using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Door that swings around its "DoorSinglePivot" child. Opening and closing run as coroutines. An
/// "Enemy"-tagged collider staying in the trigger within openDoorRange also opens it.
/// </summary>
public class DoorSingleAssi : EnvironmentObject
{
    [SerializeField]
    private float rotationDegreesPerSecond = 70f;   
    
    [SerializeField]
    private float rotationDegreesAmount = 120f;

    [SerializeField]
    private float openDegree = 65f;

    /// <summary>
    /// Stays true until the first denied attempt, so inventory.DoorAsse runs at most once per door
    /// instance.
    /// </summary>
    private bool FirstLookAsse = true;

    /// <summary>
    /// Set audio for locked door
    /// </summary>
    [SerializeField]
    private AudioSource lockedDoorNoise;

    // pivot della porta
    private Transform pivot;

    // stato della porta
    private bool open;

    // gradi di rotazione
    private float totalRotation;

    private Coroutine portaCoroutine;

    private GameObject Enemy;
    private float range;
    private IEnumerator coroutine;
    [SerializeField]
    private float openDoorRange = 5f;


    /// <summary>
    /// The door needs a child named "DoorSinglePivot". Without it pivot is null and reading its
    /// angle throws.
    /// </summary>
    protected override void Awake ()
    {
        // From parent class EnvironmentObject
        base.Awake ();

        // Set pivot point for door opening
        pivot = this.gameObject.transform.Find ("DoorSinglePivot");

        // Check if door has to be open at the beginning
        if (pivot.localEulerAngles.y > 0)
        {
            // Only a positive local Y angle seeds totalRotation; otherwise it stays 0 and the door
            // starts closed.
            totalRotation = pivot.localEulerAngles.y;
        }
        // A starting angle above openDegree marks the door open, e.g. 90 > 65. An angle of 40
        // still counts as closed even though it is rotated.
        if (totalRotation > openDegree)
        {
            open = true;
        }
        // set locked door sound
        lockedDoorNoise = GetComponent<AudioSource> ();       
    }

    private void Update()
    {

    }

    public override bool IsInspectable()
    {
        return false;
    }

    /// <summary>
    /// Open the door
    /// </summary>
    protected override void ExecuteOwnAction()
    {

        if (enabled)
        {
            if (portaCoroutine != null)
            {
                // Stopping the running swing first keeps an opening and a closing from turning the
                // pivot at once. A reversal continues from the current totalRotation.
                StopCoroutine(portaCoroutine);
            }

            // open flips at once, before the motion ends, so a second action mid-swing reverses
            // direction.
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

    /// <summary>
    /// Action when the player tries to open the door but it is locked
    /// </summary>
    protected override void ActionDenied()
    {
        // Sound for locked doors
        if (PlayerPrefs.GetInt("sound") > 0)
        {
            // The locked sound follows the "volumeMusic" preference and plays only while "sound"
            // is positive.
            this.lockedDoorNoise.volume = PlayerPrefs.GetFloat("volumeMusic");
            this.lockedDoorNoise.Play();
        }

        if (FirstLookAsse == true)
        {
            // Only an object named exactly "EnigmaDoor" calls inventory.DoorAsse.
            if(this.name == "EnigmaDoor")
            {
                inventory.DoorAsse();
            }
            FirstLookAsse = false;
        }
    }

   
    /// <summary>
    /// Coroutine to open a door through time
    /// </summary>
    /// <returns></returns>
    public IEnumerator Opening()
    {
        // The swing reads the world yaw and rebuilds rotation around world up from it alone, so
        // any X or Z tilt on the pivot is dropped.
        float yRot = pivot.rotation.eulerAngles.y;
        // Each step adds deltaTime * speed to both angle and total. At 70°/s to 120° the swing
        // takes about 1.7 s, and the last step can pass 120 by up to one step.
        while (totalRotation < rotationDegreesAmount)
        {
            // Remember rotation actual rotation
            yRot = pivot.rotation.eulerAngles.y;

            // Rotate door arround pivot point
            pivot.rotation = Quaternion.AngleAxis (yRot
                + Time.deltaTime * rotationDegreesPerSecond, Vector3.up);
            
            // Calculate rotation in degrees
            totalRotation += Time.deltaTime * rotationDegreesPerSecond;
            
            // Wait a step to continue
            yield return new WaitForSeconds (0.01f);
        }
        
        // Mark the door as open
        open = true;
        // Clearing the handle lets ExecuteOwnActionB start a new opening.
        portaCoroutine = null;
    }

    public IEnumerator Closing()
    {
        // information of actual rotation
        float yRot = pivot.rotation.eulerAngles.y;
        // Stops once totalRotation reaches 0 or below, possibly one step past it.
        while (totalRotation > 0)
        {
            // Remember rotation actual rotation
            yRot = pivot.rotation.eulerAngles.y;

            // Rotate door arround pivot point
            pivot.rotation = Quaternion.AngleAxis(yRot
                - Time.deltaTime * rotationDegreesPerSecond, Vector3.up);
            // Calculate rotation in degrees
            totalRotation -= Time.deltaTime * rotationDegreesPerSecond;

            // Wait a step to continue
            yield return new WaitForSeconds(0.01f);
        }

        // Mark the door as closed
        open = false;
        portaCoroutine = null;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Every trigger entry resets the range to 5, so an inspector value holds only until the
        // first entry.
        openDoorRange = 5;

        if (other.tag == "Enemy")
        {
            Enemy = other.gameObject;
            Debug.Log("Enemy in range");
            // Infinity keeps OnTriggerStay from opening before the first distance sample arrives
            // 0.1 s later.
            range = Mathf.Infinity;
            // Only one polling coroutine runs; a newly entering enemy replaces the tracked Enemy.
            if (coroutine != null) StopCoroutine(coroutine);
            coroutine = CheckEnemyDistance();
            StartCoroutine(coroutine);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Enemy")
        {
            StopCoroutine(coroutine);
        }
    }
    IEnumerator CheckEnemyDistance()
    {
        // Samples every 0.1 s until stopped by OnTriggerExit or a new entry.
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            range = Vector3.Distance(Enemy.transform.position, this.transform.position);
            Debug.Log("range:" + range);

        }
    }
    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Enemy")
        {
            // Uses the last sample, so it can lag up to 0.1 s behind the enemy.
            if (range <= openDoorRange)
            {
                Debug.Log("apertura");
                ExecuteOwnActionB();
            }

        }
    }
    /// <summary>
    /// Enemy-driven variant. It only opens, never closes, and does nothing while any door coroutine
    /// is running.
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
