/*
 * Controls a numbered wall switch whose state is mirrored in globalVariables.switches at index
 * number - 1, so numbers start at 1. FixedUpdate notices when that flag is cleared elsewhere,
 * turns the switch off, colours it red and restarts the half-second cube animation; TurnOn, called
 * by PlayerCamera on click, does the reverse and sets the flag. While an animation runs,
 * needCameraUpdate is raised for this index. While off, Update competes for
 * globalVariables.getObject like Shelf; while on it releases the target by writing 100.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
    public int number;
    public PlayerCamera playerCamera;
    public GameObject gameSwitch;
    [SerializeField] private UnityEngine.UI.Text cursorText;
    public Material greenMaterial;
    public Material redMaterial;
    public Transform switchTr;                  // трансформ куба, что вращается внутри рубильника
    public Transform player;                    // трансформ ГГ

    public GlobalVariables globalVariables;

    private MeshRenderer meshRenderer;
    private const float MAX_DISTANCE = 7f;      // максимальная дистанция доступа к куба
    public bool isOn = true;                    // включен ли рубильник
    private float lastPosY = 1f;                // начальная позиция кубика
    private float percents = 100f;              // процентов от скачка кубика

    void Start()
    {
        meshRenderer = switchTr.gameObject.GetComponent<MeshRenderer>();
    }

    void FixedUpdate()
    {
        // Only the on-to-off change is handled here; switching back on happens only through
        // TurnOn.
        if(!globalVariables.switches[number-1] && isOn)
        {
            percents = 0;
            isOn = false;
            meshRenderer.material = redMaterial;
            globalVariables.needCameraUpdate[number - 1] = true;
        }
    }

    void Update()
    {
        if (percents < 100)
            globalVariables.needCameraUpdate[number - 1] = true;

        // прыжок кубика
        if (percents < 100)
        {
            // Progress rises at 200 per second and is capped at 100, so the cube's move takes half
            // a second.
            percents += (Time.deltaTime * 200);
        }
        if (percents > 100)
            percents = 100;

        if (!isOn)
        {
            // Off: the cube drops from lastPosY by percents * 0.02, ending 2 units lower at 100.
            switchTr.localPosition = new Vector3(0, lastPosY - percents * 0.02f, -0.75f);
        }
        if (isOn)
        {
            // On: the cube rises from that lowered point back to lastPosY.
            switchTr.localPosition = new Vector3(0, lastPosY - 2 + percents * 0.02f, -0.75f);
        }

        // работа с интерфейсом 
        if (!isOn)
        {
            // константные переменные для данного скрипта
            const float maxCos = 1;
            const float minCos = 0.85f;

            float distX = player.position.x - gameSwitch.transform.position.x;
            // Distances are measured from the player's position rather than the camera, with a
            // 1.75 offset added to its height.
            float distY = player.position.y - gameSwitch.transform.position.y + 1.75f;
            float distZ = player.position.z - gameSwitch.transform.position.z;
            float sqrdLen = distX * distX + distY * distY + distZ * distZ;
            int layerMask = 1 << 9; // стены
            float dot;              // скалярное произведение двух векторов
            if (sqrdLen != 0)
            {
                // dist points from the switch to the player, so the dot product is negated to get
                // the cosine toward the switch; minCos 0.85 allows about 32 degrees.
                dot = -(playerCamera.transform.forward.x * distX + playerCamera.transform.forward.y * distY + playerCamera.transform.forward.z * distZ) / Mathf.Sqrt(sqrdLen);
            }
            else
            {
                dot = 1;
            }

            if (globalVariables.getObject == gameSwitch)
            {
                bool raycastBool = !Physics.Linecast(player.position, gameSwitch.transform.position, layerMask);
                if (sqrdLen < MAX_DISTANCE * MAX_DISTANCE && raycastBool && dot <= maxCos && dot >= minCos)
                {
                    globalVariables.objectDistance = sqrdLen;
                }
                else
                    globalVariables.objectDistance = 100;
            }
            else
            {
                // Here the wall linecast is part of the same condition and runs only after the
                // cheaper checks pass.
                if (sqrdLen < globalVariables.objectDistance && sqrdLen < MAX_DISTANCE * MAX_DISTANCE && dot <= maxCos && dot >= minCos && !Physics.Linecast(player.position, gameSwitch.transform.position, layerMask))
                {
                    globalVariables.getObject = gameSwitch;
                    globalVariables.objectDistance = sqrdLen;
                }
            }
        }
        else
        {
            // A switch that is on gives up the target so the turn-on prompt disappears.
            if (globalVariables.getObject == gameSwitch)
                globalVariables.objectDistance = 100;
        }
    }

    public void TurnOn()
    {
        globalVariables.needCameraUpdate[number - 1] = true;
        globalVariables.isMouseOnShelf = true;
        isOn = true;
        globalVariables.switches[number - 1] = true;
        percents = 0;
        meshRenderer.material = greenMaterial;
        // MouseTrue clears isMouseOnShelf 0.1 seconds later; Invoke finds that method by its name.
        Invoke("MouseTrue", 0.1f);
    }

    void MouseTrue()
    {
        globalVariables.isMouseOnShelf = false;
    }
}
