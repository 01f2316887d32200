/*
 * Makes a scene object that can be picked up, carried, dropped and thrown. Take starts a flight to
 * itemPlace, driven by percentsFlying rising from 0 to 100. While the item is held, E drops it and
 * a mouse press throws it. A throw first swings itemPlace and then launches the item forward.
 * While an object is free, it competes each frame with other objects for
 * globalVariables.getObject, using squared distance and a view-cone test, where an objectDistance
 * of 100 means no target. FixedUpdate marks the object as powered while it moves fast. A powered
 * hit on a Monster stops that monster and adds 100 points. CameraUpdate flags needCameraUpdate
 * entries for the position rectangles the object lies in.
 */
using UnityEngine;
using UnityEngine.UI;

public class Object : MonoBehaviour
{
    public enum TypeOfObject
    {
        RUBISH,
        MULTIRUBISH
    }

    public GlobalVariables globalVariables;
    public Transform itemPlace;
    public PlayerCamera playerCamera;
    public Text cursorText;
    public Transform playerTr;
    public Material handMaterial;
    public Material usualMaterial;
    public TypeOfObject typeOfObject;

    private Transform tr;
    private Rigidbody rb;
    private Collider collider;
    private MeshRenderer meshRenderer;

    private const float MAX_DISTANCE = 8;

    private bool inHand = false;
    private bool isFlying = false;
    private bool isPreparingToThrow = false;
    private float percentsFlying = 0;
    private bool isObjectPowered = false;
    private bool isThrowing = false;

    private float lastPosX;
    private float lastPosY;
    private float lastPosZ;
    private float lastPosXPower;
    private float lastPosYPower;
    private float lastPosZPower;
    private float lastItemPlaceX;

    void Start()
    {
        collider = GetComponent<Collider>();
        tr = GetComponent<Transform>();
        rb = GetComponent<Rigidbody>();
        meshRenderer = GetComponent<MeshRenderer>();
        lastPosXPower = tr.position.x;
        lastPosYPower = tr.position.y;
        lastPosZPower = tr.position.z;
    }

    void Update()
    {
        //полет к руке
        if (isPreparingToThrow)
        {
            // The swing rate of 800 per second reaches 100 in 0.125 s. The flight below, at 400
            // per second, takes 0.25 s.
            percentsFlying += Time.deltaTime * 800;
        }
        if(isFlying)
        {
            percentsFlying += Time.deltaTime * 400;
        }
        // Once the flight passes 100, the object snaps to itemPlace and becomes the camera's held
        // item.
        if (percentsFlying > 100 && isFlying)
        {
            percentsFlying = 0;
            tr.position = new Vector3(itemPlace.position.x, itemPlace.position.y, itemPlace.position.z);
            playerCamera.item = tr;
            inHand = true;
            isFlying = false;
            meshRenderer.material = handMaterial;
        }
        else if (isFlying)
        {
            // Linear interpolation from the position saved in Take to the current itemPlace. The
            // target is read again each frame, so the object follows a moving hand. At 50 the
            // object is halfway between the two.
            tr.position = new Vector3((itemPlace.position.x - lastPosX) / 100 * percentsFlying  + lastPosX, (itemPlace.position.y - lastPosY) / 100 * percentsFlying + lastPosY, (itemPlace.position.z - lastPosZ) / 100 * percentsFlying + lastPosZ);
        }

        //отпустил вещь
        if (inHand && Input.GetKeyDown(KeyCode.E))
        {
            // Dropping restores physics and points the camera's item back at
            // globalVariables.transform. CameraUpdate runs after 2 s, so the spot where the item
            // lands is flagged.
            inHand = false;
            meshRenderer.material = usualMaterial;
            globalVariables.handItem = false;
            rb.freezeRotation = false;
            collider.isTrigger = false;
            playerCamera.item = globalVariables.transform;
            Invoke("CameraUpdate", 2f);
        }

        //драка
        if (inHand && globalVariables.mouseDown && !globalVariables.isMouseOnShelf && typeOfObject == TypeOfObject.RUBISH)
        {
            // Only the RUBISH type can be thrown. isThrowing blocks the aiming check below for 0.5
            // s, and isObjectPowered makes a hit during the swing count.
            isThrowing = true;
            lastItemPlaceX = playerCamera.itemPlace.localPosition.x;
            percentsFlying = 0;
            inHand = false;
            rb.freezeRotation = false;
            collider.isTrigger = false;
            isPreparingToThrow = true;
            isObjectPowered = true;
            Invoke("IsThrowingFalse", .5f);
            Invoke("CameraUpdate", 2f);
        }

        //вещь как бы занесена в замахе, ждем возвращения камеры
        if (isPreparingToThrow && percentsFlying > 100)
        {
            percentsFlying = 0;
            meshRenderer.material = usualMaterial;
            globalVariables.handItem = false;
            rb.velocity = playerCamera.player.forward * 20;
            playerCamera.item = globalVariables.transform;
            isPreparingToThrow = false;
            inHand = false;
            isFlying = false;
            isPreparingToThrow = false;
            playerCamera.itemPlace.localPosition = new Vector3(lastItemPlaceX, playerCamera.itemPlace.localPosition.y, playerCamera.itemPlace.localPosition.z);
        }
        else if (isPreparingToThrow)
        {
            // itemPlace x slides from lastItemPlaceX toward 0 as the percentage rises. For
            // example, 0.6 at 50 gives 0.3.
            playerCamera.itemPlace.localPosition = new Vector3(lastItemPlaceX - lastItemPlaceX / 100 * percentsFlying, playerCamera.itemPlace.localPosition.y, playerCamera.itemPlace.localPosition.z);
        }
    
        //проверка чтобы курсор был на объекте
        if (!inHand && !isThrowing)
        {
            float maxCos = 1f;
            // The cosine between the camera's forward vector and the direction to the object must
            // be at least 0.95, a cone of about 18 degrees. A distance of zero counts as centred.
            float minCos = 0.95f;
            float dx = tr.position.x - playerCamera.transform.position.x;
            float dy = tr.position.y - playerCamera.transform.position.y;
            float dz = tr.position.z - playerCamera.transform.position.z;
            // len is squared distance, compared with the square of MAX_DISTANCE.
            float len = dx * dx + dy * dy + dz * dz;
            int layerMask = 9;
            bool ray;
            float cos = 1;
            if (len != 0)
            {
                cos = (playerCamera.transform.forward.x * dx + playerCamera.transform.forward.y *
                        dy + playerCamera.transform.forward.z * dz) / Mathf.Sqrt(len);
            }

            // The current target checks itself again each frame. If it fails, it sets 100, which
            // lets any valid candidate take over and hides the ObjectClick marker.
            if (globalVariables.getObject == gameObject)
            {
                
                ray = !Physics.Linecast(playerTr.position, tr.position, layerMask);

                if (len < MAX_DISTANCE * MAX_DISTANCE && ray && cos <= maxCos && cos >= minCos)
                {
                    globalVariables.objectDistance = len;
                }
                else
                {
                    globalVariables.objectDistance = 100;
                }
            }
            else
            {
                // Another object takes the target only if it is closer in squared distance than
                // the current one and passes the same range, cone and line-of-sight tests.
                if (len < globalVariables.objectDistance && len < MAX_DISTANCE * MAX_DISTANCE && cos <= maxCos && cos >= minCos)
                {
                    ray = !Physics.Linecast(playerTr.position, tr.position, layerMask);
                    if (ray)
                    {
                        globalVariables.getObject = gameObject;
                        globalVariables.objectDistance = len;
                    }
                }
            }
        }
        else if (globalVariables.getObject == gameObject)
        {
            // While the object is held or being thrown, it gives up its claim by reporting
            // distance 100.
            globalVariables.objectDistance = 100;
        }
    }

