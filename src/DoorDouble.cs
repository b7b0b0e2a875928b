/*
 * Animates a double door whose two leaves swing in opposite yaw directions, each swing run by a
 * coroutine. A player interaction toggles the door through ExecuteOwnAction. An Enemy-tagged
 * collider in the trigger starts a distance sampler, and once the enemy is close enough
 * OnTriggerStay opens the door through ExecuteOwnActionB, which never closes it. Opening and
 * Closing share the per-leaf totals, so a swing that is stopped and reversed resumes from the
 * angle already reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class DoorDouble : EnvironmentObject
{

    /// <summary>
    /// Swaps which child pivot is treated as pivotDx and which as pivotSx, which mirrors the leaf
    /// that turns toward positive yaw.
    /// </summary>
    [SerializeField] private bool inverseRotation;
    [SerializeField] private float rotationDegreesPerSecond = 70;
    [SerializeField] private float rotationDegreesAmount = 120;
    [SerializeField] private float openDegree = 65;
    /// <summary>
    /// OnTriggerStay opens the door when the sampled enemy distance is at or below this value.
    /// </summary>
    [SerializeField] private float openDoorRange = 5f;

    private Transform pivotDx;
    private Transform pivotSx;
    private bool open;
    /// <summary>
    /// Degrees each leaf has turned away from closed; Opening raises them toward
    /// rotationDegreesAmount and Closing lowers them toward 0.
    /// </summary>
    private float totalRotationSx;
    private float totalRotationDx;
    private Coroutine portaCoroutine;
    private GameObject Enemy;
    private float range;


    protected override void Awake()
    {
        base.Awake();
        if (inverseRotation)
        {
            pivotDx = gameObject.transform.Find("DoorSinglePivot_Left");
            pivotSx = gameObject.transform.Find("DoorSinglePivot_Right");
        }
        else
        {
            pivotDx = gameObject.transform.Find("DoorSinglePivot_Right");
            pivotSx = gameObject.transform.Find("DoorSinglePivot_Left");
        }

        // Euler angles read back in the range 0 to 360; the left leaf opens toward negative angles,
        // so its rotation so far is 360 minus its angle.
        if (pivotDx.localEulerAngles.y > 0)
        {
            totalRotationDx = pivotDx.localEulerAngles.y;
        }


        if (pivotSx.localEulerAngles.y > 0)
        {
            totalRotationSx = 360 - pivotSx.localEulerAngles.y;
        }

        // Either leaf past openDegree makes the door start open; for example, pivotSx at yaw 280
        // gives 80, which exceeds 65.
        if (totalRotationSx > openDegree || totalRotationDx > openDegree)
        {
            open = true;
        }
    }


    private void Update()
    {
        
    }


    public override bool IsInspectable()
    {
        return false;
    }
    /// <summary>
    /// Any running swing is stopped first so that two coroutines never turn the leaves at once;
    /// then the flag flips and the opposite swing starts from the current totals.
    /// </summary>
    protected override void ExecuteOwnAction()
    {
        if (enabled)
        {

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
        
    }

    public IEnumerator Opening()
    {

        float rotDx = pivotDx.rotation.eulerAngles.y;
        float rotSx = pivotSx.rotation.eulerAngles.y;

        // Each pass moves one leaf and waits, then moves the other and waits, so the leaves
        // alternate. At 70 degrees per second and a 0.02 s frame, each step adds 1.4 degrees,
        // which is about 86 steps per leaf for 120 degrees, and the last step may overshoot.
        while (totalRotationDx < rotationDegreesAmount || totalRotationSx < rotationDegreesAmount)
        {

            if (totalRotationDx < rotationDegreesAmount)
            {
                rotDx = pivotDx.rotation.eulerAngles.y;
                // The pivot's world rotation is rebuilt as a pure turn about world up, so only its
                // yaw is carried forward.
                pivotDx.rotation = Quaternion.AngleAxis(rotDx + (Time.deltaTime * rotationDegreesPerSecond), Vector3.up);
                totalRotationDx = totalRotationDx + (Time.deltaTime * rotationDegreesPerSecond);
                
                yield return new WaitForSeconds(.01f);
            }
            if (totalRotationSx < rotationDegreesAmount)
            {
                rotSx = pivotSx.rotation.eulerAngles.y;
                // The second leaf turns toward negative yaw by the same amount, while its total
                // still grows positively.
                pivotSx.rotation = Quaternion.AngleAxis(rotSx + (-1f * (Time.deltaTime * rotationDegreesPerSecond)), Vector3.up);
                totalRotationSx = totalRotationSx + (Time.deltaTime * rotationDegreesPerSecond);
                
                yield return new WaitForSeconds(.01f);
            }
            
        }

        open = true;
        portaCoroutine = null;
    }
    public IEnumerator Closing()
    {

        float rotDx = pivotDx.rotation.eulerAngles.y;
        float rotSx = pivotSx.rotation.eulerAngles.y;

        // Runs until both totals are at or below zero; the last step can leave a total slightly
        // negative.
        while (totalRotationDx > 0f || totalRotationSx > 0f)
        {
            if (totalRotationDx > 0f)
            {
                rotDx = pivotDx.rotation.eulerAngles.y;
                pivotDx.rotation = Quaternion.AngleAxis(rotDx - (Time.deltaTime * rotationDegreesPerSecond), Vector3.up);
                totalRotationDx -= (Time.deltaTime * rotationDegreesPerSecond);
               

                yield return new WaitForSeconds(.01f);
            }
            if (totalRotationSx > 0f)
            {
                rotSx = pivotSx.rotation.eulerAngles.y;
                pivotSx.rotation = Quaternion.AngleAxis(rotSx - (-1f * (Time.deltaTime * rotationDegreesPerSecond)), Vector3.up);
                totalRotationSx -= (Time.deltaTime * rotationDegreesPerSecond);
               

                yield return new WaitForSeconds(.01f);
            }
            
            
        }

        open = false;
        portaCoroutine = null;
    }

    void OnTriggerEnter(Collider other)
    {
        // Any collider that enters, tagged or not, resets the range to 5, which overrides the
        // inspector value.
        openDoorRange = 5;
        if (other.tag == "Enemy")
        {
            Enemy = other.gameObject;
            Debug.Log("Enemy in range");
            // Infinity stops OnTriggerStay from opening the door until the first distance sample
            // arrives.
            range = Mathf.Infinity;
            // Restarting the sampler keeps only one distance loop alive and points it at the
            // newest enemy.
            if (coroutine != null) StopCoroutine(coroutine);
            coroutine = CheckEnemyDistance();
            StartCoroutine(coroutine);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Enemy")
        {
            // Each entry stops the check before it, so only the most recent one runs.
            StopCoroutine(coroutine);
        }
    }

    IEnumerator coroutine;
    /// <summary>
    /// Samples the distance to the stored enemy every 0.1 s, waiting before the first sample, until
    /// something stops it.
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
        // Fires on every physics step while an enemy overlaps; repeated calls do nothing once a
        // swing runs or the door is open.
        if (other.tag == "Enemy" && range <= openDoorRange)
        {
            
            Debug.Log("apertura");
            ExecuteOwnActionB();

        }
    }

    /// <summary>
    /// Opens only if closed and no swing is running; portaCoroutine is cleared when a swing ends.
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
