/*
 * Tutorial scripted enemy encounter. startCutscene activates the pre-placed enemy on the given
 * patrol path and runs movePlayer. movePlayer locks player control, makes the enemy's collider
 * solid and turns off its QTETrigger. It then slides the player to a marker, binds the player to
 * the tutorial timeline and plays it. After a fixed 13 seconds it hands control back and turns the
 * enemy's trigger and QTE back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialNemico2 : MonoBehaviour {

    [SerializeField]
    private GameObject enemyPrefab;

    [SerializeField]
    private Transform spawnEnemyCheckpoint;

    [SerializeField]
    private Transform movePlayerHere;

    [SerializeField]
    private GameObject enemyPath;

    [SerializeField]
    private GameObject startTimelineTutorial;

    [SerializeField]
    private GameObject enemy;

    private GameObject player; 

    /// <summary>
    /// Activates the existing enemy and gives it the patrol path; no new object is created here.
    /// </summary>
    private void spawnEnemy() {
        enemy.SetActive(true);
        // basic ghost path
        enemy.GetComponent<EnemyBehav>().enabled = true;
        enemy.GetComponent<EnemyBehav>().patrolPath = enemyPath;
    }

    public void startCutscene() {
        player = GameObject.FindGameObjectWithTag("Player");
        // StartCoroutine runs movePlayer up to its first yield before spawnEnemy, so the collider
        // and QTETrigger are already set when the enemy becomes active.
        StartCoroutine(movePlayer());
        spawnEnemy();
    }

    private IEnumerator movePlayer() {
        player.GetComponent<PlayerController>().enabled = false;

        // A solid collider with the QTE trigger off lets the enemy appear during the cutscene
        // without starting a QTE encounter.
        enemy.gameObject.GetComponent<Collider>().isTrigger = false;
        enemy.GetComponent<QTETrigger>().enabled = false;
        yield return new WaitForSeconds(2f);

        // Each step moves 0.5 percent of the remaining distance, such as 0.05 units when 10 away,
        // so the player slows while approaching and stops once within 1.5 units.
        while(Vector3.Distance(movePlayerHere.position, player.transform.position)>= 1.5f) {
            player.transform.position = Vector3.Lerp(player.transform.position, movePlayerHere.position, 0.005f);
            yield return new WaitForSeconds(0.01f);
        }


        // Every output track named "Animation Track" is bound to the player, so the timeline
        // animates the live player object.
        foreach (var track in startTimelineTutorial.GetComponent<UnityEngine.Playables.PlayableDirector>().playableAsset.outputs)
        {
            if (track.streamName == "Animation Track")
                startTimelineTutorial.GetComponent<UnityEngine.Playables.PlayableDirector>().SetGenericBinding(track.sourceObject, player);
        }

        startTimelineTutorial.GetComponent<UnityEngine.Playables.PlayableDirector>().Play();

        // The wait is a fixed 13 seconds and is not taken from the timeline's length.
        yield return new WaitForSeconds(13f);

        player.GetComponent<PlayerController>().enabled = true;

        enemy.gameObject.GetComponent<Collider>().isTrigger = true;
        enemy.GetComponent<CapsuleCollider>().enabled = true;
        enemy.GetComponent<QTETrigger>().enabled = true;
        
        yield return null;
    }   

}
