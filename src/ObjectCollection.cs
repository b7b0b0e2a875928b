/*
 * Exchanges a set of puzzle objects for a reward. checkList counts how many listed objects the
 * player's inventory holds, and only when all are present does it remove them, add the reward
 * object to the inventory and invoke the final event. An empty list passes the check at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ObjectCollection : MonoBehaviour
{
    [SerializeField] private List<GameObject> ListaEnigma = new List<GameObject>();
    [SerializeField] public PlayerInventory inventory;
    [SerializeField] private GameObject reward;
    [SerializeField] private UnityEvent rewardFinale;

    public void checkList()
    {
        //controlla se abbiamo tutti gli oggetti
        inventory = FindObjectOfType<PlayerInventory>();
        int i = 0;
        foreach (var item in ListaEnigma) {
            if (inventory.getItems().Contains(item))
            {
                i++;
                
            }  
        }
        if(i == ListaEnigma.Count) {
            Debug.Log("Abbiamo tutti gli oggetti: " + ListaEnigma.Count);

            //rimuove oggetti
            foreach(var item in ListaEnigma)
            {
                if (!inventory.RemoveItem(item))
                {
                    return;
                }
                Debug.Log("Rimosso: " + item.name);
            }
            inventory.AddItem(reward);
            rewardFinale.Invoke();
        }
    }
    
}
