using UnityEngine;

/// <summary>
/// Keeps a world-space tip canvas turned toward the player.
/// </summary>
public class TipsInterface : MonoBehaviour
{
    GameObject target; //obiettivo a cui puntar le tips
    
    void Start()
    {
        // The target is looked up once by tag, so a Player created later is not picked up.
        target = GameObject.FindWithTag("Player"); //imposto il player come target
        // Requires a GameObject named exactly "Main Camera" with a Camera.
        gameObject.GetComponent<Canvas>().worldCamera = GameObject.Find("Main Camera").GetComponent<Camera>(); //nella main camera ci finiscono canvas delle tips
    }

    void Update()
    {
        transform.LookAt(target.transform); //indicazione diretta al target
    }
}
