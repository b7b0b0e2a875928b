using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//This script handle the look at behaviour that rotate the player
//towards a point. No event are handled because it's used as an object in the
//scene and not as a dialogue

public class LookAt : MonoBehaviour
{
    [SerializeField]
    private int timeToLook = 2;
    [SerializeField]
    private float rotationSpeed = 0.5f;
    [SerializeField]
    private Transform target;
    [SerializeField]
    private GameObject player;
    [SerializeField]
    private bool disableAtEnd;
    [SerializeField]
    private bool isTrigger = true;
    private GameObject pCamera;
   /// <summary>
   /// Non-trigger instances turn the player at scene start; trigger instances wait for the player
   /// to enter.
   /// </summary>
   private void Start(){
       if(!isTrigger)
        StartCoroutine(look());
   }


    private IEnumerator look(){
        // If no player was assigned, the object tagged Player is used, or else the first child of
        // QTEModels.
        if(!player){
            player = GameObject.FindGameObjectWithTag("Player");
            if(!player)
                player = GameObject.Find("QTEModels").transform.GetChild(0).gameObject;
        }

        // The player's first child is treated as the camera.
        pCamera = player.transform.GetChild(0).gameObject;

        // At most timeToLook*100 steps about 0.01 s apart, e.g. 2 gives 200 steps.
        float startSpeed = rotationSpeed;
        for(int i = 0; i < timeToLook * 100; i++){
            //Rotazione personaggio
            Quaternion originalLookRotation = Quaternion.LookRotation(target.position - player.transform.position);
            Quaternion lastRotation = player.transform.rotation;
            player.transform.rotation = Quaternion.Slerp(player.transform.rotation, originalLookRotation, rotationSpeed * Time.deltaTime);                
            // Keeps only the y and w parts so the body turns only around the vertical axis.
            player.transform.rotation = new Quaternion(0f, player.transform.rotation.y, 0f, player.transform.rotation.w);
            
            //Rotazione camera
            Vector3 tarDir = target.position - pCamera.transform.position;
            pCamera.transform.rotation = Quaternion.LookRotation(Vector3.RotateTowards (pCamera.transform.forward, tarDir, rotationSpeed * Time.deltaTime, 0));
            
            //Velocità incrementale di rotazione
            rotationSpeed *= 1.1f;

            //Se non cambia lo frenatura giusta, quindi sta nel target (non sfasiamento)
            if(lastRotation == player.transform.rotation)
                break;
            // Speed grows by 10% each step and is reset after the loop, so every run starts alike.
            // The loop ends early once the body rotation stops changing.
            yield return new WaitForSeconds(0.01f);
        }
        rotationSpeed = startSpeed;
        
        // Disables this component only; the coroutine itself still runs to its end.
        if(disableAtEnd)
        GetComponent<LookAt>().enabled = false;
        yield return null;
    }
   private void OnTriggerEnter(Collider other) {
       if(other.tag == "Player"){
           player = other.gameObject;
           StartCoroutine(look());
       }
   }
   
   public void setIsTrigger(bool x) {
       isTrigger = x;
   }
}