    //проверка на скорость объекта, чтобы выяснить объект запущен или упал
    private void FixedUpdate()
    {
        float dx = tr.position.x - lastPosXPower;
        float dy = tr.position.y - lastPosYPower;
        float dz = tr.position.z - lastPosZPower;

        // The movement is squared displacement over one physics step. For example, moving 0.2
        // units gives 0.04, which is above 0.03 and counts as powered. Held items never count.
        if(dx*dx + dy*dy + dz*dz > 0.03 && !inHand)
        {
            isObjectPowered = true;
            CameraUpdate();
        }
        else
        {
            isObjectPowered = false;
        }

        lastPosXPower = tr.position.x;
        lastPosYPower = tr.position.y;
        lastPosZPower = tr.position.z;
    }

    public void Take()
    {
        meshRenderer.material = handMaterial;
        globalVariables.handItem = true;
        isFlying = true;
        rb.freezeRotation = true;
        collider.isTrigger = true;
        lastPosX = tr.position.x;
        lastPosY = tr.position.y;
        lastPosZ = tr.position.z;
        CameraUpdate();
    }

    void OnCollisionEnter(Collision collision)
    {
        // The other object needs the "Monster" tag and a MonsterCollision component, and this
        // object must be moving under power.
        if (collision.gameObject.tag == "Monster" && isObjectPowered)
        {
            collision.gameObject.GetComponent<MonsterCollision>().StopMonster();
            globalVariables.AddPoints(100);
        }        
    }

    private void IsThrowingFalse()
    {
        isThrowing = false;
    }

    private void CameraUpdate()
    {
        // The rectangles in x and z overlap, so one position can set several flags. For example, x
        // = 0 and z = 40 lie in both the first and the third rectangle.
        if (tr.position.x > -28 && tr.position.x < 9 && tr.position.z > 36 && tr.position.z < 54)
        {
            globalVariables.needCameraUpdate[0] = true;
        }
        if (tr.position.x > -28 && tr.position.x < -9 && tr.position.z > 12 && tr.position.z < 37)
        {
            globalVariables.needCameraUpdate[1] = true;
        }
        if (tr.position.x > -11 && tr.position.x < 11 && tr.position.z > 19 && tr.position.z < 45)
        {
            globalVariables.needCameraUpdate[2] = true;
        }
        if (tr.position.x > 8.5 && tr.position.x < 28 && tr.position.z > 11 && tr.position.z < 47)
        {
            globalVariables.needCameraUpdate[3] = true;
        }
        if (tr.position.x > 12 && tr.position.x < 28 && tr.position.z > 25 && tr.position.z < 54)
        {
            globalVariables.needCameraUpdate[4] = true;
        }
    }
}
