/*
 * Base for scene objects the player can interact with or inspect. Interact runs the subclass's
 * ExecuteOwnAction when no item is required or when PlayerInventory.instance holds the required
 * item, and calls ActionDenied otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class EnvironmentObject : MonoBehaviour, IInteractable
{
    [SerializeField] private GameObject requiredItem;
    [SerializeField] public PlayerInventory inventory;
    protected InspectionManager inspectionManager;
    [SerializeField] public Text text;

    public abstract bool IsInspectable();

    protected abstract void ExecuteOwnAction();

    protected abstract void ActionDenied();

    /// <summary>
    /// Subclasses that override Awake call this base first so that inventory and inspectionManager
    /// are set.
    /// </summary>
    protected virtual void Awake()
    {
        inventory = FindObjectOfType<PlayerInventory>();
        inspectionManager = FindObjectOfType<InspectionManager>();
    }

    public void Inspect()
    {
        if (IsInspectable())
        {
            inspectionManager.ActivateInspectionMode(gameObject);
        }
    }

    public void Interact()
    {
        // A null requirement always passes; setRequiredItem and nullRequiredItem change the lock
        // at runtime.
        if (requiredItem == null || PlayerInventory.instance.getItems().Contains(requiredItem))
        {
            ExecuteOwnAction();
        }
        else
        {
            ActionDenied();
        }
        
    }

    public void setRequiredItem(GameObject obj)
    {
        requiredItem = obj;
    }


    public void nullRequiredItem()
    {
        requiredItem = null;
    }

}
