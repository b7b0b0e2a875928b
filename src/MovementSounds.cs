/*
 * Each frame, picks which of three footstep AudioSources plays, from the crouch-walking, running
 * and walking flags of the PlayerController on the same GameObject. Only the clip in currentSound
 * is playing at a time: switching stops it before starting the next. Volumes are re-read from
 * "volumeMusic" every frame, and when the "sound" pref is not 1 any playing clip is stopped.
 */
using UnityEngine;

public class MovementSounds : MonoBehaviour
{
    [SerializeField]
    private AudioSource walkingSound, runningSound, crouchWalkingSound;

    private AudioSource currentSound;

    private PlayerController playerController;

    private Coroutine playFootsteps;

    void Awake()
    {
        // Update reads this every frame without a null check, so a PlayerController must sit on
        // the same GameObject.
        playerController = gameObject.GetComponent<PlayerController>();
        currentSound = null;
    }

    void Update()
    {
        // controllo stato sonoro on/off
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            // prendo valori di configurazione audio per ricaricare i passi al volume desiderato grazie al cursore
            walkingSound.volume = PlayerPrefs.GetFloat("volumeMusic");
            runningSound.volume = PlayerPrefs.GetFloat("volumeMusic");
            crouchWalkingSound.volume = PlayerPrefs.GetFloat("volumeMusic");

            // Checked first, so crouch-walking wins over walking and running; the currentSound
            // comparison keeps Play from restarting the clip every frame.
            if (currentSound != crouchWalkingSound && playerController.IsCrouchWalking)
            {
                if (currentSound != null)
                {
                    currentSound.Stop();
                }

                currentSound = crouchWalkingSound;
                currentSound.Play();
            }
            else if (!playerController.IsWalking)
            {
                // Crouch-walking also clears IsWalking, so a crouch step lands here; this test
                // keeps that clip playing and stops only when the player is fully still.
                if (currentSound != null && !playerController.IsCrouchWalking && !playerController.IsRunning && !playerController.IsWalking)
                {
                    currentSound.Stop();
                    currentSound = null;
                }
            }
            else
            {
                if (currentSound != runningSound && playerController.IsRunning)
                {
                    if (currentSound != null)
                    {
                        currentSound.Stop();
                    }

                    currentSound = runningSound;
                    currentSound.Play();
                }
                else if (currentSound != walkingSound && !playerController.IsRunning)
                {
                    if (currentSound != null)
                    {
                        currentSound.Stop();
                    }

                    currentSound = walkingSound;
                    currentSound.Play();
                }

            }
        }
        else if (currentSound != null)
        {
            // Sound is turned off, so whatever clip is playing is cut.
            currentSound.Stop();
            currentSound = null;
        }
    }

}
