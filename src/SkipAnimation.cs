/*
 * As an animator state behaviour, it holds the animator at speed 0 outside scene build index 2 and
 * at speed 1 inside it. Pressing the key raises the speed to 100000 for that frame only, because
 * the next update sets it back, so the state jumps almost to its end.
 */
using UnityEngine;

public class SkipAnimation : StateMachineBehaviour
{
    [SerializeField]
    private KeyCode keyButton = KeyCode.Space;

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != 2)
            animator.speed = 0;
        else
            animator.speed = 1;

        if (Input.GetKeyDown(keyButton))
        {
            animator.speed = 100000;
        }
    }
}
