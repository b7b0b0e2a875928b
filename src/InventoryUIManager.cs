/*
 * Toggles an inventory panel with a key whose name is stored in the "Inventario" preference.
 * Opening it spawns an icon prefab under keyList for each held item whose name matches one of five
 * known names. A fade coroutine then waits 7 s, fades the icons named "Image" and hides the panel;
 * closing instead stops the fade and destroys the panel's children. isInCoroutine is set while a
 * fade runs and blocks the key until the fade finishes or InventarioDisattivo is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class InventoryUIManager : MonoBehaviour
{
    [SerializeField] protected PlayerInventory inventory; //attenzione
    [SerializeField] private string[] NomeOggettiDaInventario;
    [SerializeField] private GameObject TestaMartello;
    [SerializeField] private GameObject ManicoMartello;
    [SerializeField] private GameObject Martello;
    [SerializeField] private GameObject Chiave;
    [SerializeField] private GameObject Candela;
    private bool isInCoroutine=false;
    public GameObject keyList;
    [SerializeField] private GameObject CanvasInventory;
    public Image img;
    Coroutine currentCoroutine;
    void Start()
    {
        CanvasInventory.SetActive(false);
        inventory = FindObjectOfType<PlayerInventory>();
    }

    IEnumerator CheckInventarioOnScreen()
    {
        if (!CanvasInventory.activeSelf)
        {
            Debug.Log("Apri Inventario");
            InventarioAttivo();
        }
        else
        {
            Debug.Log("Chiudi Inventario");
            InventarioDisattivo();
        }

        yield return null;
    }

    // Update is called once per frame
    void Update()
    {
        // The stored key name is parsed into a KeyCode every frame; Enum.Parse throws if the
        // preference does not hold a valid KeyCode name.
        if (Input.GetKeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode),PlayerPrefs.GetString("Inventario"))) && !isInCoroutine)
        {
            // Calling an iterator method directly only builds the iterator without running its
            // body, so the toggle happens through StartCoroutine on the next line.
            CheckInventarioOnScreen();
            StartCoroutine("CheckInventarioOnScreen");
        }
    }

    public void InventarioAttivo()
    {
   
        CanvasInventory.SetActive(true);
        // An item with none of the five names gets no icon. With no items at all no fade starts,
        // so isInCoroutine stays false and the key keeps working.
        foreach (var item in inventory.getItems())
        {
            if (item.name == "Testa martello")
            {
                GameObject it_obj = Instantiate<GameObject>(TestaMartello);
                it_obj.transform.SetParent(keyList.transform);
                // Scale is reset to 1 after reparenting because SetParent keeps world scale by
                // default, which would otherwise rescale the icon to cancel out the parent's
                // scale.
                it_obj.transform.localScale = new Vector3(1f, 1f, 1f);

            }
            if (item.name == "Corpo martello")
            {
                GameObject it_obj = Instantiate<GameObject>(ManicoMartello);
                it_obj.transform.SetParent(keyList.transform);
                it_obj.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            if(item.name== "MartelloEnigma")
            {
                GameObject it_obj = Instantiate<GameObject>(Martello);
                it_obj.transform.SetParent(keyList.transform);
                it_obj.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            if (item.name == "Key")
            {
                GameObject it_obj = Instantiate<GameObject>(Chiave);
                it_obj.transform.SetParent(keyList.transform);
                it_obj.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            if(item.name == "Candle12")
            {
                GameObject it_obj = Instantiate<GameObject>(Candela);
                it_obj.transform.SetParent(keyList.transform);
                it_obj.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            // A fade coroutine starts for each item held and stops the one before, so only the
            // last one, stored for stopping later, runs.
            if (currentCoroutine != null) StopCoroutine(currentCoroutine);
            currentCoroutine = StartCoroutine(FadeImage(true));
        }
    }

    public void InventarioDisattivo()
    {
        CanvasInventory.SetActive(false);
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
            // The flag is cleared here because a stopped fade never reaches FadeDesactivate.
            isInCoroutine = false;
        }
        for (int i = CanvasInventory.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(CanvasInventory.transform.GetChild(i).gameObject);
        }
    }

    IEnumerator FadeImage(bool fadeAway)
    {
        isInCoroutine = true;

        yield return new WaitForSeconds(7f);
        List<GameObject> ListaChild = new List<GameObject>();
        // Gathers only grandchildren of CanvasInventory named "Image", and only when fadeAway is
        // true. With false the list stays empty and nothing fades before the panel is hidden.
        foreach (Transform child in CanvasInventory.transform)
        {
            Debug.Log(child.gameObject.name);
            foreach (Transform child2 in child.transform)
            {
                Debug.Log(child2.gameObject.name);
                if (fadeAway)
                {
                    if (child2.name == "Image")
                    {
                        ListaChild.Add(child2.gameObject);
                    }
                }
               
            }
        }
        // loop over half a second backwards
        for (float i = 0.5f; i >= 0; i -= Time.deltaTime)
        {
            // set color with i as alpha
            foreach(GameObject go in ListaChild)
            {
                go.GetComponent<Image>().color = new Color(1, 1, 1, i);
            }
            
            yield return null;
        }
        // Hiding and clearing run in a new coroutine, which clears isInCoroutine when done and so
        // lets the key work again.
        StartCoroutine(FadeDesactivate());
    }

    IEnumerator FadeDesactivate()
    {
        CanvasInventory.SetActive(false);
        for (int i = CanvasInventory.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(CanvasInventory.transform.GetChild(i).gameObject);
        }
        isInCoroutine = false;
        yield return null;
    }


}
