/*
 * Moves a NavMeshAgent toward the point EnemyBehav.goToGenerator returns, asking again every 0.1
 * seconds, so a changing target is followed with at most that much delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;


[RequireComponent(typeof(EnemyBehav))]
public class Enemy : MonoBehaviour
{
    NavMeshAgent pathfinder;
    EnemyBehav enemyBehav;
    private Transform[] patrolPointsArray;

    void Start(){
        //Varie

        pathfinder = GetComponent<NavMeshAgent>();

        enemyBehav = GetComponent<EnemyBehav>();

        StartCoroutine(timedUpdatePathing());
    }

    IEnumerator timedUpdatePathing(){
        //Idle
        float timeToWait = 0.1f;

        // Runs until the coroutine is stopped with its object; each pass sets a new destination.
        while(true){
            //Patrolling
            Vector3 dest = enemyBehav.goToGenerator();
            pathfinder.SetDestination(dest);
            yield return new WaitForSeconds(timeToWait);
        }
    }

}
