/*
 * Runs a first-person player. Turn input from the mouse or from touches on the right half of the
 * screen goes into `power`, which is added to rotX. Rotation is then applied about the up axis on
 * top of the starting local rotation. Movement comes from the axis and modifier values in
 * GlobalVariables, is scaled by walk, slow or sprint speed, and is applied through the
 * CharacterController. The local height is then pinned to 2.72. A panel is shown whenever the
 * global light is off, and a Cupboard is told to check for clicks while the player stands in its
 * trigger.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public Light flashLight;
    public float rotX;
    public float speed;
    public float sprintSpeed;
    public float maxFocusDistance;
    public float stepFocusDistance;

    [SerializeField]
    private GameObject lightOffPanel;

    private float sensitivityX;
    private bool bigFieldOfView = false;
    private float power = 0;
    private float percents = 100;
    private bool isLightOn = true;
    private Vector3 moveDirection = Vector3.zero;
    private Rigidbody rb;
    private Transform tr;
    private GlobalVariables globalVariables;

    private CharacterController playerCharacterController;
    private Quaternion originalRot;

    void Start()
    {
        globalVariables = GameObject.Find("GlobalVariables").GetComponent<GlobalVariables>();
        playerCharacterController = GetComponent<CharacterController>();
        rb = GetComponent<Rigidbody>();
        tr = GetComponent<Transform>();
        playerCharacterController.tag = "Player";
        if (rb)
        {
            rb.freezeRotation = true;
        }
        originalRot = tr.localRotation;
    }

    void Update()
    {
        if (globalVariables.isLightOn)
        {
            lightOffPanel.SetActive(false);
        }
        else
        {
            lightOffPanel.SetActive(true);
        }

        if (Input.GetKey(KeyCode.C))
        {
            bigFieldOfView = true;
        }
        else
        {
            bigFieldOfView = false;
        }

        // Each change of the global light state restarts `percents` at 0. It then climbs at 200
        // per second and is capped at 100, which takes 0.5 s.
        if (isLightOn && !globalVariables.isLightOn)
        {
            percents = 0;
            isLightOn = false;
        }
        if(!isLightOn && globalVariables.isLightOn)
        {
            percents = 0;
            isLightOn = true;
        }
        if (percents < 100)
        {
            percents += Time.deltaTime * 200;
        }
        if(percents > 100)
        {
            percents = 100;
        }

        sensitivityX = globalVariables.sensitivity;

        if (globalVariables.canPlayerRotate && !globalVariables.isPaused)
        {
            // While C is held, input is scaled down by 0.02 and `power` is not reset. It therefore
            // keeps turning the player, and FixedUpdate slowly decays it.
            if (bigFieldOfView)
            {
                // On platforms other than Android, the mouse always turns the player. On Android,
                // it does so only while Space is held.
                if (Input.GetKey(KeyCode.Space) || !globalVariables.isAndroid)
                {
                    power += Input.GetAxis("Mouse X") * sensitivityX * 0.02f;
                }
            }
            else
            {
                if (Input.GetKey(KeyCode.Space) || !globalVariables.isAndroid)
                {
                    power += Input.GetAxis("Mouse X") * sensitivityX;
                }
                if (globalVariables.isAndroid)
                {
                    if (Input.touchCount > 0)
                    {
                        for (int i = 0; i < Input.touchCount; i++)
                        {
                            Touch touch = Input.GetTouch(i);
                            // Only touches on the right half of the screen add to the turn, each
                            // scaled by 0.2.
                            if (touch.position.x > Screen.width / 2f)
                            {
                                power += touch.deltaPosition.x * sensitivityX * 0.2f;
                            }
                        }
                    }
                }
            }

            rotX += power;
        }
        // C# % keeps the sign, so -370 becomes -10 rather than 350.
        rotX = rotX % 360;
        Quaternion yQuaternion = Quaternion.AngleAxis(rotX, Vector3.up);
        tr.localRotation = originalRot * yQuaternion;

        // In normal mode, power is cleared each frame, so the rotation equals only the current
        // frame's input.
        if (!bigFieldOfView)
        {
            power = 0;
        }

        //   движение

        if (globalVariables.canPlayerMove)
        {
            float x = globalVariables.moveAxisX;
            float z = globalVariables.moveAxisY;

            moveDirection = new Vector3(x, 0, z);
            // Turns the input axes into world space relative to the player's facing.
            moveDirection = transform.TransformDirection(moveDirection);
            // Shift takes priority and gives a third of the walk speed, so a speed of 6 gives 2.
            // Control sprints only when the forward axis is positive.
            if (globalVariables.shift)
            {
                moveDirection *= speed / 3;
                globalVariables.sprintOn = false;
                globalVariables.slowWalkingOn = true;
            }
            else if (globalVariables.control && z > 0)
            {
                moveDirection *= sprintSpeed;
                globalVariables.sprintOn = true;
                globalVariables.slowWalkingOn = false;
            }
            else
            {
                moveDirection *= speed;
                globalVariables.sprintOn = false;
                globalVariables.slowWalkingOn = false;
            }
            playerCharacterController.Move(moveDirection * Time.deltaTime);

            if (x != 0 || z != 0)
            {
                globalVariables.playerMoving = true;
            }
            else
            {
                globalVariables.playerMoving = false;
            }
        }

        // The local height is forced to 2.72 after every move, so the controller never changes the
        // player's height.
        tr.localPosition = new Vector3(tr.localPosition.x, 2.72f, tr.localPosition.z);
    }

    private void FixedUpdate()
    {
        if (bigFieldOfView)
        {
            // Dividing by 1.005 each step leaves about 0.61 of the turn after 100 physics steps.
            power /= 1.005f;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.name == "CupboardTrigger")
        {
            // The trigger's parent must carry a Cupboard component.
            other.transform.parent.GetComponent<Cupboard>().checkingForClick = true;
        }
    }
}
