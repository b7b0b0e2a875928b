/*
 * Non-inspectable pickup that records a soul and its position in PlayerInventory.instance, so that
 * Pickable.checkItem hides it on later loads.
 */
using UnityEngine;

public class Soul : Pickable
{
    public override bool IsInspectable()
    {
        return false;
    }

    protected override void GetPicked()
    {
        Debug.Log("Anima raccolta");
        PlayerInventory.instance.AddSoul();
        PlayerInventory.instance.AddPositionSoul(gameObject.transform.position);


    }
}
