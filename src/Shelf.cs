/*
 * Slides a shelf between its closed position and a point two speed vectors away, and competes to
 * be the object the camera aims at. OpenClose, called by PlayerCamera on click, records the closed
 * position and restarts a progress counter that Update raises at 200 per second, so a slide takes
 * half a second. Every frame Update also checks range, view angle and a wall linecast, claiming
 * globalVariables.getObject when nearer than the current target and writing 100 to release it once
 * out of range or view.
 */
using UnityEngine;

public class Shelf : MonoBehaviour
{
    // здесь скрипт открытых/закрытых полок, которые вытаскиваются

    // ссылки на необходимые компоненты
    [SerializeField] private UnityEngine.UI.Text cursorText;
    public GlobalVariables globalVariables;
    public Transform player;
    public PlayerCamera playerCamera;
    public Transform playerTr;
    public Transform lockerTr;

    [SerializeField] private Vector3 speed;

    private Transform tr;                       // закешированный transform
    private const float MAX_DISTANCE = 7f;      // максимальная дистанция доступа к полке
    public bool isOpen = false;                        // открыта ли сейчас полка (или не взаимодействует ли ГГ с полкой прямо сейчас)
    private bool isOpening = false;                     // состояние открывается/закрывается сейчас полка или нет

    private float lastPosX;
    private float lastPosY;
    private float lastPosZ;
    /// <summary>
    /// Progress of the current slide; starting at 112 keeps the counter idle until the first
    /// OpenClose sets it to 0.
    /// </summary>
    private float percentsFly = 112f;                 // процентов от скачка полки 

    void Start()
    {
        tr = GetComponent<Transform>();// transform
    }

    void Update()
    {
        // открытие полки
        if (percentsFly <= 112f && isOpen)
        {
            // Both states advance the counter identically; it stops just past 112, after the move
            // has already snapped to its end at 100.
            percentsFly += (Time.deltaTime * 200);
        }

        // закрытие полки
        if (percentsFly <= 112f && !isOpen)
        {
            percentsFly += (Time.deltaTime * 200);
        }

        // непосредственно открывание полки
        if (isOpen && isOpening && percentsFly < 100)
        {
            // Opening moves linearly by percentsFly * 0.02 * speed from the stored point, e.g. at
            // 50 the shelf is one speed vector out and at 100 two.
            tr.position = new Vector3(lastPosX - percentsFly * 0.02f * speed.x, lastPosY - percentsFly * 0.02f * speed.y, lastPosZ - percentsFly * 0.02f * speed.z);
        }
        else if (isOpen && isOpening && percentsFly >= 100)
        {
            // Snaps to the exact end point once progress reaches 100, so a large frame step never
            // overshoots.
            tr.position = new Vector3(lastPosX - speed.x * 2, lastPosY - speed.y * 2, lastPosZ - speed.z * 2);
            isOpening = false;
        }

        // непосредственно закрывание полки
        if (!isOpen && isOpening && percentsFly < 100)
        {
            // Closing runs the same path backwards from the open end, toward the position stored
            // when opening.
            tr.position = new Vector3(lastPosX - speed.x * 2 + percentsFly * 0.02f * speed.x, lastPosY - speed.y * 2 + percentsFly * 0.02f * speed.y, lastPosZ - speed.z * 2 + percentsFly * 0.02f * speed.z);
        }
        else if (!isOpen && isOpening && percentsFly >= 100)
        {
            tr.position = new Vector3(lastPosX, lastPosY, lastPosZ);
            isOpening = false;
        }

        // константные переменные для данного скрипта
        const float maxCos = 1;
        const float minCos = 0.9f;

        // работа с HUD интерфейсом
        float distX = tr.position.x - playerCamera.transform.position.x;
        float distY = tr.position.y - playerCamera.transform.position.y;
        float distZ = tr.position.z - playerCamera.transform.position.z;
        // Squared distance from the camera, compared with MAX_DISTANCE squared (49) so range needs
        // no square root.
        float sqrdLen = distX * distX + distY * distY + distZ * distZ;
        // Only layer 9 blocks the linecast, so objects on other layers never hide the shelf.
        int layerMask = 1 << 9; // стены
        float dot;              // скалярное произведение двух векторов
        if (sqrdLen != 0)
        {
            // Cosine of the angle between the camera's forward and the direction to the shelf;
            // minCos 0.9 allows about 26 degrees off centre.
            dot = (playerCamera.transform.forward.x * distX + playerCamera.transform.forward.y * distY + playerCamera.transform.forward.z * distZ) / Mathf.Sqrt(sqrdLen);
        }
        else
        {
            // A camera exactly at the shelf's position counts as looking straight at it.
            dot = 1;
        }

        if (globalVariables.getObject == tr.gameObject)
        {
            bool raycastBool = !Physics.Linecast(playerTr.position, tr.position, layerMask);
            // Leaving range or view releases the target by writing 100.
            if (sqrdLen < MAX_DISTANCE * MAX_DISTANCE && raycastBool && dot <= maxCos && dot >= minCos)
            {
                // While still the target, the distance is refreshed each frame, so another object
                // must be nearer than this value to take over.
                globalVariables.objectDistance = sqrdLen;
            }
            else
                globalVariables.objectDistance = 100;
        }
        else
        {
            // Another object is targeted: claim only when nearer, in range and in view, with the
            // linecast run last.
            if (sqrdLen < globalVariables.objectDistance && sqrdLen < MAX_DISTANCE * MAX_DISTANCE && dot <= maxCos && dot >= minCos)
            {
                bool raycastBool = !Physics.Linecast(playerTr.position, tr.position, layerMask);
                if (raycastBool)
                {
                    globalVariables.getObject = tr.gameObject;
                    globalVariables.objectDistance = sqrdLen;
                }
            }
        }
    }

    // открытие/закрытие полки, подготовка к перемещению полки
    public void OpenClose()
    {
        // Clicks during a slide do nothing, since both branches need isOpening to be false.
        if (!isOpen && !isOpening)
        {
            globalVariables.isMouseOnShelf = true;
            isOpen = true;
            isOpening = true;
            percentsFly = 0;
            // The closed position is captured only when opening; closing returns to this stored
            // point.
            lastPosX = tr.position.x;
            lastPosY = tr.position.y;
            lastPosZ = tr.position.z;
        }
        else if (isOpen && !isOpening)
        {
            globalVariables.isMouseOnShelf = true;
            isOpen = false;
            isOpening = true;
            percentsFly = 0;
        }
    }
}
