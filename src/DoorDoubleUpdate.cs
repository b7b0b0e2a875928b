/*
 * Swings one pivot frame by frame from Update rather than from a coroutine. ExecuteOwnAction only
 * raises executeAction, and Update then opens or closes the door, depending on open, until the
 * total reaches its limit, and finally clears the flag. A press during a swing only sets a flag
 * that is already raised, so it is ignored.
 */
using UnityEngine;

public class DoorDoubleUpdate : EnvironmentObject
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
        pivot = gameObject.transform.Find("DoorSinglePivot_Right");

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

        // At 60 degrees per second and 60 frames per second, each frame adds 1 degree, so a full
        // 120-degree swing takes about 120 frames.
        if (executeAction && !open && totalRotation < rotationDegreesAmount)
        {
            SwingOpen();

            if (totalRotation >= rotationDegreesAmount)
            {
                executeAction = false;
                open = true;
            }
        }

        // Closing stops at 1 degree rather than 0. The opening block clears executeAction first,
        // so a swing that has just finished opening does not start closing in the same frame.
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
