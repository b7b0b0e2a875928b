using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the stone's left-click use, L light and right-click recharge through flags that block
/// repeats while each action runs.
/// </summary>
public class StoneManager : MonoBehaviour
{
    private bool isPressedLeft = true; //check per la guardia se la pietra e in uso
    private bool isPressedRight = true; //check per la guardia se la pietra e in ricarica
    private bool isPressedL = true; //check per la guardia se la pietra sta mettendo o meno la luce
    private bool isCharged = true; //check per la guardia sella pietra e carica fa la luce

    [SerializeField] protected float timerUtilizzoPietra; //tempo in cui si utilizza la pietra
    [SerializeField] protected float timerLuce; //tempo in cui rimane accesa la luce

    [SerializeField] private GameObject stone; //riferimento per settare la luce della pietra

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // isPressedLeft stays false for timerUtilizzoPietra seconds plus one frame.
        if (Input.GetMouseButtonDown(0) && isPressedLeft)
        {
            isPressedLeft = false;
            print("Usa");

            StartCoroutine(usaPietra());

        }

        // The light can be lit only while the stone is charged. Each use empties it.
        if (Input.GetKeyDown(KeyCode.L) && isPressedL && isCharged)
        {
            isPressedL = false;           
            print("Luce");
            StartCoroutine(usaLuce());
        }

        // A recharge is accepted only after the light has used up the charge.
        if (Input.GetMouseButtonDown(1) && isPressedRight && !isCharged)
        {
            isPressedRight = false;
            print("Ricarica");

            StartCoroutine(usaRicarica());

        }




    }

    IEnumerator usaPietra()
    {
        usarePietra();
        Debug.Log("Sto usando la pietra");
        yield return new WaitForSeconds(timerUtilizzoPietra);
        yield return null;
        isPressedLeft = true;
    }

    IEnumerator usaLuce() {
        // The enabled state is toggled, so the two calls around the wait switch the light on and
        // then off.
        actionLuce();
        Debug.Log("Luce accesa");
        yield return new WaitForSeconds(timerLuce);
        actionLuce();
        Debug.Log("Luce spenta");
        // The charge is emptied only after the light has gone out, so right-click cannot recharge
        // during the timer.
        isCharged = false;
        yield return null;
        isPressedL = true;
    }

    IEnumerator usaRicarica()
    {
        ricaricaPietra();
        Debug.Log("Pietra ricaricata");

        yield return null;
        // The charge is restored one frame after the right-click.
        isCharged = true;
        isPressedRight = true;
    }

    private void usarePietra()
    {

    }


    private void accendiLuce()
    {
        stone.GetComponent<Light>().intensity = 10;
    }

    private void spegniLuce()
    {
        stone.GetComponent<Light>().intensity = 0;
    }

    private void ricaricaPietra()
    {

    }

    private void actionLuce()
    {
        // Toggles only enabled and leaves intensity unchanged.
        stone.GetComponent<Light>().enabled = !stone.GetComponent<Light>().enabled;
    }
}
