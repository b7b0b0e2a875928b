/*
 * Runs a one-step item puzzle. When TryCandela is called and replies are still enabled, it checks
 * that the player's inventory holds every listed object. It then plays the torch sound if the
 * "sound" preference is 1, takes the objects out of the inventory and invokes the final reward
 * event. RemoveReply turns the check off for good.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CandelaEnigma : MonoBehaviour
{
    [SerializeField] private List<GameObject> ListaEnigma = new List<GameObject>();
    [SerializeField] private AudioSource torchNoise;
    [SerializeField] private bool triggerReply = true;
    [SerializeField] protected PlayerInventory inventory;
    [SerializeField] private UnityEvent rewardFinale;
    private void Awake()
    {
        if (torchNoise == null) torchNoise = GetComponent<AudioSource>();
    }

    public void TryCandela()
    {
        if (triggerReply)
        {
            //controlla se abbiamo tutti gli oggetti
            inventory = FindObjectOfType<PlayerInventory>();
            int i = 0;
            foreach (var item in ListaEnigma)
            {
                if (inventory.getItems().Contains(item))
                {
                    i++;

                }
            }
            // Each listed object that is found adds one, so an empty list counts as complete and
            // fires the reward straight away.
            if (i == ListaEnigma.Count)
            {
                if (PlayerPrefs.GetInt("sound") == 1)
                {
                    torchNoise.volume = 5;
                    torchNoise.Play();
                }
                Debug.Log("Abbiamo tutti gli oggetti");

                //rimuove oggetti
                foreach (var item in ListaEnigma)
                {
                    if (!inventory.RemoveItem(item))
                    {
                        return;
                    }
                    Debug.Log("Rimosso:" + item.name);
                    FindObjectOfType<InventoryUIManager>();

                }

                rewardFinale.Invoke();
            }
        }
    }
    public void RemoveReply()
    {
        triggerReply = false;
    }

}
