using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows an inspectable object on a dedicated canvas, letting it be rotated and zoomed, while
/// player movement and input are paused.
/// </summary>
public class InspectionManager : MonoBehaviour
{
    public static InspectionManager instance;
    [SerializeField] private Canvas inspectionCanvas;
    [SerializeField] private Transform spawnPoint;
    [SerializeField] private float rotationSpeed;
    [SerializeField] private float arrowRotationSpeed;
    [SerializeField] private Texture2D cursorArrow;
    [SerializeField] private Texture2D cursorHand;
    private GameObject inspectedObject;
    private Quaternion ogRotation;
    private Vector3 ogScale;
    private GameObject player;
    private GameObject point;
    private List<GameObject> objList = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        player=GameObject.FindWithTag("Player");
        point=GameObject.FindWithTag("Point");

    }

    IEnumerator CheckPlayerInput()
    {

        // Zoom is limited to between the starting scale and twice that; for example, a starting
        // scale of 0.5 allows 0.5 to 1.0.
        Vector3 minScale = inspectedObject.transform.localScale;
        Vector3 maxScale= inspectedObject.transform.localScale*2;
        while (true)
        {
            // The branches are exclusive, so only one key or action is handled per frame, and
            // scrolling works only when no other key is held.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                StopInspectionMode();
                break;
            }
            else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                inspectedObject.transform.Rotate(new Vector3(0, -1, 0) * Time.deltaTime * arrowRotationSpeed, Space.World);
            }
            else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                inspectedObject.transform.Rotate(new Vector3(0, 1, 0) * Time.deltaTime * arrowRotationSpeed, Space.World);
            }
            else if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
            {
                inspectedObject.transform.Rotate(new Vector3(0, 0, -1) * Time.deltaTime * arrowRotationSpeed, Space.World);
            }
            else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
            {
                inspectedObject.transform.Rotate(new Vector3(0, 0, 1) * Time.deltaTime * arrowRotationSpeed, Space.World);
            }
            else if (Input.GetMouseButton(0))
            {
                inspectedObject.transform.Rotate(new Vector3(Input.GetAxis("Mouse Y"), -Input.GetAxis("Mouse X"), 0)*Time.deltaTime*rotationSpeed, Space.World);
            }
            //ZOOM CON LO SCROLL DEL MOUSE
            else
            {
                if (!Input.mouseScrollDelta.Equals(Vector2.zero))
                {
                    var scaleChange = inspectedObject.transform.localScale + new Vector3(Input.GetAxis("Mouse ScrollWheel"), Input.GetAxis("Mouse ScrollWheel"), Input.GetAxis("Mouse ScrollWheel"));
                    inspectedObject.transform.localScale = scaleChange;

                    // Only x is checked; because all three axes change by the same amount, a
                    // uniform scale stays uniform.
                    if (scaleChange.x > maxScale.x)
                    {
                        inspectedObject.transform.localScale = maxScale;
                    }
                    if (scaleChange.x < minScale.x)
                    {
                        inspectedObject.transform.localScale = minScale;
                    }
                }
            }
            yield return null;
        }
        yield return null;
    }

    //metodo che attiva l'ispezione dell'oggetto
    //ogni volta che viene chiamato si controlla se è ispezionabile
    //se che visualizza una canvas dedicata in cui è possibile ruotare e zoommare sull'oggetto
    //si disattivano if punto del centro dello schermo e i componenti associati al personaggio
    public void ActivateInspectionMode(GameObject objectToInspect)
    {
        // Throws if the object has no IInteractable component; objects that are not inspectable
        // are ignored without disabling anything.
        if (objectToInspect.GetComponent<IInteractable>().IsInspectable())
        {
            inspectionCanvas.gameObject.SetActive(true);
            ShowObject(objectToInspect);
            point.SetActive(false);
            player.GetComponent<PlayerBehaviour>().enabled=false;
            player.GetComponent<PlayerController>().enabled=false;
            player.GetComponent<PlayerMotor>().enabled=false;
            player.GetComponent<DiaryManager>().enabled=false;
            player.GetComponent<PausaGame>().enabled=false;
            player.GetComponent<ConstantForce>().enabled=false;
            player.GetComponent<Rigidbody>().useGravity=false;
            Cursor.SetCursor(cursorHand, Vector2.zero, CursorMode.ForceSoftware);
            Cursor.visible=true;
            Cursor.lockState=CursorLockMode.None;
            StartCoroutine(CheckPlayerInput());
        }

    }

    //metodo che ferma l'ispezione dell'oggetto
    //disattiva la canvas
    //riattiva l'immagine del punto al centro dello schermo e i componenti del personaggio
    public void StopInspectionMode()
    {

        if (inspectedObject != null)
        {
            // The copy is hidden rather than destroyed, and its rotation and scale are reset, so
            // reopening it starts from the stored pose.
            inspectedObject.transform.Rotate(inspectedObject.transform.rotation.eulerAngles * -1);
            inspectedObject.SetActive(false);
            inspectedObject.transform.rotation = ogRotation;
            inspectedObject.transform.localScale = ogScale;
            inspectedObject = null;
        }
        inspectionCanvas.gameObject.SetActive(false);
        point.SetActive(true);
        player.GetComponent<PlayerMotor>().enabled=true;
        player.GetComponent<PlayerController>().enabled=true;
        player.GetComponent<DiaryManager>().enabled=true;
        player.GetComponent<PausaGame>().enabled=true;
        player.GetComponent<PlayerBehaviour>().enabled=true;
        player.GetComponent<Rigidbody>().useGravity=true;
        player.GetComponent<ConstantForce>().enabled=true;
        Cursor.lockState=CursorLockMode.Locked;
        Cursor.SetCursor(cursorArrow, Vector2.zero, CursorMode.ForceSoftware);
        Cursor.visible=false;
        // A fresh enumerator is not the running coroutine, so this does not stop it; the loop ends
        // through its own break on Escape.
        StopCoroutine(CheckPlayerInput());

    }

    //metodo che cerca un oggetto nella lista degli oggetti ispezionabili
    //se viene trovato viene restituito altrimenti si restituisce un valore nullo
    private GameObject LookForObjectInList(GameObject objectToSeek)
    {
        foreach (var item in objList)
        {
            // Matching is by tag, so two different objects with the same tag share one cached
            // copy.
            if (item.tag == objectToSeek.tag)
            {
                return item;
            }
        }
        return null;
    }

    //metodo che definisce il comportamento dell'oggetto da ispezionare
    //il metodo verifica se l'oggetto è stato già raccolto e quindi già ispezionato
    //se l'oggetto è nella lista dei raccolti si attiva,
    //altrimenti si crea la copia di clonazione appropriata all'oggetto di riferimento,
    //gli si applica una scala di ispezione per visualizzarlo meglio e attivarlo nuovamente,
    //viene aggiunto alla lista degli oggetti da ispezionare e si salvano le proprietà di scala e rotazione
    //per poterlo ripristinare
    private void ShowObject(GameObject objectToInspect)
    {
        //return null if it does not exists
        inspectedObject = LookForObjectInList(objectToInspect);
        if (inspectedObject == null)
        {
            //create copy
            inspectedObject = Instantiate(objectToInspect, spawnPoint.position, spawnPoint.rotation, spawnPoint);
            if (inspectedObject.GetComponent<Collider>())
            {
                inspectedObject.GetComponent<Collider>().enabled = false;
            }
            Item itemScriptComponent=inspectedObject.GetComponent<Item>();
            // Throws if the copy has no Item component.
            float scaleTemp = itemScriptComponent.GetInspectionScale();
            //se l'oggetto ha figli che stanno nella scena contemporaneamente di devono disattivare in ispezione
            int j = inspectedObject.transform.childCount;
            for (int i = 0; i < j; i++)
            {
                var child = inspectedObject.transform.GetChild(i);
                if (child.gameObject.name == "Canvas")
                {
                    child.gameObject.SetActive(false);
                }
            }
            inspectedObject.transform.localScale = new Vector3(1f, 1f, 1f) * scaleTemp;
            objList.Add(inspectedObject);
            ogRotation = inspectedObject.transform.rotation;
            // Saved after scaling, so a reset returns to the inspection scale rather than the
            // scale in the world.
            ogScale = inspectedObject.transform.localScale;
        }
        else
        {
            inspectedObject.SetActive(true);
            ogRotation = inspectedObject.transform.rotation;
            ogScale = inspectedObject.transform.localScale;
        }
    }
}
