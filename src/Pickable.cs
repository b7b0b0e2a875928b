/*
 * Base for collectable objects. Interact lets the subclass record the pickup and then hides the
 * object, waiting for its pickup sound to finish when it has an AudioSource. On Awake it looks for
 * the inventory and the inspection manager, retrying each frame until they are found. It
 * deactivates itself if checkItem finds its position among those the inventory stored for items or
 * souls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Pickable : MonoBehaviour, IInteractable
{
    [SerializeField] protected PlayerInventory inventory;
    protected InspectionManager inspectionManager;
    private List<GameObject> pickable;
    private Coroutine playPickupNoise;
    private Coroutine lookForInventory;
    private Coroutine lookForInspectionManager;
    AudioSource sfx;

    public abstract bool IsInspectable();

    protected abstract void GetPicked();


    private void Awake()
    {
        sfx = gameObject.GetComponent<AudioSource>();

        inventory = FindObjectOfType<PlayerInventory>();

        lookForInventory = StartCoroutine(LookForInventory());

        lookForInspectionManager = StartCoroutine(LookForInspectionManager());

        pickable = new List<GameObject>();

        // Adds this object only when some object tagged Item or Soul exists in the scene;
        // otherwise the list stays empty and checkItem returns false.
        if (GameObject.FindWithTag("Item") || GameObject.FindWithTag("Soul"))
        {
            pickable.Add(gameObject);
            // A pickup already collected at this position is hidden on load; if the inventory is
            // not yet found at this point, the check is skipped.
            if(inventory != null && checkItem())
            {
                gameObject.SetActive(false);
            }

        }
    }


    public void Inspect()
    {
        if (IsInspectable())
        {
            inspectionManager.ActivateInspectionMode(gameObject);
        }
    }

    public void Interact()
    {
        GetPicked();
        if (sfx != null)
        {
            sfx.Play();
            playPickupNoise = StartCoroutine(PlayPickupNoise());
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    IEnumerator PlayPickupNoise()
    {
        // Child 0 is hidden while the sound plays and shown again before the whole object is
        // deactivated, so the object needs at least one child.
        while (sfx.isPlaying)
        {
            gameObject.transform.GetChild(0).gameObject.SetActive(false);
            yield return null;
        }

        gameObject.transform.GetChild(0).gameObject.SetActive(true);
        gameObject.SetActive(false);

    }

    /// <summary>
    /// Polls once per frame until a PlayerInventory exists.
    /// </summary>
    IEnumerator LookForInventory()
    {
        while (inventory == null)
        {
            inventory = FindObjectOfType<PlayerInventory>();
            yield return null;
        }
        
    }
    IEnumerator LookForInspectionManager()
    {
        while (inspectionManager == null)
        {
            inspectionManager = FindObjectOfType<InspectionManager>();
            yield return null;
        }
    }

    public bool checkItem()
    {

        foreach (GameObject gameObject in pickable)
        {
            foreach (Vector3 vectorMemory in PlayerInventory.instance.getPositionItems())
            {
                // Vector3 equality in Unity is approximate, so positions match within a tiny
                // tolerance.
                if (vectorMemory == gameObject.transform.position)
                {
                    if (gameObject.scene.IsValid())         // scene.IsValid sta ad indicare se l'oggetto è effettivamente presente nella scena, dato che i vettori memorizzati in playerInventory prendono X,Z,Y indifferentemente dalla stanza in cui sono.
                    {
                        return true;

                    }

                }
            }

            foreach (Vector3 vectorMemory in PlayerInventory.instance.getPositionSoul())
            {
                if (vectorMemory == gameObject.transform.position)
                {
                    if (gameObject.scene.IsValid())         // scene.IsValid sta ad indicare se l'oggetto è effettivamente presente nella scena, dato che i vettori memorizzati in playerInventory prendono X,Z,Y indifferentemente dalla stanza in cui sono.
                    {
                        return true;

                    }

                }
            }
        }
        return false;

    }

}
