/*
 * Removes an obstacle once the player holds the required item; with no requiredItem set, any call
 * passes. It plays the hammer sound when the "sound" preference is above 0, invokes onRemove and
 * then destroys obj.
 */
using UnityEngine;
using UnityEngine.Events;

public class RemoveObj : MonoBehaviour
{
    [SerializeField] public GameObject obj;
    [SerializeField] private GameObject requiredItem;
    private PlayerInventory inventory;
    [SerializeField] private UnityEvent onRemove;
    [SerializeField] private AudioSource hammer;

    //Check if item is present and in case remove the oject that need this item
    public void remove()
    {
        inventory = FindObjectOfType<PlayerInventory>();
        if (requiredItem)
        {
            if (!inventory.getItems().Contains(requiredItem))
            {
                return;
            }
        }

        if (PlayerPrefs.GetInt("sound") > 0)
        {
            hammer.volume = PlayerPrefs.GetFloat("volumeMusic");
            hammer.Play();
        }
        
        onRemove.Invoke();
        Destroy(obj);
    }
}
