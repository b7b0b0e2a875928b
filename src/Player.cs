/*
 * Exposes the most recently awakened Player through the static instance property.
 */
using UnityEngine;

public class Player : MonoBehaviour
{

    private static Player _instance;

    public static Player instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }
}
