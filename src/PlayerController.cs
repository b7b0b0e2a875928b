using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reads WASD, the mouse and configurable crouch and run keys each frame and feeds PlayerMotor.
/// Exposes the movement flags other scripts read.
/// </summary>
public class PlayerController : MonoBehaviour
{

    // clamp velocity input motion
    private float xMov;
    private float yMov;

    // get input by player
    [SerializeField]
    private float speed = 1f;
    // fattore di velocità degli spostamenti della visuale
    [SerializeField]
    private float lookSensitivity = 3f;

    // movement
    private PlayerMotor motor;

    private bool crouch;
    private bool crouchWalking;
    private bool run;
    private bool walk;

    // singleton
    private static PlayerController instance;

    protected virtual void Start()
    {
        
    }

    public bool IsCrouch
    {
        get { return crouch; }
        set { crouch = value; }
    }

    public bool IsCrouchWalking
    {
        get { return crouchWalking; }
        set { crouchWalking = value; }
    }

    public bool IsRunning
    {
        get { return run; }
        set { run = value; }
    }

    public bool IsWalking
    {
        get { return walk; }
        set { walk = value; }
    }

    /// <summary>
    /// Proprietà readonly. Singleton.
    /// </summary>
    public static PlayerController MyInstance
    {
        get
        {
            if (instance == null)
            {
                // Found on first access and cached afterward.
                instance = FindObjectOfType<PlayerController>();
            }
            // se è a null lui, lo cerco e cerco di esiste un'istanza della classe.
            return instance;
        }
    }

    private void Awake()
    {
        LockCursor();
        motor = GetComponent<PlayerMotor>();
    }

    /// <summary>
    /// Blocca il cursore al centro del gioco
    /// </summary>
    private void LockCursor()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    void Update()
    {
        // prendo input del player
        GetInput();

        // calcolo movimento
        Vector3 moveHorizontal = transform.right * xMov;
        // Diagonal input is not normalized. W+D gives length √2, so about 1.41 times speed.
        Vector3 moveVertical = transform.forward * yMov;
        Vector3 veloInput = (moveHorizontal + moveVertical) * speed;

        // mando il movimento player motor
        motor.Move(veloInput);

        // calcolo direzione rotazione player
        float _yRot = Input.GetAxisRaw("Mouse X");
        // "muovo" il player
        // se input positivo muove in alto, se negativo in basso
        // se sotto 0 è neg. se pos sopra 0 gira in alto. ruoto alto basso quindi su x
        Vector3 _rotation = new Vector3(0f, _yRot, 0f) * lookSensitivity;

        // comunico a player motor la rotazione
        motor.Rotate(_rotation);

        // calcolo direzione cam
        float _xRot = Input.GetAxisRaw("Mouse Y");
        // Raw mouse delta scaled by lookSensitivity; with 3, a Mouse Y of 0.5 sends 1.5.
        float camRotation = _xRot * lookSensitivity;

        // comunico a player motor la rotazione
        motor.RotateCamera(camRotation);
    }

    /// <summary>
    /// Metodo che mi permette di prendere l'input del player.
    /// </summary>
    private void GetInput()
    {
        xMov = 0f;
        yMov = 0f;
        // Flags and axes reset every frame, so releasing a key clears them.
        IsWalking = false;

        // W wins over S and A wins over D when both are held.
        if (Input.GetKey(KeyCode.W))
        {
            IsWalking = true;
            yMov = 1f;
        } 
        else if (Input.GetKey(KeyCode.S))
        {
            IsWalking = true;
            yMov = -1f;
        }
        if (Input.GetKey(KeyCode.A))
        {
            IsWalking = true;
            xMov = -1f;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            IsWalking = true;
            xMov = 1f;
        }

        // taste di configurazione per l'accovacciamento e la corsa
        KeyCode accov1 = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Accovacciamento"));
        // Both keys come from the "Accovacciamento" and "Corsa" prefs. Enum.Parse throws unless
        // the stored string names a KeyCode member.
        KeyCode corsa1 = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Corsa"));

        // input per il controllo accovacciato in movimento, se mi sposto su una dir verrà attivato così da cambiare l'animazione in camminata full
        if (Input.GetKey(KeyCode.W) && Input.GetKey(accov1))
        {
            // Crouch-walking replaces walking, so listeners see only one of the two flags.
            IsCrouchWalking = true;
            IsWalking = false;
        }
        else if (Input.GetKey(KeyCode.A) && Input.GetKey(accov1))
        {
            IsCrouchWalking = true;
            IsWalking = false;
        }
        else if (Input.GetKey(KeyCode.S) && Input.GetKey(accov1))
        {
            IsCrouchWalking = true;
            IsWalking = false;
        }
        else if (Input.GetKey(KeyCode.D) && Input.GetKey(accov1))
        {
            IsCrouchWalking = true;
            IsWalking = false;
        }
        // se il player non si muove ma è accovacciato disattivo l'accovacciato in movimento così da poter stampare l'animazione idle base
        else
        {
            IsCrouchWalking = false;
        }

        // se il player appunto viene input per rimanere saldo, stampo lo squat ad ogni input
        if (Input.GetKey(accov1))
        {
            Crouch();
        }
        else
        {
            // Standing eye height is local Y 0.61 and crouching is 0.1; one of them is set every
            // frame.
            IsCrouch = false;
            // utilizzato per camera dell'accovacciamento per il level design, ovvero li gestisco e li muovo a mano le varie occhi della camera player.
            motor.MyCam.transform.localPosition = new Vector3(0, 0.61f, 0);
        }

        // per la corsa viene chiamata solo la corsa, senza chiamare nulla
        if (IsWalking && Input.GetKey(corsa1))
        {
            // Speeds are run 11, crouch 3, walk 7. Crouch-walking clears IsWalking, so moving
            // while crouched never runs.
            IsRunning = true;
            speed = 11;
        }
        else if (Input.GetKey(accov1))
        {
            IsRunning = false;
            speed = 3f;
        }
        else
        {
            IsRunning = false;
            speed = 7f;
        }


    }

    /// <summary>
    /// Metodo di supporto per attivare l'accovacciamento animativo e mentale, ovvero la posizione della camera abbassa.
    /// </summary>
    private void Crouch()
    {
        // Lowers the camera to local Y 0.1 while the crouch key is held.
        IsCrouch = true;
        motor.MyCam.transform.localPosition = new Vector3(0, 0.1f, 0);
    }
}
