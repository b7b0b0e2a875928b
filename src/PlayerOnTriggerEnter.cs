using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Exposes an inspector event that fires when an object tagged Player enters this trigger.
/// </summary>
public class PlayerOnTriggerEnter : MonoBehaviour
{
    public UnityEvent playerEnterOnTrigger; //punto di domanda eventi quando si e' dentro ad un trigger
                                                   
    // evento triggerato se il collider del player collide nel trigger - alza il segnale di trigger
    private void OnTriggerEnter(Collider other)
    {
        // Only colliders tagged "Player" fire the event.
        if (other.tag == "Player")
        {
            playerEnterOnTrigger.Invoke();
        }
    }
}
