using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Holds the player's collected items, names, souls and diary state, and drives two one-shot hint
/// timers; a single scene instance is expected, reachable through the static field.
/// </summary>
public class PlayerInventory : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can use it only from their own Start onward; a second
    /// instance would overwrite it.
    /// </summary>
    public static PlayerInventory instance;
    public List<GameObject> items = new List<GameObject>();
    public List<string> nameItems = new List<string>();
    //la posizione degli item presenti nella scena, che non sono ancora stati raccolti
    private List<Vector3> positionItems = new List<Vector3>();

    private List<Vector3> positionSoul = new List<Vector3>();


    [SerializeField]
    private List<GameObject> ListaFogli = new List<GameObject>();

    [SerializeField]
    private List<GameObject> InfoList = new List<GameObject>();

    [SerializeField]
    private int numSouls;
    [SerializeField]
    private GameObject triggerTrama;
    [SerializeField]
    private GameObject triggerIndizi;
    [SerializeField]
    private List<GameObject> ListaMartello = new List<GameObject>();
    [SerializeField]
    private AudioSource write;
    [SerializeField]
    private AudioSource pickup;

    private bool firstItem = true;

    [SerializeField]
    private GameObject buttonLents;

    /// <summary>
    /// One-shot latch: the first diary hint of any kind enables buttonLents, and later hints never
    /// touch it again.
    /// </summary>
    private bool button = true;

    private bool timerIsRunningTorch = false;
    private bool timerIsRunningComb = false;
    /// <summary>
    /// Seconds before the timed hint appears; the countdown starts only when the matching flag is
    /// raised and is not reset, so after firing once it stays at zero.
    /// </summary>
    private float timeRemainingTorch = 60;
    private float timeRemainingComb = 60;

    void Awake()
    {
        instance = this;
    }
    private void Update()
    {
        //conta il tempo trascorso dalla visualizzazione dell'indizio sulla torcia spenta del corridoio
        if (timerIsRunningTorch)
        {
            // Counts down by frame time; once it reaches zero the flag is cleared first, so the
            // hint fires exactly once.
            if (timeRemainingTorch > 0)
            {
                timeRemainingTorch -= Time.deltaTime;
            }
            else
            {
                timeRemainingTorch = 0;
                timerIsRunningTorch = false;
                IndizioTempTorch();
            }
        }

        //conta il tempo trascorso dal raccoglimento dell'item suggerito nell'indizio
        //se il giocatore non ha utilizzato l'item prima che scada il tempo
        //viene visualizzato un indizio temporaneo inerente all'uso dell'item
        if(timerIsRunningComb)
        {
            // Runs only between StartIndizioTempCombinazione and either expiry or picking up
            // "Key", which clears the flag before it fires.
            if (timeRemainingComb > 0)
            {
                timeRemainingComb -= Time.deltaTime;
            }
            else
            {
                timeRemainingComb = 0;
                timerIsRunningComb = false;
                IndizioTempComb();
            }
        }
    }
    //restituisce la lista degli oggetti raccolti dal personaggio
    public List<GameObject> getItems()
    {
        return items;
    }
    public void AddNameItem(string name)
    {
        nameItems.Add(name);
    }
    //restituisce la lista dei nomi degli oggetti raccolti
    public List<string> getNameItem()
    {
        return nameItems;
    }
    //restituisce la lista delle posizioni degli oggetti che non sono stati ancora raccolti
    public List<Vector3> getPositionItems()
    {
        return positionItems;
    }
    //aggiunge un oggetto alla lista degli item raccolti
    public void AddItem(GameObject item)
    {
        // Added before the checks below, so a diary sheet is stored in items too, even though it
        // is not shown in the inventory UI.
        PlayerInventory.instance.items.Add(item);

        foreach (GameObject i in items)
        {
            Debug.Log(i.name);
        }

        // Counts matches against ListaFogli; zero means an ordinary item, any match means a diary
        // sheet.
        int ok = 0;
        foreach (GameObject foglio in ListaFogli)
        {
            if (item.name == foglio.name)
            {
                Debug.Log("Trovato foglio, " + item.name);
                DiaryUpdate(item);
                Debug.Log(ok);
                ok++;
            } 
        }

        //se l'item non è un foglio con informazioni riguardanti il puzzle
        //di apertura della scatola contenente una componente del martello
        //visualizza nell'inventario l'item raccolto
        //attiva il suono del raccoglimento
        if (ok == 0)
        {
            // Toggling the inventory off and on rebuilds its display so the new item appears; this
            // assumes an InventoryUIManager exists in the scene.
            InventoryUIManager managerInventario = FindObjectOfType<InventoryUIManager>();
            managerInventario.InventarioDisattivo();
            managerInventario.InventarioAttivo();
    
            
            if(PlayerPrefs.GetInt("sound") > 0)
            {
                // Pickup plays at half the music volume setting, for example 0.5 * 0.8 = 0.4.
                pickup.volume = 0.5f * PlayerPrefs.GetFloat("volumeMusic");
                pickup.Play();
            }
        }

        //se il personaggio ha raccolto una componente del martello 
        //visualizza l'appunto corrispondente nel diario
        if(firstItem)
        {
            foreach (GameObject martello in ListaMartello)
            {
                if (item.name == martello.name)
                {
                    Debug.Log("Entro1");
                    Debug.Log("Trovata prima componente martello, " + item.name);
                    MartelloDiaryUpdate();
                    firstItem = false;
                }
            }
        }

        //se il personaggio ha raccolto la spolverina 
        //termina il tempo per l'indizio temporaneo che avrebbe suggerito l'uso corretto della spolverina sull'organo
        if (item.name == "Key")
        {
            Debug.Log("Trovata " + item.name);
            timerIsRunningComb = false;
        }

        //se il personaggio ha raccolto la candela
        //cambia il testo dell'indizio sulla torcia spenta che viene suggerito al personaggio quando passa nuovamente per il corridoio
        if (item.name == "Candle12")
        {
            Debug.Log("Trovata " + item.name);
            // InfoList slot 9 is the same text the torch hint enables, so after this pickup that
            // hint names the candle.
            InfoList[9].GetComponent<Text>().text = "Posso provare ad usare la candela per accendere la torcia spenta del corridoio";
        }
    }

    //aggiunge un elemento (item) alla lista che conterrà la posizione degli item non ancora raccolti
    public void AddPositionItem(Vector3 position)
    {
        positionItems.Add(position);
    }

    //restituisce il numero di soul raccolte
    public int getNumSouls()
    {
        return numSouls;
    }

    //restituisce la lista dele posizioni delle soul raccolte
    public List<Vector3> getPositionSoul()
    {
        return positionSoul;
    }

    //incrementa il numero di soul raccolte
    public void AddSoul()
    {
        numSouls++;
    }

    //aggiunge una posizione alla lista di posizioni delle soul raccolte
    public void AddPositionSoul(Vector3 position)
    {
        positionSoul.Add(position);
    }

    //rimuove un item dalla lista degli item raccolti
    public bool RemoveItem(GameObject obj)
    {
        return items.Remove(obj);
    }

    //metodo che aggiorna il diario per le info sulla trama
    //nella cartella di scorri di info sulla trama viene attivato l'oggetto corrispondente
    //viene attivata l'animazione di scrittura
    //viene attivato il suono di scrittura
    public void DiaryUpdate(GameObject item)
    {
        // The sheet's name chooses the InfoList slot (FoglioInfo1 to FoglioInfo5 map to 0 to 4);
        // other names only play the animation and sound.
        triggerTrama.gameObject.GetComponent<Animation>().Play("DiaryTr");
        if(PlayerPrefs.GetInt("sound") > 0)
        {
            // Writing sound is 1.5 times the music volume setting; since AudioSource volume is
            // clamped to 1, settings above about 0.67 sound the same.
            write.volume = 1.5f * PlayerPrefs.GetFloat("volumeMusic");
            write.Play();
        }
        if (item.name == "FoglioInfo1")
        {
            InfoList[0].SetActive(true);
        }
        if (item.name == "FoglioInfo2")
        {
            InfoList[1].SetActive(true);
        }
        if (item.name == "FoglioInfo3")
        {
            InfoList[2].SetActive(true);
        }
        if (item.name == "FoglioInfo4")
        {
            InfoList[3].SetActive(true);
        }
        if (item.name == "FoglioInfo5")
        {
            InfoList[4].SetActive(true);
        }
    }


    //metodo che aggiorna il diario per gli indizi su come aprire la porta
    //nella cartella di scorri di info per gli indizi viene attivato l'oggetto corrispondente
    //viene attivata l'animazione di scrittura
    //viene attivato il suono di scrittura
    public void DoorAsse()
    {
        triggerIndizi.gameObject.GetComponent<Animation>().Play("DiaryTr");
        if (PlayerPrefs.GetInt("sound") > 0)
        {
            write.volume = 1.5f * PlayerPrefs.GetFloat("volumeMusic");
            write.Play();
        }

        if (button)
        {
            buttonLents.SetActive(true);
            button = false;
        }

        InfoList[5].SetActive(true);

    }

    //metodo che aggiorna il diario per gli indizi sulla componente del martello raccolta
    //nella cartella di scorri di info per gli indizi viene attivato l'oggetto corrispondente
    //viene attivata l'animazione di scrittura
    //viene attivato il suono di scrittura
    private void MartelloDiaryUpdate()
    {
        triggerIndizi.gameObject.GetComponent<Animation>().Play("DiaryTr");
        if (PlayerPrefs.GetInt("sound") > 0)
        {
            write.volume = 1.5f * PlayerPrefs.GetFloat("volumeMusic");
            write.Play();
        }
        if (button)
        {
            buttonLents.SetActive(true);
            button = false;
        }
        InfoList[6].SetActive(true);
    }

    //metodo che aggiorna il diario per gli indizi su come accendere la torcia spenta del corridoio
    //nella cartella di scorri di info per gli indizi viene attivato l'oggetto corrispondente
    //viene attivata l'animazione di scrittura
    //viene attivato il suono di scrittura
    public void DoorTorch()
    {
        triggerIndizi.gameObject.GetComponent<Animation>().Play("DiaryTr");
        if (PlayerPrefs.GetInt("sound") > 0)
        {
            write.volume = 1.5f * PlayerPrefs.GetFloat("volumeMusic");
            write.Play();
        }
        // InfoList indices are fixed: 5 door, 6 hammer, 7 torch, 9 timed torch hint, 10 timed comb
        // hint; the serialized list must have at least 11 entries.
        InfoList[7].SetActive(true);


        //se il personaggio non ha ancora visualizzato gli indizi sulla torcia si apre la cartella di scorri
        //altrimenti l'info temporanea riguardante la torcia peggiora il puzzle associato per visualizzarlo,
        //ovvero aprirà direttamente la cartella degli indizi in cui sono visualizzate informazioni superflue 
        //riguardanti il puzzle, ma non quelle riguardanti l'indizio temporaneo
        if (button)
        {
            buttonLents.SetActive(true);
            button = false;
        }
        // Starts the torch countdown; StopOpenIndizioTorch cancels it, and calling this again does
        // not reset the time left.
        timerIsRunningTorch = true;
    }

    //metodo che aggiorna il diario per l'indizio temporaneo sull'uso della candela sulla torcia spenta
    //nella cartella di scorri di info per gli indizi viene attivato l'oggetto corrispondente
    //viene attivata l'animazione di scrittura
    //viene attivato il suono di scrittura
    private void IndizioTempTorch()
    {
        triggerIndizi.gameObject.GetComponent<Animation>().Play("DiaryTr");
        
        if (PlayerPrefs.GetInt("sound") > 0)
        {
            write.volume = 1.5f * PlayerPrefs.GetFloat("volumeMusic");
            write.Play();
        }

        if (button)
        {
            buttonLents.SetActive(true);
            button = false;
        }

        InfoList[9].SetActive(true);
    }

    //metodo che avvia il timer per la visualizzazione dell'indizio temporaneo sull'uso della spolverina sull'organo
    public void StartIndizioTempCombinazione()
    {
        timerIsRunningComb = true;
        Debug.Log("StartTimerComb");
    }

    //metodo che ferma il timer per la visualizzazione dell'indizio temporaneo sulla torcia spenta del corridoio,
    //permette di visualizzare le normali informazioni sull'accensione della torcia, se il personaggio entra nella cartella del diario
    //relativa alle info sugli indizi
    public void StopOpenIndizioTorch()
    {
        timerIsRunningTorch = false;
    }

    //metodo che aggiorna il diario per l'indizio temporaneo sull'uso della spolverina sull'organo
    //nella cartella di scorri di info per gli indizi viene attivato l'oggetto corrispondente
    //viene attivata l'animazione di scrittura
    //viene attivato il suono di scrittura
    private void IndizioTempComb()
    {
        triggerIndizi.gameObject.GetComponent<Animation>().Play("DiaryTr");

        if (PlayerPrefs.GetInt("sound") > 0)
        {
            write.volume = 1.5f * PlayerPrefs.GetFloat("volumeMusic");
            write.Play();
        }

        if (button)
        {
            buttonLents.SetActive(true);
            button = false;
        }
        
        InfoList[10].SetActive(true);
    }
}
