/*
 * Sets the software cursor to the serialized arrow texture, hotspot top-left, on Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RedCursor : MonoBehaviour
{
    [SerializeField]
    Texture2D cursorArrow;

    private void Awake()
    {
        Cursor.SetCursor(cursorArrow, Vector2.zero, CursorMode.ForceSoftware);
    }
} 
