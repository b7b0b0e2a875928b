/*
 * Runs a timed key-press challenge in which each round shows one of E, R or T in one of three
 * slots. A correct press fills the crystal bar and a wrong one costs a life. Update draws the
 * prompt, reads the press and checks for a win or loss. KeyPressing applies the result and clears
 * the prompt, and CountDown ends the event when the timer runs out. WaitingForKey, QTEGen,
 * CorrectKey and CountingDown carry state between these three, and Start needs QTEModelsManager on
 * the same object and QTEChildManager on a parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuickTimeEvent : MonoBehaviour
{
    public int QTEGen;                  //value range from 1 to 3 
    public int WaitingForKey;           //0 non ci sono valori random, 1 i valori sono random
    public int CorrectKey;              //0 nessun tasto premuto, 1 tasto giusto, 2 tasto sbagliato
    public int CountingDown;            //0 non conta, 1 conta
    public GameObject crystal;          //QTE bar
    public GameObject TimerBar;         //TimerBar
    public GameObject Life;             //UI vita personaggio
    private float fillAmount;           //crystal fillamount
    private bool checkLose;             //se il timer è finito gli input vengono bloccati 
    private float timeLeft;             // valore del timer

    public GameObject[] arrayLetter;
    public GameObject[] arrayCanvas;
    private int indexArray;

    [SerializeField]
    private float timer;                 // timer in secondi

    [SerializeField]
    private  int life;                   //vite personaggio
    [SerializeField]
    private GameObject gameOverScreen;   //schermata gameover

    private QTEModelsManager qteMM;
    private QTEChildManager qteCM;

    private GameObject player;
    
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        // The timer bar drains from this full value to zero over timer seconds.
        timeLeft = timer;
        Life.GetComponent<Text>().text = "" + life;
        qteMM=GetComponent<QTEModelsManager>();
        qteMM.disableActors();
        qteMM.deployDummies();
        qteCM = GetComponentInParent<QTEChildManager>();
    }
    // Update is called once per frame
    void Update ()
    {
        // The crystal loses 0.05 of its fill per second, but only while it is partly filled and
        // the time has not run out, so an empty or full bar stays put.
        if(crystal.GetComponent<Image>().fillAmount > 0 && crystal.GetComponent<Image>().fillAmount < 1 && checkLose == false)
        {
            fillAmount -= Time.deltaTime * 0.05f;
            crystal.GetComponent<Image>().fillAmount = fillAmount;
        }

        if (timeLeft > 0)
        {
            timeLeft -= Time.deltaTime;
            TimerBar.GetComponent<Image>().fillAmount = (timeLeft/timer);
        }
        // A new prompt is drawn only when none is pending; Random.Range with ints excludes its
        // upper bound, so the slot is 0 to 2 and the letter code is 1 to 3.
        if(WaitingForKey == 0)              //genera la lettera
        {
            indexArray = Random.Range(0, 3);
            QTEGen = Random.Range(1,4);
            CountingDown = 1;
            // A CountDown starts with every prompt. CountingDown only leaves 1 on a win or loss,
            // so the one started with the first prompt ends the event about when the timer bar
            // empties.
            StartCoroutine(CountDown());

            if (QTEGen == 1)
            {
                WaitingForKey = 1;
                arrayCanvas[indexArray].SetActive(true);
                arrayLetter[indexArray].GetComponent<Text>().text = "[E]";
            }
            if (QTEGen == 2)
            {
                WaitingForKey = 1;
                arrayCanvas[indexArray].SetActive(true);
                arrayLetter[indexArray].GetComponent<Text>().text = "[R]";
            }
            if (QTEGen == 3)
            {
                WaitingForKey = 1;
                arrayCanvas[indexArray].SetActive(true);
                arrayLetter[indexArray].GetComponent<Text>().text = "[T]";
            }
        }
        // Any key going down while a letter is shown counts: the matching input button scores as
        // correct, and anything else scores as wrong.
        if(QTEGen == 1 && Input.anyKeyDown)
        {
            if(Input.GetButtonDown ("EKey"))
            {
                CorrectKey = 1;
                StartCoroutine(KeyPressing());
            }
            else
            {
                CorrectKey = 2;
                StartCoroutine(KeyPressing());
            }
        }
        if (QTEGen == 2 && Input.anyKeyDown)
        {
            if (Input.GetButtonDown("RKey"))
            {
                CorrectKey = 1;
                StartCoroutine(KeyPressing());
            }
            else
            {
                CorrectKey = 2;
                StartCoroutine(KeyPressing());
            }
        }
        if (QTEGen == 3 && Input.anyKeyDown)
        {
            if (Input.GetButtonDown("TKey"))
            {
                CorrectKey = 1;
                StartCoroutine(KeyPressing());
            }
            else
            {
                CorrectKey = 2;
                StartCoroutine(KeyPressing());
            }
        }
        // The win check is skipped once the timer has expired.
        if (crystal.GetComponent<Image>().fillAmount >= 1 && !checkLose)              //qte vinto
        {
            CountingDown = 2;
            Debug.Log("hai vinto");
            qteMM.retrieveDummies();
            qteMM.playerEnabled(false);
            qteCM.shutDownFugaTuturial();
        }
		
        // Game over needs life below zero, so with life 3 the fourth wrong press loses.
        if(life < 0)              //qte perso perchè le vite sono 0
        {
            Debug.Log("hai perso");
            CountingDown = 2;
            GameOver.gameOver();
        }

        
	}

    IEnumerator KeyPressing()
    {

        // A QTEGen of 4 matches none of the checks in Update, so further presses are ignored until
        // a new prompt is drawn.
        QTEGen = 4;
        if (CorrectKey == 1)
        {
            // Each correct press adds 0.3, so from empty at least four correct presses are needed;
            // three give only 0.9, minus decay.
            fillAmount += 0.3f; 
            crystal.GetComponent<Image>().fillAmount = fillAmount;
            CorrectKey = 0;
            arrayCanvas[indexArray].SetActive(false);
            arrayLetter[indexArray].GetComponent<Text>().text = "";
            // The reset of WaitingForKey waits for this yield, so the next prompt is drawn on a
            // later frame.
            yield return new WaitForSeconds(0f);
            WaitingForKey = 0;
        }
        if (CorrectKey == 2)
        {
            life--;
            if(life < 0)
            {
                Life.GetComponent<Text>().text = "";
            }
            else
            {
                Life.GetComponent<Text>().text = "" + life;
            }
            
            CorrectKey = 0;
            arrayCanvas[indexArray].SetActive(false);
            arrayLetter[indexArray].GetComponent<Text>().text = "";
            yield return new WaitForSeconds(0f);
            WaitingForKey = 0;
        }
    }

    IEnumerator CountDown()             //timer
    {
        yield return new WaitForSeconds(timer);
        // Acts only if the event has been neither won nor lost in the meantime.
        if(CountingDown == 1)
        {
            checkLose = true;
            Debug.Log("hai vinto");
            GameOver.gameOver();
        }
    }
}
