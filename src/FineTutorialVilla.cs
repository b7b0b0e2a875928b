using UnityEngine;

//classe per gestire la fine del tutorial della villa e aprire la porta per la prima cabina
public class FineTutorialVilla : MonoBehaviour
{
    private GameObject inventory; //game object che mi permette di riferirmi all'inventario del player
    const int MINNUMSOULS = 1; //dichiaro un numero costante che mi indica il numero minimo di omicidi prevenuti
    
    /// <summary>
    /// Polls every frame until the player has at least one soul, then opens the door once.
    /// </summary>
    void Update()
    {
        //prendo l'inventario come oggetto trovandolo per nome
        inventory = GameObject.Find("InventoryManager");

        //checko se nell'inventario ho preso almeno il numero minimo di omicidi prevenuti
        if ((inventory) && (inventory.GetComponent<PlayerInventory>().getNumSouls() >= MINNUMSOULS))
        {
            //mi aggiungo il componente di quella porta
            gameObject.AddComponent<DoorDouble>();
            // The coroutine runs on the DoorDouble component added on the previous line.
            gameObject.GetComponent<DoorDouble>().StartCoroutine(gameObject.GetComponent<DoorDouble>().Opening()); //ed inizializzo la corotuine per aprirla
            
            
            // Disabling this script stops Update, so the door component is added only once.
            this.enabled = false; //disabilito questo script
        }
    }

}
