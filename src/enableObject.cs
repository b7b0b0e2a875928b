/*
 * Holds one serialized GameObject that enable() switches on.
 */
using UnityEngine;

public class enableObject : MonoBehaviour
{
    [SerializeField]
    private GameObject obj;

    private void enable()
    {
        obj.SetActive(true);
    }

}
