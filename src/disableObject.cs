/*
 * Holds one serialized GameObject that disable() switches off.
 */
using UnityEngine;

public class disableObject : MonoBehaviour
{
    [SerializeField]
    private GameObject obj;

    private void disable()
    {
        obj.SetActive(false);
    } 
}
