/*
 * Hides parts of this object's hierarchy by child order, so children 0, 1 and 2 must exist in that
 * order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QTEChildManager : MonoBehaviour
{
    //metodo per chiudere l'interfaccia del canvas e i relativi oggetti di 3d engine
    public void shutDown()
    {
        //spengo gli oggetti
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(false);
    }

    public void shutDownFugaTuturial()
    {
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
        // Child 2 stays active but shows only its third child, and then the scene at build index 5
        // is unloaded.
        transform.GetChild(2).gameObject.SetActive(true);
        transform.GetChild(2).GetChild(0).gameObject.SetActive(false);
        transform.GetChild(2).GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).GetChild(2).gameObject.SetActive(true);

        SceneManager.UnloadSceneAsync(5);
    }

}
