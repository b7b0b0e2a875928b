/*
 * Runs a button combination lock. Each press fills a buffer the length of buttons1, and once it is
 * full the buffer is compared by name with up to four combinations in order, the first match
 * invoking its reward event. Whether or not there is a match, reset starts waitAllButtons, which
 * after 0.3 s clears the buffer and, with standardAnimation on, slides the pressed buttons back.
 * The object needs at least two AudioSources: the first for the opening sound, the second for
 * presses.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class EnigmaButtons : MonoBehaviour
{

    public AudioSource[] sounds;
    private AudioSource openNoise;
    private AudioSource pressButtonNoise;
    /// <summary>
    /// When false, presses and resets move no buttons and only change the buffer and play sounds.
    /// </summary>
    [SerializeField] private bool standardAnimation;
    
    //Combination
    [SerializeField] private GameObject[] buttons1;
    [SerializeField] private GameObject[] buttons2;
    [SerializeField] private GameObject[] buttons3;
    [SerializeField] private GameObject[] buttons4;
    
    /// <summary>
    /// Slot that the next press goes into; it returns to 0 as soon as the buffer fills.
    /// </summary>
    private int index;
    private GameObject[] tmpButtons;
    
    private Coroutine coroutine;
    
    [SerializeField] private UnityEvent rewardAction1;
    [SerializeField] private UnityEvent rewardAction2;
    [SerializeField] private UnityEvent rewardAction3;
    [SerializeField] private UnityEvent rewardAction4;

    private void Awake()
    {
        index = 0;
        tmpButtons = new GameObject[buttons1.Length];
        sounds = GetComponents<AudioSource>();
        openNoise = sounds[0];
        pressButtonNoise = sounds[1];
    }

    private void reset()
    {
        index = 0;
        coroutine = StartCoroutine(waitAllButtons());
    }

    //Rispettive funzioni di reward
    private void reward1()
    {
        reset();
        Debug.Log("Hai vinto! (1)");
        rewardAction1.Invoke();
    }
    
    private void reward2()
    {
        reset();
        Debug.Log("Hai vinto! (2)");
        rewardAction2.Invoke();
    }
    
    private void reward3()
    {
        reset();
        Debug.Log("Hai vinto! (3)");
        rewardAction3.Invoke();
    }
    
    private void reward4()
    {
        reset();
        Debug.Log("Hai vinto! (4)");
        rewardAction4.Invoke();
    }

    private void startAnimation(GameObject b)
    {
        if (standardAnimation)
        {
            coroutine = StartCoroutine(st_animation(b, true));
        }
    }

    /// <summary>
    /// Compares the first a.Length buffer entries with a by object name, so different objects
    /// sharing a name count as a match. An empty combination never matches.
    /// </summary>
    private bool checkCombination(GameObject[] a)
    {
        bool isCombination = true;
        if (a.Length == 0)
            isCombination = false;

        for (int i = 0; i < a.Length && isCombination; i++)
        {
            if (tmpButtons[i].name != a[i].name)
            {
                isCombination = false;
            }
            
        }
        return isCombination;
    }

    public void buttonPressed(GameObject b)
    {
        if (buttons1.Length == 0)
        {
            Debug.Log("Lista buttons vuota!");
            return;
        }

        // A button already in the buffer is ignored, so the same button can't be entered twice
        // before the buffer is cleared; so is any press while a full buffer waits to be emptied.
        if (!tmpButtons.Contains(b) && tmpButtons[index] == null)
        {
            startAnimation(b);
            tmpButtons[index] = b;
            index++;
            if (index >= buttons1.Length)
            {
                index = 0;
                // Only the first combination plays the opening sound, at the volume stored in the
                // music volume preference.
                if (checkCombination(buttons1))
                {
                    if (PlayerPrefs.GetInt("sound") > 0)
                    {
                        openNoise.volume = PlayerPrefs.GetFloat("volumeMusic");
                        openNoise.Play();
                    }

                    reward1();
                    return;
                }

                if (checkCombination(buttons2))
                {
                    reward2();
                    return;
                }

                if (checkCombination(buttons3))
                {
                    reward3();
                    return;
                }

                if (checkCombination(buttons4))
                {
                    reward4();
                    return;
                }

                // No combination matched, so the buffer is cleared the same way as after a win.
                reset();
            }
        }
    }

    // b = bottone pigiato
    // on = se il bottone è premuto o no

    private IEnumerator st_animation(GameObject b, bool on)
    {

        int x = 0;
        Vector3 move;
        if (on)
        {
            move = new Vector3(0, 0, 0.1f);
            
        }
        else
        {
            move = new Vector3(0, 0, -0.1f);
        }
        if (PlayerPrefs.GetInt("sound") > 0)
        {
            pressButtonNoise.volume = PlayerPrefs.GetFloat("volumeMusic");
            pressButtonNoise.Play();
        }
        // Runs 31 steps, x from 0 to 30, each moving the button along its local z by 0.1 times
        // that frame's deltaTime. on moves it in one direction and off moves it back.
        while (x <= 30)
        {
            
            b.transform.Translate(move * Time.deltaTime);
            x++;
            yield return new WaitForSeconds(0.01f); //0.01s = 10ms
        }

        yield return null;
    }

    private IEnumerator waitAllButtons()
    {
        yield return new WaitForSeconds(0.3f);
        // The press index was already zeroed, and the buffer only empties after the delay, so a
        // press made in that 0.3 s is ignored.
        for (int i = 0; i < buttons1.Length; i++)
        {
            // Each buffered button gets its own release animation before its slot is emptied.
            if (standardAnimation) coroutine = StartCoroutine(st_animation(tmpButtons[i], false));
            tmpButtons[i] = null;
        }
    }
}
