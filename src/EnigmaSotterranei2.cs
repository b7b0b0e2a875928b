using UnityEngine;

public class EnigmaSotterranei2 : MonoBehaviour
{
    
    void Start()
    {
       
    }

  
    void Update()
    {
       
    }

    //funzione in uso nel prefab Libro
    public void prova(GameObject button)
    {
        // Logs the name of the button that was pressed.
        Debug.Log("Stai interagendo col pulsante " + button.name);
    }
}
