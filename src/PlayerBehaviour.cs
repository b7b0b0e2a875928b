using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends interaction and inspection events, and aims a raycast only while the player is inside at
/// least one Interactable trigger.
/// </summary>
public class PlayerBehaviour : MonoBehaviour
{
    [SerializeField] private GameObject interactWith; //localmente al player, l'oggetto collidato con cui interagire

    [SerializeField] private GameEvent interactionManager; //riferimento per generare gli eventi
    private Ray ray; //dichiaro la struttura Ray
    private RaycastHit hit; //dichiaro la struttura RaycastHit
    [SerializeField] private LayerMask mask; //layer dei solo oggetti interagibili

    Coroutine coroutine; //dichiarazione per la coroutine

    [SerializeField] private List<GameObject> triggerList = new List<GameObject>(); //creo una lista di oggetti con trigger

    // Update is called once per frame - void() eseguita ad ogni frame
    private void Update()
    {
        // Both keys are parsed from PlayerPrefs every frame, so rebinding applies without a
        // restart.
        KeyCode kcIspezione = (KeyCode)Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Ispezione"));
        if (Input.GetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode),PlayerPrefs.GetString("Interazione")))) //se l'utente preme il tasto di interazione
        {
            interactionManager.RaiseInteract(); //alza il segnale di interazione
        }

        if (Input.GetKeyDown(kcIspezione)) //se l'utente preme il tasto di ispezione
        {
            interactionManager.RaiseInspection(); //alza il segnale di ispezione
        }

        //controllo se gli oggetti nella lista sono ancora attivi (abbiamo il player dentro al loro collider)
        for (int i = 0; i < triggerList.Count; i++)
        {
            //se non lo sono li removo dalla lista
            if (triggerList[i].activeInHierarchy == false)
            {
                // Inactive objects count as left, because a disabled object never sends
                // OnTriggerExit.
                RemoveAndDeactivate(triggerList[i]);
            }
        }
    }

    //raycast center activation
    IEnumerator ActivateRaycast()
    {
        // Runs once per frame until it is stopped by RemoveAndDeactivate.
        while (true)
        {
            // The ray goes through the screen centre, so the crosshair decides the target.
            ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2));
            if (Physics.Raycast(ray, out hit, 4.5f, mask)) //se il raggio ha colpito qualcosa entro 4.5
            {
                // The previous target is unsubscribed before a new one is registered, so only the
                // object currently aimed at receives events.
                if (interactWith && hit.collider.gameObject != interactWith) //se l'interactWith esiste e dall'hit non collidiamo interactWith
                {
                    interactionManager.UnregisterListener(interactWith.GetComponent<GameEventListener>());//disiscrivo l'interactWith dal manager
                }

                interactWith = hit.collider.gameObject; //interactWith diventa quello a cui facciamo l'hit
                // The target needs a GameEventListener on the hit object itself.
                interactionManager.RegisterListener(interactWith.GetComponent<GameEventListener>()); //si registra al player
                interactionManager.RaisePlayerClose(); //alza il segnale di attivazione
            }
            else if (interactionManager.GetListLength() != 0 && interactWith != null) //se interactWith non ha colliso ed e' diverso da null, siamo lontani
            {
                interactionManager.RaisePlayerFar(); //spegne i listener registrati
                interactionManager.UnregisterListener(interactWith.GetComponent<GameEventListener>());
                interactWith = null;
            }
            yield return null;
        }

    }

    /// <summary>
    /// Stops the raycast once the last trigger has been removed, and clears the handle so
    /// OnTriggerEnter can start a new one.
    /// </summary>
    public void RemoveAndDeactivate(GameObject objToRemove)
    {
        triggerList.Remove(objToRemove);

        if (triggerList.Count == 0 && coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
    }

    private void OnTriggerEnter(Collider collision) //se la collisione avviene con un oggetto con trigger aggiungo alla lista
    {
        if (collision.gameObject.tag == "Interactable")
        {

            // Prevents a second raycast coroutine from starting when triggers overlap.
            if (coroutine == null)
            {
                coroutine = StartCoroutine(ActivateRaycast());
            }
            triggerList.Add(collision.gameObject);

        }
    }

    //se si esce dal collider
    private void OnTriggerExit(Collider collision)
    {
        
        if (collision.gameObject.tag == "Interactable")
        {
            RemoveAndDeactivate(collision.gameObject); //chiamo la funzione di rimozione
            interactionManager.RaisePlayerFar(); //alzo segnale di uscita
            // Here the listener is searched in the parents as well, unlike the raycast path.
            interactionManager.UnregisterListener(collision.gameObject.GetComponentInParent<GameEventListener>()); //mi disiscrivo dal listener
            interactWith = null;

        }
    }

}
