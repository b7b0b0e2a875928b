/*
 * Asset-based event channel: listeners register on the shared GameEvent, and each Raise method
 * calls the matching handler on every registered GameEventListener in list order.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class GameEvent : ScriptableObject
{
    public List<GameEventListener> listeners;

    /// <summary>
    /// Replaces the list with a new empty one; the other methods need listeners to be non-null.
    /// </summary>
    public void resetList()
    {
        listeners = new List<GameEventListener>();
    }

    public int GetListLength()
    {

        return listeners.Count;
    }

    public void RaiseInteract()
    {
        for (int i = 0; i < listeners.Count; i++)
            listeners[i].OnEventRaisedInteract();
    }

    public void RaiseInspection()
    {
        for (int i = 0; i < listeners.Count; i++)
            listeners[i].OnEventRaisedInspection();
    }

    public void RaisePlayerClose()
    {
        for (int i = 0; i < listeners.Count; i++)
            listeners[i].OnEventRaisedPlayerClose();
    }

    public void RaisePlayerFar()
    {
        for (int i = 0; i < listeners.Count; i++)
            listeners[i].OnEventRaisedPlayerFar();
    }

    public void RegisterListener(GameEventListener listener)
    {
        // Null and already-registered listeners are ignored, so each listener is called once per
        // raise.
        if (listener != null && !listeners.Contains(listener))
        {
            listeners.Add(listener);
        }

    }

    public void UnregisterListener(GameEventListener listener)
    {
        if (listeners.Contains(listener))
            listeners.Remove(listener);
    }

}
