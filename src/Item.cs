/*
 * Inspectable pickup: picking it up records the object, its position and its name in
 * PlayerInventory.instance, and Pickable later uses the stored position to hide it again.
 */
using UnityEngine;


public class Item : Pickable
{
    [SerializeField] private float inspectionScale;

    public float GetInspectionScale()
    {
        return inspectionScale;
    }

    public override bool IsInspectable()
    {
        return true;
    }

    protected override void GetPicked()
    {
        Debug.Log("Oggetto raccolto");
        PlayerInventory.instance.AddItem(gameObject);
        PlayerInventory.instance.AddPositionItem(gameObject.transform.position);
        PlayerInventory.instance.AddNameItem(gameObject.name);

    }
    public static void DontDestroyChildOnLoad(Item child)
    {
        Transform parentTransform = child.transform;

        // Walks up to the root because DontDestroyOnLoad applies to root objects, so the whole
        // hierarchy holding the item survives scene loads.
        while (parentTransform.parent != null)
        {
            parentTransform = parentTransform.parent;
        }

        DontDestroyOnLoad(parentTransform.gameObject);
    }

}
