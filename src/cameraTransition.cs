/*
 * Animator state behaviour with serialized camera and player fields. Its OnStateEnter override has
 * an empty body.
 */
using UnityEngine;

public class cameraTransition : StateMachineBehaviour {
	[SerializeField]
    private Camera oldCamera;
	[SerializeField]
    private Camera newCamera;
    [SerializeField]
    private GameObject player;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
    }
}
