/*
 * Drives a patrolling enemy that hears and sees the player inside a sphere trigger whose radius is
 * set to the maximum hearing and view distance. Trigger callbacks raise suspicion flags and
 * restart a shared countdown, and Update turns those flags into navigation speed. goToGenerator
 * supplies the destination: the player's last recorded position while the countdown runs,
 * otherwise the current patrol waypoint. A coroutine started on entry samples the player's
 * distance every 0.1 s into range, which the catch and hearing tests read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class EnemyBehav : MonoBehaviour
{
    [SerializeField] private float maxDistanceChase;
    private NavMeshAgent pathfinder;
    private SphereCollider sphereCollider; //it's gonna be the hearing range

    private int numberOfWaypoints;
    private int indexOfPatrolWaypoint;
    [SerializeField] public GameObject patrolPath;
    [SerializeField] float walkingSpeed;
    [SerializeField] float alertSpeed;
    [SerializeField] float chasingSpeed;

    private Vector3 playerLastRecordedPosition;
    private Vector3 latestPlayerSightning;

    private bool heardSomething;
    private bool playerSpotted;
    private GameObject player;
    [SerializeField] private Transform Head;
    [SerializeField] private float TimeoutSuspicion;
    [SerializeField] private float hearingRangeRunningPlayer;
    [SerializeField] private float hearingRangeWalkingPlayer;
    [SerializeField] private float hearingRangeCrouchingPlayer;

    [SerializeField] private float fieldOfViewAngle;
    [SerializeField] private float maxHearingAndViewDistance;
    [SerializeField] private float catchPlayerRange;

    /// <summary>
    /// Suspicion countdown in seconds. Hearing or seeing the player sets it to TimeoutSuspicion,
    /// and once it runs out both flags clear and walking speed returns.
    /// </summary>
    private float Timer;

    float range;
    private QTETrigger TriggerQTE;
    IEnumerator coroutine;

    void Awake()
    {
        numberOfWaypoints = patrolPath.transform.childCount;
        indexOfPatrolWaypoint = 0;

        heardSomething = false;
        Timer = 0;
        sphereCollider = GetComponent<SphereCollider>();
        pathfinder = GetComponent<NavMeshAgent>();
        TriggerQTE = GetComponent<QTETrigger>();
        sphereCollider.radius = maxHearingAndViewDistance;
        pathfinder.speed = walkingSpeed;

        //range per il QTE
        player = GameObject.FindGameObjectWithTag("Player");
        // Starts at infinity so the catch and hearing distance tests fail until
        // CheckPlayerDistance has taken its first sample.
        range = Mathf.Infinity;

    }

    // Update is called once per frame
    void Update()
    {
        if (Timer > 0) {
            Timer -= Time.deltaTime;
        }
        else {
            heardSomething = false;
            playerSpotted = false;
            pathfinder.speed = walkingSpeed;
        }

        // Returning here keeps chasing speed from being lowered to alert speed when both flags are
        // set.
        if (playerSpotted)
        {
            pathfinder.speed = chasingSpeed;
            return;
        }

        if (heardSomething)
        {
            pathfinder.speed = alertSpeed;
        }
    }

    public Vector3 goToGenerator()
    {
        if (Timer > 0) return playerLastRecordedPosition;

        // Once the enemy is within 2 units, the index moves on but this call still returns the
        // waypoint just reached, and the next call returns the new one. With 3 waypoints the order
        // runs 0, 1, 2, then back to 0.
        Vector3 patrolWaypointPosition = patrolPath.gameObject.transform.GetChild(indexOfPatrolWaypoint).transform.position;
        float distance = Vector3.Distance(patrolWaypointPosition, transform.position);
        if (distance < 2.0f) {
            if (indexOfPatrolWaypoint == numberOfWaypoints - 1) {
                indexOfPatrolWaypoint = 0;
            } else {
                Debug.Log(indexOfPatrolWaypoint);
                indexOfPatrolWaypoint++;
                Debug.Log(indexOfPatrolWaypoint);
            }
        }
        return patrolWaypointPosition;
    }

    private void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            Debug.Log("Player in range");
            coroutine = CheckPlayerDistance();
            StartCoroutine(coroutine);
        }
    }

    IEnumerator CheckPlayerDistance()
    {
        while (true)
        {
            // range is refreshed only every 0.1 s, so between samples it can lag the player's
            // actual position.
            yield return new WaitForSeconds(0.1f);
            range = Vector3.Distance(player.transform.position, transform.position);
        }
        
    }

    private void OnTriggerExit(Collider other) {
        if (other.tag == "Player") {
            StopCoroutine(coroutine);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player") {
            if (range <= catchPlayerRange)
            {
                Debug.Log("quicktime");
                TriggerQTE.startQuickTimeEvent();
            }

            //cono di visione
            if (Vector3.Angle(player.transform.position - transform.position, transform.forward) < fieldOfViewAngle * 0.5f ) {
                // The player counts as in view when the angle from forward is under half the field
                // of view, for example 45 degrees either side for a 90 degree field. The ray from
                // Head must also reach the player.
                if (checkLineOfSight(player.transform)) {
                    playerSpotted = true;
                    Timer = TimeoutSuspicion;
                    playerLastRecordedPosition = player.transform.position;
                }
            }


            // Sentire il player
            PlayerController playerRunning = PlayerController.MyInstance;
            // Checks running, walking and crouch-walking in turn, each against its own range. The
            // first that matches sets heardSomething and restarts the countdown.
            if (playerRunning.IsRunning && range <= hearingRangeRunningPlayer) {
                heardSomething = true;
                Timer = TimeoutSuspicion;
                playerLastRecordedPosition = player.transform.position;
            } else {
                if (playerRunning.IsWalking && range <= hearingRangeWalkingPlayer) {
                    heardSomething = true;
                    Timer = TimeoutSuspicion;
                    playerLastRecordedPosition = player.transform.position;
                } else {
                    if(playerRunning.IsCrouchWalking && range <= hearingRangeCrouchingPlayer) {
                        heardSomething = true;
                        Timer = TimeoutSuspicion;
                        playerLastRecordedPosition = player.transform.position;
                    }
                }
            }

        }
        
    }

    private bool checkLineOfSight(Transform targhet) {
        RaycastHit detector;
        // Only the first collider on the ray counts, so any obstacle between Head and the target
        // hides it.
        Physics.Raycast(Head.position, targhet.position - Head.position, out detector);
        if(detector.transform.tag == "Player") {
            return true;
        } else {
            return false;
        }
    }
} 
