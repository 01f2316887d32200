/*
 * Drives the first-person view each frame: it reads the target that Shelf and Switch publish in
 * GlobalVariables, shows the matching prompt and icon, and forwards clicks to that target. It then
 * handles cursor lock, zoom, vertical mouse or touch look, head bob and the held item's pose.
 * objectDistance is a squared distance that targets keep under 49 while aimed at and set to 100 to
 * release, so the 90 cutoff separates the two. Pitch comes from power, which is cleared every
 * frame in normal view but only decayed in FixedUpdate while zoomed, and FixedUpdate also advances
 * the bob phase used by CameraWiggle.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    // ссылки на необходимые компоненты
    public Transform player;
    public Camera mainCamera;
    public Transform item;
    public Transform itemPlace;

    [SerializeField] private UnityEngine.UI.Text cursorText;
    [SerializeField] private UnityEngine.UI.Image gameImage;
    [SerializeField] private Sprite drop;
    [SerializeField] private Sprite turnOn;
    [SerializeField] private Sprite take;

    private Rigidbody rb;
    private Transform tr;                       // закешированный transform
    private Player playerScript;
    private GlobalVariables globalVariables;

    private float cameraSensitivityY;           // множитель оборотов камеры при передвижении мыши и скорость поворота
    private float cameraRotationY;              // вращение камеры (накопленное от мыши)

    /// <summary>
    /// Pitch change in degrees added to cameraRotationY each frame; zeroed after use in normal
    /// view, kept and decayed in FixedUpdate while zoomed, which gives the zoomed look its drift.
    /// </summary>
    private float power;
    /// <summary>
    /// Set while C is held, that is while the field of view is the narrow 20 degrees.
    /// </summary>
    private bool bigFieldOfView;

    private Quaternion originalRot;             // оригинальный поворот

    /// <summary>
    /// Bob phase, advanced in FixedUpdate only while the player moves, so the bob holds its current
    /// offset when the player stops.
    /// </summary>
    private float time;

    // Устанавливаем оригинальный поворот камеры
    void Start()
    {
        globalVariables = GameObject.Find("GlobalVariables").GetComponent<GlobalVariables>();// global variables script
        rb = GetComponent<Rigidbody>();// the rigidBody component of the camera
        tr = GetComponent<Transform>();// transform of the camera
        // Searched on player and its parents; its rotX sets the held item's yaw at the end of
        // Update.
        playerScript = player.GetComponentInParent<Player>();// player script to get rotation of the player

        if (rb) rb.freezeRotation = true;// включить заморозку физ. моделирования для поворота камеры
        originalRot = tr.localRotation;// запоминаем начальный поворот камеры
        // With time still 0 this places the camera at (0, 0.61, 0), the rest point that
        // CameraWiggle later sways around.
        tr.localPosition = new Vector3(Mathf.Sin(time) / 45, Mathf.Sin(time * 2) / 45 + 0.61f, 0); // изменить позицию камеры, для создания иллюзии качания
    }

    // при щелчке по объекту и при удержании пробела меняем положение камеры
    void Update()
    {
        // распределение действий в зависимости от слоя объекта перед мышью
        if (globalVariables.objectDistance < 90f)
        {
            // Layer numbers compared with the aimed object's layer to choose which component
            // receives the click.
            int stoutObj = 11;
            int switchObj = 12;
            int shelfObj = 13;
            int boosterObj = 14;

            // Reached only while objectDistance is under 90, a value Shelf and Switch write
            // together with getObject.
            if (globalVariables.getObject.layer == switchObj)
            {
                Switch switchScript = globalVariables.getObject.GetComponent<Switch>();
                // An off switch offers the turn-on prompt; an on switch gets the same idle HUD as
                // having no target.
                if (!switchScript.isOn)
                {
                    if (globalVariables.mouseDown)
                    {
                        switchScript.TurnOn();
                        // Writing 100 releases the target right after the click; Switch also keeps
                        // writing 100 while it owns the target and is on.
                        globalVariables.objectDistance = 100;
                    }
                    cursorText.text = globalVariables.dictionary.turnOn[globalVariables.language];
                    gameImage.sprite = turnOn;
                    gameImage.gameObject.SetActive(true);
                    globalVariables.isMouseOnShelf = true;
                }
                else
                {
                    cursorText.text = " ";
                    gameImage.sprite = drop;

                    // With no target the drop icon stays visible only while something is held.
                    if (!globalVariables.handItem)
                        gameImage.gameObject.SetActive(false);
                    else
                        gameImage.gameObject.SetActive(true);

                    globalVariables.isMouseOnShelf = false;
                }
            }
            else if (globalVariables.getObject.layer == shelfObj)
            {
                Shelf shelfScript = globalVariables.getObject.GetComponent<Shelf>();
                if (globalVariables.mouseDown)
                {
                    shelfScript.OpenClose();
                }

                // The label names the action the next click performs: close for an open shelf,
                // open for a closed one.
                if(shelfScript.isOpen)
                    cursorText.text = globalVariables.dictionary.close[globalVariables.language];
                else
                    cursorText.text = globalVariables.dictionary.open[globalVariables.language];

                gameImage.sprite = take;
                gameImage.gameObject.SetActive(true);
                globalVariables.isMouseOnShelf = true;
            }
            else if (globalVariables.getObject.layer == stoutObj && !globalVariables.handItem)
            {
                // Only reached with empty hands, because the layer test also requires handItem to
                // be false; with an item held this layer falls through to the idle branch.
                if (globalVariables.mouseDown)
                {
                    globalVariables.getObject.GetComponent<Object>().Take();
                }
                cursorText.text = globalVariables.dictionary.take[globalVariables.language];
                gameImage.sprite = take;
                gameImage.gameObject.SetActive(true);

                globalVariables.isMouseOnShelf = false;
            }
            else if (globalVariables.getObject.layer == boosterObj)
            {
                if (globalVariables.mouseDown)
                {
                    globalVariables.getObject.GetComponent<Booster>().Activate();
                }
                cursorText.text = globalVariables.dictionary.take[globalVariables.language];
                gameImage.sprite = take;
                gameImage.gameObject.SetActive(true);

                globalVariables.isMouseOnShelf = true;
            }
            else
            {
                cursorText.text = " ";
                gameImage.sprite = drop;

                if (!globalVariables.handItem)
                    gameImage.gameObject.SetActive(false);
                else
                    gameImage.gameObject.SetActive(true);

                globalVariables.isMouseOnShelf = false;
            }
        }
        else
        {
            // Nothing in range, or the target was released with 100: same idle HUD as the fallback
            // branch above.
            cursorText.text = " ";
            gameImage.sprite = drop;

            if (!globalVariables.handItem)
                gameImage.gameObject.SetActive(false);
            else
                gameImage.gameObject.SetActive(true);

            globalVariables.isMouseOnShelf = false;
        }

        // присоединение курсора к ГГ
        if (!globalVariables.isAndroid && !globalVariables.isPaused)
        {
            // Desktop play hides and locks the cursor for mouse look; Android or pause frees it
            // for touch and menus.
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }
        else
        {
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        // при зажатии клавиши 'С' камера переходит к режиму "прицеливания" (уменьшение угла обзора)
        if (Input.GetKey(KeyCode.C))
        {
            // Holding C narrows the view from 60 to 20 degrees and routes look input through the
            // zoomed path below.
            mainCamera.fieldOfView = 20;
            bigFieldOfView = true;
        }
        else
        {
            mainCamera.fieldOfView = 60;
            bigFieldOfView = false;
        }

        // Re-read every frame so slider changes made in SettingsManager apply at once.
        cameraSensitivityY = globalVariables.sensitivity;
        // вычисление вращения камеры по с-м тригонометрии и обновление оригинальных векторов поворота камеры и модели
        if (globalVariables.canPlayerRotate && !globalVariables.isPaused)
        {
            // массив векторов поворота
            Quaternion yQuaternion;

            // подвижная камера
            if (bigFieldOfView)
            {
                // On desktop this condition is always true, so mouse Y is read every frame; on
                // Android it needs Space. Zoomed input is scaled by 0.02 but keeps accumulating,
                // e.g. sensitivity 5 and mouse Y 1 add 0.1 to power each frame.
                if (Input.GetKey(KeyCode.Space) || globalVariables.isAndroid == false)
                    power += Input.GetAxis("Mouse Y") * cameraSensitivityY * 0.02f;
            }
            // обычная камера
            else
            {
                // In normal view mouse Y goes straight into power, which is zeroed after use, so
                // pitch follows each frame's mouse delta times sensitivity.
                if (Input.GetKey(KeyCode.Space) || globalVariables.isAndroid == false)
                    power += Input.GetAxis("Mouse Y") * cameraSensitivityY;

                // проверка входящих сенсорных событий
                if (globalVariables.isAndroid && Input.touchCount > 0)
                {
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        Touch touch = Input.GetTouch(i);
                        // Only touches on the right half of the screen steer the look; their
                        // vertical drag is scaled by 0.2.
                        if (touch.position.x > Screen.width / 2f)
                            power += touch.deltaPosition.y * cameraSensitivityY * 0.2f;
                    }
                }
            }
            // вычисление поворота 
            cameraRotationY += power;

            // чтобы x принимал числовые значения от -360 до 360
            cameraRotationY %= 360;

            // ограничение допустимых углов вращения по оси x
            cameraRotationY = Mathf.Clamp(cameraRotationY, MinMaxY.x, MinMaxY.y);

            // остановка камеры в режиме тачскрин
            if (!bigFieldOfView)
                power = 0;

            // поворот камеры относительно оригинального поворота
            yQuaternion = Quaternion.AngleAxis(cameraRotationY, Vector3.left);
            // The accumulated angle, wrapped by % 360 and clamped to MinMaxY, is applied about
            // Vector3.left on top of the start rotation, e.g. an angle of 30 turns the camera 30
            // degrees about that axis from originalRot.
            tr.localRotation = originalRot * yQuaternion;
        }

        if (globalVariables.canPlayerMove)
        {
            // наклон камеры при спринте или медленной ходьбе
            if (globalVariables.sprintOn && globalVariables.playerMoving)
            {
                // Sprinting uses smaller divisors and so a larger bob: at sin(time) = 1 the side
                // offset is 1/25 = 0.04 instead of 1/45, about 0.022.
                CameraWiggle(25, 20);
            }
            else
            {
                CameraWiggle(45, 45);
            }
        }

        // The held item follows itemPlace horizontally at a fixed world height of 4.3.
        item.position = new Vector3(itemPlace.position.x, 4.3f, itemPlace.position.z);
        float x = item.eulerAngles.x;
        float z = item.eulerAngles.z;
        // Pitch and roll are kept while yaw is rebuilt from the player's rotX plus 45 degrees, so
        // the item turns with the player.
        item.rotation = Quaternion.identity;
        item.Rotate(x, playerScript.rotX + 45, z);
    }

    void FixedUpdate()
    {
        // Each fixed step divides the zoomed drift by 1.005: a power of 1 becomes about 0.995 and
        // halves after roughly 139 steps.
        if (bigFieldOfView)
            power /= 1.005f;

        if (globalVariables.playerMoving)
        {
            // Sprint advances the phase fastest and slow walking slowest; at 0.1 per step one
            // sideways sway cycle takes about 63 steps.
            if (globalVariables.sprintOn)
                time += 0.25f;
            else if (globalVariables.slowWalkingOn)
                time += 0.03f;
            else
                time += 0.1f;
        }



    }

    void CameraWiggle(float wiggleForse1, float wiggleForse2)
    {
        // x follows sin(time) while y uses sin(2 * time), so the camera bobs vertically twice per
        // sideways sway, centred on height 0.61.
        tr.localPosition = new Vector3(Mathf.Sin(time) / wiggleForse1, Mathf.Sin(time * 2) / wiggleForse2 + 0.61f, 0);
    }

    // вспомогательные переменные
    private Vector3 moveDirection = Vector3.zero;// начальное направление
    private Vector2 MinMaxY = new Vector2(-90f, 100f);// ограничения по углам поворота по оси x
}
