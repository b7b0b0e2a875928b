using UnityEngine;
using UnityEngine.UI;

/*
 * Classe che gestisce le attivazioni e disattivazioni degli attori all'interno delle qte
 */
public class QTEModelsManager : MonoBehaviour
{
    /// <summary>
    /// The actors are looked up by tag once, in Awake, so objects spawned later are not seen.
    /// </summary>
    GameObject player;
    GameObject enemy;
    GameObject QTEContainer;

#pragma warning disable IDE0051
    /// <summary>
    /// Needs objects tagged "QTEContainer", "Enemy" and "Player" to exist in the scene at Awake.
    /// </summary>
    void Awake()
    {
        //prendo il qtecontainer
        QTEContainer = GameObject.FindGameObjectWithTag("QTEContainer");
        //trovo l'enemy
        enemy = GameObject.FindGameObjectWithTag("Enemy");
        //trovo il player
        player = GameObject.FindGameObjectWithTag("Player");
    }
#pragma warning restore IDE0051

    //metodo che serve a schierare i finti avatar per il qte con sniper
    public void deployDummies()
    {
        //set posizione dell'avatar player
        QTEContainer.transform.GetChild(2).GetChild(0).SetPositionAndRotation(player.transform.position, player.transform.rotation);
        //attivo l avatar del player
        QTEContainer.transform.GetChild(2).GetChild(0).gameObject.SetActive(true);
        //set posizione avatar enemy
        QTEContainer.transform.GetChild(2).GetChild(1).SetPositionAndRotation(enemy.transform.position, enemy.transform.rotation);
        //attivo avatar enemy
        QTEContainer.transform.GetChild(2).GetChild(1).gameObject.SetActive(true);
        //attivo il look at dell'avatar per puntare il player
        QTEContainer.transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<LookAt>().setIsTrigger(false);
    }

    //metodo che serve a disattivare gli avatar finti
    public void retrieveDummies()
    {
        //spengo il container degli avatar finti
        QTEContainer.transform.GetChild(2).gameObject.SetActive(false);
    }

    //attiva e disattiva il player tramite un parametro
    public void playerEnabled(bool b)
    {

        // The same reference is reused after deactivation, so a disabled player can be turned back
        // on.
        player.SetActive(b);
    }

    //disattiva enemy e player
    public void disableActors()
    {
        // Both actors are disabled, and playerEnabled(true) can restore the player.
        enemy.SetActive(false);
        player.SetActive(false);
    }

}
