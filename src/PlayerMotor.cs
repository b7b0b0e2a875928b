using UnityEngine;

/// <summary>
/// Applica al Rigidbody del player il movimento e la rotazione calcolati da PlayerController,
/// e inclina la camera sull'asse x locale.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class PlayerMotor : MonoBehaviour
{
    [SerializeField]
    private Camera cam;

    private Vector3 velocity = Vector3.zero;
    private Vector3 rotation = Vector3.zero;
    private float cameraRotation = 0f;

    private Rigidbody rb;

    public Camera MyCam
    {
        get { return cam; }
    }

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    // velocità ricevuta dal controller
    public void Move(Vector3 _velocity)
    {
        velocity = _velocity;
    }

    // rotazione del corpo sull'asse y
    public void Rotate(Vector3 _rotation)
    {
        rotation = _rotation;
    }

    // rotazione della camera, positiva verso l'alto
    public void RotateCamera(float _cameraRotation)
    {
        cameraRotation = _cameraRotation;
    }

    private void FixedUpdate()
    {
        rb.MovePosition(rb.position + velocity * Time.fixedDeltaTime);
        rb.MoveRotation(rb.rotation * Quaternion.Euler(rotation));
        if (cam != null)
        {
            cam.transform.Rotate(new Vector3(-cameraRotation, 0f, 0f));
        }
    }
}
