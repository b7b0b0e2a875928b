/*
 * Starts a quick-time event by finding the object tagged QTEContainer on each call and activating
 * its first two children. If no such object is found it logs and does nothing.
 */
using UnityEngine;

public class QTETrigger : MonoBehaviour
{
    [SerializeField] private GameObject QTEContainer;
    public void startQuickTimeEvent()
    {
        QTEContainer = GameObject.FindGameObjectWithTag("QTEContainer");
        if(QTEContainer == null)
        {
            Debug.Log("QTEContainer not found");
            return;
        }
        else
        {
            Debug.Log("QTEContainer found");

        }
        QTEContainer.transform.GetChild(0).gameObject.SetActive(true);
        QTEContainer.transform.GetChild(1).gameObject.SetActive(true);
    }
}
