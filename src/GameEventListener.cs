/*
 * Receiver for GameEvent raises: each OnEventRaised method invokes its matching UnityEvent, for
 * interaction, inspection, and the player coming close or moving away.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameEventListener : MonoBehaviour
{
    public GameEvent Event;
    public UnityEvent responseInteract;
    public UnityEvent responseInspection;
    public UnityEvent responsePlayerClose;
    public UnityEvent responsePlayerFar;

    private void OnDisable()
    {
        
    }

    public void OnEventRaisedInteract()
    {
        responseInteract.Invoke();
    }

    public void OnEventRaisedInspection()
    {
        responseInspection.Invoke();
    }

    public void OnEventRaisedPlayerClose()
    {
        responsePlayerClose.Invoke();
    }

    public void OnEventRaisedPlayerFar()
    {
        responsePlayerFar.Invoke();
    }

}
