/*
 * Shows and hides a diary overlay on a key stored in preferences. Opening it pauses time, switches
 * to the hand cursor and reclicks the last chosen page button. PressedButton shows the left/right
 * image pair for the named page. Touching an "Info" object copies its text into a diary page and
 * plays a notification. The Image fields can be filled by name with FindInActiveObjectByName,
 * which also finds inactive objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class DiaryManager : MonoBehaviour {
    [SerializeField]
    private GameObject Diary;
    [SerializeField]
    private Button button;
    [SerializeField]
    private GameObject trigger;
    [SerializeField]
    private Text text1;
    [SerializeField]
    private AudioSource audio;
    [SerializeField]
    private AudioSource audiopage;
    [SerializeField]
    private GameObject PointScreen;
    [SerializeField]
    private GameObject Pause;
    [SerializeField]
    private Texture2D cursorArrow;
    [SerializeField]
    private Texture2D cursorHand;
    [SerializeField]
    private GameObject ImageLeft1;
    [SerializeField]
    private GameObject ImageLeft2;
    [SerializeField]
    private GameObject ImageLeft6;
    [SerializeField]
    private GameObject ImageRight1;
    [SerializeField]
    private GameObject ImageRight2;
    [SerializeField]
    private GameObject ImageRight6;
    private GameObject provatesto;


    // Start is called before the first frame update
    void Start() {
        Diary.SetActive(false);
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }
    // Update is called once per frame
    void Update() {
        // The "Diario" preference must hold a KeyCode name such as "Tab", or Enum.Parse throws
        // here every frame.
        if (Input.GetKeyDown((KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Diario")))) {
            StartCoroutine("DiaryOnScreen");
        }
    }
    /// <summary>
    /// Toggles the diary but does nothing while the pause menu is active, so both overlays never
    /// open together through this path.
    /// </summary>
    IEnumerator DiaryOnScreen() {
        if (!Pause.activeSelf) {
            if (Diary.activeSelf) {
                PointScreen.SetActive(true);
                ResumeDiary();
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;

            } else {
                PointScreen.SetActive(false);
                LookDiary();
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }
        }
        yield return null;
    }
    private void LookDiary() {
        Diary.SetActive(true);
        Cursor.SetCursor(cursorHand, Vector2.zero, CursorMode.ForceSoftware);
        button.Select();
        // Invoking onClick runs PressedButton again for the remembered page, so the diary reopens
        // on the last page viewed.
        button.onClick.Invoke();
        // A timeScale of 0 freezes time-scaled gameplay while the diary is open; ResumeDiary sets
        // it back to 1.
        Time.timeScale = 0;
    }

    private void ResumeDiary() {
        // Clearing the UI selection keeps the stored page button from staying highlighted and
        // reacting to input while the diary is hidden.
        EventSystem.current.SetSelectedGameObject(null);
        Cursor.SetCursor(cursorArrow, Vector2.zero, CursorMode.ForceSoftware);
        Diary.SetActive(false);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Stores b so the diary can reopen on this page, and plays a page sound at a fifth of the
    /// music volume, such as 0.1 at a volume of 0.5.
    /// </summary>
    public void PressedButton(Button b) {
        b.Select();
        button = b.gameObject.GetComponent<Button>();
        if (PlayerPrefs.GetInt("sound") > 0) {
            audiopage.volume = PlayerPrefs.GetFloat("volumeMusic") * 0.2f;
            audiopage.Play();
        }
        // Only these three names switch pages, and each shows one matching left and right image
        // and hides the other four; other buttons change the stored selection and the sound only.
        if (b.gameObject.transform.name == "ButtonLeft1") {
            ImageLeft1.SetActive(true);
            ImageLeft2.SetActive(false);
            ImageLeft6.SetActive(false);
            ImageRight1.SetActive(true);
            ImageRight2.SetActive(false);
            ImageRight6.SetActive(false);
        }
        if (b.gameObject.transform.name == "ButtonLeft2") {
            ImageLeft1.SetActive(false);
            ImageLeft2.SetActive(true);
            ImageLeft6.SetActive(false);
            ImageRight1.SetActive(false);
            ImageRight2.SetActive(true);
            ImageRight6.SetActive(false);
        }
         if (b.gameObject.transform.name == "ButtonRight3") {
            ImageLeft1.SetActive(false);
            ImageLeft2.SetActive(false);
            ImageLeft6.SetActive(true);
            ImageRight1.SetActive(false);
            ImageRight2.SetActive(false);
            ImageRight6.SetActive(true);
        }
    }

    /// <summary>
    /// Every "Info" trigger plays the diary animation and a cue at 1.5 times the music volume, such
    /// as 0.75 at 0.5.
    /// </summary>
    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Info")) {
            trigger.gameObject.GetComponent<Animation>().Play("DiaryTr");
            if (PlayerPrefs.GetInt("sound") > 0) {
                audio.volume = 1.5f * PlayerPrefs.GetFloat("volumeMusic");
                audio.Play();
            }
            // The Info object must carry a Text component; its text becomes the page 2 right text,
            // replacing the earlier one.
            ImageRight2.transform.Find("Text1Right2").GetComponent<Text>().text = other.GetComponent<Text>().text;
            FindObjectOfType<PlayerInventory>().StartIndizioTempCombinazione();
            // Deactivating the Info object keeps the same clue from being collected twice.
            other.gameObject.SetActive(false);

        }

    }
    public Text GetText() {
        return text1;
    }

    public void SetText(string info) {
        text1.text = info;
    }

    public void FindInActiveObjectByName() {
        // FindObjectsOfTypeAll also returns inactive objects and assets; HideFlags.None keeps only
        // normal scene objects. Names 3 to 5 match but are ignored.
        Transform[] objs = Resources.FindObjectsOfTypeAll<Transform>();
        // If several objects share a name, the last one in the array is kept.
        for (int i = 0; i < objs.Length; i++) {
            if (objs[i].hideFlags == HideFlags.None) {
                if (objs[i].name == "ImageLeft1") {
                    ImageLeft1 = objs[i].gameObject;
                } else if (objs[i].name == "ImageLeft2") {
                    ImageLeft2 = objs[i].gameObject;
                } else if (objs[i].name == "ImageLeft3") {
                } else if (objs[i].name == "ImageLeft4") {
                } else if (objs[i].name == "ImageLeft5") {
                } else if (objs[i].name == "ImageLeft6") {
                    ImageLeft6 = objs[i].gameObject;
                } else if (objs[i].name == "ImageRight1") {
                    ImageRight1 = objs[i].gameObject;
                } else if (objs[i].name == "ImageRight2") {
                    ImageRight2 = objs[i].gameObject;
                } else if (objs[i].name == "ImageRight3") {
                } else if (objs[i].name == "ImageRight4") {
                } else if (objs[i].name == "ImageRight5") {
                } else if (objs[i].name == "ImageRight6") {
                    ImageRight6 = objs[i].gameObject;
                }
            }
        }
    }
}
