/*
 * When the Player enters, it hides the ghost object and then deactivates its own object, so it
 * fires only once.
 */
using UnityEngine;

public class TutorialNemico1 : MonoBehaviour
{
    [SerializeField]
    private GameObject ghost;
    
   public void OnTriggerEnter(Collider other) {
       if(other.gameObject.tag == "Player") {
            ghost.SetActive(false);
            gameObject.SetActive(false);
       }  
   }
}
