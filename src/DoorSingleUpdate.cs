/*
 * Opens and closes a single pivot frame by frame from Update. ExecuteOwnAction only sets
 * executeAction, and Update advances the swing in the direction given by open until totalRotation
 * passes its limit, then clears the flag and flips open. Interactions during a swing are absorbed
 * because the flag is already set.
 */
using UnityEngine;

public class DoorSingleUpdate : EnvironmentObject
{
    [SerializeField] private float rotationDegreesPerSecond = 60;        
    [SerializeField] private float rotationDegreesAmount = 120;
    [SerializeField] private float openDegree = 65;





    private bool open;
    private Transform pivot;
    private bool executeAction;
    private float totalRotation;
    






    private void Start()
    {
        pivot = gameObject.transform.Find("DoorSinglePivot");

        // Only a positive local yaw counts as already turned; a yaw above openDegree, such as 90,
        // makes the door start open.
        if (pivot.localEulerAngles.y > 0)
        {
            totalRotation = pivot.localEulerAngles.y;
        }

        if (totalRotation > openDegree)
        {
            open = true;
        }
    }

    private void Update()
    {

        if (executeAction && !open && totalRotation < rotationDegreesAmount)
        {
            SwingOpen();

            if (totalRotation >= rotationDegreesAmount)
            {
                executeAction = false;
                open = true;
            }
        }

        // Uses 1 degree as the closed limit. Because the opening branch clears executeAction
        // before this check runs, one press never both finishes opening and starts closing.
        if (executeAction && open && totalRotation > 1f)
        {
            SwingClose();

            if (totalRotation <= 1f)
            {
                executeAction = false;
                open = false;
            }
        }
    }
    private void SwingOpen()
    {
        float rot = pivot.rotation.eulerAngles.y;
        pivot.rotation = Quaternion.AngleAxis(rot + (Time.deltaTime * rotationDegreesPerSecond), Vector3.up);
        totalRotation = totalRotation + (Time.deltaTime * rotationDegreesPerSecond);

    }
    private void SwingClose()
    {
        float rot = pivot.rotation.eulerAngles.y;
        pivot.rotation = Quaternion.AngleAxis(rot - (Time.deltaTime * rotationDegreesPerSecond), Vector3.up);
        totalRotation -= (Time.deltaTime * rotationDegreesPerSecond);
    }


    public override bool IsInspectable()
    {
        return false;
    }
    protected override void ExecuteOwnAction()
    {
        executeAction = true;
    }

    protected override void ActionDenied()
    {

    }
}
